/*
 * Runs one cube of a grid puzzle through a per-frame state machine keyed on CubeState, frozen
 * whenever GameLogic reports LEVEL_PAUSED. Mouse events move cubes on the x=0 or z=0 faces into
 * highlight or selection; Selecting records the pointer and Selected turns the first large drag
 * into a pair of grid indices written to GameLogic.selected. The public state and methods such as
 * StartSwap, SetShiftTarget and SetColour let other code start swap, drop, shift, rotate and
 * disappear animations, each of which runs over several frames and returns to CUBE_IDLE. Grid
 * coordinates always come from GameLogic's GetX, GetY and GetZ applied to index.
 */
using UnityEngine;

public class CubeLogic : MonoBehaviour {

	public enum CubeState
	{
		CUBE_SPAWN				= 0,
		CUBE_IDLE				= 1,
		CUBE_HIGHLIGHTED		= 2,
		CUBE_SELECTING			= 3,
		CUBE_SELECTED			= 4, 
		CUBE_SWAPPABLE		 	= 5, 
		CUBE_SWAP				= 6, 
		CUBE_DESELECTED			= 7,
		CUBE_DISAPPEAR			= 8,
		CUBE_DROP				= 9,
		CUBE_SHIFT				= 10, 
		CUBE_ROTATE				= 11, 
		CUBE_END				= 12
	}

	public enum CubeColour
	{
		CUBE_COLOUR_BLUE		= 0,
		CUBE_COLOUR_RED			= 1,
		CUBE_COLOUR_YELLOW		= 2,
		CUBE_COLOUR_GREEN		= 3,
		CUBE_COLOUR_PURPLE		= 4, 
		CUBE_COLOUR_BRICK		= 5,
		CUBE_COLOUR_DIAMOND		= 6,
		CUBE_COLOUR_TOTAL		= 7

	}

	/// <summary>
	/// Written by other code as well as by this class; Update dispatches on it once per frame.
	/// </summary>
	public CubeState state;

	/// <summary>
	/// Grid slot of this cube; GameLogic converts it to and from x, y, z coordinates, and
	/// animations snap to those coordinates when they finish.
	/// </summary>
	public int index;
	public int stackindex;
	/// <summary>
	/// Recorded by SetColour(int) and RandomizeColour after they set the material colour.
	/// </summary>
	public Color originalcolour;

	public CubeColour cubecolour;
	public CubeColour originalcubecolour;

	public Texture2D cubered;
	public Texture2D cubeblue;
	public Texture2D cubegreen;
	public Texture2D cubepurple;
	public Texture2D cubeyellow;
	public Texture2D cubebrick;
	public Texture2D cubediamond;

	public AudioClip selectsound;
	public AudioClip swapsound;
	public AudioClip disappearsound;

	GameObject go;

	bool fading = true;
	/// <summary>
	/// Minimum pointer travel in pixels, along the dominant axis within a single frame, for a drag
	/// to count as a direction.
	/// </summary>
	float threshold = 2.0f;

	/// <summary>
	/// Set on click and cleared when a drag resolves or the button is released; Selected tracks the
	/// pointer only while it is true.
	/// </summary>
	public bool selected = false;
	/// <summary>
	/// Previous frame's pointer position; z is fixed at 15, so only x and y differences matter.
	/// </summary>
	Vector3 prevmousepos;

	//For Swap Animation
	public Vector3 swappos;
	/// <summary>
	/// Number of frames StartSwap spreads the move over, with one interpolation step added per
	/// frame by Swap.
	/// </summary>
	public int swapframes = 600;

	bool swapfading = false;
	public int currentframe;
	public Vector3 interpolation = new Vector3(0, 0, 0);

	/// <summary>
	/// When false, StartSwap nudges the cube 0.25 along z (or along x if its grid x is 0) before
	/// the move begins.
	/// </summary>
	public bool behind;

	/// <summary>
	/// Exclusive upper bound for RandomizeColour's roll; only rolls 0 to 4 have a colour case.
	/// </summary>
	public int numcolours = 5;

	//For Destroy Animation
	public ParticleSystem destroyparticles;

	/// <summary>
	/// True until the first Disappear frame loads displaytime, and set again when the animation
	/// ends so it can run another time.
	/// </summary>
	bool OnEntry = true;
	float displaytime;
	float display = 0.5f;

