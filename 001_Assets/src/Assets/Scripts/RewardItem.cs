using UnityEngine;

// 奖励物品格子: 图标, 品质光效, 名称, 数量 (点击由 UIButtonMessage 发给所在面板的 ShowItemTips)
public class RewardItem : MonoBehaviour {

	public UITexture mIcon;
	public UISprite mEffect;				//品质光效 (Blue/Purple/Yellow/Orange/Red)
	public UILabel mNameLabel;
	public UILabel mNumLabel;
	public GameObject mLoading;
	public Shader Item_Shader;

	public int mTypeID;						//物品类型id
	public string mName = string.Empty;		//物品名称 (ShowItemTips 用)
	public string mIconUrl = string.Empty;
	public int mLoadType = 6409;			//下载完成时 dataLoadOk 的分类

	private bool mIconLoaded;
	private float mRetryTime;

	/// <summary>
	/// iconUrl 图标路径, effect 品质光效名 (空为无), name 名称, count 数量, typeId 物品类型id (0 为未知)
	/// </summary>
	public void SetData(string iconUrl, string effect, string name, string count, int typeId)
	{
		mIconUrl = iconUrl;
		mName = name;
		if (typeId != 0)
			mTypeID = typeId;
		if (mNameLabel != null)
			mNameLabel.text = name;
		if (mNumLabel != null)
			mNumLabel.text = (string.IsNullOrEmpty(count) || count == "1") ? string.Empty : count;
		if (mEffect != null)
		{
			mEffect.gameObject.SetActive(!string.IsNullOrEmpty(effect));
			mEffect.spriteName = effect;
		}
		mIconLoaded = false;
		LoadIcon();
	}

	/// <summary>
	/// 从缓存取图标, 还没下载完就等下载
	/// </summary>
	public void LoadIcon()
	{
		if (string.IsNullOrEmpty(mIconUrl) || mIconLoaded)
			return;
		byte[] data = Global.netload.LoadData(mIconUrl, mLoadType);
		if (data != null)
		{
			Texture2D tex = Global.byte2texture(data);
			if (tex != null)
			{
				Material mat = new Material(Item_Shader);
				mat.mainTexture = tex;
				mIcon.material = mat;
				mIconLoaded = true;
			}
		}
		if (mLoading != null)
			mLoading.SetActive(!mIconLoaded);
	}

	void Update()
	{
		if (mIconLoaded || string.IsNullOrEmpty(mIconUrl))
			return;
		//图标下载中,隔一会儿再看缓存
		mRetryTime += Time.deltaTime / Time.timeScale;
		if (mRetryTime >= 0.5f)
		{
			mRetryTime = 0;
			LoadIcon();
		}
		if (mLoading != null)
			mLoading.transform.Rotate(new Vector3(0, 0, -8));
	}
}
