// Stand-in for the Java class com.brivania.library.SupportClass (device values, update check,
// local notifications), lets the project's code run here. Reached through AndroidJavaClass (see
// AndroidStandIns). Device values come from the settings below; notifications are kept and listed.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace com.brivania.library
{
	public class SupportClass : IJavaStandIn
	{
		public const string ClassName = "com.brivania.library.SupportClass";

		public sealed class LocalNotification
		{
			public int Hour = -1;
			public int Minute = -1;
			public int MinutesAfter = -1;	// >= 0: once, after that many minutes; else daily at Hour:Minute
			public string Title;
			public string Content;

			public override string ToString()
			{
				string when = MinutesAfter >= 0 ? "in " + MinutesAfter + " min" : string.Format("daily {0:00}:{1:00}", Hour, Minute);
				return when + " " + Title + ": " + Content;
			}
		}

		// Settings: the device's values.
		public static string Version = "1.0.0";
		public static string UpdateUrl = string.Empty;
		public static float Battery = 100f;
		public static string Mac = string.Empty;
		public static string DeviceId = string.Empty;
		public static string SerialNumber = string.Empty;
		public static string AndroidId = string.Empty;
		public static string Imsi = string.Empty;
		public static string Extensions = string.Empty;

		public static readonly List<LocalNotification> Notifications = new List<LocalNotification>();

		// Forgets the notifications (the settings stay).
		public static void Reset()
		{
			Notifications.Clear();
		}

		public object Call(string method, object[] args)
		{
			switch (method)
			{
				case "A_GetVersion": return Version;
				case "A_GetUpdateUrl": return UpdateUrl;
				case "A_GetBattery": return Battery;
				case "A_GetMac": return Mac;
				case "A_GetDeviceId": return DeviceId;
				case "A_GetSerialNumber": return SerialNumber;
				case "A_GetAndroidId": return AndroidId;
				case "A_GetImsi": return Imsi;
				case "A_GetExtensions": return Extensions;
				case "A_AddNotifyAt":
					Notifications.Add(new LocalNotification { Hour = Convert.ToInt32(args[0]), Minute = Convert.ToInt32(args[1]),
						Title = Convert.ToString(args[2]), Content = Convert.ToString(args[3]) });
					return null;
				case "A_AddNotifyAfter":
					Notifications.Add(new LocalNotification { Title = Convert.ToString(args[0]), Content = Convert.ToString(args[1]),
						MinutesAfter = Convert.ToInt32(args[2]) });
					return null;
				case "A_ClearAfterNotify":
					Notifications.RemoveAll(n => n.MinutesAfter >= 0);
					return null;
				case "A_ShowAllNotify":
					foreach (LocalNotification n in Notifications) Debug.Log("notification: " + n);
					return null;
				default:
					// A_CheckUpdate (the update dialog), A_SetNotifyEnabled: nothing to do here.
					return null;
			}
		}
	}
}
