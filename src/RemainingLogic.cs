/*
 * When the Remaining text sprite reads 0, spawns the cleared effect here and emits a burst scaled
 * by combonumber. It then removes this component, so it fires once.
 */
using UnityEngine;

public class RemainingLogic : MonoBehaviour {


    public ParticleSystem cleared;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

        if (GameObject.Find("Remaining").GetComponent<OTTextSprite>().text == "0")
        {
            ParticleSystem clearedinst = (ParticleSystem)Instantiate(cleared, transform.position, Quaternion.identity);
            clearedinst.Emit(clearedinst.particleCount * GameObject.Find("GameObject").GetComponent<GameLogic>().combonumber * 10);
            Destroy(this);
        }
	}
}
