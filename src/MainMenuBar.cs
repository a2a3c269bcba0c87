using UnityEngine;

public class MainMenuBar : MonoBehaviour {

   
    // Use this for initialization
    void Start()
    {
        // The bar slides in from x -1500 after half a second, taking 1.5 seconds.
        iTween.MoveFrom(gameObject,
        iTween.Hash("x", -1500, "transition", "easeInExpo", "delay", 0.5f, "time", 1.5f));

        
    }

    


    // Update is called once per frame
    void Update()
    {

    }
}
