/*
 * Shows a popup for a skill the main character has just activated. GetSkillActive finds the skill
 * by type ID in the character's skill table, fills the name and icon, and may send an open message
 * over "uiToui". Once opened, Update counts 2.5 real seconds and StartAnim shrinks the popup,
 * whose tween end calls CloseActivate to send the close message. Update_SkillIcon applies the icon
 * if it arrives later, and OnDestroy clears the chat's tip flag.
 */
using UnityEngine;
using System.Collections.Generic;

public class ActivateTips : MonoBehaviour {
	public UILabel NameLabel;
	public UITexture SkillTex;
	public ChatMessage _ChatMessage;
	private int skillPosition;
	private float time = 0;
	private bool isopen = false;
	private InterMsg.InterSkill mInterSkill;
	private int mSkilltype;
	void Update(){
		if(isopen){
			// Dividing by timeScale turns scaled frame time back into real seconds, e.g. deltaTime
			// 0.01 at timeScale 0.5 adds 0.02, so slow motion does not stretch the 2.5 s display.
			time += Time.deltaTime / Time.timeScale;
			if(time > 2.5f){
				// Clearing the flag first makes StartAnim run once per opening.
				isopen = false;
				StartAnim();
			}
		}
	}
	public void GetSkillActive(object msg){
		isopen = true;
		int skilltype = (int)msg;
		lock(Global.mInterClient.mMainCharacter.mSkills){
			foreach(var key in Global.mInterClient.mMainCharacter.mSkills.Keys){
				InterMsg.InterSkill mInterSkills = 
					(InterMsg.InterSkill)Global.mInterClient.mMainCharacter.mSkills[key];
				if(mInterSkills.mTypeID == skilltype){
					byte[] data = null;
					// Kept so Update_SkillIcon can rebuild this icon's url and match later
					// deliveries.
					skillPosition = mInterSkills.mTypeID;
					string url = "data/s/skill" + mInterSkills.mTypeID.ToString() + ".jpg";
					// A null result leaves the icon unchanged here; Update_SkillIcon sets it when
					// called with the same url.
					data = Global.netload.LoadData(url,(int)Global.ELocalFileType.elft_SkillPic);
					NameLabel.text = SkillParam.SkillName[mInterSkills.mTypeID+""];
					if(mInterSkills.mTypeID == 401
					   || mInterSkills.mTypeID == 504 
					   || mInterSkills.mTypeID == 405 ){
						DisplayMap.mTarget.SetDefaultSkill(mInterSkills.mTypeID);
						DisplayMap.mOneSkill = mInterSkills.mTypeID;
					}
					mInterSkill = mInterSkills;
					mSkilltype = skilltype;
					// Only the first SkillParam.data row whose column 0 equals the skill ID and
					// whose column 1 is 0 sends the open message, carrying the skill ID and the
					// icon's world position.
					for(int i = 0;i<SkillParam.data.GetLength(0);i++){
						if(SkillParam.data[i,0] == mInterSkill.mTypeID && SkillParam.data[i,1] == 0){
							GarteRel.Msgparam msg1 = new GarteRel.Msgparam();
							msg1.msgType = (int)Global.EMessageType.EMT_OpenActivateTip;
							Dictionary<string,object> dic = new Dictionary<string,object>();
							dic["SkillID"] = mSkilltype;
							dic["Pos"] = SkillTex.transform.position;
							msg1.param = dic;
							Global.mUIReceive.SendMessage("uiToui", msg1);
							break;
						}
					}
					if(data != null){
						Texture2D tex = new Texture2D(4, 4,Global.TextureFormatMode,false);
						tex = Global.byte2texture(data);
						
						if(tex != null){
							SkillTex.mainTexture = tex;
						}
					}
					break;
				}
			}
		}
	}

	void StartAnim(){
		// Shrinks the popup over 0.4 s in local space, then iTween calls CloseActivate(true) on
		// this object.
		iTween.ScaleTo(this.gameObject, iTween.Hash("scale", new Vector3(0.001f, 0.001f, 1),
		                                            "time", 0.4f, "easeType",iTween.EaseType.linear,"islocal",true,
		                                            "oncomplete","CloseActivate","oncompleteparams",true,"oncompletetarget",this.gameObject));
		
	}


	public void Update_SkillIcon(string url)
	{
		string new_url = "data/s/skill" + skillPosition.ToString() + ".jpg";
		if(url == new_url)
		{
			byte[] data = Global.netload.LoadData(url, 1033);
			if(data != null)
			{
				Texture2D tex = new Texture2D(4, 4, Global.TextureFormatMode, false);
				tex = Global.byte2texture(data);
				if(tex != null)
				{
					SkillTex.mainTexture = tex;
				}
			}
		}
	}
	public void CloseActivate(bool gc_clean = true)
	{
		GarteRel.Msgparam msg = new GarteRel.Msgparam();
		msg.msgType = (int)Global.EMessageType.EMT_CloseActivateTip;
		msg.param = gc_clean;
		Global.mUIReceive.SendMessage("uiToui", msg);
	}

	void OnDestroy()
	{
		iTween.Stop(this.gameObject);
		// Resets the chat's flag so another skill tip can be shown.
		_ChatMessage.IsShowSkillTip = false;
	}
}
