// Stand-in for Tencent Bugly's BuglyAgent (crash reporting), lets the project's code run here.
// There is no crash-report service here: the calls are recorded and nothing else is done.
using System.Collections.Generic;

public static class BuglyAgent
{
	// Each call as "Method(arg, ...)", in order.
	public static readonly List<string> Calls = new List<string>();

	public static void SetUserId(string userId) { Record("SetUserId", userId); }

	public static void ConfigDebugMode(bool enable) { Record("ConfigDebugMode", enable); }

	public static void ConfigDefault(string channel, string version, string user, long delay)
	{
		Record("ConfigDefault", channel, version, user, delay);
	}

	public static void InitWithAppId(string appId) { Record("InitWithAppId", appId); }

	public static void EnableExceptionHandler() { Record("EnableExceptionHandler"); }

	private static void Record(string method, params object[] args)
	{
		lock (Calls)
		{
			Calls.Add(method + "(" + string.Join(", ", args) + ")");
		}
	}
}
