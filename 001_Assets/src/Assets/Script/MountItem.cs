// 坐骑列表里的一只坐骑, 点击选中
public class MountItem : UnityEngine.MonoBehaviour
{
	public Mount mMount;
	public int mMountID;
	public UISprite ItemSprite;
	/// <summary>
	/// NGUI click handler; while mMount is unset it does nothing, not even the sound.
	/// </summary>
	private void OnClick()
	{
		if (mMount != null)
		{
			Global.OpenCloseSound();
			mMount.MountItem_Click(mMountID);
		}
	}
}