	//For Drop Animation
	public float dropspeed = 0.5f;
	/// <summary>
	/// Distance still to fall; above 0.005 the cube ignores hover, and above 0 a click records the
	/// press but starts no selection.
	/// </summary>
	public float dropheight;

	//For Shift Animation
	public Vector3 shiftdist = new Vector3(0.0f, 0.0f, 0.0f);
	public Vector3 shifttarget;
	public float shiftspeed = 0.5f;

	// Use this for initialization
	void Start () {

		// Spawn sets full alpha and waits in this state until the level reaches LEVEL_GAME.
		state = CubeState.CUBE_SPAWN;

		swapfading = true;

		go = GameObject.Find("GameObject");
	}
	
	// Update is called once per frame
	void Update () {

		// Returning here freezes every animation mid-way; it resumes from the same point when the
		// pause ends.
		if (go.GetComponent<GameLogic>().state == GameLogic.LevelState.LEVEL_PAUSED)
			return;

		switch (state){

		case CubeState.CUBE_SPAWN:
			Spawn();
			break;

		case CubeState.CUBE_IDLE:
			Idle();
			break;

		case CubeState.CUBE_HIGHLIGHTED:
			Highlighted();
			break;

		case CubeState.CUBE_SELECTING:
			Selecting();
			break;

		case CubeState.CUBE_SELECTED:
			Selected();
			break;

		case CubeState.CUBE_SWAPPABLE:
			Swappable();
			break;

		case CubeState.CUBE_SWAP:
			Swap();
			break;

		case CubeState.CUBE_DESELECTED:
			Deselected();
			break;

		case CubeState.CUBE_DISAPPEAR:
			Disappear();
			break;

		case CubeState.CUBE_DROP:
			Drop();
			break;

		case CubeState.CUBE_SHIFT:
			Shift();
			break;

		case CubeState.CUBE_ROTATE:
			Rotate();
			break;

		case CubeState.CUBE_END:
			break;
		}
	}

	void OnMouseEnter(){

		if (GameObject.Find("GameObject").GetComponent<GameLogic>().state != GameLogic.LevelState.LEVEL_GAME)
			return;

		GameObject g = GameObject.Find("GameObject");

		int x = g.GetComponent<GameLogic>().GetX(index);
		int z = g.GetComponent<GameLogic>().GetZ(index);

		// Only cubes on the x=0 or z=0 faces move the object named HighlightCube, to this cube's
		// position truncated by int casts, so 2.7 becomes 2.
		if (x == 0 || z == 0){
		
			GameObject g2 = GameObject.Find("HighlightCube");

			g2.transform.position = new Vector3((int)transform.position.x, (int)transform.position.y, (int)transform.position.z);
		}

		if (dropheight > 0.005f)
			return;

		// Only an idle cube becomes highlighted, so a hover never interrupts an animation.
		if (state == CubeState.CUBE_IDLE)
		{
			state = CubeState.CUBE_HIGHLIGHTED;
		}

	}

	void OnMouseExit(){

		if (dropheight > 0.005f)
			return;

		if (state == CubeState.CUBE_HIGHLIGHTED){
			state = CubeState.CUBE_IDLE;
		}
	}

	void OnMouseDown(){

		// A click while paused clears both selection slots to -1 instead of selecting.
		if (GameObject.Find("GameObject").GetComponent<GameLogic>().state == GameLogic.LevelState.LEVEL_PAUSED){

			GameObject.Find("GameObject").GetComponent<GameLogic>().selected[0] = -1;
			GameObject.Find("GameObject").GetComponent<GameLogic>().selected[1] = -1;

			return;
		}

		// These two steps run before the drop check, so a falling cube still records the press.
		selected = true;

		GameObject.Find("GameObject").GetComponent<GameLogic>().heldblock = index;

		if (dropheight > 0)
			return;

		GameObject g = GameObject.Find("GameObject");

		int x = g.GetComponent<GameLogic>().GetX(index);
		int z = g.GetComponent<GameLogic>().GetZ(index);

		// Same face rule as hover; cubes in animation states keep running and are not pulled into
		// selection.
		if (x == 0 || z == 0)
		{
			if (state == CubeState.CUBE_HIGHLIGHTED || state == CubeState.CUBE_SELECTED ||
				state == CubeState.CUBE_SWAPPABLE || state == CubeState.CUBE_IDLE)
				state = CubeState.CUBE_SELECTING;
		}
	}

