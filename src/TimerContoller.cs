using UnityEngine;

public class TimerContoller : MonoBehaviour {

	public UILabel timeText;
	
	private float sec = 0;
	private float min = 0;
	private float msec = 0;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Stops updating once min exceeds 60, which freezes the display.
		if(min > 60)
			return;

		sec+=Time.deltaTime;
		if(sec>= 60){
			sec -= 60;
			min++;
		}

		timeText.text = min.ToString("00")+":"+sec.ToString("00.00");
	}
}
