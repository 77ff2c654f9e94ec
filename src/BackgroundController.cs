/*
 * Picks one of the first two background clips at random, plays it, and fills itself with a 27 × 16
 * grid of block copies. When isShow is set, the blocks are switched on and the stage is shown at
 * once: the title is hidden, a stage prefab is placed under the stage object, the controls are
 * shown and the LevelManager's text flag is raised.
 */
using UnityEngine;

public class BackgroundController : MonoBehaviour {

	public GameObject _block;
	public GameObject _stage;

	public GameObject _controls;
	public GameObject _stageTitle;
	public bool isShow;

	public GameObject _stagePrefab;

	public AnimationClip[] backAni = new AnimationClip[4];


	private int backType;

	GameObject go;
	
	// Use this for initialization
	void Start () {
		backType = 0;
		backType = Random.Range (0, 2);

		gameObject.GetComponent<Animation> ().clip = backAni[backType];
		gameObject.GetComponent<Animation> ().Play();
		makeBack ();

		if (isShow) {
			OnShowStage ();
		}
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	public void OnShowStage(){
		_stageTitle.SetActive (false);
		_stage.SetActive (true);
		makeStage ();
		_controls.SetActive (true);
		GameObject.Find ("LevelManager").GetComponent<LevelController> ().isShowText = true;
	}

	public void makeStage(){
		go = Instantiate (_stagePrefab);
		go.transform.SetParent (_stage.transform);
		go.name = "Stage" + CSData.nextlevel;
	}

	void makeBack(){

		for (int i = 0; i < 27; i++) {
				for (int j = 0; j < 16; j++) {
						go = Instantiate (_block);
						go.transform.SetParent (this.transform);
						// Blocks sit 0.5 apart starting at (-6.5, -4), so the last one, i = 26 and
						// j = 15, lands at (6.5, 3.5).
						go.transform.localPosition = new Vector3 (i * 0.5f - 6.5f, j*0.5f-4f,0);
						go.name = "BlockN(" + i.ToString("00") + "," + j.ToString("00") + ")";
						if(isShow){
							go.SetActive(true);
						}
				}
		}
	}

	void makeBackground(){

	}

}
