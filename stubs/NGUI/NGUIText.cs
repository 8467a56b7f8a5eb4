// Stand-in for NGUI's NGUIText, lets the project's code run here.
// A plain text model in place of font files: a full-width (CJK) character is fontSize wide, any
// other half that, plus spacingX; lines are fontSize + spacingY apart. NGUI's markup ([ff0000],
// [-], [b], [url=...] ...) is not printed. Labels use it for their size and for finding links.
using System.Collections.Generic;
using UnityEngine;

public static class NGUIText
{
	public enum Alignment { Automatic, Left, Center, Right }

	// one printed character: x from its line's left edge, its line, the link it lies in
	internal struct Glyph
	{
		public float x;
		public float advance;
		public int line;
		public string url;
	}

	internal class Layout
	{
		public readonly List<Glyph> glyphs = new List<Glyph>();
		public readonly List<float> lineWidths = new List<float>();
		public float lineHeight;
		public float width;
		public float height;
	}

	// lays the text out; maxWidth <= 0: no wrapping, maxLines <= 0: any number of lines
	internal static Layout Print(string text, int fontSize, int spacingX, int spacingY, float maxWidth, int maxLines)
	{
		Layout lay = new Layout();
		lay.lineHeight = fontSize + spacingY;
		lay.lineWidths.Add(0f);
		string url = null;
		float x = 0f;
		for (int i = 0; i < text.Length; i++)
		{
			char c = text[i];
			if (c == '[')
			{
				int end = text.IndexOf(']', i);
				if (end > i && ParseTag(text.Substring(i + 1, end - i - 1), ref url))
				{
					i = end;
					continue;
				}
			}
			if (c == '\r') continue;
			float adv = Advance(c, fontSize) + spacingX;
			bool wrap = maxWidth > 0f && x > 0f && x + adv > maxWidth;
			if (c == '\n' || wrap)
			{
				if (maxLines > 0 && lay.lineWidths.Count >= maxLines) break;
				lay.lineWidths.Add(0f);
				x = 0f;
				if (c == '\n') continue;
			}
			Glyph g = new Glyph();
			g.x = x;
			g.advance = adv;
			g.line = lay.lineWidths.Count - 1;
			g.url = url;
			lay.glyphs.Add(g);
			x += adv;
			lay.lineWidths[g.line] = x;
		}
		foreach (float w in lay.lineWidths)
			lay.width = Mathf.Max(lay.width, w);
		int lines = lay.lineWidths.Count;
		lay.height = lines * fontSize + (lines - 1) * spacingY;
		return lay;
	}

	static float Advance(char c, int fontSize)
	{
		bool full = c >= 0x2E80 && !(c >= 0xFF61 && c <= 0xFFDC);
		return full ? fontSize : fontSize * 0.5f;
	}

	// a markup tag (the text between [ and ]); keeps track of the link we are in
	static bool ParseTag(string tag, ref string url)
	{
		switch (tag)
		{
			case "-":
			case "b": case "/b": case "i": case "/i": case "u": case "/u":
			case "s": case "/s": case "c": case "/c": case "sub": case "/sub": case "sup": case "/sup":
				return true;
			case "/url":
				url = null;
				return true;
		}
		if (tag.StartsWith("url="))
		{
			url = tag.Substring(4);
			return true;
		}
		if (tag.Length != 6 && tag.Length != 8) return false;
		foreach (char c in tag)
			if (!System.Uri.IsHexDigit(c)) return false;
		return true;
	}
}
