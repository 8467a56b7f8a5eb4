/*
 * Shows one chat entry in an NGUI label. init writes the text with each [%N%] code swapped for a
 * full-width blank and sizes the label to the wrap width. It then either finishes at once or, a
 * frame later, lays face sprites over the blanks through RealDecodeEmo. AppendAttachChatTextTop
 * waits on isDecoded before stacking entries, and clicked links go back to the owner.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;

// 一条聊天记录: 文字 (可换行), 表情 [%N%] 换成表情图, 点链接交给所属的聊天面板
public class ChatText : MonoBehaviour
{
	const string FACE_BLANK = "　";				//表情占的位置 (一个全角空格)
	static readonly Regex FaceReg = new Regex(@"\[%(\d+)%\]");

	public UILabel label;
	public bool isDecoded;						//表情是否已换成图
	public int lineSpace = 4;					//与上一条的间距

	protected ChatEventHandler owner;
	protected int type;							//频道
	protected int maxWidth;
	protected string rawText = string.Empty;
	protected List<UISprite> faces = new List<UISprite>();

	/// <summary>
	/// owner 聊天面板, fontSize 字号, width 最大宽度, type 频道, text 内容, decode 是否把表情换成图
	/// </summary>
	public void init(ChatEventHandler owner, int fontSize, int width, int type, string text, bool decode)
	{
		this.owner = owner;
		this.type = type;
		this.maxWidth = width;
		rawText = text ?? string.Empty;
		if (label == null)
			label = GetComponentInChildren<UILabel>();
		label.pivot = UIWidget.Pivot.TopLeft;
		label.fontSize = fontSize;
		label.text = FaceReg.Replace(rawText, FACE_BLANK);
		FitSize();

		if (decode && FaceReg.IsMatch(rawText))
		{
			isDecoded = false;
			StartCoroutine(decodeEmo());
		}
		else
		{
			isDecoded = true;
			AfterFill();
		}
	}

	//按最大宽度折行, 高度跟着行数
	void FitSize()
	{
		int lines = 0;
		foreach (string line in label.text.Split('\n'))
		{
			float w = MeasureWidth(line);
			// An empty line still takes one row; with maxWidth 200, a 450-wide line takes
			// ceil(2.25) = 3 rows.
			lines += Mathf.Max(1, Mathf.CeilToInt(w / maxWidth));
		}
		label.width = maxWidth;
		label.height = lines * label.fontSize + (lines - 1) * label.spacingY;
	}

	//一行字不折行时的宽度 (量完还原标签)
	float MeasureWidth(string line)
	{
		string text = label.text;
		int width = label.width;
		int height = label.height;
		// ResizeFreely lets the label grow to fit one unwrapped line, so its width is that line's
		// width; the saved text and size are restored afterwards.
		label.overflowMethod = UILabel.Overflow.ResizeFreely;
		label.text = line;
		float w = line.Length == 0 ? 0f : label.width;
		label.overflowMethod = UILabel.Overflow.ShrinkContent;
		label.text = text;
		label.width = width;
		label.height = height;
		return w;
	}

	protected virtual IEnumerator decodeEmo()
	{
		//等文字排好一帧再放表情
		yield return null;

		isDecoded = true;

		RealDecodeEmo();
	}

	/// <summary>
	/// 把每个 [%N%] 的位置放上表情图 N
	/// </summary>
	public void RealDecodeEmo()
	{
		// Earlier faces are destroyed first, so a second call does not stack sprites.
		foreach (UISprite sp in faces)
		{
			if (sp != null)
				Destroy(sp.gameObject);
		}
		faces.Clear();

		string shown = label.text;
		UIAtlas atlas = owner != null ? owner.GetFaceAtlas() : null;
		MatchCollection matches = FaceReg.Matches(rawText);
		int offset = 0;
		int size = label.fontSize;
		for (int i = 0; i < matches.Count; i++)
		{
			Match m = matches[i];
			//前面的表情已换成一个字, 算出在显示文字里的位置
			int at = m.Index - offset;
			offset += m.Length - FACE_BLANK.Length;
			string before = shown.Substring(0, Mathf.Min(at, shown.Length));
			int lineStart = before.LastIndexOf('\n') + 1;
			int explicitLine = 0;
			foreach (char c in before)
				if (c == '\n') explicitLine++;
			float w = MeasureWidth(before.Substring(lineStart));
			int wrapLine = (int)(w / maxWidth);
			// A 450-wide run with maxWidth 200 falls on wrap row 2 at x = 50.
			float x = w - wrapLine * maxWidth;
			int line = explicitLine + wrapLine;

			GameObject go = new GameObject("face" + i);
			go.layer = gameObject.layer;
			go.transform.parent = label.transform;
			go.transform.localScale = Vector3.one;
			// Half a font size moves the sprite into the middle of its blank; each row steps down
			// one font size plus spacingY from the label's top-left pivot.
			go.transform.localPosition = new Vector3(x + size * 0.5f, -line * (size + label.spacingY) - size * 0.5f, 0);
			UISprite sp = go.AddComponent<UISprite>();
			sp.atlas = atlas;
			sp.spriteName = m.Groups[1].Value;
			sp.depth = label.depth + 1;
			sp.width = size;
			sp.height = size;
			faces.Add(sp);
		}
		FitSize();
		AfterFill();
	}

	/// <summary>
	/// 内容放好之后 (子类改样式)
	/// </summary>
	public virtual void AfterFill()
	{
		label.ResizeCollider();
	}

	/// <summary>
	/// 放到面板可见区域的最下面
	/// </summary>
	public void AttachPanel(UIPanel panel)
	{
		Vector4 clip = panel.baseClipRegion;
		float left = clip.x - clip.z * 0.5f;
		float bottom = clip.y - clip.w * 0.5f;
		// The clip region is centre (x, y) and size (z, w); the entry is placed label.height plus
		// lineSpace above the bottom edge and lineSpace in from the left edge.
		transform.localPosition = new Vector3(left + lineSpace, bottom + label.height + lineSpace, transform.localPosition.z);
	}

	/// <summary>
	/// 放在另一条记录的上面
	/// </summary>
	public void AttachChatTextTop(ChatText below)
	{
		Vector3 pos = below.transform.localPosition;
		transform.localPosition = new Vector3(pos.x, pos.y + label.height + lineSpace, pos.z);
	}

	/// <summary>
	/// 等表情放好了再放到另一条的上面
	/// </summary>
	public IEnumerator AppendAttachChatTextTop(ChatText below)
	{
		// Both entries' heights may still change in RealDecodeEmo, so stacking waits until both
		// are decoded.
		while (!isDecoded || (below != null && !below.isDecoded))
			yield return null;
		if (below != null)
			AttachChatTextTop(below);
	}

	void OnClick()
	{
		if (owner == null)
			return;
		string link = label.GetUrlAtPosition(UICamera.lastWorldPosition);
		if (!string.IsNullOrEmpty(link))
			owner.HadleLink(link, this);
	}
}
