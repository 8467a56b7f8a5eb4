// Stand-in for the Java side of the Android SDK: puts the class stand-ins behind AndroidJavaClass,
// lets the project's code run here. The Player (and a test) calls AndroidStandIns.Register() once at start.
using com.brivania.library;
using UnityEngine;

public static class AndroidStandIns
{
	// Registers AFSDK and SupportClass behind AndroidJavaClass and clears what they hold.
	public static void Register()
	{
		AFSDK.Reset();
		SupportClass.Reset();
		AndroidJavaObject.RegisterStandIn(AFSDK.ClassName, new AFSDK());
		AndroidJavaObject.RegisterStandIn(SupportClass.ClassName, new SupportClass());
	}
}
