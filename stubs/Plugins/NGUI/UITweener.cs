// Stand-in for NGUI's UITweener: the base of NGUI's tweens; plays once forward or in reverse over duration, on unscaled time, while enabled.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public float duration = 1f;

	// 0 = at from, 1 = at to.
	float factor = 0f;
	// 1 plays towards to, -1 towards from.
	float direction = 1f;

	public void PlayForward()
	{
		Play(1f);
	}

	public void PlayReverse()
	{
		Play(-1f);
	}

	void Play(float towards)
	{
		direction = towards;
		enabled = true;
		Sample(factor);
	}

	public void ResetToBeginning()
	{
		factor = (direction < 0f) ? 1f : 0f;
		Sample(factor);
	}

	protected void Update()
	{
		float delta = Time.unscaledDeltaTime;
		factor += (duration > 0f) ? direction * delta / duration : direction;
		if (factor >= 1f || factor <= 0f)
		{
			factor = Mathf.Clamp01(factor);
			Sample(factor);
			enabled = false;
			return;
		}
		Sample(factor);
	}

	protected abstract void Sample(float f);

	protected static Vector3 Lerp(Vector3 a, Vector3 b, float f)
	{
		return new Vector3(a.x + (b.x - a.x) * f, a.y + (b.y - a.y) * f, a.z + (b.z - a.z) * f);
	}
}
