/*
 * Fades a UILabel or UISprite, chosen by `type`, over a countdown of `timer` seconds. When the
 * countdown drops below zero and `isShow` is false, it deactivates the object, resets alpha to 1
 * and restarts the countdown.
 */
using UnityEngine;

public class MessageManager : MonoBehaviour 
{
	public float timer = 1f;
	public bool invert = false;
	public bool isShow = false;
	public bool useAlpha = true;
	public string type = "label";
	
	float alpha;
	float lTimer;

	// Use this for initialization
	void Start () 
	{
		lTimer = timer;
		// Any `type` other than "label" or "sprite" leaves alpha untouched here and in `Update`.
		if(type.Equals ("label"))
		{
			if(useAlpha)
			{
				gameObject.GetComponent<UILabel>().alpha = 0;
			}
			else
			{
				gameObject.GetComponent<UILabel>().alpha = 1;
			}
		}
		else if(type.Equals ("sprite"))
		{
			if(useAlpha)
			{
				gameObject.GetComponent<UISprite>().alpha = 0;
			}
			else
			{
				gameObject.GetComponent<UISprite>().alpha = 1;
			}
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(lTimer < 0)
		{
			if(!isShow)
			{
				gameObject.SetActive(false);
				if(type.Equals ("label"))
				{
					gameObject.GetComponent<UILabel>().alpha = 1;
				}
				else if(type.Equals ("sprite"))
				{
					gameObject.GetComponent<UISprite>().alpha = 1;
				}
				lTimer = timer;
			}
		}
		else
		{
			lTimer -= Time.deltaTime;
		}
		
		if(useAlpha)
		{
			if(invert)
			{
				// `Mathf.Lerp` clamps `t` to 0..1, so alpha only changes during the last second.
				// For example, with `lTimer` at 0.25, the inverted fade gives 1.5 and the normal
				// fade gives 0.5.
				alpha = Mathf.Lerp (2f, 0f, lTimer);
			}
			else
			{
				alpha = Mathf.Lerp (0f, 2f, lTimer);
			}
			if(type.Equals ("label"))
			{
				gameObject.GetComponent<UILabel>().alpha = alpha;
			}
			else if(type.Equals ("sprite"))
			{
				gameObject.GetComponent<UISprite>().alpha = alpha;
			}
		}
	}
}
