/*
 * Shows a dialog item texture. init resets its rotation, applies a positive depth and activates
 * it, and a click opens item tips for the stored typeid.
 */
using UnityEngine;

public class DialogTexture : MonoBehaviour {

	public	UITexture	mTexture;
	public	UIMsgReceive uimsgReceive;
	public	bool	isEmpty	=	true;
	
	private	int	typeid;
	private	int	depth;
	
	public	Texture	LoadingTexture;
	
	public	void	init(int typeid, int depth)
	{
		this.typeid = typeid;
		this.depth = depth;

		TextureInit();
	}
	
	void	Update()
	{
		if (mTexture != null && mTexture.mainTexture != null)
		{
			// A texture with this name spins 5 degrees per frame, so its speed follows the frame
			// rate.
			if (mTexture.mainTexture.name == "yuanl")
				mTexture.transform.localEulerAngles-=new Vector3(0, 0, 5);
		}
	}
	
	public	void	doAutoRotation()
	{
		AutoRotation();
	}
	
	private	void	AutoRotation()
	{
		// The loading texture replaces the image only while isEmpty is true.
		if (isEmpty)
			mTexture.mainTexture = LoadingTexture;
	}
	
	void	OnClick()
	{
		uimsgReceive._xmlDataParse._ItemTipsPanel.Init(null, typeid, string.Empty, true, true, -1);
	}
	
	
	private	void	TextureInit()
	{

		mTexture.transform.localEulerAngles = new Vector3(0, 0, 0);
		
		if(depth > 0)
		{
			mTexture.GetComponent<UIWidget>().depth = depth;
		}
		
		mTexture.gameObject.SetActive(true);
	}
}
