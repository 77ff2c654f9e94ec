/*
 * Fades a black overlay: by default its alpha falls from 1 by 0.5 per second, clearing in 2
 * seconds, and ChangeType switches it to rise back toward opaque at the same rate.
 */
using UnityEngine;


public class _Fade : MonoBehaviour {
	 
	int Type = 0;
	float TempAlpha = 1;
	
	// Use this for initialization
	void Start () {
	}
	
		// Update is called once per frame
		void Update () {
		
			
			if(Type == 0){
				
				// The alpha is checked before the step, so the last frame can push TempAlpha
				// slightly past 0 or 1.
				if(this.GetComponent<Renderer>().material.color.a > 0.0f){
					TempAlpha -= Time.deltaTime * 0.5f;
					this.GetComponent<Renderer>().material.color = new Color(0,0,0,TempAlpha);
				}
			}else{
				
				if(this.GetComponent<Renderer>().material.color.a < 1.0f){
					TempAlpha += Time.deltaTime * 0.5f;
					this.GetComponent<Renderer>().material.color = new Color(0,0,0,TempAlpha);
				}
			}
			
			
	
	}
	
	
	/// <summary>
	/// Switches to fade-in for good; nothing here switches it back.
	/// </summary>
	void ChangeType(){
		Type = 1;
	}
}
