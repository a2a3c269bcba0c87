/*
 * Plays the menu button sound when clicked and brings in a confirmation prompt by calling
 * Mover.MoveIn on the background, text, yes and no objects. The no object's OptionsShifter gets
 * SetPositions and then MoveOptions before any of the MoveIn calls.
 */
using UnityEngine;

public class Confirmation : MonoBehaviour {

	public GameObject confirmationbg;
	public GameObject confirmationtext;
	public GameObject confirmationyes;
	public GameObject confirmationno;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnMouseDown(){

		GameObject.Find("SoundManager").GetComponent<SoundBoard>().PlaySound(SoundBoard.SoundType.MENUBUTTONPRESS);

        confirmationno.GetComponent<OptionsShifter>().SetPositions();
        confirmationno.GetComponent<OptionsShifter>().MoveOptions();

        confirmationbg.GetComponent<Mover>().MoveIn();
		confirmationtext.GetComponent<Mover>().MoveIn();
		confirmationyes.GetComponent<Mover>().MoveIn();
		confirmationno.GetComponent<Mover>().MoveIn();
	}
}
