using UnityEngine;

public class FadeLogic : MonoBehaviour {

    private bool faded = false;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

        // Alpha drops by 0.05 per frame, so it reaches zero after 20 frames whatever the frame
        // time.
        if (faded == false)
        {
            gameObject.GetComponent<OTSprite>().alpha -= 0.05f;
            if (gameObject.GetComponent<OTSprite>().alpha <= 0)
            {
                faded = true;
            }
        }
	}
}