	void OnGUI(){
	}

	//Functions
	void Spawn(){
		renderer.material.color = new Color(renderer.material.color.r,
		                                    renderer.material.color.g,
		                                    renderer.material.color.b, 1.0f);

		if (GameObject.Find("GameObject").GetComponent<GameLogic>().state == GameLogic.LevelState.LEVEL_GAME)
			state = CubeState.CUBE_IDLE;
	}

	void Idle(){
	}

	void Highlighted()
	{
		return;
	}

	void Selecting(){

		// The start position is captured one frame after the click, and the first drag delta is
		// measured from it.
		prevmousepos = new Vector3(Input.mousePosition.x, Input.mousePosition.y, 15.0f);
		state = CubeState.CUBE_SELECTED;
	}

	void Selected(){

		if (selected)
		{
			Vector3 mousepos = new Vector3(Input.mousePosition.x, Input.mousePosition.y, 15.0f);
			Vector3 moveamount = mousepos - prevmousepos;

			float move;

			// The axis with the larger movement wins, with ties going to x.
			if (Mathf.Abs(moveamount.x) >= Mathf.Abs(moveamount.y))
				move = moveamount.x;
			else
				move = moveamount.y;

			// For example, 3 pixels right and 1 up in one frame gives move 3, which exceeds 2 and
			// counts as a horizontal drag.
			if (move < -threshold || move > threshold){

				int x = GameObject.Find("GameObject").GetComponent<GameLogic>().GetX(index);
				int y = GameObject.Find("GameObject").GetComponent<GameLogic>().GetY(index);
				int z = GameObject.Find("GameObject").GetComponent<GameLogic>().GetZ(index);
				
				GameObject.Find("GameObject").GetComponent<GameLogic>().selected[0] = index;
				
				if (move == moveamount.x){

					// A rightward drag picks the z-1 neighbour, or x+1 on the z=0 face; a leftward
					// drag picks x-1, or z+1 on the x=0 face. A cube at (0,y,0) dragged right
					// pairs with (1,y,0).
					if (move > 0){
						if (z > 0){
							GameObject.Find("GameObject").GetComponent<GameLogic>().selected[1] = 
								GameObject.Find("GameObject").GetComponent<GameLogic>().GetIndex(x, y, z - 1);
						}
						else if (z == 0){
							GameObject.Find("GameObject").GetComponent<GameLogic>().selected[1] = 
								GameObject.Find("GameObject").GetComponent<GameLogic>().GetIndex(x + 1, y, z);
						}
					}
					else if (move < 0){
						if (x > 0){
							GameObject.Find("GameObject").GetComponent<GameLogic>().selected[1] = 
								GameObject.Find("GameObject").GetComponent<GameLogic>().GetIndex(x - 1, y, z);
						}
						else if (x == 0){
							GameObject.Find("GameObject").GetComponent<GameLogic>().selected[1] = 
								GameObject.Find("GameObject").GetComponent<GameLogic>().GetIndex(x, y, z + 1);
						}
					}
				}
				else if (move == moveamount.y){

					if (move > 0){
						// Vertical drags pair with the cube above unless y is the top row
						// (GameLogic.y - 1), or with the cube below unless y is 0; at those edges
						// selected[1] keeps whatever value it held before.
						if (y < GameObject.Find("GameObject").GetComponent<GameLogic>().y - 1){
							GameObject.Find("GameObject").GetComponent<GameLogic>().selected[1] = 
								GameObject.Find("GameObject").GetComponent<GameLogic>().GetIndex(x, y + 1, z);
						}
					}
					else if (move < 0){
						if (y > 0){
							GameObject.Find("GameObject").GetComponent<GameLogic>().selected[1] = 
								GameObject.Find("GameObject").GetComponent<GameLogic>().GetIndex(x, y - 1, z);
						}
					}
				}

				// Clearing selected here allows one resolved drag per press.
				selected = false;
				state = CubeState.CUBE_IDLE;
			}

			// Updating every frame makes the threshold apply to per-frame speed, so a drag slower
			// than 2 pixels per frame never resolves.
			prevmousepos = mousepos;
			
			if(Input.GetMouseButtonUp(0)){
				selected = false;
				state = CubeState.CUBE_IDLE;
			}
		}
	}

