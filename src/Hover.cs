/*
 * Advances the sprite's frame and plays the hover sound on mouse enter, and resets the sprite to
 * frame 0 on exit.
 */
using UnityEngine;

public class Hover : MonoBehaviour {
    
    public AudioClip hover;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	    
	}

    void OnMouseEnter()
    {
        // Hover is ignored until MoveIn sets MoveStopped to 1.
        if (PlayerPrefs.GetInt("MoveStopped") == 0) return;

        gameObject.GetComponent<OTSprite>().frameIndex++;

        GameObject.Find("SoundManager").GetComponent<SoundBoard>().PlaySound(SoundBoard.SoundType.MENUHOVER);
    }

    void OnMouseExit()
    {
        gameObject.GetComponent<OTSprite>().frameIndex = 0;
    }
}
