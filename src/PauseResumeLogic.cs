using UnityEngine;

public class PauseResumeLogic : MonoBehaviour {
    // Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void OnMouseDown()
    {
        // Resumes the game on the object named GameObject, then plays the whoosh and the click.
        GameObject.Find("GameObject").GetComponent<GameLogic>().Resume();
        GameObject.Find("SoundManager").GetComponent<SoundBoard>().PlayWhoosh();
        GameObject.Find("SoundManager").GetComponent<SoundBoard>().PlaySound(SoundBoard.SoundType.MENUBUTTONPRESS);
    }
}
