/*
 * Plays menu music. After about one second of frame time, it asks the SoundBoard on the
 * SoundManager object to fade out the current track and fade in BGMmenu, and it does this once.
 * Each frame, the Z, X, C and V keys also trigger cross-fades or fades through the same
 * SoundBoard.
 */
using UnityEngine;

public class BGM : MonoBehaviour {

    private bool started;
    private bool start = true;
    public AudioClip backgroundmusic;
    private float delay = 1f;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
        if (delay > 0)
        {
            delay -= Time.deltaTime;
        }
        else if (started == false)
        {
            GameObject.Find("SoundManager").GetComponent<SoundBoard>().FadeOutBGM();
            GameObject.Find("SoundManager").GetComponent<SoundBoard>().FadeInBGM("BGMmenu");
            // This is set after the two fade calls so that the start sequence runs on a single
            // frame and never repeats.
            started = true;
            
        }
        if (Input.GetKeyDown(KeyCode.Z))
        {
            GameObject.Find("SoundManager").GetComponent<SoundBoard>().CrossFadeBGM("BGM1to3");
        }
        if (Input.GetKeyDown(KeyCode.X))
        {
            GameObject.Find("SoundManager").GetComponent<SoundBoard>().CrossFadeBGM("BGMmenu");
        }
        if (Input.GetKeyDown(KeyCode.C))
        {
            GameObject.Find("SoundManager").GetComponent<SoundBoard>().FadeOutBGM();
        }
        if (Input.GetKeyDown(KeyCode.V))
        {
            GameObject.Find("SoundManager").GetComponent<SoundBoard>().FadeInBGM("BGMmenu");
        }
	}
}
