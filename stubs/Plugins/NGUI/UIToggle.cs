// Stand-in for NGUI's UIToggle: a check box or tab whose value is its checked state.
using UnityEngine;

public class UIToggle : MonoBehaviour
{
	public bool value;
}
