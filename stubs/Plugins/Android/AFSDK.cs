// Stand-in for the Java class com.brivania.library.AFSDK (the publisher's sign-in/payment SDK),
// lets the project's code run here. Reached through AndroidJavaClass (see AndroidStandIns).
// Sign-in answers with the user id of the setting UserId; payment always answers NotPaid unless a
// test sets PayResult; globalSetValue/globalGetValue keep key/values; the quit dialog is confirmed
// (Application.Quit); the rest answers empty.
// Answers reach the game as Android's UnitySendMessage does: on the next frame,
// GameObject "AF_Recieve" gets SendMessage("U3D_...", string).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace com.brivania.library
{
	public class AFSDK : IJavaStandIn
	{
		public const string ClassName = "com.brivania.library.AFSDK";
		public const string ReceiverName = "AF_Recieve";
		public const string NotPaid = "fail";

		// Setting: the account the SDK signs in (env AFSDK_USER_ID, else "test"). Empty: sign-in fails.
		public static string UserId { get; set; } = Environment.GetEnvironmentVariable("AFSDK_USER_ID") ?? "test";

		// What AF_Charge answers; only a test's own call may set anything but NotPaid.
		public static string PayResult { get; set; } = NotPaid;

		// The values of globalSetValue, read by globalGetValue.
		public static readonly Dictionary<string, string> Values = new Dictionary<string, string>();

		private static bool sSignedIn;

		// Forgets the values and session, and sets payment back to NotPaid (UserId stays).
		public static void Reset()
		{
			Values.Clear();
			sSignedIn = false;
			PayResult = NotPaid;
		}

		public object Call(string method, object[] args)
		{
			switch (method)
			{
				case "globalSetValue":
					Values[Convert.ToString(args[0])] = Convert.ToString(args[1]) ?? string.Empty;
					return null;
				case "globalGetValue":
					string value;
					return Values.TryGetValue(Convert.ToString(args[0]), out value) ? value : string.Empty;
				case "AF_Init":
					Send("U3D_InitResult", "success");
					return null;
				case "AF_Login":
				case "AF_SwitchAccount":
					// Switching signs out and in again: with this stand-in, as the account of the setting.
					string uid = UserId ?? string.Empty;
					sSignedIn = uid.Length > 0;
					Send("U3D_LoginResult", uid);
					return null;
				case "AF_CheckSessionValid":
					Send("U3D_SessionResult", sSignedIn ? "true" : "false");
					return null;
				case "AF_Charge":
					Send("U3D_PayResult", PayResult);
					return null;
				case "AF_QuitDialog":
					// The publisher's "quit the game?" dialog: the player confirms, the activity ends.
					Application.Quit();
					return null;
				default:
					// globalInit, AF_EnterUserCenter, AF_OnRoleCreate, AF_OnEnterGame,
					// AF_OnRoleLevelUp ...: nothing to do here.
					return null;
			}
		}

		private static void Send(string method, string param)
		{
			EngineLoop.Post(() =>
			{
				GameObject receiver = GameObject.Find(ReceiverName);
				if (receiver == null)
				{
					Debug.Log("UnitySendMessage: object " + ReceiverName + " not found");
					return;
				}
				receiver.SendMessage(method, param);
			});
		}
	}
}
