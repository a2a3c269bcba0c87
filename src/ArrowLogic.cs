/*
 * Turns a click on one of six arrow objects into a rotation request by setting a boolean flag on
 * the GameLogic component of the object named "GameObject". Clicks are ignored unless the level
 * state is LEVEL_GAME.
 */
using UnityEngine;

public class ArrowLogic : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnMouseDown(){

		if (GameObject.Find("GameObject").GetComponent<GameLogic>().state != GameLogic.LevelState.LEVEL_GAME)
			return;

		// The arrow's scene name alone picks the flag, so a renamed arrow or any other name does
		// nothing when clicked.
		if (gameObject.name == "ArrowLeft") {
			GameObject.Find("GameObject").GetComponent<GameLogic>().rotatea = true;
		}
		else if (gameObject.name == "ArrowRight") {
			GameObject.Find("GameObject").GetComponent<GameLogic>().rotatef = true;
		}
		else if (gameObject.name == "ArrowLeftUp") {
			GameObject.Find("GameObject").GetComponent<GameLogic>().rotatew = true;
		}
		else if (gameObject.name == "ArrowRightUp") {
			GameObject.Find("GameObject").GetComponent<GameLogic>().rotatee = true;
		}
		else if (gameObject.name == "ArrowLeftDown") {
			GameObject.Find("GameObject").GetComponent<GameLogic>().rotates = true;
		}
		else if (gameObject.name == "ArrowRightDown") {
			GameObject.Find("GameObject").GetComponent<GameLogic>().rotated = true;
		}
	}
}
