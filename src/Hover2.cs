/*
 * Works like Hover, but gated by the ShowDesc pref: while ShowDesc is 1, enter and exit leave the
 * sprite alone.
 */
using UnityEngine;

public class Hover2 : MonoBehaviour {

    public AudioClip hover;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // This is checked every frame, so frame 0 is restored even if a hover was in progress when
        // ShowDesc changed to 1.
        if (PlayerPrefs.GetInt("ShowDesc") == 1)
            gameObject.GetComponent<OTSprite>().frameIndex = 0;
    }

    void OnMouseEnter()
    {

        if (PlayerPrefs.GetInt("MoveStopped") == 0) return;
        if (PlayerPrefs.GetInt("ShowDesc") == 0)
        {
            gameObject.GetComponent<OTSprite>().frameIndex++;

            GameObject.Find("SoundManager").GetComponent<SoundBoard>().PlaySound(SoundBoard.SoundType.MENUHOVER);
        }
    }

    void OnMouseExit()
    {
        if (PlayerPrefs.GetInt("ShowDesc") == 0)
        {
            gameObject.GetComponent<OTSprite>().frameIndex = 0;
        }
    }
}
