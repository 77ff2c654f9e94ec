using UnityEngine;
public class Wall_Move : MonoBehaviour{
	
	public float speed = (-18f);
	public float removePosition = -12.8f;
	public float attachPosition = 25.6f;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		transform.Translate(speed * Time.deltaTime, 0, 0 );
		// 38.4 is three times 12.8, so with three wall segments a segment past removePosition
		// jumps to the back of the row.
		attachPosition = transform.localPosition.x + 38.4f;
			if(transform.localPosition.x < removePosition ){
			// The y and z local position are reset to zero when a segment wraps.
			transform.localPosition = new Vector3(attachPosition,0,0);
			
		}
	}
}
