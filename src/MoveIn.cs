/*
 * Tweens the object in from y 1000, with a 0.5 s delay and a 1.5 s duration, and plays a whoosh
 * when the tween begins. It flips MoveStopped from 0 to 1 after 2 s, when the tween is done. Hover
 * and Hover2 ignore hovers until then.
 */
using UnityEngine;

public class MoveIn : MonoBehaviour {

    private float time;
    private bool soundplayed;

	// Use this for initialization
	void Start () {
		iTween.MoveFrom(gameObject, 
		iTween.Hash("y", 1000, "transition", "easeInExpo", "delay", 0.5f, "time", 1.5f));

        PlayerPrefs.SetInt("MoveStopped", 0);
	}
	
	// Update is called once per frame
	void Update () {
        if (time <= 2)
        {
            time += Time.deltaTime;
            if (time >= 0.5f && soundplayed == false)
            {
                GameObject.Find("SoundManager").GetComponent<SoundBoard>().PlayWhoosh();
                soundplayed = true;
            }
            if (time > 2)
                PlayerPrefs.SetInt("MoveStopped", 1);
        }
		
	}
}
