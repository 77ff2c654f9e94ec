using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Posts forms for the web controllers and hands every reply to all OnHttpRequest subscribers
/// with the id the request was posted under.
/// </summary>
public class WWWHelper : Singleton<WWWHelper>
{
	public delegate void HttpRequestHandler(int id, WWW www);
	public event HttpRequestHandler OnHttpRequest;

	/// <summary>
	/// The fields are copied into the form at once: every caller clears its dictionary right after.
	/// </summary>
	public void post(int id, string url, IDictionary<string, string> data)
	{
		WWWForm form = new WWWForm();
		foreach (KeyValuePair<string, string> pair in data) {
			form.AddField(pair.Key, pair.Value);
		}
		StartCoroutine(Request(id, new WWW(url, form)));
	}

	private IEnumerator Request(int id, WWW www)
	{
		yield return www;
		if (OnHttpRequest != null) OnHttpRequest(id, www);
	}
}
