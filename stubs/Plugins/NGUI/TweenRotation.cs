// Stand-in for NGUI's TweenRotation: tweens the local rotation from none to a set of euler angles.
using UnityEngine;

public class TweenRotation : UITweener
{
	public Vector3 to = Vector3.zero;

	protected override void Sample(float f)
	{
		transform.localRotation = Quaternion.Euler(to * f);
	}
}
