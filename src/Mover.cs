/*
 * Start records the scene position, then jumps the object to hidepos. MoveIn and MoveOut tween
 * only x and y, over one second, between those two points.
 */
using UnityEngine;

public class Mover : MonoBehaviour {

    public Vector3 hidepos;
    private Vector3 originalpos;
    

	// Use this for initialization
	void Start () {
	
        originalpos = transform.position;
        transform.position = hidepos;
	}
	
	// Update is called once per frame
	void Update () {
            
	}

    public void MoveIn()
    {
        iTween.MoveTo(gameObject,
        iTween.Hash("x", originalpos.x, "y", originalpos.y, "transition", "easeInExpo", "time", 1f));
    }

    public void MoveOut()
    {
        iTween.MoveTo(gameObject,
        iTween.Hash("x", hidepos.x, "y", hidepos.y, "transition", "easeOutExpo", "time", 1f));
    }
}
