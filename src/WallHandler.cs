/*
 * Shows or hides the six wall objects found by name at start. When updatewalls is set, Update
 * applies the layout for dir once and clears the flag. Only dir 0 has a layout here: it shows the
 * left, bottom and back walls and hides the others.
 */
using UnityEngine;

public class WallHandler : MonoBehaviour {

    public int dir; //0 - left, 1 - right, 2 - up, 3 - down, 4 - forward, 5 - backward
    private GameObject leftwall;
    private GameObject rightwall;
    private GameObject topwall;
    private GameObject bottomwall;
    private GameObject frontwall;
    private GameObject backwall;

    public bool updatewalls = true;

    // Use this for initialization
	void Start () {
	 
        // dir is reset to 0 at start, which overrides any inspector value.
        dir = 0;
        leftwall = GameObject.Find("WallLeft");
        rightwall = GameObject.Find("WallRight");
        topwall = GameObject.Find("WallTop");
        bottomwall = GameObject.Find("WallBottom");
        frontwall = GameObject.Find("WallFront");
        backwall = GameObject.Find("WallBack");
	}
	
	// Update is called once per frame
	void Update () {
        
        
        if (updatewalls == true)
        {
            if (dir == 0)
            {
                leftwall.active = true;
                rightwall.active = false;
                topwall.active = false;
                bottomwall.active = true;
                frontwall.active = false;
                backwall.active = true;
            }

            updatewalls = false;
        }
	}
}
