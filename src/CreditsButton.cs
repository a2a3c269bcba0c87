using UnityEngine;

public class CreditsButton : MonoBehaviour {

    public GameObject CreditsScreen;
    public Vector3 originalpos;
    public Vector2 hidepos;

	// Use this for initialization
	void Start () {
        originalpos = CreditsScreen.transform.position;
        CreditsScreen.GetComponent<OTSprite>().position = hidepos;
	}

    void Awake()
    {

    }
	
	// Update is called once per frame
	void Update () {
        
    }

    void OnMouseDown()
    {
        GameObject objmove = CreditsScreen;

        if (objmove.GetComponent<OptionsShifter>() != null)
        {
            objmove.GetComponent<OptionsShifter>().SetPositions();
            objmove.GetComponent<OptionsShifter>().MoveOptions();
        }

        
        iTween.MoveTo(objmove,
        iTween.Hash("x", originalpos.x, "y", originalpos.y, "transition", "easeInExpo", "time", 1f));

        
        GameObject.Find("SoundManager").GetComponent<SoundBoard>().PlaySound(SoundBoard.SoundType.MENUBUTTONPRESS);
        GameObject.Find("SoundManager").GetComponent<SoundBoard>().PlaySound2(SoundBoard.SoundType.MENUWHOOSH);
    }
}
