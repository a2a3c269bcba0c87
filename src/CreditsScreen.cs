using UnityEngine;

public class CreditsScreen : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// Clicking the credits screen slides it to y 800 over one second, with a whoosh and a click.
    /// </summary>
    void OnMouseDown()
    {
        iTween.MoveTo(gameObject,
        iTween.Hash("y", 800, "transition", "easeInExpo", "time", 1f));

        GameObject.Find("SoundManager").GetComponent<SoundBoard>().PlaySound(SoundBoard.SoundType.MENUWHOOSH);
        GameObject.Find("SoundManager").GetComponent<SoundBoard>().PlaySound2(SoundBoard.SoundType.MENUBUTTONPRESS);
    }
}
