/*
 * Picks a texture compression format from the GPU extension string, fetched once through SDKApi
 * and then kept in PlayerPrefs under GPUInfo.
 */
using System;
using System.Linq;
using System.Text;
using UnityEngine;

public class GUIInfo 
{
	public enum Support {
		RGB16,
		ETC2,
		DXT,
		ASTC,
		ATC,
		PVRTC,
	}
	
	private string[] DXT5_STRING = new string[] { "s3tc" };
	private string[] PVRTC4_STRING = new string[] { "pvrtc" };
	private string[] ATC8_STRING = new string[] { "ATC", "atitc" };
	private string[] ETC28_string = new string[] { "ETC2" };
	private string[] ASTC8X8_STRING = new string[] { "astc" };

	public string GetGPUInfo()
	{
		string info;
		// Only the first call on a device queries the library; later calls read the stored string.
		if (!PlayerPrefs.HasKey("GPUInfo"))
		{
			info = SDKApi.U3D_GetFromLibrary<string>("A_GetExtensions");

			PlayerPrefs.SetString("GPUInfo", info);
		}
		else
		{
			info = PlayerPrefs.GetString("GPUInfo");
		}
		return info;
	}
	
	/// <summary>
	/// Case-insensitive substring test that returns true if any candidate occurs anywhere in the
	/// extension string.
	/// </summary>
	public bool IsSupport(string extension, string[] candidate) {
		extension = extension.ToLower();
		for (int i = 0; i < candidate.Length; i++) {
			if (extension.Contains(candidate[i].ToLower())) {
				return true;
			}
		}
		return false;
	}
	public GUIInfo.Support getSupportType() {

		string info = GetGPUInfo();

		if (string.IsNullOrEmpty(info))
		{
			return GUIInfo.Support.RGB16;
		}
		// Checks run in a fixed priority, so a device reporting both pvrtc and astc gets PVRTC; an
		// empty string or no match falls back to RGB16.
		if (IsSupport(info, this.PVRTC4_STRING))
		{
			return GUIInfo.Support.PVRTC;
		}
		if (IsSupport(info, this.ATC8_STRING))
		{
			return GUIInfo.Support.ATC;
		}
		if (IsSupport(info, this.DXT5_STRING))
		{
			return GUIInfo.Support.DXT;
		}
		if (IsSupport(info, this.ASTC8X8_STRING))
		{
			return GUIInfo.Support.ASTC;
		}
		if (IsSupport(info, this.ETC28_string))
		{
			return GUIInfo.Support.ETC2;
		}
		return GUIInfo.Support.RGB16;
	}
}
