using UnityEngine;

public class OptionsShifter : MonoBehaviour {

	public GameObject optionsbg;
	public GameObject volumeknob;
	public GameObject sfxknob;
	public GameObject backbutton;
	public float hidedistance = 800; //the options stand this far above their place on screen when hidden

	private GameObject[] options;
	private float[] hiddenheights;
	private float[] targetheights;
	private int shown;

	// Use this for initialization
	void Start () {

		options = new GameObject[] {optionsbg, volumeknob, sfxknob, backbutton};
		hiddenheights = new float[options.Length];
		targetheights = new float[options.Length];

		for (int i = 0; i < options.Length; i++)
			hiddenheights[i] = options[i].transform.position.y;
	}
	
	// Update is called once per frame
	void Update () {

		if (PlayerPrefs.GetInt("ShowOptions") != shown){
			SetPositions();
			MoveOptions();
		}
	}

	public void SetPositions () {

		if (PlayerPrefs.GetInt("ShowOptions") == shown) //not a change of the pref: a panel is coming in, and the options make way
			PlayerPrefs.SetInt("ShowOptions", 0);
		shown = PlayerPrefs.GetInt("ShowOptions");

		for (int i = 0; i < options.Length; i++)
			targetheights[i] = hiddenheights[i] - shown * hidedistance;
	}

	public void MoveOptions () {

		for (int i = 0; i < options.Length; i++){
			iTween.MoveTo(options[i],
			iTween.Hash("y", targetheights[i], "transition", "easeInExpo", "time", 1f));
		}
	}
}
