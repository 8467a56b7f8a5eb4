/*
 * Runs a gift-pack activity window. Init sends a server request chosen by window id, and for
 * window 123 also finds the human, content and title sprites and the money label. RecieveMessage
 * stores the reply's type and its comma-separated item names, and swaps artwork and price for
 * types 6 and 4. ShowItem then matches those names against the shared item definitions and loads
 * each icon into its texture slot, and Update_RoleIcon reloads an icon when called with its path.
 * Item clicks open a description popup through ShowIntro, which Update keeps aligned and closes.
 */
using UnityEngine;
using System.Collections.Generic;
using InterMsg;

public class SCLBActivity : MonoBehaviour {
	GameObject IntroPref;
	public GameObject ItemPanel;
	public Shader Item_Shader;
	public UITexture[] tex;
	/// <summary>
	/// Last reply type; it picks the artwork in RecieveMessage and is passed to GetGift by the
	/// buttons.
	/// </summary>
	int type;
	string[] itemName;
	int count;
	/// <summary>
	/// Parallel to tex: slot i holds the type id shown there, or 0 when no name matched; it stays
	/// null until ShowItem runs, so ShowIntro does nothing before then.
	/// </summary>
	int[] ItemId;
	GameObject ShowPanel;
	ShowPanel sp;
	bool isShowPanel;
	Transform TopAnchor;
	List<InterItemDef> ItemItArr = new List<InterItemDef>();
	
	UISprite human;
	UILabel moneyLabel;
	UISprite content;
	UISprite title;
	
	/// <summary>
	/// Cached local y of the window, so Update re-inits the popup only when the window has actually
	/// moved.
	/// </summary>
	float MoveY;
	void Start () {
		IntroPref = (GameObject)Resources.Load("GameController/Prefab/Chat/mPanel", typeof(GameObject)) as GameObject;
		TopAnchor = Global.mUIReceive.GetComponent<UIMsgReceive>().TopAnchor.transform;
		MoveY = gameObject.transform.localPosition.y;
	}
	void Update(){
		// Keeps an open popup placed correctly while the window slides.
		if (MoveY != gameObject.transform.localPosition.y && sp != null) {
			MoveY = gameObject.transform.localPosition.y;
			sp.Init(MoveY);
		}
		if (isShowPanel) {
			// Each mouse release outside the popup adds to count, and the popup closes when count
			// reaches 2. ShowIntro resets count to 0, so a single stray release does not close it.
			if(Input.GetMouseButtonUp(0) && (!sp.isClickPanel)){
				count++;
				if(count>1){
					count = 0;
					if(ShowPanel != null)
					{
						Destroy(ShowPanel);
						ShowPanel = null;
						sp = null;
					}
					isShowPanel = false;
					return;
				}
			}
			if(sp.isClosePanel){
				if(ShowPanel != null)
				{
					Destroy(ShowPanel);
					ShowPanel = null;
					sp = null;
				}
				isShowPanel = false;
				return;
			}
			// Consumes the inside-click flag every frame, so a click on the popup never counts
			// toward closing it.
			if(sp.isClickPanel){
				sp.isClickPanel = false;
			}
		}
	}
	public void Init(int windId){
		count = 0;
		// Sized to the slots so ShowItem can run before any reply; its entries stay null until
		// RecieveMessage fills them.
		itemName = new string[tex.Length];
		switch (windId) {
		case 119://至尊VIP
			Global.mInterClient.IconTalk("svip", "", "100");
			break;
		case 120://花间玩泉
			Global.mInterClient.IconTalk("hjwq", "", "100");
			break;
		case 121://助界礼包
			Global.mInterClient.IconTalk("zjjn", "", "100");
			break;
		case 123://千玩风尚
			Global.mInterClient.IconTalk("qwfw", "", "100");
			// Only this window binds the sprites and label that RecieveMessage later changes.
			UISprite[] s = this.gameObject.GetComponentsInChildren<UISprite>();
			for(int i =0;i<s.Length;i++)
			{
				if(s[i].name=="human")
				{
					human = s[i];
				}
				else if(s[i].name=="content")
				{
					content = s[i];
				}
				else if(s[i].name=="title")
				{
					title = s[i];
				}
			}
			moneyLabel = gameObject.GetComponentInChildren<UILabel>();
			moneyLabel.text = "";
			break;
		case 126://助广包裹
			Global.mInterClient.IconTalk("zgbq", "", "100");
			break;
		case 130:
			Global.mInterClient.ShowPanel(1);
			break;
		default:
			break;
		}
	}
	
