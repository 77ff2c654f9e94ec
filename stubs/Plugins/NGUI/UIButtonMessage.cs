// Stand-in for NGUI's UIButtonMessage: when its button is clicked it sends functionName to target.
using UnityEngine;

public class UIButtonMessage : MonoBehaviour
{
	public GameObject target;
	public string functionName;

	// NGUI's camera sends OnClick to the object under the pointer when it is tapped.
	protected virtual void OnClick()
	{
		if (!enabled || string.IsNullOrEmpty(functionName))
		{
			return;
		}
		GameObject receiver = (target != null) ? target : gameObject;
		receiver.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
	}
}
