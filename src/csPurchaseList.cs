/*
 * A component with no fields and an empty constructor; it does nothing.
 */
using UnityEngine;

public class csPurchaseList : MonoBehaviour {
	public csPurchaseList() {
	}
}
