/*
 * Builds a server-sent dialog window from JSON. StartLoad clears earlier controls, creates a
 * label, button, check box or image for each item from the prefabs, and places each one under
 * mContent at its x and y. Check boxes are then bound to the button at their "button" index.
 * Images are fetched from cache, and pending ones stay in mImages until doItemLoad gets their url.
 * A click on any control comes back through handle, which closes the dialog and runs the control's
 * link.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using LitJson;

/// <summary>
/// 特殊对话框: 服务器发来的 "window" 对话 (XmlDataParse.mDialogHtml 含 "window"), 按内容摆文字、按钮、勾选框和图片
/// {"window":{"items":[
///   {"type":"label","text":"..","x":0,"y":0,"w":400,"h":30,"align":11,"link":"event:..","collider":0},
///   {"type":"button","text":"..","x":0,"y":0,"w":100,"h":100,"sp":"","al":"GameUI","bg":"","fontsize":22,"link":"event:..","attrrec":"false","guide":"false"},
///   {"type":"checkbox","text":"..","x":0,"y":0,"w":30,"h":30,"link":"event:..","button":0},   (button: 勾选后改第几个按钮的链接)
///   {"type":"img","url":"data/..png","x":0,"y":0,"w":100,"h":100}]}}
/// </summary>
public class NewDialogControllerSpecial : MonoBehaviour, DialogEventHandler
{
	public	Transform		mContent;				//控件的父节点
	public	UILabel			mTitleLabel;			//对话的 NPC
	public	DialogLabel		Res_Label;
	public	NewDialogButton	Res_Button;
	public	DialogCheckBox	Res_CheckBox;
	public	UITexture		Res_Image;
	public	Shader			Item_Shader;

	private	XmlDataParse	_xmlDataParse;
	private	List<GameObject>	mItems = new List<GameObject>();
	private	Dictionary<UITexture, string>	mImages = new Dictionary<UITexture, string>();	//等待下载的图片

	//开始摆放对话内容
	public	void	StartLoad(string json)
	{
		// Looked up once on the "Game" object and reused for later dialogs.
		if(_xmlDataParse == null)
		{
			_xmlDataParse	=	GameObject.Find("Game").GetComponent<XmlDataParse>();
		}
		Clear();
		if(mTitleLabel != null)
		{
			mTitleLabel.text	=	_xmlDataParse.mTalkNPCName;
		}

		JsonData items = null;
		try
		{
			JsonData data = JsonMapper.ToObject(json);
			// A parse error, or a missing "window" or "items", leaves items null and nothing is
			// built.
			if(LoginController.JsonDataContainsKey(data, "window") && LoginController.JsonDataContainsKey(data["window"], "items"))
			{
				items = data["window"]["items"];
			}
		}
		catch(Exception e)
		{
			Debug.Log("NewDialogControllerSpecial: " + e.Message);
		}
		if(items == null || !items.IsArray)
		{
			return;
		}

		List<NewDialogButton>	buttons		=	new List<NewDialogButton>();
		List<KeyValuePair<DialogCheckBox, int>>	checkBoxes	=	new List<KeyValuePair<DialogCheckBox, int>>();
		for(int i = 0; i < items.Count; i++)
		{
			JsonData item	=	items[i];
			// Missing or non-numeric sizes fall back to 100 by 100.
			int w	=	GetInt(item, "w", 100);
			int h	=	GetInt(item, "h", 100);
			string link	=	GetStr(item, "link");
			GameObject go	=	null;
			switch(GetStr(item, "type"))
			{
			case "label":
				DialogLabel label	=	(DialogLabel)Instantiate(Res_Label);
				go	=	label.gameObject;
				Place(go, item);
				// Labels get their 1-based position in the item list.
				label.init(GetStr(item, "text"), i + 1, w, h, GetInt(item, "align", 0), this, link, GetInt(item, "collider", 0));
				break;
			case "button":
				NewDialogButton button	=	(NewDialogButton)Instantiate(Res_Button);
				go	=	button.gameObject;
				Place(go, item);
				button.init(this, link, w, h, GetStr(item, "sp"), GetStr(item, "text"), GetStr(item, "al"), GetStr(item, "bg"),
					GetInt(item, "fontsize", 22), GetStr(item, "attrrec", "false"), GetStr(item, "guide", "false"));
				buttons.Add(button);
				break;
			case "checkbox":
				DialogCheckBox box	=	(DialogCheckBox)Instantiate(Res_CheckBox);
				go	=	box.gameObject;
				Place(go, item);
				box.init(this, link, w, h, GetStr(item, "text"));
				// Binding waits until all items are built, so a check box may point at a button
				// listed after it.
				checkBoxes.Add(new KeyValuePair<DialogCheckBox, int>(box, GetInt(item, "button", 0)));
				break;
			case "img":
				UITexture image	=	(UITexture)Instantiate(Res_Image);
				go	=	image.gameObject;
				Place(go, item);
				image.width		=	w;
				image.height	=	h;
				// The key is the texture, so two images with the same url are both tracked.
				mImages[image]	=	GetStr(item, "url");
				break;
			}
			if(go != null)
			{
				mItems.Add(go);
			}
		}

		//勾选框改的是它对应按钮的链接
		foreach(KeyValuePair<DialogCheckBox, int> kv in checkBoxes)
		{
			// The index counts buttons only: 0 is the first button item, whatever other items come
			// before it. Indexes out of range are ignored.
			if(kv.Value >= 0 && kv.Value < buttons.Count)
			{
				kv.Key.GetBtton(buttons[kv.Value]);
			}
		}

		// A copy is iterated because doItemLoad removes the entries that load.
		foreach(KeyValuePair<UITexture, string> kv in new List<KeyValuePair<UITexture, string>>(mImages))
		{
			doItemLoad(kv.Value);
		}
	}

	//图片下载完成 (也在摆放时先试一次缓存)
	public	void	doItemLoad(string url)
	{
		foreach(KeyValuePair<UITexture, string> kv in new List<KeyValuePair<UITexture, string>>(mImages))
		{
			if(kv.Value != url || kv.Key == null)
			{
				continue;
			}
			// Every entry reaching here shares this url, so once the data is missing, none of the
			// rest can load either.
			byte[] data = Global.netload.LoadData(url, 4611);
			if(data == null)
			{
				return;
			}
			Texture2D tex = Global.byte2texture(data);
			if(tex != null)
			{
				Material mat = new Material(Item_Shader);
				mat.mainTexture = tex;
				kv.Key.material = mat;
				// Removed only on success; a failed decode keeps the image waiting.
				mImages.Remove(kv.Key);
			}
		}
	}

	//点了对话框里的控件: 关对话框, 执行链接
	public	void	handle(string event_link, object sender)
	{
		GarteRel.Msgparam	msg	=	new	GarteRel.Msgparam();
		msg.msgType					=	UIMsgType.QUITDIALOGPANEL;
		Global.mUIReceive.SendMessage("uiToui", msg);

		if(!string.IsNullOrEmpty(event_link))
		{
			_xmlDataParse.ParseLinkText(event_link, string.Empty);
		}
	}

	private	void	Place(GameObject go, JsonData item)
	{
		go.transform.parent			=	mContent;
		go.transform.localScale		=	Vector3.one;
		go.transform.localPosition	=	new Vector3(GetInt(item, "x", 0), GetInt(item, "y", 0), -1);
		go.SetActive(true);
	}

	private	void	Clear()
	{
		foreach(GameObject go in mItems)
		{
			if(go != null)
			{
				Destroy(go);
			}
		}
		mItems.Clear();
		// Pending image entries are dropped together with their controls, so a late download
		// cannot reach a destroyed texture.
		mImages.Clear();
	}

	private	static	string	GetStr(JsonData data, string key, string def = "")
	{
		// Missing keys and JSON null both give the default.
		if(!LoginController.JsonDataContainsKey(data, key) || data[key] == null)
		{
			return def;
		}
		return data[key].ToString();
	}

	private	static	int		GetInt(JsonData data, string key, int def)
	{
		int value;
		// Parses the string form, so numbers written as strings in the JSON also work.
		if(int.TryParse(GetStr(data, key), out value))
		{
			return value;
		}
		return def;
	}
}
