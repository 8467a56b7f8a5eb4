/*
 * Shifts bundle bytes down by a position-based amount and starts async bundle loads from the
 * result.
 */
using UnityEngine;

public class AfDecode  {
	#region 加解密

	private const int CHUNK_SIZE = 9;

	public static byte[] decryptData(byte[] data) {
		int num = 0;
		// Index 600 loses 2 (600>>9 is 1); the array is changed in place and bytes wrap below
		// zero.
		for(int i = data.Length - 1; i >= 0 ; i--){
			num = (i >> 9) + 1;
			data[i] = (byte)(data[i] - num);
		}
		
		return data;
	}

	public static AssetBundleCreateRequest deCodeWWW(WWW www)
	{ 
		if (www.error != null)
		{ 
			Debug.Log(www.error);

		}

		if (www.assetBundle != null)
		{
			www.assetBundle.Unload(false);
		}
		
		byte[] buf = AfDecode.decryptData(www.bytes);
		
		
		AssetBundleCreateRequest requestset = AssetBundle.LoadFromMemoryAsync(buf);

		buf = null;
		return requestset;

	}


	#endregion 加解密
}
