// Stand-in for UnityEngine.WWWForm, lets the project's code run here: fields, sent url-encoded.
using System;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
	public class WWWForm
	{
		readonly StringBuilder mBody = new StringBuilder();

		public void AddField(string fieldName, string value)
		{
			if (mBody.Length > 0) mBody.Append('&');
			mBody.Append(Uri.EscapeDataString(fieldName)).Append('=').Append(Uri.EscapeDataString(value ?? ""));
		}

		public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }

		public Dictionary<string, string> headers
		{
			get
			{
				var h = new Dictionary<string, string>();
				h["Content-Type"] = "application/x-www-form-urlencoded";
				return h;
			}
		}

		public byte[] data { get { return Encoding.UTF8.GetBytes(mBody.ToString()); } }
	}
}