	void Swappable(){

		state = CubeState.CUBE_IDLE;
	}

	/// <summary>
	/// swappos must be set before this call, and state must become CUBE_SWAP for Swap to run. The
	/// step is computed before the 0.25 nudge, so for a 1-unit move over 600 frames each frame adds
	/// 1/600. The cube then ends offset by the nudge until Swap snaps it to swappos. The collider
	/// stays off during the move, so the cube gets no mouse events.
	/// </summary>
	public void StartSwap(){

		currentframe = swapframes;

		collider.enabled = false;
		interpolation = (swappos - transform.position)/swapframes;

		//Change position of cube in front
		if (!behind){
			if (GameObject.Find("GameObject").GetComponent<GameLogic>().GetX(index) > 0)
				transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.z + 0.25f);
			else
				transform.position = new Vector3(transform.position.x + 0.25f, transform.position.y, transform.position.z);
		}
	}

	/// <summary>
	/// After swapframes frames of stepping, one more frame snaps to swappos, restores the collider
	/// and returns to idle.
	/// </summary>
	void Swap(){

		//Interpolate
		if (currentframe > 0){
			transform.position += interpolation;
			currentframe--;
		}
		//Once swapping is complete
		else {

			transform.position = swappos;
			collider.enabled = true;
			state = CubeState.CUBE_IDLE;
		}
	}

	void Deselected(){
		state = CubeState.CUBE_IDLE;

		GameObject go = GameObject.Find("HighlightCube2");
		// Sends HighlightCube2 to x=4000, far from the grid.
		go.transform.position = new Vector3(4000, 0, 0);
	}

	void Disappear(){
		
		// Raised on every frame of the animation; this method never clears it.
		GameObject.Find("GameObject").GetComponent<GameLogic>().blocksdisappearing = true;

		if (OnEntry){
			OnEntry = false;
			displaytime = display;
		}
		
		if (displaytime > 0){
			
			displaytime -= Time.deltaTime;
			
			// With display at 0.5, frames while more than 0.25 seconds remain brighten RGB by 0.1
			// each, and later frames darken it by the same amount.
			if (displaytime > display/2){
				renderer.material.color = new Color(renderer.material.color.r + 0.1f, 
				                                    renderer.material.color.g + 0.1f, 
				                                    renderer.material.color.b + 0.1f,
				                                    renderer.material.color.a);
			}
			else {
				renderer.material.color = new Color(renderer.material.color.r - 0.1f, 
				                                    renderer.material.color.g - 0.1f, 
				                                    renderer.material.color.b - 0.1f,
				                                    renderer.material.color.a);
			}
		}
		else {

			// Once time runs out, this frame lowers alpha once and, in the same frame, finishes
			// the cube below.
			if (renderer.material.color.a >= 0.1f){
				renderer.material.color = new Color(renderer.material.color.r,
				                                    renderer.material.color.g,
				                                    renderer.material.color.b,
				                                    renderer.material.color.a - 0.1f);
			}

			if (displaytime <= 0){

				if (GameObject.Find("GameObject").GetComponent<GameLogic>().state != GameLogic.LevelState.LEVEL_END)
					GameObject.Find("SoundManager").GetComponent<SoundBoard>().PlayStars();

				// OnEntry and state are reset before the object is deactivated, so a reactivated
				// cube starts its next disappear from the beginning.
				OnEntry = true;
				state = CubeState.CUBE_IDLE;

				ParticleSystem particles;
				particles = (ParticleSystem)Instantiate(destroyparticles, transform.position, Quaternion.identity);
				// The emit count scales with the particle count of the new instance times
				// GameLogic's combonumber times 10.
				particles.Emit(particles.particleCount * GameObject.Find("GameObject").GetComponent<GameLogic>().combonumber * 10);

				gameObject.active = false;
			}
		}
	}

	void Drop(){
		// With dropheight 1.2 and dropspeed 0.5, the cube falls 0.5, then 0.5, then the remaining
		// 0.2, and then goes idle.
		if (dropheight > dropspeed){
			transform.position = new Vector3(transform.position.x,
			                                 transform.position.y - dropspeed,
			                                 transform.position.z);
			dropheight -= dropspeed;
		}
		else {
			transform.position = new Vector3(transform.position.x,
			                                 transform.position.y - dropheight,
			                                 transform.position.z);
			dropheight = 0;
			state = CubeState.CUBE_IDLE;
		}
	}

	public void SetShiftDist(float x, float y, float z){
		// Adds to shiftdist rather than replacing it; the CUBE_SHIFT state itself moves toward
		// shifttarget through ShiftToTarget.
		shiftdist += new Vector3(x, y, z);
		state = CubeState.CUBE_SHIFT;
	}

	public void SetShiftTarget(float x, float y, float z){

		shifttarget = new Vector3(x, y, z);
		state = CubeState.CUBE_SHIFT;
	}

	void Shift(){

		ShiftToTarget();
	}

	void Rotate(){

		//Check if animation is complete
		if (GetComponent<RotateLogic>().rot == 0){

			GameObject go = GameObject.Find("GameObject");

			int x = go.GetComponent<GameLogic>().GetX(index);
			int y = go.GetComponent<GameLogic>().GetY(index);
			int z = go.GetComponent<GameLogic>().GetZ(index);

			transform.position = new Vector3(x, y, z);

			state = CubeState.CUBE_IDLE;
		}
	}

	void ShiftToTarget(){

		// Each frame halves the gap to the target: 2 units becomes 1, 0.5, 0.25, 0.125, then
		// 0.0625, which is within the 0.1 window and snaps.
		transform.position = new Vector3(0.5f * (shifttarget.x + transform.position.x),
		                                 0.5f * (shifttarget.y + transform.position.y),
		                                 0.5f * (shifttarget.z + transform.position.z));

		// Set on every shifting frame; this class never clears it.
		GameObject.Find("GameObject").GetComponent<GameLogic>().isshifting = true;

		bool x = false;
		bool y = false;
		bool z = false;

		// Each axis snaps on its own once it is within 0.1, and the cube finishes only when all
		// three have snapped in the same frame.
		if (transform.position.x - shifttarget.x < 0.1f){
			if (transform.position.x - shifttarget.x > -0.1f){
				transform.position = new Vector3(shifttarget.x,
				                                 transform.position.y,
				                                 transform.position.z);

				x = true;
			}
		}

		if (transform.position.y - shifttarget.y < 0.1f){
			if (transform.position.y - shifttarget.y > -0.1f){
				transform.position = new Vector3(transform.position.x,
				                                 shifttarget.y,
				                                 transform.position.z);

				y = true;
			}
		}

		if (transform.position.z - shifttarget.z < 0.1f){
			if (transform.position.z - shifttarget.z > -0.1f){
				transform.position = new Vector3(transform.position.x,
				                                 transform.position.y,
				                                 shifttarget.z);
				z = true;
			}
		}

		if (x && y && z){

			GameObject g = GameObject.Find("GameObject");
			int x2 = g.GetComponent<GameLogic>().GetX(index);
			int y2 = g.GetComponent<GameLogic>().GetY(index);
			int z2 = g.GetComponent<GameLogic>().GetZ(index);

			// The final position comes from index rather than shifttarget, so GameLogic must
			// already map index to its new slot.
			transform.position = new Vector3(x2, y2, z2);

			state = CubeState.CUBE_IDLE;
		}
	}

	/// <summary>
	/// Moves opposite to the sign of shiftdist, by up to shiftspeed per frame on x and z; y is not
	/// handled.
	/// </summary>
	void ShiftByDistance(){

		//x
		if (shiftdist.x > shiftspeed){
			transform.position = new Vector3(transform.position.x - shiftspeed,
			                                 transform.position.y,
			                                 transform.position.z);
			shiftdist.x -= shiftspeed;
		}
		else if (shiftdist.x > 0.0f && shiftdist.x < shiftspeed){
			transform.position = new Vector3(transform.position.x - shiftdist.x,
			                                 transform.position.y,
			                                 transform.position.z);
			shiftdist.x = 0;
			state = CubeState.CUBE_IDLE;
		}
		else if (shiftdist.x < -shiftspeed){
			transform.position = new Vector3(transform.position.x + shiftspeed,
			                                 transform.position.y,
			                                 transform.position.z);
			shiftdist.x += shiftspeed;
		}
		else if (shiftdist.x > -shiftspeed && shiftdist.x < 0.0f){
			transform.position = new Vector3(transform.position.x + shiftdist.x,
			                                 transform.position.y,
			                                 transform.position.z);
			shiftdist.x = 0;
			state = CubeState.CUBE_IDLE;
		}

		if (shiftdist.z > shiftspeed){
			transform.position = new Vector3(transform.position.x,
			                                 transform.position.y,
			                                 transform.position.z - shiftspeed);
			shiftdist.z -= shiftspeed;
		}
		else if (shiftdist.z > 0.0f && shiftdist.z < shiftspeed){
			transform.position = new Vector3(transform.position.x,
			                                 transform.position.y,
			                                 transform.position.z - shiftdist.z);
			shiftdist.z = 0;
			state = CubeState.CUBE_IDLE;
		}
		else if (shiftdist.z < -shiftspeed){
			transform.position = new Vector3(transform.position.x,
			                                 transform.position.y,
			                                 transform.position.z + shiftspeed);
			shiftdist.z += shiftspeed;
		}
		else if (shiftdist.z > -shiftspeed && shiftdist.z < 0.0f){
			transform.position = new Vector3(transform.position.x,
			                                 transform.position.y,
			                                 transform.position.z + shiftdist.z);
			shiftdist.z = 0;
			state = CubeState.CUBE_IDLE;
		}
	}

	public void Shift(string dir, int distance){

		// dir becomes the iTween hash key, so it names the axis of a relative move by distance
		// over 0.1 seconds with cubic ease-in.
		iTween.MoveBy(gameObject, iTween.Hash(dir, distance, "time", 0.1f, "easeType", "easeInCubic", "loopType", "none", "delay", 0));
	}

	/// <summary>
	/// Sets only the two colour fields; the material's texture and tint are left as they are.
	/// </summary>
	public void SetColour(CubeColour colour){

		cubecolour = colour;

		originalcubecolour = colour;
	}

	public void SetColour(int colour){

		// These integer codes are not CubeColour values: 2 gives green (enum 3) and 4 gives yellow
		// (enum 2). Any other code changes nothing, but the current colours are still recorded
		// below.
		switch (colour){

		case 0:
			renderer.material.color = Color.white;
			renderer.material.mainTexture = cubeblue;
			cubecolour = CubeColour.CUBE_COLOUR_BLUE;
			break;

		case 1:
			renderer.material.color = Color.white;
			renderer.material.mainTexture = cubered;
			cubecolour = CubeColour.CUBE_COLOUR_RED;
			break;

		case 2:
			renderer.material.color = Color.white;
			renderer.material.mainTexture = cubegreen;
			cubecolour = CubeColour.CUBE_COLOUR_GREEN;
			break;

		case 3:
			renderer.material.color = Color.white;
			renderer.material.mainTexture = cubepurple;
			cubecolour = CubeColour.CUBE_COLOUR_PURPLE;
			break;

		case 4:
			renderer.material.color = Color.white;
			renderer.material.mainTexture = cubeyellow;
			cubecolour = CubeColour.CUBE_COLOUR_YELLOW;
			break;
		}

		originalcolour = renderer.material.color;
		originalcubecolour = cubecolour;
	}

	public void RandomizeColour(){

		// Random.Range with integers excludes the upper bound, so the default of 5 yields 0 to 4
		// with equal chance, and brick or diamond is never chosen.
		int colour = Random.Range(0, numcolours);

		switch (colour){

			case 0:
				renderer.material.color = Color.white;
				renderer.material.mainTexture = cubeblue;
				cubecolour = CubeColour.CUBE_COLOUR_BLUE;
				break;
			
			case 1:
				renderer.material.color = Color.white;
				renderer.material.mainTexture = cubered;
				cubecolour = CubeColour.CUBE_COLOUR_RED;
				break;
			
			case 2:
				renderer.material.color = Color.white;
				renderer.material.mainTexture = cubegreen;
				cubecolour = CubeColour.CUBE_COLOUR_GREEN;
				break;
			
			case 3:
				renderer.material.color = Color.white;
				renderer.material.mainTexture = cubepurple;
				cubecolour = CubeColour.CUBE_COLOUR_PURPLE;
				break;
			
			case 4:
				renderer.material.color = Color.white;
				renderer.material.mainTexture = cubeyellow;
				cubecolour = CubeColour.CUBE_COLOUR_YELLOW;
				break;
		}

		originalcolour = renderer.material.color;
		originalcubecolour = cubecolour;
	}
}
