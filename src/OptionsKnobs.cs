/*
 * Drives a volume slider knob. The object's name picks the pref: OptionsVolumeKnob uses BGMVolume,
 * and any other name uses SFXVolume. Start places the knob from the stored fraction. While the
 * knob is dragged, each frame clamps x into [xmin, xmax], pins y to the row height and writes the
 * knob's fraction back to the pref.
 */
using UnityEngine;

public class OptionsKnobs : MonoBehaviour {

    public float xmin = -119;
    public float xmax = 268;
    private float yheight;
    private bool dragging;

	// Use this for initialization
	void Start () {
	    if (gameObject.name == "OptionsVolumeKnob")
        {
            float tempx = PlayerPrefs.GetFloat("BGMVolume");
            // Start sets only x. yheight is applied once dragging begins.
            yheight = 90;

            // For example, a stored 0.5 gives -119 + 0.5 × 387 = 74.5. A missing pref reads as 0,
            // which puts the knob at xmin.
            gameObject.GetComponent<OTSprite>().position = new Vector2(xmin + tempx * (xmax - xmin), gameObject.GetComponent<OTSprite>().position.y);
        }
        else
        {
            float tempx = PlayerPrefs.GetFloat("SFXVolume");
            yheight = -35;

            gameObject.GetComponent<OTSprite>().position = new Vector2(xmin + tempx * (xmax - xmin), gameObject.GetComponent<OTSprite>().position.y);
        }
	}
	
	// Update is called once per frame
	void Update () {
	    if (dragging == true)
        {
            Vector2 tempvec = gameObject.GetComponent<OTSprite>().position;
            if (tempvec.x < xmin) gameObject.GetComponent<OTSprite>().position = new Vector2(xmin, tempvec.y);
            else if (tempvec.x > xmax) gameObject.GetComponent<OTSprite>().position = new Vector2(xmax, tempvec.y);
            tempvec = gameObject.GetComponent<OTSprite>().position;

            if (tempvec.y != yheight) gameObject.GetComponent<OTSprite>().position = new Vector2(tempvec.x, yheight);

            // This uses the x that was read back after clamping, so the fraction stays between 0
            // and 1.
            float temppos = (tempvec.x - xmin) / (xmax - xmin);

            if (gameObject.name == "OptionsVolumeKnob")
            {
                PlayerPrefs.SetFloat("BGMVolume", temppos);
            }
            else
            {
                PlayerPrefs.SetFloat("SFXVolume", temppos);
            }
        }
	}

    void OnMouseEnter()
    {
        gameObject.GetComponent<OTSprite>().size = new Vector2(70, 70);
    }

    void OnMouseExit()
    {
        gameObject.GetComponent<OTSprite>().size = new Vector2(64, 64);
    }

    void OnMouseDown()
    {
        dragging = true;
    }

    void OnMouseUp()
    {
        dragging = false;
    }
}