	/// <summary>
	/// Reads several fields but acts only on txt, which is shown as an alert after markup
	/// conversion; a missing key throws at its lookup.
	/// </summary>
	public void Reco(System.Object msg) {
		Dictionary<object, object> recDic = (Dictionary<object, object>)msg;
		int window = (int)recDic["window"];
		int xx = (int)recDic["xx"];
		int yy = (int)recDic["yy"];
		string txt = (string)recDic["txt"];
		if (txt!="") {
			Global.Alert(TipStringHander(txt));
		}
		string goodname = (string)recDic["goodname"];
	}
	
	public void RecieveMessage(System.Object msg) {
		Dictionary<object, object> reco = (Dictionary<object, object>)msg;//获取服务器返回消息
		type = (int)reco["type"];
		// Both known types take their atlas from the title sprite; any other type leaves the
		// artwork as it is.
		if(type==6){
			human.atlas = title.atlas;
			content.atlas = title.atlas;
			human.spriteName = "zhuguang_ren";
			human.MakePixelPerfect();
			content.spriteName = "qianwan_zi2";
			content.MakePixelPerfect();
			moneyLabel.text = "4500";
		}
		else if(type==4){
			human.atlas = title.atlas;
			content.atlas = title.atlas;
			human.spriteName = "qianwan_ren";
			human.MakePixelPerfect();
			content.spriteName = "qianwan_zi3";
			content.MakePixelPerfect();
			moneyLabel.text = "10800";
		}
		int stat = (int)reco["stat"];
		string item = (string)reco["itemname"];
		// TrimEnd drops trailing commas, so "a,b," splits to two names rather than leaving an
		// empty third.
		itemName = item.TrimEnd(',').Split(',');
	}
	public void ShowItem(){
		Texture2D texture = new Texture2D(1, 1);
		// Clears every slot first, so a slot with no match ends up blank instead of showing an old
		// icon.
		for (int i = 0; i < tex.Length; i++) {
			tex[i].shader = (Shader)null;
			tex[i].mainTexture = (Texture)null;
			tex[i].material = (Material)null;
		}
		ItemItArr.Clear ();
		ItemId = new int[tex.Length];
		for (int i = 0; i < tex.Length; i++) {
			lock(Global.mInterClient.mItemDesp2){
				foreach (InterItemDef item in Global.mInterClient.mItemDesp2.Values){
					// A slot matches by exact name. With 5 slots and 3 names, slots 3 and 4 never
					// match and keep id 0.
					if (i < itemName.Length && itemName[i] == item.mName) {
						ItemItArr.Add (item);
						ItemId[i] = item.mTypeID;
						string Iconid = ToolsID2String.tran(item.mIconID);
						string url = "data/i/" + Iconid + ".png";
						byte[] a = Global.netload.LoadData(url, 4150);
						// When the data is null the slot stays empty, and Update_RoleIcon can fill
						// it later.
						if (a != null) {
							texture = Global.byte2texture(a);
							if(texture!=null){
								Material MA=new Material(Item_Shader);
								MA.mainTexture = texture;
								tex[i].material=MA;
								texture = null;
								MA = null;
							}
						}
					}
				}
			}
		}
	}
	public void Update_RoleIcon(string url)
	{
		Texture2D texture = new Texture2D(1, 1);
		for (int i = 0; i < ItemItArr.Count; i++) {
			string Iconid = ToolsID2String.tran(ItemItArr[i].mIconID);
			string url1 = "data/i/" + Iconid + ".png";
			// Finds the slot by comparing the rebuilt icon path with the given one.
			if(url1==url){
				byte[] a = Global.netload.LoadData(url1, 4150);
				if (a != null) {
					texture = Global.byte2texture(a);
					if (texture != null) {
						Material MA=new Material(Item_Shader);
						MA.mainTexture = texture;
						tex [i].material = MA;
						texture = null;
						MA = null;
					}
				}
				
			}
		}
	}
	
