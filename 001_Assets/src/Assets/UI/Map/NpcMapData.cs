/*
 * Mini-map width, height and name fields; SetMapData does nothing.
 */
using UnityEngine;

public class NpcMapData : MonoBehaviour
{
	public int mMiniMapWidth;
	public int mMiniMapHeight;
	public string mMiniMapName = string.Empty;
	
	
	public void SetMapData()
	{
		
	}
	
}
