using UnityEngine;

public class PageController : MonoBehaviour {

	private bool dragged = false;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	}

	void OnPress( bool pressed )
	{
		if (pressed) dragged = false;
	}

	void OnDrag( Vector2 delta )
	{
		// Only one drag event per OnPress()
		if (!dragged)
		{
			// A right swipe goes to the previous page and a left swipe to the next; no message is
			// sent below page 1 or past page 9.
			if(delta.x > 0 && CSData.currStagePage > 1)
				GameObject.Find("UI Root/Opening/UIPanel/Buttons").SendMessage("OnPrevStage");
			else if(delta.x < 0 && CSData.currStagePage <9 )
				GameObject.Find("UI Root/Opening/UIPanel/Buttons").SendMessage("OnNextStage");
			dragged = true;
		}
	}
}
