using UnityEngine;

/// <summary>
/// Fades a UI sprite out and then destroys its own object; nothing happens until SetFade runs.
/// </summary>
public class FadeOutController : MonoBehaviour {

	public bool IsFade = false;
	public UISprite _sr;
	private float TempAlpha = 1f;
	public float alphaSpeed = 1.5f;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {

		if (IsFade == false) {
			return;
		}

		// Alpha falls by alphaSpeed per second, so 1.5 clears it in about 0.67 s.
		if (TempAlpha > 0) {
			TempAlpha-= Time.deltaTime * alphaSpeed;
			_sr.color = new Color (255, 255, 255, TempAlpha);
		} else {
			Destroy (gameObject);
		}

	}

	/// <summary>
	/// Called by name via SendMessage from GhostController, so keep the name.
	/// </summary>
	void SetFade()
	{
		IsFade = true;
	}


}
