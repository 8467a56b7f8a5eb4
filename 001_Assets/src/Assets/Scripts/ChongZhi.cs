/*
 * Builds the recharge panel from a server message. Init keeps the text before the first '?', reads
 * the exchange rate from each #a_b# token and strips those tokens. PostBMPData parses the rest
 * into the parallel RMB and ZSYB lists. chongzhiInit then creates one CZPrefab per pair in a
 * two-column grid under RightPanel. Each entry gets its matching BOX prefab and, when its bonus is
 * positive, a ZENGSONG label.
 */
using UnityEngine;
using System.Collections.Generic;
using GarteRel;
using System.Text.RegularExpressions;

//充值
public class ChongZhi : MonoBehaviour {
	public UISprite DuiHuanLvSprite;
	//标题
	public UISprite mTitle;
	//面板
	public Transform RightPanel;
	public GameObject CZPrefab;
	public GameObject ZENGSONG;
	public UIMsgReceive _UIMsgReceive;
	public List<GameObject> BOX=new List<GameObject>();
	List<int> RMB=new List<int>();
	List<int> ZSYB=new List<int>();
	int DuiHuanLv;
	void Awake(){
		DuiHuanLvSprite.spriteName="1_100";
		DuiHuanLvSprite.MakePixelPerfect();
	}
	public void Init(string msg)
	{
		// Only the segment before the first '?' is parsed; anything after it is ignored.
		string[] str=msg.Split(new char[]{'?'});
		string MsgInfo=str[0];
		//解析#20_200#格式
		Regex pattern = new Regex(@"#(.*?)#");
		
		MatchCollection matches = pattern.Matches(MsgInfo);			
		
		if(matches.Count>0)
		{
			foreach(Match match in matches)
			{
				string msg1=match.Value;
				msg1=msg1.Replace("#",string.Empty);
				int first=0;
				int.TryParse(msg1.Split(new char[]{'_'})[0],out first);
				int last=0;
				int.TryParse(msg1.Split(new char[]{'_'})[1],out last);
				// Integer division, so #20_200# gives 200/20 = 10. The first number must be
				// nonzero. With several tokens, the last one sets the rate.
				DuiHuanLv=last/first;
				// The token is removed so that only the amount pairs reach PostBMPData.
				MsgInfo=MsgInfo.Replace(match.Value,string.Empty);
			}
		}
		
		PostBMPData(MsgInfo);
	}
	void PostBMPData(string type)
	{
		if(type!=string.Empty)
		{
			// Each non-empty ':' segment must contain '_'. For example, "6_0:30_300:" gives RMB
			// [6,30] and ZSYB [0,300].
			for(int i=0;i<type.Split(new char[]{':'}).Length;i++)
			{
				if(!string.IsNullOrEmpty(type.Split(new char[]{':'})[i]))
				{
					int temp1=0;
					int temp2=0;
					int.TryParse(type.Split(new char[]{':'})[i].Split(new char[]{'_'})[0],out temp1);
					int.TryParse(type.Split(new char[]{':'})[i].Split(new char[]{'_'})[1],out temp2);
					RMB.Add(temp1);
					ZSYB.Add(temp2);
				}
			}
			chongzhiInit();
		}
	}
	void chongzhiInit()
	{
		for(int i=0;i<RMB.Count;i++)
		{
			GameObject CZPrefabOBj=(GameObject)GameObject.Instantiate(CZPrefab);
			CZPrefabOBj.name="CZPrefab"+i;
			CZPrefabOBj.transform.parent=RightPanel;
			CZPrefabOBj.transform.localScale=Vector3.one;
			float pox=0;
			float poy=0;
			// The column comes from i%2 and the row from i/2, with rows 144 apart. For example,
			// i=5 gives x=210, row 2, y=-120. From i=8 on, y stays 0.
			if(i%2==0)
			{
				pox=-210;
			}else{
				pox=210;
			}
			if(i/2==0)
			{
				poy=168;
			}
			if(i/2==1)
			{
				poy=24;
			}
			if(i/2==2)
			{
				poy=-120;
			}
			if(i/2==3)
			{
				poy=-264;
			}
			
			CZPrefabOBj.transform.localPosition=new Vector3(pox,poy,-1);
			
			CZPrefab temp1=CZPrefabOBj.GetComponent<CZPrefab>();
			temp1._UIMsgReceive=_UIMsgReceive;
			// The shown yuanbao amount is the price times the rate, for example 30*10=300.
			temp1.yuanbao.text=(RMB[i]*DuiHuanLv).ToString();
			temp1.rmb.text="￥ "+RMB[i];
			temp1.DuiHuanLv=DuiHuanLv;
			temp1.Money=RMB[i];

			//盒子
			GameObject BOX2=(GameObject)Instantiate(BOX[i]);
			BOX2.transform.parent=temp1.gameObject.transform;
			BOX2.transform.localScale=Vector3.one;
			BOX2.transform.localPosition=new Vector3(-108,0,0);

			//赠送元宝
			if(ZSYB[i]>0)
			{
			GameObject ZENGSONG1=(GameObject)Instantiate(ZENGSONG);
			ZENGSONG1.transform.parent=temp1.gameObject.transform;
			ZENGSONG1.transform.localScale=Vector3.one;
			ZENGSONG1.transform.localPosition=new Vector3(-200,-48,0);
			ZengSong temp2=ZENGSONG1.GetComponent<ZengSong>();
			temp2.yuanbao.text=ZSYB[i].ToString();
			}
		}
	}
	/// <summary>
	/// Plays the click sound, then asks the UI receiver to open the activity view with param 1.
	/// </summary>
	void OpenCZJL()
	{
		PlaySound();
		Msgparam Msg=new Msgparam();
		Msg.msgType=(int)emMsgType.type_Activity;
		Msg.param=(int)1;
		Msg.msgDirection=2;
		Global.mUIReceive.SendMessage("uiToui",Msg);
	}
	
	void PlaySound(){
		Global.OpenCloseSound();
	}
}
