using UnityEngine;

public class OptionsBackButton : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void OnMouseUp()
    {
        // Sets ShowOptions to 0 on mouse release; OptionsButton sets it to 1.
        PlayerPrefs.SetInt("ShowOptions", 0);
        GameObject.Find("SoundManager").GetComponent<SoundBoard>().PlaySound(SoundBoard.SoundType.MENUBUTTONPRESS);
        GameObject.Find("SoundManager").GetComponent<SoundBoard>().PlaySound2(SoundBoard.SoundType.MENUWHOOSH);
    }
}
