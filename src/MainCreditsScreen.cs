using UnityEngine;

public class MainCreditsScreen : MonoBehaviour {

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnMouseDown()
    {
        // Clicking slides the credits screen to x -951, y -9.204857 over one second.
        iTween.MoveTo(gameObject,
        iTween.Hash("x", -951, "y", -9.204857, "transition", "easeOutExpo", "time", 1f));

        GameObject.Find("SoundManager").GetComponent<SoundBoard>().PlaySound(SoundBoard.SoundType.MENUWHOOSH);
    }
}
