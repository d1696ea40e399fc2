/*
 * Shows its graphic only while show is set; a Player-tagged object entering while shown advances
 * the mission zone and hides the checkpoint, so each showing fires once.
 */
using UnityEngine;

public class CheckPoint : MonoBehaviour {

	public bool show = false;
	public GameObject GFX;
	public MissionZone mz;
	private bool displayed;
	private Chopper c;
    private UIManager ui;
	// Use this for initialization
	void Start () {
		
        ui = FindObjectOfType<UIManager>();
	}
	
	// Update is called once per frame
	void Update () {
		if (show == true) {
			GFX.SetActive (true);
		} else {
			GFX.SetActive (false);
		}
	}

	public void SetShow (bool s) {

		show = s;
	}

	void OnTriggerEnter(Collider col){
		if (show == true && col.gameObject.tag == "Player") {
			mz.NextCheckPoint ();
			SetShow(false);
		}
	}
	public void SetChopper(Chopper a){
		c = a;
	}


}
