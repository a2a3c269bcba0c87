/*
 * Clicking starts a fade of the fade sprite toward full opacity; when alpha reaches 1, the stored
 * stage key advances one step and the "main" scene loads. The click also picks its sound from the
 * stage key as it stands before advancing.
 */
using UnityEngine;

public class ContinueButton : MonoBehaviour {

	public GameObject fade;
	bool fadeout = false;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

		if (fadeout){

			// At 0.1 per frame the fade takes roughly ten frames, and the key change and scene
			// load happen in the frame alpha reaches 1.
			fade.GetComponent<OTSprite>().alpha += 0.1f;

			if (fade.GetComponent<OTSprite>().alpha >= 1.0f){

				// A missing key ("none") and Stage1Score both become Stage2Score; Stage6Score or
				// any unlisted value is stored back unchanged.
				string stagescore = PlayerPrefs.GetString("CurrentStageScore", "none");

				if (stagescore == "Stage1Score" || stagescore == "none"){
					stagescore = "Stage2Score";
				}
				else if (stagescore == "Stage2Score"){
					stagescore = "Stage3Score";
				}
				else if (stagescore == "Stage3Score"){
					stagescore = "Stage4Score";
				}
				else if (stagescore == "Stage4Score"){
					stagescore = "Stage5Score";
				}
				else if (stagescore == "Stage5Score"){
					stagescore = "Stage6Score";
				}

				PlayerPrefs.SetString("CurrentStageScore", stagescore);
				
				Application.LoadLevel("main");
			}

		}
	}

	void OnMouseDown(){

		// Alpha restarts at 0 on each click, so a repeated click restarts the fade from clear.
		fade.GetComponent<OTSprite>().alpha = 0.0f;
		fadeout = true;

		string stagescore = PlayerPrefs.GetString("CurrentStageScore", "none");

		if (stagescore == "Stage3Score")
			GameObject.Find("SoundManager").GetComponent<SoundBoard>().PlaySound(SoundBoard.SoundType.CONTINUE_BUTTON);
		else
			GameObject.Find("SoundManager").GetComponent<SoundBoard>().PlaySound(SoundBoard.SoundType.MENUBUTTONPRESS);
	}
}
