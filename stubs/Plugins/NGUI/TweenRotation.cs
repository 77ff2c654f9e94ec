// Stand-in for NGUI's TweenRotation: tweens the local rotation between two sets of euler angles.
using UnityEngine;

public class TweenRotation : UITweener
{
	public Vector3 from = Vector3.zero;
	public Vector3 to = Vector3.zero;

	protected override void Sample(float f)
	{
		transform.localRotation = Quaternion.Euler(Lerp(from, to, f));
	}
}
