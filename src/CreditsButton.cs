/*
 * Shows a credits panel on click. Start records the panel's position before moving its sprite to
 * hidepos, so those two lines must stay in that order. OnMouseDown tweens the panel back to the
 * recorded x and y over one second and plays two menu sounds.
 */
using UnityEngine;

public class CreditsButton : MonoBehaviour {

    public GameObject CreditsScreen;
    public Vector3 originalpos;
    public Vector2 hidepos;

	// Use this for initialization
	void Start () {
        originalpos = CreditsScreen.transform.position;
        CreditsScreen.GetComponent<OTSprite>().position = hidepos;
	}

    void Awake()
    {

    }
	
	// Update is called once per frame
	void Update () {
        
    }

    void OnMouseDown()
    {
        // A panel without an OptionsShifter skips the shift and only gets the tween.
        if (CreditsScreen.GetComponent<OptionsShifter>() != null)
        {
            CreditsScreen.GetComponent<OptionsShifter>().SetPositions();
            CreditsScreen.GetComponent<OptionsShifter>().MoveOptions();
        }

        
        iTween.MoveTo(CreditsScreen,
        iTween.Hash("x", originalpos.x, "y", originalpos.y, "transition", "easeInExpo", "time", 1f));

        
        GameObject.Find("SoundManager").GetComponent<SoundBoard>().PlaySound(SoundBoard.SoundType.MENUBUTTONPRESS);
        GameObject.Find("SoundManager").GetComponent<SoundBoard>().PlaySound2(SoundBoard.SoundType.MENUWHOOSH);
    }
}
