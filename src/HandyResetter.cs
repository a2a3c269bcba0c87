/*
 * Writes fixed progress values into PlayerPrefs when a key is pressed. M sets stage one to a score
 * of 4000 and a rating of 2, clears the score and rating of every other stage, and unlocks only
 * stage two. N gives all six stages a score of 10000 and a rating of 2 and unlocks stages two to
 * six.
 */
using UnityEngine;

public class HandyResetter : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	    
	    // GetKeyDown is true only on the frame the key goes down, so holding M writes the values
	    // once per press.
	    if (Input.GetKeyDown("m"))
        {
            PlayerPrefs.SetInt("Stage1Score", 4000);
            PlayerPrefs.SetInt("Stage2Score", 0);
            PlayerPrefs.SetInt("Stage3Score", 0);
            PlayerPrefs.SetInt("Stage4Score", 0);
            PlayerPrefs.SetInt("Stage5Score", 0);
            PlayerPrefs.SetInt("Stage6Score", 0);

            PlayerPrefs.SetInt("Stage1Rating", 2);
            PlayerPrefs.SetInt("Stage2Rating", 0);
            PlayerPrefs.SetInt("Stage3Rating", 0);
            PlayerPrefs.SetInt("Stage4Rating", 0);
            PlayerPrefs.SetInt("Stage5Rating", 0);
            PlayerPrefs.SetInt("Stage6Rating", 0);

            PlayerPrefs.SetInt("Stage2Unlocked", 1);
            PlayerPrefs.SetInt("Stage3Unlocked", 0);
            PlayerPrefs.SetInt("Stage4Unlocked", 0);
            PlayerPrefs.SetInt("Stage5Unlocked", 0);
            PlayerPrefs.SetInt("Stage6Unlocked", 0);
          
            
        }

        // N and M are checked independently. If both go down on the same frame, N's values are
        // written last and win.
        if (Input.GetKeyDown("n"))
        {
            PlayerPrefs.SetInt("Stage1Score", 10000);
            PlayerPrefs.SetInt("Stage2Score", 10000);
            PlayerPrefs.SetInt("Stage3Score", 10000);
            PlayerPrefs.SetInt("Stage4Score", 10000);
            PlayerPrefs.SetInt("Stage5Score", 10000);
            PlayerPrefs.SetInt("Stage6Score", 10000);

            PlayerPrefs.SetInt("Stage1Rating", 2);
            PlayerPrefs.SetInt("Stage2Rating", 2);
            PlayerPrefs.SetInt("Stage3Rating", 2);
            PlayerPrefs.SetInt("Stage4Rating", 2);
            PlayerPrefs.SetInt("Stage5Rating", 2);
            PlayerPrefs.SetInt("Stage6Rating", 2);

            PlayerPrefs.SetInt("Stage2Unlocked", 1);
            PlayerPrefs.SetInt("Stage3Unlocked", 1);
            PlayerPrefs.SetInt("Stage4Unlocked", 1);
            PlayerPrefs.SetInt("Stage5Unlocked", 1);
            PlayerPrefs.SetInt("Stage6Unlocked", 1);
        }
    
	}
}
