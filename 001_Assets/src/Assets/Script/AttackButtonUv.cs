/*
 * Sweeps a highlight across a button by stepping the main texture offset of upLight's shared
 * material. OnEnable takes the material and sets its start offset and render queue. Update moves
 * the offset one step every mSpeed seconds until x passes ±0.8, holds it for about one second,
 * then resets it to zero and sweeps again. Because the material is shared, every renderer using it
 * moves together.
 */
using UnityEngine;

public class AttackButtonUv : MonoBehaviour {
	
	public int RenderQueue = 3006;
	public float mSpeed = 0.04f;
	public float mDic = 0.01f;
	public float mOffset;
	public bool mReverse;
	public Renderer upLight;
	public Renderer downLight;
	public bool UpdateRenderQueue;
	float mTime;
	bool mWaiting;
	
	Material sameMaterial;
	void OnEnable()
	{
		sameMaterial = upLight.sharedMaterial;
		sameMaterial.mainTextureOffset = new Vector2(1,1);
		sameMaterial.renderQueue = RenderQueue;
	}
	
	// Update is called once per frame
	void Update () {
		if(UpdateRenderQueue)
		{
			sameMaterial.renderQueue = RenderQueue;
			UpdateRenderQueue = false;
		}
		mTime += Time.deltaTime;
		
		if(!mWaiting){
			
	
			// With mSpeed 0.04 and mDic 0.01, a sweep from 0 to -0.8 takes 80 steps, about 3.2 s.
			if(mTime >= mSpeed){
				mTime=0;
				if(mReverse){
					sameMaterial.mainTextureOffset += new Vector2(mDic,mOffset);
					if(sameMaterial.mainTextureOffset.x >=0.8f){
						sameMaterial.mainTextureOffset = 
							new Vector2(sameMaterial.mainTextureOffset.x,0.8f);
						// Setting mTime to -1 makes the waiting branch hold the offset until the
						// accumulated time climbs back to 0, about one second later.
						mTime = -1;
						mWaiting = true;
					}
				}else{
					sameMaterial.mainTextureOffset += new Vector2(-mDic,-mOffset);
					if(sameMaterial.mainTextureOffset.x <=-0.8f){
						sameMaterial.mainTextureOffset = 
							new Vector2(sameMaterial.mainTextureOffset.x,-0.8f);
						mTime = -1;
						mWaiting = true;
					}
				}
			}
		}else{
			//Reset
			if(mTime >=0){
				mTime = 0;
				sameMaterial.mainTextureOffset = Vector2.zero; 
				mWaiting = false;
				
			}else{
				if(mReverse){
					if(sameMaterial.mainTextureOffset.y <= 0.8f)
					{
						sameMaterial.mainTextureOffset = new Vector2(sameMaterial.mainTextureOffset.x,0.8f);
					}
				}else{
					if(sameMaterial.mainTextureOffset.y >=-0.8f)
					{
						sameMaterial.mainTextureOffset = new Vector2(sameMaterial.mainTextureOffset.x,-0.8f);
					}
				}
				
			}
		}
	}
}
