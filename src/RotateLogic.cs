/*
 * Turns the object about the point (2, 2, 2) in 15-degree steps per frame. RotateX, RotateY and
 * RotateZ play the rotation sound, set the axis, add the angle to rot and set dorotate. Update
 * then moves rot toward zero by inc each frame, but only while userotate is set and GameLogic is
 * in LEVEL_GAME.
 */
using UnityEngine;

public class RotateLogic : MonoBehaviour {

    public int rot;
    private Vector3 axis;
    private int extradegrees = 15;
    private int inc = 15;
    private int pause = 60;
    private Vector3 origin;
    private bool userotate;

    public bool dorotate;
    public bool rotstart;
    public bool rotactual;
    public bool rotend;
    public int extracount;

    public void RotateX(int angle)
    {
        GameObject.Find("SoundManager").GetComponent<SoundBoard>().PlayRot();
        axis.x = 1;
        axis.y = 0;
        axis.z = 0;
        // Each call replaces the axis but adds to rot, so any turn still pending finishes about
        // the new axis.
        rot += angle;
        dorotate = true;
    }
    public void RotateY(int angle)
    {
        GameObject.Find("SoundManager").GetComponent<SoundBoard>().PlayRot();
        axis.x = 0;
        axis.y = 1;
        axis.z = 0;
        rot += angle;
        dorotate = true;
    }
    public void RotateZ(int angle)
    {
        GameObject.Find("SoundManager").GetComponent<SoundBoard>().PlayRot();
        axis.x = 0;
        axis.y = 0;
        axis.z = 1;
        rot += angle;
        dorotate = true;
    }

    private void AnimateRotation()
    {

        if (rot > 0)
        {
            transform.RotateAround(origin, axis, inc);
            // For example, rot 90 takes six frames of 15 degrees to reach 0. After that nothing
            // turns, although dorotate stays true.
            rot -= inc;
        }
        else if (rot < 0)
        {
            transform.RotateAround(origin, axis, -inc);
            rot += inc;
        }

    }

	// Use this for initialization
	void Start () {


        origin.x = 2; //this trial is a centre of 5, 5, 5 area
        origin.y = 2;
        origin.z = 2;
        // userotate is read once at start, so later changes in GameLogic are not seen here.
        userotate = GameObject.Find("GameObject").GetComponent<GameLogic>().userotate;
        extracount = 0;

        rotstart = false;
        rotactual = false;
        rotend = false;
        dorotate = false;
	}

	// Update is called once per frame
	void Update () {
        
        
        if (userotate == false) return;
        if (GameObject.Find("GameObject").GetComponent<GameLogic>().state != GameLogic.LevelState.LEVEL_GAME) return;

        if (dorotate)
            AnimateRotation();

	}
}
