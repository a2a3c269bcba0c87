/*
 * Pulses the alpha of the material's _TintColor between about 0.1 and 0.55. It steps 0.005 per
 * frame, so the speed of the pulse depends on frame rate.
 */
using UnityEngine;

public class HighlightCubeLogic : MonoBehaviour {

    public bool fading = true;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	    
        // The direction flips only at the bounds and keeps its last value in between. Because
        // fading starts true, an alpha that starts inside the range falls first.
        if (renderer.material.GetColor("_TintColor").a <= 0.1f)
        {
            fading = false;
        }
        else if (renderer.material.GetColor("_TintColor").a >= 0.55f)
        {
            fading = true;
        }

        if (fading == true)
        {
            renderer.material.SetColor("_TintColor", new Color(renderer.material.GetColor("_TintColor").r,
            renderer.material.GetColor("_TintColor").g, renderer.material.GetColor("_TintColor").b, 
            renderer.material.GetColor("_TintColor").a - 0.005f));
        }
        else
        {
            renderer.material.SetColor("_TintColor", new Color(renderer.material.GetColor("_TintColor").r,
            renderer.material.GetColor("_TintColor").g, renderer.material.GetColor("_TintColor").b,
            renderer.material.GetColor("_TintColor").a + 0.005f));
        }
	}
}
