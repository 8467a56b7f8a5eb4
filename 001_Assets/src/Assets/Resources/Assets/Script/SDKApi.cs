/*
 * Wraps calls from Unity into Android Java code through JNI bridge classes: static methods on one
 * fixed support class, and instance methods on the current Unity activity. Most public methods
 * pass straight through to a named static Java method via U3D_GetFromLibrary or U3D_SendToLibrary.
 * The update check takes several steps. update asks Java for an update URL, then starts a
 * coroutine on the caller's MonoBehaviour that downloads and parses JSON. Only if a version, a
 * description and a download URL matching the channel id are all found does it pass them back to
 * Java through A_CheckUpdate.
 */
using UnityEngine;
using System.Collections;
using LitJson;

/// <summary>
/// 对JAVA 的功能接口 的封装
/// </summary>
public sealed class SDKApi
{
	/// <summary>
	/// Fully qualified Java class name whose static methods back U3D_GetFromLibrary and
	/// U3D_SendToLibrary.
	/// </summary>
	private const string SUPPORT_CLASS = "com.brivania.library.SupportClass";

	public SDKApi ()
	{  
	}

	// 
	// 检查升级接口
	// obj 接口 url 请求时的Coroutine
	// fromId 项目的渠道Id，应该在发布前配置好
	/// <summary>
	/// 渠道接口
	/// </summary>
	/// <param name="obj">Object.</param>
	/// <param name="fromId">From identifier.</param>
	public static void update (MonoBehaviour obj, string fromId)
	{
		androidUpdate(obj, fromId);
	}

	// 与androidUpdate相比， tryUpdate多了对服务器xml的解析代码
	private static void androidUpdate (MonoBehaviour obj, 
	                                 string fromId) 
	{
		string url = U3D_GetFromLibrary<string>("A_GetUpdateUrl");
		// The coroutine runs on obj, so deactivating or destroying obj stops the check before
		// anything reaches Java.
		obj.StartCoroutine(tryUpdate(url, fromId));
	}

	private static IEnumerator tryUpdate (string url, string fromId)
	{
		WWW www = new WWW (url);
		yield return www;
		string version = string.Empty;      
		string download_url = string.Empty; 
		string description = string.Empty;  
		if (string.IsNullOrEmpty(www.error))
		{
			// A missing key, a wrong type or malformed JSON throws and is swallowed here, keeping
			// whatever fields were already set; the check below then decides whether to report.
			try
			{
				// Expected shape: info.version, info.description, and info.url as either an array
				// of {"-id","#text"} objects or a single such object. With fromId "7" and url
				// [{"-id":"3",...},{"-id":"7","#text":"U"}], the loop stops at the second entry
				// and download_url becomes U.
				JsonData jsons = JsonMapper.ToObject(www.text.Trim());
				JsonData info = jsons["info"];
				version = (string)info["version"];
				description = (string)info["description"];
				JsonData urls = info["url"];
				if (urls.IsArray)
				{
					int length = urls.Count;
					for (int i = 0; i < length; ++i)
					{
						JsonData the_url = urls[i];
						string the_id = (string)the_url["-id"];
						if (the_id == fromId)
						{
							download_url = (string)the_url["#text"];
							break;
						}
					}
				}
				else if (urls.IsObject)
				{
					string the_id = (string)urls["-id"];
					if (the_id == fromId)
					{
						download_url = (string)urls["#text"];
					}
				}
			}
			catch
			{}
		}
		// All three must be non-empty, so a network error, no channel match or a parse failure
		// means Java is never called.
		if (!string.IsNullOrEmpty(version) 
		 && !string.IsNullOrEmpty(download_url)
		 && !string.IsNullOrEmpty(description))
		{
			U3D_SendToLibrary("A_CheckUpdate", 
			                  new object []{version, 
								            download_url, 
								            description});
		}
	}

	/// <summary>
	/// 获取 版本
	/// </summary>
	/// <returns></returns>
	public static string getVersion ()
	{ 		return U3D_GetFromLibrary<string>("A_GetVersion");
	}

	/// <summary>
	/// 电池信息
	/// </summary>
	/// <returns></returns>
	public static float getBatteryPercent ()
	{
		return U3D_GetFromLibrary<float>("A_GetBattery");
	}

	// 是否允许通知
	public static void setNotifyEnabled (bool enabled)
	{
		U3D_SendToLibrary("A_SetNotifyEnabled", enabled);
	}

	// 在某个时间点发起特定通知
	public static void addNotifyAt (int hour, int minute, string title, string content)
	{
		U3D_SendToLibrary("A_AddNotifyAt", hour, minute, title, content);
	}

	// 从当前开始，经过一段时间后发起通知（用于设置体力达到上限时，发出通知）
	public static void addNotifyAfter (string title, string content, int minutesAfter)
	{
		U3D_SendToLibrary("A_AddNotifyAfter", title, content, minutesAfter);
	}

	// 清空所有在某个时间发起的通知（所有只发生一次的通知）
	public static void clearOnceTimeNotify ()
	{
		U3D_SendToLibrary("A_ClearAfterNotify");
	}

	public static void showAllNotify ()
	{
		U3D_SendToLibrary("A_ShowAllNotify");
	}

	// 从android端的java代码获取数据
	public static T U3D_GetFromLibrary<T> (string method, params object []args)
	{
		// The using block releases the JNI class reference after each call, so every call looks
		// the class up again.
		using (AndroidJavaClass jc = new AndroidJavaClass(SUPPORT_CLASS))
		{
			return jc.CallStatic<T>(method, args);
		}
	}

	// Unity3d发送消息到android端，调用android端的java代码
	public static void U3D_SendToLibrary (string method, params object []args)
	{
		using (AndroidJavaClass jc = new AndroidJavaClass(SUPPORT_CLASS))
		{
			jc.CallStatic(method, args);
		}
	}

	// 下面是Unity调用android代码的两个公共接口
	public static void U3D_SendToAndroid (string method, params object []args)
	{
		// Unlike the Library helpers, these call instance methods on the activity from
		// UnityPlayer.currentActivity.
		using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		{
			AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
			jo.Call(method, args);
		}
	}
	
	public static T U3D_GetFromAndroid<T> (string method, params object []args)
	{
		using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		{
			AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
			return jo.Call<T>(method, args);
		}
	}
}
