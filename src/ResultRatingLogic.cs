using UnityEngine;

public class ResultRatingLogic : MonoBehaviour {

	public float starinterval = 0.5f;
	private int rating;
	private float startimer;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

		//One more star each interval until the rating is shown
		if (gameObject.GetComponent<OTSprite>().frameIndex < rating){

			startimer -= Time.deltaTime;
			if (startimer <= 0){
				startimer = starinterval;
				gameObject.GetComponent<OTSprite>().frameIndex++;
				GameObject.Find("SoundManager").GetComponent<SoundBoard>().PlayStars();
			}
		}
	}

	public void AnimateRating (int stars) {

		rating = stars;
		gameObject.GetComponent<OTSprite>().frameIndex = 0;
	}
}
