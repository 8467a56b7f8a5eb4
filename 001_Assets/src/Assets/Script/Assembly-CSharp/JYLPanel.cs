/*
 * Keeps one static history of at most ten '#'-separated entries that every panel instance shares.
 * Each open panel shows the entries newest first, as clickable items in a scroll list.
 * MakeJYLPanelParam builds an entry from a message's seed, and AddParam stores it. An open panel
 * rebuilds its items in AddMsg. Clicking an item marks the panel as closed by click, runs that
 * entry's link text with its seed and then destroys the panel. Destroying the panel empties the
 * shared history and, unless an item was clicked, sends a cancel link.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class JYLItem : MonoBehaviour
{
	public UISprite spriteHead;
	public UILabel labelName;
	public UILabel labelDesc;

	private JYLPanel panel;
	private string buttonEvent;
	private int seed;

	public void Init(JYLPanel panel, string content, int seed)
	{
		this.panel = panel;

		HandleContent(content);

		this.seed = seed;
	}

	private void HandleContent(string content)
	{
		// Empty fields are removed, so the later indexes shift. Fields are read by index: 0 is the
		// head sprite, 1 the name, 2 the level, 3 a suffix shown unless it is "0", 4 the
		// description and 5 the link. Fewer than six fields throws.
		string[] contents = content.Split(new char[] { '#' }, StringSplitOptions.RemoveEmptyEntries);
		spriteHead.spriteName = contents[0];
		labelName.text = contents[1] + "\nLv." + contents[2];
		if (!contents[3].Equals("0"))
		{
			labelName.text += "[" + contents[3] + "转]";
		}
		labelDesc.text = contents[4];
		buttonEvent = contents[5];
	}

	public void OnItemClick()
	{
		panel.DoItemClick();

		// DoItemClick runs first, so isClickAndClose is already set when Destroy triggers
		// OnDestroy, and OnDestroy then skips the cancel link.
		XmlDataParse.mInstance.ParseLinkText(buttonEvent, string.Empty, false, seed);

		Destroy(panel.gameObject);
	}
}

public class JYLPanel : MonoBehaviour
{
	public JYLItem itemPrefab;
	public Transform itemTransform;
	public UIScrollBar slider;

	private UIMsgReceive uiMsgReceive;
	private bool isClickAndClose;
	private List<JYLItem> itemList = new List<JYLItem>();

	public class LoadJYLPanelParam
	{
		public string content;
		public int seed;
	}

	private static List<LoadJYLPanelParam> paramList = new List<LoadJYLPanelParam>();

	public static LoadJYLPanelParam MakeJYLPanelParam(Dictionary<object, object> MSG, string data)
	{
		// MSG must hold an int under "seed", or the cast throws.
		int seed = (int)MSG["seed"];
		LoadJYLPanelParam param = new LoadJYLPanelParam()
		{
			content = data,
			seed = seed
		};
		return param;
	}

	public static string GetHeadParam(LoadJYLPanelParam param)
	{
		string[] contents = param.content.Split(new char[] { '#' }, StringSplitOptions.RemoveEmptyEntries);
		return contents[0];
	}

	public static void AddParam(LoadJYLPanelParam param)
	{
		for (int i = 0; i < paramList.Count; i++)
		{
			LoadJYLPanelParam p = paramList[i];

			string[] oldContents = p.content.Split(new char[] { '#' }, StringSplitOptions.RemoveEmptyEntries);
			string[] curContents = param.content.Split(new char[] { '#' }, StringSplitOptions.RemoveEmptyEntries);

			// An entry whose field 1 matches an older one replaces it, which moves that entry to
			// the newest position.
			if (oldContents[1].Equals(curContents[1]))
			{
				paramList.Remove(p);
				break;
			}
		}

		//保证大于10条信息的时候移除最旧的
		if (paramList.Count == 10)
		{
			// This check runs after the duplicate removal, so replacing an entry never also drops
			// the oldest one.
			paramList.RemoveAt(0);
		}

		paramList.Add(param);
	}

	public static void ClearParam()
	{
		paramList.Clear();
	}

	private void Start()
	{
		uiMsgReceive = Global.mUIReceive.GetComponent<UIMsgReceive>();
		slider.barSize = 0.4f;
		slider.Velvovan_IsChange = true;
		
		RefreshView();
	}

	private void OnDestroy()
	{
		PrepareClose();

		if (!isClickAndClose)
		{
			//主动关闭界面的时候，必须相应关闭的请求到服务器才行
			XmlDataParse.mInstance.ParseLinkText("event:clienttalk_cancel10112", string.Empty, false, 0);
		}
	}

	public void DoItemClick()
	{
		isClickAndClose = true;
		uiMsgReceive.PanelOut(true);
	}

	public void AddMsg(LoadJYLPanelParam param)
	{
		AddParam(param);

		// RefreshView appends an item for every stored entry, so the old items must be destroyed
		// first or they would be duplicated.
		ClearAll();
		RefreshView();
	}

	private void ClearAll()
	{
		foreach (JYLItem item in itemList)
		{
			Destroy(item.gameObject);
		}

		itemList.Clear();
	}

	/// <summary>
	/// 重新刷新显示的记录
	/// </summary>
	private void RefreshView()
	{
		//由于是按照时间顺序保存的记录，在显示需要按照相反的顺序呈现
		for (int i = paramList.Count - 1; i >= 0; i--)
		{
			LoadJYLPanelParam p = paramList[i];
			HandleParam(p.content, p.seed);
		}

		slider.value = 0;
	}

	public void PrepareClose()
	{
		// Clearing the shared history here means the next panel starts empty.
		uiMsgReceive.jylPanel = null;
		ClearParam();
	}

	private void HandleParam(string content, int seed)
	{
		JYLItem item = MakeItem();
		item.Init(this, content, seed);
		itemList.Add(item);
	}

	private JYLItem MakeItem()
	{
		int itemCount = itemList.Count + 1;

		JYLItem item = Instantiate(itemPrefab) as JYLItem;
		item.transform.parent = itemTransform;
		// Items stack downward 90 units apart: the first sits at y -90 and the third at y -270.
		item.transform.localPosition = new Vector3(0, 0 - itemCount * 90);
		item.transform.localScale = Vector3.one;

		return item;
	}
}
