using UnityEngine;

public class OptionsButton : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void OnMouseDown()
    {
        // Sets ShowOptions to 1 on mouse press; OptionsBackButton sets it back to 0.
        PlayerPrefs.SetInt("ShowOptions", 1);
        GameObject.Find("SoundManager").GetComponent<SoundBoard>().PlaySound(SoundBoard.SoundType.MENUBUTTONPRESS);
        GameObject.Find("SoundManager").GetComponent<SoundBoard>().PlaySound2(SoundBoard.SoundType.MENUWHOOSH);
    }
}
