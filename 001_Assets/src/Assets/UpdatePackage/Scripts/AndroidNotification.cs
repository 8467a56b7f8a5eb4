/*
 * Schedules two daily notifications at startup, then turns notifications on while the app is
 * paused and off when it resumes. The static helpers call a named static method on a fixed Java
 * class with the given arguments.
 */
using UnityEngine;

public class AndroidNotification : MonoBehaviour
{
	private const string SUPPORT_CLASS = "com.brivania.library.SupportClass";

	private string mGame;

	private void Start()
	{
		mGame = Application.productName;

		// The times are 12:28 and 20:00, and both use the product name as their title.
		SendInit(12, 28, mGame, "武林擂台已摆下，速速进场，一决雌雄。");
		SendInit(20, 0, mGame, "皇城之巅，奋勇杀敌，只为荣耀加身，逃避只能证明你的懦弱。");
	}

	private void SendInit(int hour, int minute, string title, string message)
	{
		SDKApi.addNotifyAt(hour, minute, title, message);
	}

	private void OnApplicationPause(bool pauseStatus)
	{
		SDKApi.setNotifyEnabled(pauseStatus);
	}
	
	private void OnApplicationQuit()
	{
	}

	public static void U3D_SendToLibrary(string method, params object[] args)
	{
		using (AndroidJavaClass forName = new AndroidJavaClass(SUPPORT_CLASS))
		{
			forName.CallStatic(method, args);
		}
	}

	public static T U3D_GetFromLibrary<T>(string method, params object[] args)
	{
		using (AndroidJavaClass forName = new AndroidJavaClass(SUPPORT_CLASS))
		{
			return forName.CallStatic<T>(method, args);
		}
	}
}
