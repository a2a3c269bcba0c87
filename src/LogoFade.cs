/*
 * Plays two logo splashes in turn and then loads the mainmenu level. counter accumulates frame
 * time. For each sprite, alpha rises over two-second bands, holds at 1, then falls. After that,
 * alpha is forced to 0 and counter is reset, so the next phase starts from zero.
 */
using UnityEngine;

public class LogoFade : MonoBehaviour {

    private bool DPdone = false;
    public float counter;
    private bool crowdone = false;
    public OTSprite DP;
    public OTSprite crow;
   

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        
        if (DPdone == false)
        {
            // This holds on the first frame while counter is still 0 and hides both sprites before
            // the DP fade. crow stays at 0 until its own phase.
            if (counter <= 0)
            {
                DP.alpha = 0;
                crow.alpha = 0;
            }
            else if (counter <= 2)
            {
                DP.alpha += Time.deltaTime;
            }
            else if (counter > 2 && counter <= 4)
            {
                DP.alpha = 1;
            }
            else if (counter > 4 && counter <= 6)
            {
                DP.alpha -= Time.deltaTime;
            }
            else if (counter > 6)
            {
                DP.alpha = 0;
                DPdone = true;
                counter = 0;
            }
        }
        else if (DPdone == true && crowdone == false)
        {
            if (counter <= 2)
            {
                crow.alpha += Time.deltaTime;
            }
            else if (counter > 2 && counter <= 4)
            {
                crow.alpha = 1;
            }
            else if (counter > 4 && counter <= 6)
            {
                crow.alpha -= Time.deltaTime;
            }
            else if (counter > 6)
            {
                crow.alpha = 0;
                crowdone = true;
                counter = 0;
            }
        }
        else
        {
            // This runs every frame once both phases are done, until the level load takes effect.
            Application.LoadLevel("mainmenu");
        }
        
        counter += Time.deltaTime;
	}
}
