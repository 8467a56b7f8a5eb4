// Stand-in for UnityEngine.SystemInfo, lets the project's code run here.
// The device id is derived from the machine name.
using System;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
	public static class SystemInfo
	{
		static string sDeviceId;

		public static string deviceUniqueIdentifier
		{
			get
			{
				if (string.IsNullOrEmpty(sDeviceId))
				{
					byte[] h = SHA1.HashData(Encoding.UTF8.GetBytes(Environment.MachineName));
					sDeviceId = Convert.ToHexString(h).ToLowerInvariant();
				}
				return sDeviceId;
			}
		}
	}
}
