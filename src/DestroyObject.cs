/*
 * Destroys its GameObject once lifeTime, counted down by frame time, drops below zero.
 */
using UnityEngine;

public class DestroyObject : MonoBehaviour
{
	public float lifeTime = 1f;
	
	void Update()
	{
		lifeTime -= Time.deltaTime;
		if( lifeTime < 0 )
		{
			Destroy( gameObject );
			lifeTime = 0;
			
		}
	}
}
