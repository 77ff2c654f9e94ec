// Stand-in for the store's in-app billing service, which is not rebuilt: it receives the gold
// purchase that WindowController sends to "StoreManager" and answers that nothing was paid.
using UnityEngine;

public class Billing : MonoBehaviour
{
	void callBilling()
	{
		Debug.Log("[Billing] callBilling: the billing service is not rebuilt; not paid");
	}
}
