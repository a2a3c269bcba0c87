/*
 * On click, plays the button sound, fades out the music and sets the fade sprite's alpha to 0.
 * Update then adds 0.1 per frame and loads mainmenu once alpha reaches 1, roughly ten frames
 * later.
 */
using UnityEngine;

public class MainMenuButton : MonoBehaviour {
    
    public GameObject fade;
    private bool fadeout = false;

	// Use this for initialization
	void Start () {
        
	}
	
	// Update is called once per frame
	void Update () {

        if (fadeout == true)
        {
            fade.GetComponent<OTSprite>().alpha += 0.1f;
            if (fade.GetComponent<OTSprite>().alpha >= 1)
            {
                Application.LoadLevel("mainmenu");
            }
        }
	}

    void OnMouseDown()
    {
        fade.GetComponent<OTSprite>().alpha = 0;
        fadeout = true;
        GameObject.Find("SoundManager").GetComponent<SoundBoard>().PlaySound(SoundBoard.SoundType.MENUBUTTONPRESS);
        GameObject.Find("SoundManager").GetComponent<SoundBoard>().FadeOutBGM();
        
    }
}
