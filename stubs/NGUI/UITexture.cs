// Stand-in for NGUI's UITexture, lets the project's code run here.
// Holds its texture and material; MakePixelPerfect takes the texture's size.
using UnityEngine;

public class UITexture : UIWidget
{
	public Material material;
	public Vector4 border;

	Texture mTexture;
	Shader mShader;

	// its own texture, else the material's
	public Texture mainTexture
	{
		get
		{
			if (mTexture != null) return mTexture;
			return material != null ? material.mainTexture : null;
		}
		set { mTexture = value; }
	}

	public Shader shader
	{
		get
		{
			if (mShader != null) return mShader;
			return material != null ? material.shader : null;
		}
		set { mShader = value; }
	}

	public override void MakePixelPerfect()
	{
		base.MakePixelPerfect();
		Texture tex = mainTexture;
		if (tex == null) return;
		width = tex.width;
		height = tex.height;
	}
}
