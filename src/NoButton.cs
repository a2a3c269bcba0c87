/*
 * Dismisses a confirmation dialog on click by calling MoveOut on its own Mover and on the
 * background, text and yes objects. Each of those objects therefore needs a Mover.
 */
using UnityEngine;

public class NoButton : MonoBehaviour {

    public GameObject confirmationbg;
    public GameObject confirmationtext;
    public GameObject confirmationyes;

	// Use this for initialization
	void Start () {
        
	}
	
	// Update is called once per frame
	void Update () {
	    
	}

    void OnMouseDown()
    {
        gameObject.GetComponent<Mover>().MoveOut();
        confirmationbg.GetComponent<Mover>().MoveOut();
        confirmationtext.GetComponent<Mover>().MoveOut();
        confirmationyes.GetComponent<Mover>().MoveOut();
    }
}