	void ShowIntro(int pos){
		if (ItemId == null) {
			return;
		}
		string des = "";
		count = 0;
		lock(Global.mInterClient.mItemDesp2.Values){
			foreach(var obj in Global.mInterClient.mItemDesp2.Values){
				InterItemDef id = (InterItemDef)obj;
				if (id.mTypeID == ItemId [pos]) {
					id = Global.mInterClient.mItemDesp2 [id.mTypeID];
					des = TipStringHander(id.mDesp);
				}
			}
		}
		if (ShowPanel != null) {
			Destroy (ShowPanel);//摧毁面板tipPnael
			ShowPanel = null;
			sp = null;
		}
		ShowPanel = GameObject.Instantiate (IntroPref) as GameObject;	//聊天框
		
		sp = ShowPanel.GetComponent<ShowPanel>();
		sp.Init (MoveY);
		ShowPanel.transform.parent = gameObject.transform;
		// Slots from index 2 up share slot 2's x. The y offset is the top anchor minus the popup
		// background's offset and the window's own y.
		if (pos >= 2) {
			ShowPanel.transform.localPosition = new Vector3 (tex [2].transform.localPosition.x, TopAnchor.localPosition.y - sp.bgSprite.transform.localPosition.y - gameObject.transform.localPosition.y, -10);
		} else {
			ShowPanel.transform.localPosition = new Vector3 (tex [pos].transform.localPosition.x, TopAnchor.localPosition.y -sp.bgSprite.transform.localPosition.y-gameObject.transform.localPosition.y, -10);
		}
		ShowPanel.transform.localScale = Vector3.one;
		// The popup reuses the slot's icon material rather than loading it again.
		sp.texture.material = tex [pos].material;
		UILabel ItemLabel = ShowPanel.GetComponentInChildren<UILabel> ();
		ItemLabel.text = des;
		isShowPanel = true;
	}
	/// <summary>
	/// Converts markup into the label's color syntax, so "&lt;font
	/// color='#ff0000'&gt;Hi&lt;/font&gt;&lt;br&gt;" becomes "[ff0000]Hi\n"; null or empty input is
	/// returned unchanged.
	/// </summary>
	private string TipStringHander(string desp)
	{
		if (!string.IsNullOrEmpty(desp))
		{
			desp = desp.Replace("<br>", "\n");
			desp = desp.Replace("<br/>","\n");
			desp = desp.Replace("</br>","");
			desp = desp.Replace("<font color='#","[");
			desp = desp.Replace("'>","]");
			desp = desp.Replace("</font>","");
		}
		return desp;
	}
	void OtherClick(){
        GarteRel.Msgparam msgPar = new GarteRel.Msgparam();
        msgPar.msgType = 12288;
        // Passes this window along with the message so the receiver knows which one sent it.
        msgPar.param = gameObject;
        Global.mUIReceive.SendMessage("uiToui", msgPar);
	}
	void GetButton_Click(){
		Global.mInterClient.GetGift(type);
	}
	void RechargeButton_Click(){
		GarteRel.Msgparam msgPar = new GarteRel.Msgparam();
		msgPar.msgType = 5890;
		Global.mUIReceive.SendMessage("uiToui", msgPar);
	}
	void OpenButton_Click(){
		// Message 4113 goes out only when the coin balance meets the price label for that type,
		// but GetGift(type) runs in every case.
		if (type == 6&&Global.mInterClient.mMainCharacter.mVCoin>= 4500) {
			GarteRel.Msgparam msgPar = new GarteRel.Msgparam();
			msgPar.msgType = 4113;
			Global.mUIReceive.SendMessage("uiToui", msgPar);
		} else if(type==4&&Global.mInterClient.mMainCharacter.mVCoin>= 10800){
			GarteRel.Msgparam msgPar = new GarteRel.Msgparam();
			msgPar.msgType = 4113;
			Global.mUIReceive.SendMessage("uiToui", msgPar);
		}
		Global.mInterClient.GetGift(type);
	}
	/// <summary>
	/// Item1 through Item5 map to slots 0 through 4.
	/// </summary>
	void Item1_Click(){
		ShowIntro(0);
	}
	void Item2_Click(){
		ShowIntro(1);
	}
	void Item3_Click(){
		ShowIntro(2);
	}
	void Item4_Click(){
		ShowIntro(3);
	}
	void Item5_Click(){
		ShowIntro(4);
	}
	void PlaySound()
	{
		Global.OpenCloseSound();
	}
}
