/*
 * On press, shrinks tr to 0.7 scale over 0.1 seconds, then tweens it back to full scale.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class ButtonAnimController : MonoBehaviour {

	public Transform tr;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnPress(bool pressed)
	{
		// Only the press starts the animation; a release does nothing.
		if (pressed)
		{
			HOTween.To(tr, 0.1f, new TweenParms()
			           .Prop("localScale", new Vector3(0.7f,0.7f,0.7f), false)
			           .Ease(EaseType.EaseInOutBack)
			           .OnStepComplete (ClickStepComplete));
		}
	}

	void ClickStepComplete()
	{
		// Runs when the shrink step completes, returning tr to absolute scale 1 over another 0.1
		// seconds.
		HOTween.To(tr, 0.1f, new TweenParms()
		           .Prop("localScale", new Vector3(1f,1f,1f), false)
		           .Ease(EaseType.EaseInOutBack));
	}
}
