/*
 * Fades the material's alpha from 1 to 0 and back, taking about one second each way, in an endless
 * loop.
 */
using UnityEngine;

public class TwinkleLogic : MonoBehaviour {

    private bool increasing = false;
    private float opacity = 1;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        
        if (increasing == false)
        {
            opacity -= Time.deltaTime;
            // opacity may step just past 0 or 1 before the direction flips, because it is not
            // clamped.
            if (opacity <= 0) increasing = true;
        }
        else if (increasing == true)
        {
            opacity += Time.deltaTime;
            if (opacity >= 1) increasing = false;
        }

        renderer.material.color = new Color(renderer.material.color.r, renderer.material.color.g, renderer.material.color.b, opacity);
	}
}
