/*
 * A MonoBehaviour whose Start and Update are empty, so attaching it has no effect at runtime.
 */
using UnityEngine;

public class CZ_JumpController : MonoBehaviour
{
	void Start()
	{
	
	}
	
	void Update()
	{
	}
}
