using UnityEngine;

public class FullScreenButton : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void OnMouseEnter()
    {
        // Grows the button to 95 on hover; OnMouseExit restores 90.21772.
        gameObject.GetComponent<OTSprite>().size = new Vector2(95, 95);
    }

    void OnMouseExit()
    {
        gameObject.GetComponent<OTSprite>().size = new Vector2(90.21772f, 90.21772f);
    }

    void OnMouseDown()
    {
        GameObject.Find("SoundManager").GetComponent<SoundBoard>().PlaySound(SoundBoard.SoundType.MENUBUTTONPRESS);
        bool fullscreen = !Screen.fullScreen; //Screen.fullScreen itself changes only at the frame's end
        Screen.fullScreen = fullscreen;

        // Frame 1 is shown for full screen and frame 0 for windowed, matching the requested state.
        if (fullscreen == true)
        {
            gameObject.GetComponent<OTSprite>().frameIndex = 1;
        }
        else
        {
            gameObject.GetComponent<OTSprite>().frameIndex = 0;
        }
    }
}
