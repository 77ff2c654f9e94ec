/*
 * Holds a single public boolean flag that other components can read.
 */
using UnityEngine;

public class MapEditorToggle : MonoBehaviour
{
	public bool toggleVaue;
}
