// 
// 尝试负载均衡服务器的具体实现类
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public delegate void OneSuccessedHandler (WWW www);
public delegate void AllFailedHandler (List<WWW> wwwList);

public class TryAllUrls
{	
	private MonoBehaviour mObj;
	private string [] mUrls;
	private WWWForm mForm;
	private OneSuccessedHandler mSuccess;
	private AllFailedHandler mFailed;
	private List<WWW> mList;
	/// <summary>
	/// Index of the URL being tried; it starts at -1 because SubConnect increments before use.
	/// </summary>
	private int mUrlIndex;

	public TryAllUrls (MonoBehaviour obj, string []urls, WWWForm form,
	                   OneSuccessedHandler successHandler, AllFailedHandler failedHandler)
	{
		mObj     = obj;
		mUrls    = urls;
		mForm    = form;
		mSuccess = successHandler;
		mFailed  = failedHandler;
		mList    = new List<WWW>();
		mUrlIndex= -1;
	}

	public void Connect ()
	{
		mUrlIndex = -1;
		SubConnect(null);
	}

	/// <summary>
	/// Moves to the next URL; once past the end, including at once when urls is empty, it hands
	/// every failed request collected so far to mFailed.
	/// </summary>
	private void SubConnect (WWW www)
	{
		mUrlIndex++;
		if (0 <= mUrlIndex && mUrlIndex < mUrls.Length)
		{
			mObj.StartCoroutine(Coroutine(mUrls[mUrlIndex]));
		}
		else
		{
			mFailed(mList);
		}
	}

	private IEnumerator Coroutine (string url)
	{
		WWW www;
		// A null form sends a plain GET; otherwise the form is posted.
		if (mForm == null)
		{
			www = new WWW (url);
		}
		else
		{
			www = new WWW (url, mForm);
		}
		yield return www;
		// Only a null error counts as success; the first success ends the chain and later URLs are
		// never requested.
		if (www.error == null)
		{
			mSuccess(www);
		}
		else
		{
			mList.Add(www);
			SubConnect(www);
		}
	}
}
