/*
 * A MonoBehaviour with only an empty constructor; it holds no state or behavior.
 */
using UnionAssets.FLE;

using UnityEngine;


public class GooglAnalysisController : MonoBehaviour 
{
	
	public GooglAnalysisController() {
	}

}
