/*
 * Orbits the camera in quarter turns around the fixed point (2,2,2) when the i, k, j and l keys
 * are pressed. Update runs a small state machine: Front polls the keys, and each Rot method loads
 * an axis and an angle and switches to MOVING. Moving then spends that angle at up to 10 degrees
 * per frame and finally adopts targetlocation as the new state.
 */
using UnityEngine;

public class CameraLogic : MonoBehaviour {

	public enum Side
	{
		FRONTLEFT_FRONTRIGHT  = 0,
		FRONTRIGHT_BACKLEFT	  = 1,
		FRONTLEFT_BACKRIGHT	  = 2,
		BACKLEFT_BACKRIGHT	  = 3,
		TOP_FRONTLEFT		  = 4,
		TOP_FRONTRIGHT		  = 5,
		TOP_BACKLEFT		  = 6,
		TOP_BACKRIGHT		  = 7,
		BOTTOM_FRONTLEFT	  = 8,
		BOTTOM_FRONTRIGHT     = 9,
		BOTTOM_BACKLEFT       = 10,
		BOTTOM_BACKRIGHT      = 11,
		MOVING                = 12
	}

	public Side cameralocation;
	public Side targetlocation;

	Vector3 camerapos;
	Vector3 cameratarget;
	Vector3 lookat;
	Vector3 axis;
	Vector3 origin;

	float angle;

	// Use this for initialization
	void Start () {

		GameObject go = GameObject.Find("GameObject");

		// Start reads GameLogic's x, y and z fields, so that component must already exist on the
		// object named GameObject.
		lookat = new Vector3(go.GetComponent<GameLogic>().x,
		                     go.GetComponent<GameLogic>().y,
		                     go.GetComponent<GameLogic>().z);

		cameralocation = Side.FRONTLEFT_FRONTRIGHT;

		origin.x = 2;
		origin.y = 2;
		origin.z = 2;
	}

	void RotX(float rotangle){
		axis.x = 1;
		axis.y = 0;
		axis.z = 0;
		angle = rotangle;
		cameralocation = Side.MOVING;
	}

	void RotY(float rotangle){
		axis.x = 0;
		axis.y = 1;
		axis.z = 0;
		angle = rotangle;
		cameralocation = Side.MOVING;
	}

	void RotZ(float rotangle){
		axis.x = 0;
		axis.y = 0;
		axis.z = 1;
		angle = rotangle;
		cameralocation = Side.MOVING;
	}

	// Update is called once per frame
	void Update () {

		// Every side other than MOVING, including each targetlocation value, falls through to
		// Front, so keys work again once a turn ends.
		switch (cameralocation) {

			case Side.FRONTLEFT_FRONTRIGHT:
			default:

				Front();
			break;

			case Side.MOVING:

				Moving();
			break;

		}
	}

	void Front(){

		if (Input.GetKeyDown("i")){
			RotX(90);
			targetlocation = Side.TOP_FRONTLEFT;
		}
		else if (Input.GetKeyDown("k")){
			RotX(-90);
			targetlocation = Side.BOTTOM_FRONTLEFT;
		}
		else if (Input.GetKeyDown("j")){
			RotY(90);
			targetlocation = Side.FRONTLEFT_BACKRIGHT;
		}
		else if (Input.GetKeyDown("l")){
			RotY(-90);
			targetlocation = Side.FRONTRIGHT_BACKLEFT;
		}
	}

	void Moving(){

		// 10 * angle / |angle| is a 10-degree step with angle's sign; for 90, eight frames of 10
		// leave 10, the ninth turns the rest and zeroes it, and the tenth frame ends the move.
		if (Mathf.Abs(angle) > 10){
			transform.RotateAround(origin, axis, 10 * angle / Mathf.Abs(angle));
			angle -= 10 * angle / Mathf.Abs(angle);
		}
		else if (angle != 0){
			transform.RotateAround(origin, axis, angle);
			angle = 0;
		}
		else {
			// Only an angle of exactly zero reaches here, which the final clamped step guarantees.
			cameralocation = targetlocation;
		}
	}
}
