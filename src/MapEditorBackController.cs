/*
 * Moves background layers sideways by device tilt, each at its own speed, and stops at ±3 using
 * layer 6 as the reference.
 */
using UnityEngine;

public class MapEditorBackController : MonoBehaviour
{
	GameObject go;

	public float[] moveSpeed = new float[7];
	public Transform[] layer = new Transform[7];

	Vector3 move = Vector3.zero;

	void Start () {
		
	}

	void Update () {
		move.x = Input.acceleration.x;
		move.y = 0;
		move.z = 0;

		if(move.sqrMagnitude > 1){
			move.Normalize();
		}

		// These checks keep move.x between -0.05 and 0.05. For example, a tilt of 0.3 with speed 2
		// and deltaTime 0.02 moves a layer by 0.002.
		if(Input.acceleration.x > 0.05f){
			move = new Vector3(0.05f, 0, 0);
		}
		if(Input.acceleration.x < -0.05f){
			move = new Vector3(-0.05f, 0 , 0);
		}

		if(layer[6].localPosition.x <= -3 && move.x < 0){
			layer[6].localPosition = new Vector3(-3,layer[6].localPosition.y,layer[6].localPosition.z);

		}else if(layer[6].localPosition.x >= 3 && move.x >0){
			layer[6].localPosition = new Vector3(3, layer[6].localPosition.y, layer[6].localPosition.z);
		}else{
			// moveSpeed is indexed alongside layer, so it needs at least as many entries.
			for(int i=0; i<layer.Length; i++){
				layer[i].Translate(move * Time.deltaTime * moveSpeed[i]);
			}
		}
	}
}
