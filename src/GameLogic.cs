/*
 * Runs one level of a cube-matching puzzle on a 3D grid, driven by a per-frame state machine: a
 * countdown intro, gameplay, a pause menu and an end and result sequence. The board is two arrays.
 * grid maps each cell, flattened by GetIndex, to a position in stack, or to -1 when the cell is
 * empty; stack holds the cube objects themselves. Moving cubes therefore means permuting grid and
 * then rewriting each cube's index through UpdateIndices. Each gameplay frame shifts or rotates
 * the board on input, swaps picked cubes, spawns new cubes on the top layer, applies gravity, then
 * removes runs of three matching colours on the x 0 and z 0 faces and scores them, with each step
 * first asking AllowShift so nothing changes while a cube is still animating. The level text
 * loaded in Start sets the starting colours, the objective and the star thresholds, and results,
 * unlocks and high scores go to PlayerPrefs.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class GameLogic : MonoBehaviour
{
	
	public const int X_DIR = 0;
	public const int Y_DIR = 1;
	public const int Z_DIR = 2;
	/// <summary>
	/// Update dispatches on this each frame: Begin moves to LEVEL_GAME, Game moves to LEVEL_END on
	/// time out or through Win, and Pause and Resume toggle LEVEL_PAUSED.
	/// </summary>
	public enum LevelState
	{
		LEVEL_BEGIN,
		LEVEL_GAME,
		LEVEL_PAUSED,
		LEVEL_END
	};
	
	public LevelState state;
	
	/// <summary>
	/// Set by LoadFile from the first word of the objective line ("block", "action" or "points")
	/// and checked in WinConditionFulfilled.
	/// </summary>
	public enum ClearCondition
	{
		CLEAR_BLOCKS,
		CLEAR_ACTIONS,
		CLEAR_POINTS,
	};
	
	public ClearCondition clearcondition;
	
	/// <summary>
	/// Target amount for the objective: cubes of clearcolour to destroy, presses of clearaction,
	/// swaps, or points. It is also the starting value of the Remaining display.
	/// </summary>
	public int clearvalue;
	public CubeLogic.CubeColour clearcolour;
	/// <summary>
	/// Objective keys for CLEAR_ACTIONS. The letters match the rotation keys counted in
	/// UpdateRotation, and ACTION_SWAP counts completed swaps.
	/// </summary>
	public enum Action
	{
		ACTION_A,
		ACTION_W,
		ACTION_S,
		ACTION_E,
		ACTION_D,
		ACTION_F,
		ACTION_SWAP,
	};
	
	public Action clearaction;
	/// <summary>
	/// Only read in Win: while false, reaching the objective ends the level at once.
	/// </summary>
	private bool continueafterclear;
	public bool cleared;
	/// <summary>
	/// Press counters for the rotation keys, raised only in UpdateRotation (layer shifts do not
	/// count), compared with clearvalue for action objectives.
	/// </summary>
	private int apressed;
	private int spressed;
	private int wpressed;
	private int dpressed;
	private int epressed;
	private int fpressed;
	/// <summary>
	/// Completed swaps from SwapCubes, used for ACTION_SWAP objectives.
	/// </summary>
	private int swaps;
	
	public int clearlevel1;
	public int clearlevel2;
	public int clearlevel3;
	
	public enum Rating
	{
		RATING_TIME,
		RATING_POINTS,
		RATING_NONE
	};
	
	/// <summary>
	/// Best rating saved for this stage, read in Start and overwritten in End only when
	/// currentrating beats it.
	/// </summary>
	public int rating;
	public Rating clearrating;
	
	/// <summary>
	/// Best score for the current stage, reloaded from PlayerPrefs in Start and saved again in Game
	/// the moment points exceed it.
	/// </summary>
	static int highscore = 0;
	/// <summary>
	/// Chooses the control scheme: true sends input to UpdateRotation (quarter turns of the whole
	/// board), false sends it to UpdateLayers (cycling slabs). Start hides the key hints of the
	/// other scheme.
	/// </summary>
	public bool userotate;
	
	public GameObject cube;
	/// <summary>
	/// Cell index from GetIndex to stack index, or -1 for an empty cell.
	/// </summary>
	public int[] grid;
	/// <summary>
	/// Cube objects by stack index. A cube keeps its stack slot for the whole level; only grid
	/// entries move.
	/// </summary>
	public GameObject [] stack;
	public int xOffset;
	public int yOffset;
	public int zOffset;
	public bool maxheightreached;
	public bool isshifting;
	/// <summary>
	/// Cubes removed by DestroyBlocks, queued in removal order. DropCubes takes them from the front
	/// to respawn them on the top layer.
	/// </summary>
	List<GameObject> inactiveblocks;
	
	/// <summary>
	/// points is the displayed score. newpoints holds awarded points not yet shown, which AddPoints
	/// moves across at most 11 per frame.
	/// </summary>
	public int points;
	public int newpoints;
	/// <summary>
	/// Holds the raw level text until LoadFile replaces it with the joined colour digits, which
	/// InitCubes reads one per cube.
	/// </summary>
	public string layout;
	
	/// <summary>
	/// Seconds left in the current combo window, counted down in UpdateHUD. combonumber is the
	/// chain length and resets when the window runs out.
	/// </summary>
	public float combotimer;
	public int combonumber;
	
	private GameObject objective, objectivecleared;
	private GameObject resultbg, resulthstext, resultcontinue, resultmainmenu, resultretry, resulttext, resultrating;
	
	public AudioClip BGM;
	
	public TextAsset stage1layout;
	public TextAsset stage2layout;
	public TextAsset stage3layout;
	public TextAsset stage4layout;
	public TextAsset stage5layout;
	public TextAsset stage6layout;
	
	public int heldblock;
	
	/// <summary>
	/// Tallies of destroyed cubes for block objectives. DestroyBlocks raises the five colour
	/// counters and numdestroyed, and Begin resets them all.
	/// </summary>
	public int numblue;
	public int numred;
	public int numyellow;
	public int numgreen;
	public int numpurple;
	public int numdestroyed;
	public int numbrick;
	public int numdiamond;
	
	private GameObject pausebg, pauseresume, pausemainmenu, pauseoptions, pausehowtoplay, pausecredits;
	/// <summary>
	/// Resting y positions of the pause buttons, captured in Start; Pause tweens the buttons back
	/// to them after parking them at y 800.
	/// </summary>
	private float pauseresumeheight;
	private float pausemainmenuheight;
	private float pauseoptionsheight;
	private float pausehowtoplayheight;
	private float pausecreditsheight;
	private Vector2 originalpos;
	private Vector2 screencentre;
	/// <summary>
	/// countdowntext also serves End as a one-shot flag. Begin deactivates it when play starts, and
	/// End's first frame does its setup and reactivates it.
	/// </summary>
	private GameObject countdowntext, countdowntextbg;
	
	private GameObject fade, fade2;
	/// <summary>
	/// True once the music for this stage is already playing or has been started, so Game stops
	/// trying to start it.
	/// </summary>
	private bool BGMstart;
	private GameObject marker1, marker2, marker3;
	public int currentrating;
	
	int delay;
	bool fadeinblack;
	bool fadeoutblack;
	/// <summary>
	/// Makes End start the result rating animation only once.
	/// </summary>
	bool animaterating;
	
	public AudioClip ticksound;
	/// <summary>
	/// Set once the neighbours of the first pick have been marked swappable, so SwapCubes marks
	/// them only once per pick.
	/// </summary>
	public bool highlightedcubes;
	/// <summary>
	/// While true, AllowShift refuses every board change. Game clears it at the end of every
	/// gameplay frame.
	/// </summary>
	public bool blocksdisappearing;
	
	public Texture2D blueicon;
	public Texture2D redicon;
	public Texture2D greenicon;
	public Texture2D yellowicon;
	public Texture2D purpleicon;
	public Texture2D pointicon;
	
	/// <summary>
	/// One-shot requests that act like the matching rotation keys. UpdateRotation clears each flag
	/// when it acts on it.
	/// </summary>
	public bool rotatew;
	public bool rotates;
	public bool rotatee;
	public bool rotated;
	public bool rotatea;
	public bool rotatef;
	
	/// <summary>
	/// Board size in cells along each axis. grid and stack hold x*y*z entries (250 with these
	/// values), and the level file must supply that many colour digits.
	/// </summary>
	public int x = 5;
	public int y = 5;
	public int z = 10;
	/// <summary>
	/// Cell indices of the first and second picked cube, -1 when nothing is picked. SwapCubes acts
	/// once both are set and then clears them.
	/// </summary>
	public int[] selected = new int[] {-1, -1};
	/// <summary>
	/// Gravity runs in Game while this is set; DestroyBlocks success sets it again.
	/// </summary>
	public bool updateblocks = true;
	/// <summary>
	/// Keeps points at 0 until the player makes a first pair of picks, so matches already present
	/// in the starting layout score nothing.
	/// </summary>
	public bool firstupdate = true;
	public bool tempupdate = true;
	/// <summary>
	/// Frames until DropCubes spawns the next batch. blocktime is the reset value: 120 frames,
	/// about 2 seconds at 60 fps.
	/// </summary>
	public int counter = 120;
	public int blocktime = 120;
	public int pointsperblock = 100;
	/// <summary>
	/// Length of the intro in frames; Begin fires each countdown step at a fixed value of it.
	/// </summary>
	private int countdowntimer = 270;
	private int fallin = 60;
	/// <summary>
	/// Seconds the end sequence runs before the result screen appears.
	/// </summary>
	private float gameovertime = 5f;
	/// <summary>
	/// Next flattened index that End flags for removal, one per frame down to 0.
	/// </summary>
	private int destroyremainder = 124;
	/// <summary>
	/// Remaining play time in frames. 3000 is 50 seconds at 60 fps; UpdateHUD caps it at 6000 and
	/// DoCombo extends it.
	/// </summary>
	public int leveltime = 3000;
	/// <summary>
	/// Combo tuning: each chained clear multiplies currentmultiplier by newmultiplier, extends the
	/// window by combotimespan seconds and raises level by levelinc. The bonustime bonus is divided
	/// by the integer part of level.
	/// </summary>
	public float newmultiplier = 1.1f;
	public float currentmultiplier = 1f;
	public float combotimespan = 1f;
	public float level = 1f;
	public float levelinc = 0.1f;
	public int bonustime = 3;
	
	
	void Start()
	{
		
		// Picks the level text and saved rating for the stage named by the CurrentStageScore
		// preference; when the key is missing, the default "none" loads stage 1.
		string stage = PlayerPrefs.GetString("CurrentStageScore", "none");
		if (stage == "none")
		{
			layout = stage1layout.text;
			rating = PlayerPrefs.GetInt("Stage1Rating", 0);
		}
		if (stage == "Stage1Score")
		{
			layout = stage1layout.text;
			rating = PlayerPrefs.GetInt("Stage1Rating", 0);
		}
		else if (stage =="Stage2Score")
		{
			layout = stage2layout.text;
			rating = PlayerPrefs.GetInt("Stage2Rating", 0);
		}
		else if (stage == "Stage3Score")
		{
			layout = stage3layout.text;
			rating = PlayerPrefs.GetInt("Stage3Rating", 0);
		}
		else if (stage == "Stage4Score")
		{
			layout = stage4layout.text;
			rating = PlayerPrefs.GetInt("Stage4Rating", 0);
		}
		else if (stage == "Stage5Score")
		{
			layout = stage5layout.text;
			rating = PlayerPrefs.GetInt("Stage5Rating", 0);
		}
		else if (stage == "Stage6Score")
		{
			layout = stage6layout.text;
			rating = PlayerPrefs.GetInt("Stage6Rating", 0);
		}
		// LoadFile must run before InitCubes, because it turns the raw text in layout into the
		// digit string InitCubes reads.
		LoadFile();
		// The high score is stored under the stage's own preference key, such as "Stage2Score".
		highscore = PlayerPrefs.GetInt(PlayerPrefs.GetString("CurrentStageScore"),0);
		InitCubes();
		state = LevelState.LEVEL_BEGIN;
		pausebg = GameObject.Find("PausemenuBG");
		pauseresume = GameObject.Find("PauseResumeButton");
		pausemainmenu = GameObject.Find("PauseMainmenuButton");
		pauseoptions = GameObject.Find("PauseOptionsButton");
		pausehowtoplay = GameObject.Find("PauseHowToPlayButton");
		pausecredits = GameObject.Find("PauseCreditsButton");
		// Records each button's designed height before moving it to y 800, so Pause can tween it
		// back later.
		pauseresumeheight = pauseresume.transform.position.y;
		pausemainmenuheight = pausemainmenu.transform.position.y;
		pauseoptionsheight = pauseoptions.transform.position.y;
		pausehowtoplayheight = pausehowtoplay.transform.position.y;
		pausecreditsheight = pausecredits.transform.position.y;
		pausebg.GetComponent<OTSprite>().position = new Vector2(pausebg.GetComponent<OTSprite>().position.x, 800.0f);
		pauseresume.GetComponent<OTSprite>().position = new Vector2(pauseresume.GetComponent<OTSprite>().position.x, 800.0f);
		pausemainmenu.GetComponent<OTSprite>().position = new Vector2(pausemainmenu.GetComponent<OTSprite>().position.x, 800.0f);
		pauseoptions.GetComponent<OTSprite>().position = new Vector2(pauseoptions.GetComponent<OTSprite>().position.x, 800.0f);
		pausehowtoplay.GetComponent<OTSprite>().position = new Vector2(pausehowtoplay.GetComponent<OTSprite>().position.x, 800.0f);
		pausecredits.GetComponent<OTSprite>().position = new Vector2(pausecredits.GetComponent<OTSprite>().position.x, 800.0f);
		objective = GameObject.Find("Objective");
		resultbg = GameObject.Find("ResultBG");
		resulthstext = GameObject.Find("ResultHighScoreText");
		resultmainmenu = GameObject.Find("ResultMainMenu");
		resultcontinue = GameObject.Find("ResultContinue");
		resultretry = GameObject.Find("ResultRetry");
		resulttext = GameObject.Find("ResultText");
		resultrating = GameObject.Find("ResultRating");
		resultbg.active=false;
		resulthstext.active=false;
		resultmainmenu.active=false;
		resultcontinue.active=false;
		resultretry.active=false;
		resulttext.active=false;
		resultrating.active = false;
		
		GameObject bar = GameObject.Find("bar");
		// Starts the combo bar at zero height; UpdateHUD resizes it each frame from combotimer.
		bar.GetComponent<OTSprite>().size = new Vector2(bar.transform.localScale.x, 0);
		
		if (userotate == false)
		{
			GameObject.Find("RotateKeys").active = false;
		}
		else
		{
			GameObject.Find("LayerKeys").active = false;
		}
	}
	
	void Awake()
	{
		// The frame-counted timers (countdowntimer, leveltime, counter and the per-frame fades)
		// assume this rate: at 60 fps, 60 frames of leveltime make one second.
		Application.targetFrameRate = 60;
	}

	void Update()
	{
		switch(state)
		{
			case LevelState.LEVEL_BEGIN:
				Begin();
				break;
			case LevelState.LEVEL_GAME:
				Game();
				break;
			case LevelState.LEVEL_PAUSED:
				Paused();
				break;
			case LevelState.LEVEL_END:
				End();
				break;

		}
	}

	void OnGUI()
	{
	}

	/// <summary>
	/// Places the three rating markers along a time scale. Only LoadFile calls it, and only for
	/// time ratings.
	/// </summary>
	void SetMarkers()
	{
		marker1 = GameObject.Find("Marker1");
		marker2 = GameObject.Find("Marker2");
		marker3 = GameObject.Find("Marker3");
		
		float leftpos = -2374.021f;
		float rightpos = -1862.021f;
		float range = 1024;
		
		// Each marker sits at the fraction (100 - threshold)/100 of a 1024-unit span from leftpos.
		// For example, clearlevel1 = 60 gives -2374.021 + 1024 * 0.4 = -1964.421. 1024 is also the
		// full width UpdateHUD gives the timer bar, which stands for 6000 frames or 100 seconds.
		float firstpos = leftpos + range*((100-clearlevel1)/100.0f);
		float secondpos = leftpos + range*((100-clearlevel2)/100.0f);
		float thirdpos = leftpos + range*((100-clearlevel3)/100.0f);
		
		marker1.transform.position = new Vector3(firstpos,marker1.transform.position.y,marker1.transform.position.z);
		marker2.transform.position = new Vector3(secondpos,marker2.transform.position.y,marker2.transform.position.z);
		marker3.transform.position = new Vector3(thirdpos,marker3.transform.position.y,marker3.transform.position.z);
	}
	
	// Initial begin state
	void Begin()
	{
		// Runs every frame while the state is LEVEL_BEGIN, so these resets and lookups repeat on
		// each intro frame.
		numblue = 0;
		numred = 0;
		numyellow = 0;
		numgreen = 0;
		numpurple = 0;
		numdestroyed = 0;
		numbrick = 0;
		numdiamond = 0;
		heldblock = -1;
		countdowntext = GameObject.Find("Countdown");
		countdowntextbg = GameObject.Find("Countdownbg");
		fade2 = GameObject.Find("Fade2");
		UpdateHUD();
		// Lowers Fade2's alpha by 0.05 on each intro frame.
		fade2.GetComponent<OTSprite>().alpha -= 0.05f;
		
		// countdowntimer starts at 270 and drops by 1 at the end of each call, so each branch
		// fires on exactly one frame. 270 starts the intro, 240, 180 and 120 show 3, 2 and 1 a
		// second apart, 60 shows START!, and 0 begins play, about 4.5 seconds in all.
		if (countdowntimer == 270)
		{
			for (int i = 0; i < y; i++)
			{
				for (int j = 0; j < z; j++) 
				{
					for (int k = 0; k < x; k++) 
					{
						// Each cube drops in from y 10 after a delay of 0.5 s plus 0.02 s times an
						// index from GetIndex, so the board assembles gradually rather than all at
						// once.
						iTween.MoveFrom(stack[GetIndex(i, k, j)],iTween.Hash("y",10, "delay",0.5f+0.02f*GetIndex(k,i,j), "transition","easeInExpo", "time",1.5f));
					}
				}
			}
			countdowntext.GetComponent<OTTextSprite>().alpha = 0.0f;
			iTween.MoveTo(countdowntextbg,iTween.Hash("x",-1907.059, "transition","easeInExpo", "time",2f));
		}
		else if (countdowntimer == 240)
		{
			originalpos = countdowntext.GetComponent<OTTextSprite>().position;
			countdowntext.GetComponent<OTTextSprite>().alpha = 1.0f;

			countdowntext.GetComponent<OTTextSprite>().text = "3";
			iTween.ScaleFrom(countdowntext, iTween.Hash("x",2f, "y",2f, "time",0.5f));
			GameObject.Find("SoundManager").GetComponent<SoundBoard>().PlaySound(SoundBoard.SoundType.COUNTDOWN321);
			GameObject.Find("SoundManager").GetComponent<SoundBoard>().PlaySound2(SoundBoard.SoundType.BLOCKS_ASSEMBLE);
			iTween.MoveTo(GameObject.Find("GameBG2"), iTween.Hash("y",6.13007, "easeType","easeOutBack"));
			string currentBGM = GameObject.Find("SoundManager").GetComponent<SoundBoard>().GetCurrentBGM();
			string stage = PlayerPrefs.GetString("CurrentStageScore");
			// Fades the current music out when it is the menu music, or when the stage moves into
			// a different music group (stage 4 after BGM1to3, stage 6 after BGM4to5).
			if( currentBGM == "BGMmenu" || ( (currentBGM == "BGM1to3" && stage=="Stage4Score") || (currentBGM == "BGM4to5" && stage=="Stage6Score") )) 
			{
				GameObject.Find("SoundManager").GetComponent<SoundBoard>().FadeOutBGM();
			}
				
			// If the music already running belongs to this stage's group, BGMstart is set so Game
			// keeps it instead of starting it again after BGMstarttimer.
			if (currentBGM == "BGM1to3")
			{
				if (stage=="Stage1Score" || stage == "Stage2Score" || stage == "Stage3Score")
				{
					BGMstart = true;
				}
			}
			if (currentBGM == "BGM4to5")
			{
				if (stage=="Stage4Score" || stage == "Stage5Score")
				{
					BGMstart = true;
				}
			}
		}
		else if (countdowntimer == 180)
		{
			// Stops the previous number's scale tween before starting the next one.
			iTween.Stop(countdowntext);
			countdowntext.GetComponent<OTTextSprite>().text = "2";
			iTween.ScaleFrom(countdowntext, iTween.Hash("x",2f, "y",2f, "time",0.5f));
			GameObject.Find("SoundManager").GetComponent<SoundBoard>().PlaySound(SoundBoard.SoundType.COUNTDOWN321);
			iTween.MoveTo(GameObject.Find("GameBG3"), iTween.Hash("y",4.40468, "easeType","easeOutBack"));
		}
		else if (countdowntimer == 120)
		{
			iTween.Stop(countdowntext);
			countdowntext.GetComponent<OTTextSprite>().text = "1";
			iTween.ScaleFrom(countdowntext, iTween.Hash("x",2f, "y",2f, "time",0.5f));
			GameObject.Find("SoundManager").GetComponent<SoundBoard>().PlaySound(SoundBoard.SoundType.COUNTDOWN321);
		}
		else if (countdowntimer == 60)
		{
			iTween.Stop(countdowntext);
			countdowntext.GetComponent<OTTextSprite>().text = "START!";
			iTween.ScaleFrom(countdowntext, iTween.Hash("x",2f, "y",2f, "time",0.5f));
			GameObject.Find("SoundManager").GetComponent<SoundBoard>().PlaySound(SoundBoard.SoundType.COUNTDOWNSTART);
		}
		else if (countdowntimer <= 0)
		{
			// Resets the combo so the first clear in play starts a new chain.
			combonumber = 0;
			combotimer = 0;
			
			iTween.Stop(countdowntext);
			// Deactivating countdowntext here arms End's one-shot setup.
			countdowntext.active = false;
			iTween.MoveTo(countdowntextbg,iTween.Hash("x",-4000, "transition","easeOutExpo", "time",0.5f));

			state = LevelState.LEVEL_GAME;
		}
		
		countdowntimer--;
		// Fills the timer bar during the intro. After the first frame countdowntimer is 269,
		// giving (270 - 269 + 100)/270 = 0.374 of 1024, and w reaches 1 when countdowntimer
		// reaches 100. This overrides the width UpdateHUD set earlier in the same frame.
		float w = (270-countdowntimer+100)/270.0f;
		if (w > 1) 
		{
			w = 1;
		}
		GameObject.Find("Timerbar").GetComponent<OTSprite>().size = new Vector2(1024.0f*w, GameObject.Find("Timerbar").GetComponent<OTSprite>().size.y);
	}
	/// <summary>
	/// Seconds Game waits before starting the stage music when BGMstart is still false.
	/// </summary>
	float BGMstarttimer = 1f;
	
	// Gameplay
	void Game()
	{
		// Stage music starts one second into play unless Begin found it already playing. An empty
		// stage name is treated like stages 1-3.
		if (!BGMstart)
		{
			BGMstarttimer -= Time.deltaTime;
			if (BGMstarttimer <= 0)
			{
				string stage = PlayerPrefs.GetString("CurrentStageScore");
				if (stage == "Stage1Score" || stage == "Stage2Score" || stage == "Stage3Score" || stage == "")
				{
					GameObject.Find("SoundManager").GetComponent<SoundBoard>().PlayBGM("BGM1to3");
				}
				else if (stage=="Stage4Score" || stage == "Stage5Score")
				{
					GameObject.Find("SoundManager").GetComponent<SoundBoard>().PlayBGM("BGM4to5");
				}
				else if (stage == "Stage6Score")
				{
					GameObject.Find("SoundManager").GetComponent<SoundBoard>().PlayBGM("BGM6");
				}
				BGMstart = true;
			}
		}
		
		// Pausing returns before leveltime is decremented, so the frame in which the player pauses
		// costs no time.
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			Pause();
			return;
		}
		// Pending points are drained into the score before the high score check, so the saved high
		// score follows the displayed score.
		AddPoints();
		if (points > highscore)
		{
			highscore = points;
			PlayerPrefs.SetInt(PlayerPrefs.GetString("CurrentStageScore"),highscore);
		}
		// leveltime falls by 1 per frame and is raised here only in multiples of 60, so it reaches
		// exactly 0.
		if (leveltime == 0)
		{
			state = LevelState.LEVEL_END;
			return;
		}
		else
		{
			if (isshifting == false) //Can't select, drop or destroy if we're in the middle of shifting
			{
				// Rotation, swap and gravity flag cubes with moving states, so AllowShift turns
				// the later steps in the same frame into no-ops until those animations end.
				bool shifted = false;
				if (userotate == false) 
				{
					if (UpdateLayers() == true)
					{
						shifted = true;
					}
				}
				else 
				{
					UpdateRotation();
				}
				SwapCubes();
				DropCubes();
				if (updateblocks == true) 
				{
					UpdateBlocks();
				}
				// A clear re-enables gravity, restarts the spawn countdown and starts or extends
				// the combo, which then scales all points still pending in newpoints.
				if (DestroyBlocks() == true) 
				{
					updateblocks = true;
					counter = blocktime;
					shifted = true;
					DoCombo();
				}
				
				// Refreshes face colours after layer shifts or clears; rotation refreshes them
				// itself.
				if (shifted)
				{
					FadeOutBlocks();
				}
			}
		}
		// Until the first pair of picks, the score is wiped every frame after AddPoints has
		// drained into it, so those points are lost rather than deferred.
		if (firstupdate == true) 
		{
			points = 0; //Score
		}
		// isshifting is reset every frame, so a true value blocks the board steps above only on
		// the next frame's check.
		isshifting = false;
		leveltime--; //level time
		blocksdisappearing = false;
		UpdateHUD();
		// Win may switch to LEVEL_END immediately, after this frame's HUD update.
		if (WinConditionFulfilled()) 
		{
			Win();
		}
	}
	
	/// <summary>
	/// Only Escape is handled here; Resume is public and can also be called from outside.
	/// </summary>
	void Paused()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			Resume();
		}
	}
	
	void End()
	{
		// For gameovertime seconds this runs a one-shot setup, removes the remaining cubes one per
		// frame and, in the final second, raises Fade2. After that the result screen is shown
		// every frame.
		if (gameovertime >= 0)
		{
			// countdowntext was deactivated at the end of Begin and is reactivated at the end of
			// this block, so this setup runs once.
			if (!countdowntext.active)
			{
				fade2.GetComponent<OTSprite>().alpha = 0;
				
				string stage = PlayerPrefs.GetString("CurrentStageScore", "none");
				// The return value is discarded. The call only refreshes the Remaining display,
				// and cleared was already set by Win.
				WinConditionFulfilled();
				// Load completion fanfare or load level timeup fanfare
				if (cleared)
				{
					GameObject.Find("SoundManager").GetComponent<SoundBoard>().PlaySound2(SoundBoard.SoundType.LEVELCOMPLETE);
				}
				else
				{
					GameObject.Find("SoundManager").GetComponent<SoundBoard>().PlaySound2(SoundBoard.SoundType.LEVELTIMEUP);
				}
				
				// Clearing a stage unlocks the next one; "none" counts as stage 1, and stage 6
				// unlocks nothing.
				if (cleared) // Game cleared!
				{
					if (stage == "none")
					{
						PlayerPrefs.SetInt("Stage2Unlocked",1);
					}
					if (stage == "Stage1Score")
					{
						PlayerPrefs.SetInt("Stage2Unlocked",1);
					}
					else if (stage == "Stage2Score")
					{
						PlayerPrefs.SetInt("Stage3Unlocked",1);
					}
					else if (stage == "Stage3Score")
					{
						PlayerPrefs.SetInt("Stage4Unlocked",1);
					}
					else if (stage == "Stage4Score")
					{
						PlayerPrefs.SetInt("Stage5Unlocked",1);
					}
					else if (stage == "Stage5Score")
					{
						PlayerPrefs.SetInt("Stage6Unlocked",1);
					}
					// With points ratings, the rating is the highest threshold beaten. Thresholds
					// 1000, 2000 and 3000 with 2500 points give 2 stars, while 1000 or fewer leave
					// currentrating unchanged.
					if (clearrating == Rating.RATING_POINTS)
					{
						if (points > clearlevel1 && points <= clearlevel2) // Star 1
						{
							currentrating = 1;
						}
						else if (points > clearlevel2 && points <= clearlevel3) // Star 2
						{
							currentrating = 2;
						}
						else if (points > clearlevel3) // Star 3
						{
							currentrating = 3;
						}
					}
					else if (clearrating == Rating.RATING_TIME)
					{
						// Elapsed seconds are measured against a full 6000-frame bar: leveltime
						// 2400 gives (6000 - 2400)/60 = 60. With thresholds 90, 70 and 50 that
						// earns 2 stars, since 60 <= 70 and 60 > 50.
						int secondscounter = (6000-leveltime)/60;
						if (secondscounter <= clearlevel1 && secondscounter > clearlevel2) // Star 1
						{
							currentrating = 1;
						}
						else if (secondscounter <= clearlevel2 && secondscounter > clearlevel3) // Star 2
						{
							currentrating = 2;
						}
						else if (secondscounter <= clearlevel3) // Star 3
						{
							currentrating = 3;
						}
					}
					// Only a better rating is saved, under the stage's key; "none" saves under
					// stage 1.
					if (currentrating > rating)
					{
						rating = currentrating;
						if (stage == "none")
						{
							PlayerPrefs.SetInt("Stage1Rating",rating);
						}
						else if (stage == "Stage1Score")
						{
							PlayerPrefs.SetInt("Stage1Rating",rating);
						}
						else if (stage == "Stage2Score")
						{
							PlayerPrefs.SetInt("Stage2Rating",rating);
						}
						else if (stage == "Stage3Score")
						{
							PlayerPrefs.SetInt("Stage3Rating",rating);
						}
						else if (stage == "Stage4Score")
						{
							PlayerPrefs.SetInt("Stage4Rating",rating);
						}
						else if (stage == "Stage5Score")
						{
							PlayerPrefs.SetInt("Stage5Rating",rating);
						}
						else if (stage == "Stage6Score")
						{
							PlayerPrefs.SetInt("Stage6Rating",rating);
						}
					}
				}
				// Reuses the countdown banner to announce the result.
				countdowntext.active = true;
				countdowntextbg.active = true;
				if (cleared)
				{
					countdowntext.GetComponent<OTTextSprite>().text = "Cleared!";
				}
				else
				{
					countdowntext.GetComponent<OTTextSprite>().text = "Time Up";
				}
				countdowntext.GetComponent<OTTextSprite>().size = new Vector2(1.3f,1.3f);
				iTween.ScaleFrom(countdowntext, iTween.Hash("x",2f, "y",2f, "time",0.5f));
				iTween.MoveTo(countdowntextbg,iTween.Hash("x",-1907.059, "transition","easeInExpo", "time",2f));
			}
			
			// Flags one more cell's cube to disappear each frame, working destroyremainder down
			// from 124 to 0 through the GetX, GetY and GetZ decomposition.
			if (destroyremainder >= 0) // Destroy remainder blocks
			{
				int i = GetX(destroyremainder);
				int j = GetY(destroyremainder);
				int k = GetZ(destroyremainder);
				if (grid[GetIndex(j, i, k)] != -1 && destroyremainder >= 0)
				{
					stack[grid[GetIndex(j, i, k)]].GetComponent<CubeLogic>().state = CubeLogic.CubeState.CUBE_DISAPPEAR;
				}
				destroyremainder--;
			}
			
			gameovertime -= Time.deltaTime;
			// Fade2 rises 0.05 per frame during the last second before the result screen.
			if (gameovertime < 1.0f && gameovertime >= 0)
			{
				fade2.GetComponent<OTSprite>().alpha += 0.05f;
			}
		}
		else
		{
			resultbg.active=true;
			resultmainmenu.active=true;
			resultretry.active=true;
			resulttext.active=true;
			resultrating.active=true;
			// The rating animation starts once; the rest of this branch repeats every frame.
			if (animaterating == false)
			{
				animaterating = true;
				resultrating.GetComponent<ResultRatingLogic>().AnimateRating(currentrating);
			}
			fade2.GetComponent<OTSprite>().alpha -= 0.05f;
			// Continue and the cleared heading are only offered when the level was cleared.
			if (cleared)
			{
				resulthstext.active=true;
				resulthstext.GetComponent<OTTextSprite>().text = "Level cleared!";
				resultcontinue.active=true;
			}
			resulttext.GetComponent<OTTextSprite>().text = "Your score: " + points;
		}
	}
	
	/// <summary>
	/// Inverse of GetIndex. With y 5 and z 10, index 134 gives GetX = 134/50 = 2, GetY = (134/10)%5
	/// = 3 and GetZ = 134%10 = 4.
	/// </summary>
	public int GetX(int index)
	{
		return index/(y*z);
	}
	public int GetY(int index)
	{
		return (index/z)%y;
	}
	public int GetZ(int index)
	{
		return index%z;
	}
	
	/// <summary>
	/// Flattens (x, y, z) cell coordinates with z varying fastest: GetIndex(2, 3, 4) = 2*50 + 3*10
	/// + 4 = 134 for y 5 and z 10. Arguments are not range-checked, so each must stay within its
	/// dimension.
	/// </summary>
	public int GetIndex(int i, int j, int k)
	{
		return i*y*z+j*z+k;
	}
	
	/// <summary>
	/// Snaps the pause items to y 800 and tweens them to their stored heights; the background uses
	/// a fixed height and a shorter tween. Gameplay stops because Update now calls Paused instead
	/// of Game.
	/// </summary>
	private void Pause()
	{
		state = LevelState.LEVEL_PAUSED;
		pausebg.GetComponent<OTSprite>().position = new Vector2(pausebg.GetComponent<OTSprite>().position.x, 800.0f);
		pauseresume.GetComponent<OTSprite>().position = new Vector2(pauseresume.GetComponent<OTSprite>().position.x, 800.0f);
		pausemainmenu.GetComponent<OTSprite>().position = new Vector2(pausemainmenu.GetComponent<OTSprite>().position.x, 800.0f);
		pauseoptions.GetComponent<OTSprite>().position = new Vector2(pauseoptions.GetComponent<OTSprite>().position.x, 800.0f);
		pausehowtoplay.GetComponent<OTSprite>().position = new Vector2(pausehowtoplay.GetComponent<OTSprite>().position.x, 800.0f);
		pausecredits.GetComponent<OTSprite>().position = new Vector2(pausecredits.GetComponent<OTSprite>().position.x, 800.0f);
		iTween.MoveTo(pausebg, iTween.Hash("y", 30.88129, "transition","easeInExpo","time",0.5f));
		iTween.MoveTo(pauseresume, iTween.Hash("y", pauseresumeheight, "transition","easeInExpo","time",0.75f));
		iTween.MoveTo(pausemainmenu, iTween.Hash("y", pausemainmenuheight, "transition","easeInExpo","time",0.75f));
		iTween.MoveTo(pauseoptions, iTween.Hash("y", pauseoptionsheight, "transition","easeInExpo","time",0.75f));
		iTween.MoveTo(pausehowtoplay, iTween.Hash("y", pausehowtoplayheight, "transition","easeInExpo","time",0.75f));
		iTween.MoveTo(pausecredits, iTween.Hash("y", pausecreditsheight, "transition","easeInExpo","time",0.75f));
		GameObject.Find("SoundManager").GetComponent<SoundBoard>().PlaySound2(SoundBoard.SoundType.MENUWHOOSH);
	}
	
	/// <summary>
	/// Tweens the pause items back to y 800 while play resumes at once, without waiting for the
	/// tweens to finish.
	/// </summary>
	public void Resume()
	{
		iTween.MoveTo(pausebg, iTween.Hash("y", 800, "transition","easeInExpo","time",0.5f));
		iTween.MoveTo(pauseresume, iTween.Hash("y", 800, "transition","easeInExpo","time",0.75f));
		iTween.MoveTo(pausemainmenu, iTween.Hash("y", 800, "transition","easeInExpo","time",0.75f));
		iTween.MoveTo(pauseoptions, iTween.Hash("y", 800, "transition","easeInExpo","time",0.5f));
		iTween.MoveTo(pausehowtoplay, iTween.Hash("y", 800, "transition","easeInExpo","time",0.75f));
		iTween.MoveTo(pausecredits, iTween.Hash("y", 800, "transition","easeInExpo","time",0.75f));
		GameObject.Find("SoundManager").GetComponent<SoundBoard>().PlaySound2(SoundBoard.SoundType.MENUWHOOSH);
		state = LevelState.LEVEL_GAME;
	}

	/// <summary>
	/// Called every frame from Begin and Game. Besides drawing, it clamps leveltime and runs down
	/// the combo timer, so the combo freezes while paused.
	/// </summary>
	private void UpdateHUD()
	{
		GameObject.Find("Timer").GetComponent<OTTextSprite>().text = "";
		// leveltime/60 is integer division, so the bar moves in whole-second steps: leveltime 3000
		// gives 50/100 = 0.5 of 1024, a width of 512.
		float timerdiv = 1024.0f*(leveltime/60/100f);
		// Clamps leveltime itself to 6000 (100 seconds), limiting how much time DoCombo bonuses
		// can bank.
		if (leveltime > 6000)
		{
			leveltime = 6000;
			timerdiv = 1024.0f;
		}
		GameObject.Find("Timerbar").GetComponent<OTSprite>().size = new Vector2(timerdiv, GameObject.Find("Timerbar").GetComponent<OTSprite>().size.y);
		// Shows the score as six digits with leading zeros, so 1234 appears as 001234.
		GameObject.Find ("CurrentScore").GetComponent<OTTextSprite>().text = points.ToString("D6");
		// In the last 6 seconds the timer turns red and a tick plays on each whole second.
		if (leveltime <= 360 && leveltime > 0)
		{
			GameObject.Find("Timer").GetComponent<OTTextSprite>().tintColor = new Color(1,0,0,1);
			if (leveltime % 60 == 0)
			{
				audio.PlayOneShot(ticksound);
			}
		}
		GameObject bar = GameObject.Find("bar");
		// When the combo window runs out, the chain length resets, so the next clear starts a new
		// chain in DoCombo.
		if (combotimer > 0)
		{
			combotimer -= Time.deltaTime;
		}
		else
		{
			combotimer = 0;
			combonumber = 0;
			
		}
		// Bar height is proportional to the time left in the window, times 3 and capped at 500.
		// With localScale.x 20, combotimer 2.5 and combotimespan 1, the height is 150.
		float combodiv = bar.transform.localScale.x*(combotimer/combotimespan)*3f;
		if (combodiv > 500)
		{
			combodiv = 500;
		}
		bar.GetComponent<OTSprite>().size = new Vector2(bar.transform.localScale.x, combodiv);
	}
/**
 *  Manages swapping of cubes after the cubes has been highlighted
 */
	private void SwapCubes()
	{
		// Nothing changes while a cube is moving; the picks stay set and are handled on a later
		// frame.
		if (AllowShift() == false) 
		{
			return;
		}
		// With one cube picked, only cubes on the x 0 or z 0 face may stay picked; any other pick
		// is dropped. The picked cube's neighbours are then marked swappable, once per pick.
		if (selected[0] != -1 && selected[1] == -1)
		{
			int i = GetX(selected[0]);
			int j = GetY(selected[0]);
			int k = GetZ(selected[0]);
			if (i != 0 && k != 0)
			{
				if (grid[selected[0]] != -1)
				{
					stack[grid[selected[0]]].GetComponent<CubeLogic>().state = CubeLogic.CubeState.CUBE_DESELECTED;
				}
				selected[0] = -1;
			}
			if (highlightedcubes == false)
			{
				if (i == 0) 
				{
					// On the x 0 face the neighbours are the cells above and below and either side
					// along z. In the corner column (k 0), the side neighbour is taken from the z
					// 0 face instead, so swaps can cross the corner.
					int front = -1, right = -1, back = -1, left = -1;
					if (j != (y-1))
					{
						front = GetIndex(i, j+1, k);
						if (grid[front] != -1)
						{
							stack[grid[front]].GetComponent<CubeLogic>().state = CubeLogic.CubeState.CUBE_SWAPPABLE;
						}
					}
					
					if (j != 0)
					{
						left = GetIndex(i, j-1, k);
						if (grid[left] != -1)
						{
							stack[grid[left]].GetComponent<CubeLogic>().state = CubeLogic.CubeState.CUBE_SWAPPABLE;
						}
					}
					if (k!= (z-1))
					{
						back = GetIndex(i, j, k+1);
						if (grid[back] != -1)
						{
							stack[grid[back]].GetComponent<CubeLogic>().state = CubeLogic.CubeState.CUBE_SWAPPABLE;
						}
					}
					
					if (k != 0)
					{
						right = GetIndex(i, j, k-1);
						if (grid[right] != -1)
						{
							stack[grid[right]].GetComponent<CubeLogic>().state = CubeLogic.CubeState.CUBE_SWAPPABLE;
						}
					}
					else
					{
						right = GetIndex(i+1, j, k);
						if (grid[right] != -1)
						{
							stack[grid[right]].GetComponent<CubeLogic>().state = CubeLogic.CubeState.CUBE_SWAPPABLE;
						}
					}
				}
				// The same for the z 0 face, with sides along x. In the corner column (i 0) the
				// side neighbour is the next cell along z on the x 0 face, so a corner cube gets
				// both sets.
				if (k == 0) 
				{
					int front = -1, right = -1, back = -1, left = -1;
					if (j != (y-1))
					{
						front = GetIndex(i, j+1, k);
						if (grid[front] != -1)
						{
							stack[grid[front]].GetComponent<CubeLogic>().state = CubeLogic.CubeState.CUBE_SWAPPABLE;
						}
					}
					
					if (j != 0)
					{
						left = GetIndex(i, j-1, k);
						if (grid[left] != -1)
						{
							stack[grid[left]].GetComponent<CubeLogic>().state = CubeLogic.CubeState.CUBE_SWAPPABLE;
						}
					}
					if (i != (x-1))
					{
						back = GetIndex(i+1, j, k);
						if (grid[back] != -1)
						{
							stack[grid[back]].GetComponent<CubeLogic>().state = CubeLogic.CubeState.CUBE_SWAPPABLE;
						}
					}
					
					if (i != 0)
					{
						right = GetIndex(i-1, j, k);
						if (grid[right] != -1)
						{
							stack[grid[right]].GetComponent<CubeLogic>().state = CubeLogic.CubeState.CUBE_SWAPPABLE;
						}
					}
					else
					{
						right = GetIndex(i, j, k+1);
						if (grid[right] != -1)
						{
							stack[grid[right]].GetComponent<CubeLogic>().state = CubeLogic.CubeState.CUBE_SWAPPABLE;
						}
					}
				}
			}
			highlightedcubes = true;
		
		}
		// With two cubes picked, an empty cell in either pick, or the same cube picked twice,
		// cancels the selection; otherwise the pair is swapped.
		if (selected[0] != -1 && selected[1] != -1)
		{
			if (grid[selected[0]] == -1 || grid[selected[1]] == -1)
			{
				if (grid[selected[0]] != -1)
				{
					stack[grid[selected[0]]].GetComponent<CubeLogic>().state = CubeLogic.CubeState.CUBE_DESELECTED;
				}
				if (grid[selected[1]] != -1)
				{
					stack[grid[selected[1]]].GetComponent<CubeLogic>().state = CubeLogic.CubeState.CUBE_DESELECTED;
				}
				selected[0] = -1;
				selected[1] = -1;
				highlightedcubes = false;
			}
			if (selected[0] == selected[1])
			{
				if (grid[selected[0]] != -1)
				{
					stack[grid[selected[0]]].GetComponent<CubeLogic>().state = CubeLogic.CubeState.CUBE_IDLE;
				}
				selected[0] = -1;
				selected[1] = -1;
				highlightedcubes = false;
			}
			// Any pair of picks, even a cancelled one, ends the score suppression kept by
			// firstupdate.
			if (firstupdate == true)
			{
				firstupdate = false;
			}
			tempupdate = true;
			
			if (selected[0] != -1 && selected[1] != -1)
			{
				
				if (grid[selected[0]] != -1 && grid[selected[1]] != -1) 
				{
					stack[grid[selected[0]]].GetComponent<CubeLogic>().state = CubeLogic.CubeState.CUBE_SWAP;
					stack[grid[selected[1]]].GetComponent<CubeLogic>().state = CubeLogic.CubeState.CUBE_SWAP;
					GameObject.Find("SoundManager").GetComponent<SoundBoard>().PlaySound(SoundBoard.SoundType.SWAP);
					// Each cube's index is set to the other pick's cell before grid is swapped, so
					// both records agree afterwards.
					stack[grid[selected[0]]].GetComponent<CubeLogic>().index = selected[1];
					stack[grid[selected[1]]].GetComponent<CubeLogic>().index = selected[0];
					int temp = grid[selected[0]];
					grid[selected[0]] = grid[selected[1]];
					grid[selected[1]] = temp;
					// After the grid swap, each cell holds the cube still standing at the other
					// cell. Each cube's swappos therefore becomes the other's current position,
					// which is its destination.
					Vector3 tempvector = stack[grid[selected[0]]].transform.position;
					Vector3 tempvector2 = stack[grid[selected[1]]].transform.position;
					stack[grid[selected[0]]].GetComponent<CubeLogic>().swappos = tempvector2;
					stack[grid[selected[1]]].GetComponent<CubeLogic>().swappos = tempvector;
					stack[grid[selected[0]]].GetComponent<CubeLogic>().behind = false;
					stack[grid[selected[1]]].GetComponent<CubeLogic>().behind = true;
					stack[grid[selected[0]]].GetComponent<CubeLogic>().StartSwap();
					stack[grid[selected[1]]].GetComponent<CubeLogic>().StartSwap();
					// Counts toward ACTION_SWAP objectives.
					swaps++;
					GameObject bg = GameObject.Find("HighlightCube2");
					bg.transform.position = new Vector3(4000,0,0);
					UpdateIndices();
				}
			}
			selected[0] = selected[1] = -1;
			highlightedcubes = false;
		}
		
	}
	
	/// <summary>
	/// Shows the cubes on the x 0 and z 0 faces in their original colour and darkens every other
	/// cube by 0.5 per colour channel. Subtracting -1 from alpha raises it by 1, so darkened cubes
	/// stay opaque.
	/// </summary>
	private void FadeOutBlocks()
	{
		for (int k = 0; k < x; k++)
		{
			for (int j = 0; j < y; j++)
			{
				for (int i = 0; i < z; i++)
				{
					if (grid[GetIndex(k,j,i)] != -1)
					{
						stack[grid[GetIndex(k,j,i)]].renderer.material.color = stack[grid[GetIndex(k,j,i)]].GetComponent<CubeLogic>().originalcolour;
					}
				}
			}
		}
		
		// Starting both x and z at 1 skips exactly the cells on the two outer faces, which keep
		// the colour restored above.
		for (int k = 1; k < x; k++)
		{
			for (int j = 0; j < y; j++)
			{
				for (int i = 1; i < z; i++)
				{
					if (grid[GetIndex(k,j,i)] != -1)
					{
						stack[grid[GetIndex(k,j,i)]].renderer.material.color = stack[grid[GetIndex(k,j,i)]].GetComponent<CubeLogic>().originalcolour-new Color(0.5f,0.5f,0.5f,-1);
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Keeps each cube's index equal to the cell grid places it in; needed after any step that
	/// permutes grid.
	/// </summary>
	void UpdateIndices()
	{
		for (int i = 0; i < x; i++)
		{
			for (int j = 0; j < y; j++)
			{
				for (int k = 0; k < z; k++)
				{
					int currentIndex = GetIndex(i,j,k);
					int stackindex = grid[currentIndex];
					if (stackindex != -1)
					{
						stack[stackindex].GetComponent<CubeLogic>().index = currentIndex;
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Linear search for the cell holding a given stack index. Returns -1 when the cube is not on
	/// the board, such as while it waits in inactiveblocks.
	/// </summary>
	private int FindGridIndex(int stackindex)
	{
		int num = x*y*z;
		for (int i = 0; i < num; i++)
		{
			if (grid[i] == stackindex) 
			{
				return i;
			}
		}
		return -1;
	}
	
	/// <summary>
	/// A clear inside the running combo window continues the chain: the multiplier goes 1.1, then
	/// 1.21 and so on, and the window grows by combotimespan. Otherwise a new chain starts at
	/// multiplier 1 with a fresh window.
	/// </summary>
	void DoCombo()
	{
		if (combotimer > 0)
		{
			currentmultiplier *= newmultiplier;
			combotimer += combotimespan;
			combonumber++;
			level += levelinc;
			// The integer division happens first. With bonustime 3, a level of 1.1 to 1.9 gives
			// 3/1*60 = 180 frames (3 seconds), levels 2.x and 3.x give 60, and from level 4 there
			// is no bonus.
			leveltime += bonustime/(int)(level)*60;
		}
		else
		{
			currentmultiplier = 1;
			combotimer = combotimespan;
			combonumber = 1;
		}
		// Scales everything still pending in newpoints, including points from earlier clears that
		// AddPoints has not yet drained.
		newpoints = (int)(newpoints*currentmultiplier);
	}
	
	/// <summary>
	/// Moves pending points into the score at most 11 per frame. 300 pending takes 27 frames of 11
	/// and a final frame of 3.
	/// </summary>
	void AddPoints()
	{
		if (newpoints > 11)
		{
			points+=11;
			newpoints-=11;
		}
		else
		{
			points+=newpoints;
			newpoints = 0;
		}
		
	}
		
	/// <summary>
	/// True only when no cube is shifting, swapping, rotating or disappearing; falling cubes do not
	/// block it. WinConditionFulfilled uses it to judge the objective only after those animations
	/// finish.
	/// </summary>
	bool AllowDestroy()
	{
		for (int i = 0; i < x; i++)
		{
			for (int j = 0; j < y; j++)
			{
				for (int k = 0; k < z; k++)
				{
					int index = GetIndex(i, j, k);
					int s = grid[index];
					if (s != -1)
					{
						CubeLogic.CubeState subject = stack[s].GetComponent<CubeLogic>().state;
						if (subject == CubeLogic.CubeState.CUBE_SHIFT ||
							subject == CubeLogic.CubeState.CUBE_SWAP || 
							subject == CubeLogic.CubeState.CUBE_ROTATE ||
							subject == CubeLogic.CubeState.CUBE_DISAPPEAR) 
						{
							return false;
						}
					}
				}
			}
		}
		return true;
	}
	
	/// <summary>
	/// Guard for every board change: false while blocksdisappearing is set or any cube is dropping,
	/// shifting, swapping or rotating. Disappearing cubes do not block it.
	/// </summary>
	public bool AllowShift()
	{
		if (blocksdisappearing) // For fade out highlighted blocks
		{
			return false;
		}
		for (int i = 0; i < x; i++)
		{
			for (int j = 0; j < y; j++)
			{
				for (int k = 0; k < z; k++)
				{
					int index = GetIndex(i, j, k);
					int s = grid[index];
					if (s != -1)
					{
						CubeLogic.CubeState subject = stack[s].GetComponent<CubeLogic>().state;
						if (subject == CubeLogic.CubeState.CUBE_DROP ||
							subject == CubeLogic.CubeState.CUBE_SHIFT ||
							subject == CubeLogic.CubeState.CUBE_SWAP || 
							subject == CubeLogic.CubeState.CUBE_ROTATE) 
						{
							return false;
						}
					}
				}
			}
		}
		return true;
	}
	
	/// <summary>
	/// Every blocktime frames, spawns 2-4 cubes from inactiveblocks at random empty cells on the
	/// top layer, then refreshes face colours.
	/// </summary>
	void DropCubes()
	{
		if (AllowShift() == false) 
		{
			return;
		}
		counter--;
		// The countdown resets only after a successful spawn, so with an empty pool or an occupied
		// top layer the spawn is retried every frame.
		if (counter <= 0 && isshifting == false)
		{
			tempupdate = false;
			if (inactiveblocks.Count == 0)
			{
				return;
			}
			maxheightreached = false;
			for (int i = 0; i < x; i++)
			{
				for (int k = 0; k < z; k++) 
				{
					// Any cube on the top layer blocks the whole batch.
					if (grid[GetIndex(i, y-1, k)] != -1) 
					{
						maxheightreached = true;
					}
				}
			}
			
			if (maxheightreached == true)
			{
				return;
			}
			
			// Integer Random.Range excludes the maximum, so this picks 2, 3 or 4, then clamps to
			// the pool size.
			int blockstomove = UnityEngine.Random.Range(2, 5);
			if (inactiveblocks.Count < blockstomove)
			{
				blockstomove = inactiveblocks.Count;
			}
			int xrng;
			int yrng = (y-1);
			int zrng;
			for (int i = 0; i < blockstomove; i++)
			{
				inactiveblocks[i].active = true;
				xrng = UnityEngine.Random.Range(0, x);
				zrng = UnityEngine.Random.Range(0, z);
				// Rerolls until the top-layer cell is empty. The layer was checked empty above, so
				// only cells taken earlier in this batch cause rerolls.
				while (grid[GetIndex(xrng,yrng,zrng)] != -1)
				{
					xrng = UnityEngine.Random.Range(0, x);
					zrng = UnityEngine.Random.Range(0, z);
				}
				//drop cube
				int newItemindex = GetIndex(xrng,yrng,zrng);
				grid[newItemindex] = inactiveblocks[i].GetComponent<CubeLogic>().stackindex;
				// World position equals cell coordinates, the same convention InitCubes uses.
				stack[grid[newItemindex]].transform.position = new Vector3(xrng,yrng,zrng);
				stack[grid[newItemindex]].GetComponent<CubeLogic>().index = newItemindex;
				stack[grid[newItemindex]].GetComponent<CubeLogic>().state = CubeLogic.CubeState.CUBE_SPAWN;
				stack[grid[newItemindex]].GetComponent<CubeLogic>().RandomizeColour();
				iTween.Stop(stack[grid[newItemindex]]);
			}
			// Removes from the front as many cubes as were used, matching the front-first order of
			// the loop above.
			for (int i = 0; i < blockstomove; i++)
			{
				inactiveblocks.RemoveAt(0);
			}
			counter = blocktime;
		}
		FadeOutBlocks();
	}
	
	void LoadFile()
	{
		// Splitting on '\n' leaves any '\r' at line ends; the Trim calls remove it.
		string[] lines = layout.Split('\n');
		string configLayout = string.Empty;
		for (int i = 0; i < 25; i++)
		{
			configLayout += lines[i].Trim();
		}
		// Missing lines throw IndexOutOfRangeException and non-numeric counts make int.Parse
		// throw, so level files must follow this layout exactly.
		string[] clear = lines[26].Split(new char[] {' '});
		if (clear[0].Trim() == "block")
		{
			clearcondition = ClearCondition.CLEAR_BLOCKS;
			// Unknown colour words leave clearcolour at its current value; diamond, brick and
			// total set no icon.
			if (clear[1].Trim() == "blue")
			{
				clearcolour = CubeLogic.CubeColour.CUBE_COLOUR_BLUE;
				GameObject.Find("ObjectiveIcon").GetComponent<OTSprite>().texture = blueicon;
			}
			else if (clear[1].Trim() == "red")
			{
				clearcolour = CubeLogic.CubeColour.CUBE_COLOUR_RED;
				GameObject.Find("ObjectiveIcon").GetComponent<OTSprite>().texture = redicon;
			}
			else if (clear[1].Trim() == "yellow")
			{
				clearcolour = CubeLogic.CubeColour.CUBE_COLOUR_YELLOW;
				GameObject.Find("ObjectiveIcon").GetComponent<OTSprite>().texture = yellowicon;
			}
			else if (clear[1].Trim() == "green")
			{
				clearcolour = CubeLogic.CubeColour.CUBE_COLOUR_GREEN;
				GameObject.Find("ObjectiveIcon").GetComponent<OTSprite>().texture = greenicon;
			}
			else if (clear[1].Trim() == "purple")
			{
				clearcolour = CubeLogic.CubeColour.CUBE_COLOUR_PURPLE;
				GameObject.Find("ObjectiveIcon").GetComponent<OTSprite>().texture = purpleicon;
			}
			else if (clear[1].Trim() == "diamond")
			{
				clearcolour = CubeLogic.CubeColour.CUBE_COLOUR_DIAMOND;
			}
			else if (clear[1].Trim() == "brick")
			{
				clearcolour = CubeLogic.CubeColour.CUBE_COLOUR_BRICK;
			}
			else if (clear[1].Trim() == "total")
			{
				clearcolour = CubeLogic.CubeColour.CUBE_COLOUR_TOTAL;
			}
			clearvalue = int.Parse(clear[2].Trim());
			if (lines[28].Trim() == "time")
			{
				clearlevel1 = int.Parse(lines[29].Trim());
				clearlevel2 = int.Parse(lines[30].Trim());
				clearlevel3 = int.Parse(lines[31].Trim());
				SetMarkers();
				clearrating = Rating.RATING_TIME;
			}
			else if (lines[28].Trim() == "points")
			{
				clearlevel1 = int.Parse(lines[29].Trim());
				clearlevel2 = int.Parse(lines[30].Trim());
				clearlevel3 = int.Parse(lines[31].Trim());
				// A points rating replaces the objective icon with the points icon, even for a
				// block objective.
				GameObject.Find("ObjectiveIcon").GetComponent<OTSprite>().texture = pointicon;
				clearrating = Rating.RATING_POINTS;
			}
			else
			{
				clearrating = Rating.RATING_NONE;
			}
		}
		else if (clear[0].Trim() == "action")
		{
			clearcondition = ClearCondition.CLEAR_ACTIONS;
			if (clear[1].Trim() == "A")
			{
				clearaction = Action.ACTION_A;
			}
			else if (clear[1].Trim() == "W")
			{
				clearaction = Action.ACTION_W;
			}
			else if (clear[1].Trim() == "S")
			{
				clearaction = Action.ACTION_S;
			}
			else if (clear[1].Trim() == "E")
			{
				clearaction = Action.ACTION_E;
			}
			else if (clear[1].Trim() == "D")
			{
				clearaction = Action.ACTION_D;
			}
			else if (clear[1].Trim() == "F")
			{
				clearaction = Action.ACTION_F;
			}
			else if (clear[1].Trim() == "swap")
			{
				clearaction = Action.ACTION_SWAP;
			}
			clearvalue = int.Parse(clear[2].Trim());
			clearrating = Rating.RATING_NONE;
		}
		else if (clear[0].Trim() == "points")
		{
			clearcondition = ClearCondition.CLEAR_POINTS;
			clearvalue = int.Parse(clear[1].Trim());
			if (lines[28].Trim() == "time")
			{
				clearlevel1 = int.Parse(lines[29].Trim());
				clearlevel2 = int.Parse(lines[30].Trim());
				clearlevel3 = int.Parse(lines[31].Trim());
				SetMarkers();
				clearrating = Rating.RATING_TIME;
			}
			else if (lines[28].Trim() == "points")
			{
				clearlevel1 = int.Parse(lines[29].Trim());
				clearlevel2 = int.Parse(lines[30].Trim());
				clearlevel3 = int.Parse(lines[31].Trim());
				clearrating = Rating.RATING_POINTS;
			}
			else
			{
				clearrating = Rating.RATING_NONE;
			}
		}
		layout = configLayout;
		// The Remaining display starts at the target; WinConditionFulfilled later parses it back
		// as an integer.
		GameObject.Find("Remaining").GetComponent<OTTextSprite>().text = clearvalue.ToString();
	}
	
	/// <summary>
	/// Fills every cell with a new cube whose stack index equals its cell index, so grid starts as
	/// the identity mapping.
	/// </summary>
	void InitCubes()
	{
		grid = new int[x*y*z];
		for (int i = 0; i < (x*y*z); i++) //Stack
		{
			grid[i] = i;
		}
		inactiveblocks = new List<GameObject>();
		stack = new GameObject[x*y*z];
		// This local shadows the spawn-countdown field and walks layout in the same order as the
		// flattened index, one character per cube.
		int counter = 0;
		for (int i = 0; i < x; i++)
		{
			for (int j = 0; j < y; j++)
			{
				for (int k = 0; k < z; k++)
				{
					Vector3 pos; pos.x = i; pos.y = j; pos.z = k;
					int itemindex = (i*y*z)+(j*z)+k;
					stack[itemindex] = (GameObject)Instantiate(cube, pos, Quaternion.identity);
					// Subtracting 49, the character '1', maps digit '1' to colour 0, '2' to 1 and
					// so on.
					stack[itemindex].GetComponent<CubeLogic>().SetColour(layout[counter]-49);
					counter++;
					stack[itemindex].GetComponent<CubeLogic>().index = itemindex;
					stack[itemindex].GetComponent<CubeLogic>().stackindex = itemindex;
					grid[itemindex] = itemindex;
				}
			}
		}
	}
	/// <summary>
	/// Each key or matching flag turns the whole board a quarter turn: e and d about the x axis, s
	/// and w about z, a and f about y. The new arrangement is built in temp first so no cell is
	/// overwritten before it is read. Each cube is then flagged CUBE_ROTATE and turned by
	/// RotateLogic, and the press is counted for action objectives.
	/// </summary>
	void UpdateRotation()
	{
		if (AllowShift() == false) 
		{
			return;
		}
		bool shifted = false;
		if (Input.GetKeyDown("e") || rotatee) 
		{
			rotatee = false;
			shifted = true;
			int[] temp = new int[x*y*z];
			for	(int i = 0; i < x; i++) //x
			{
				for (int j = 0; j < y; j++) //y
				{
					for (int k = 0; k < z; k++) //z
					{
						// Within each x slice, the new cell at y j, z k takes the cube from the
						// old cell at y k, z y-1-j. With y 5, the new cell at y 0, z 0 takes the
						// old one at y 0, z 4.
						temp[GetIndex(i,j,k)] = grid[GetIndex(i,k,(y-1)-j)];
					}
				}
			}
			for	(int i = 0; i < x; i++)
			{
				for (int j = 0; j < y; j++) 
				{
					for (int k = 0; k < z; k++) 
					{
						grid[GetIndex(i,j,k)] = temp[GetIndex(i,j,k)];
						if (grid[GetIndex(i,j,k)] != -1) 
						{
							stack[grid[GetIndex(i,j,k)]].GetComponent<CubeLogic>().state = CubeLogic.CubeState.CUBE_ROTATE; //Flag for shifting
							stack[grid[GetIndex(i,j,k)]].GetComponent<RotateLogic>().RotateX(90);
						}
					}
				}
			}
			epressed++;
		}
		else if (Input.GetKeyDown("d") || rotated) 
		{
			rotated = false;
			shifted = true;
			int[] temp = new int[x*y*z];
			for	(int i = 0; i < x; i++) //x
			{
				for (int j = 0; j < y; j++) //y
				{
					for (int k = 0; k < z; k++) //z
					{
						// Within each x slice, the new cell at y j, z k takes the old cell at y
						// z-1-k, z j.
						temp[GetIndex(i,j,k)] = grid[GetIndex(i, (z-1)-k, j)];
					}
				}
			}
			for	(int i = 0; i < x; i++)
			{
				for (int j = 0; j < y; j++) 
				{
					for (int k = 0; k < z; k++) 
					{
						grid[GetIndex(i,j,k)] = temp[GetIndex(i,j,k)];
						if (grid[GetIndex(i,j,k)] != -1) 
						{
							stack[grid[GetIndex(i,j,k)]].GetComponent<CubeLogic>().state = CubeLogic.CubeState.CUBE_ROTATE; //Flag for shifting
							stack[grid[GetIndex(i,j,k)]].GetComponent<RotateLogic>().RotateX(-90);
						}
					}
				}
			}
			dpressed++;
		}
		else if (Input.GetKeyDown("s") || rotates) 
		{
			rotates = false;
			shifted = true;
			int[] temp = new int[x*y*z];
			for	(int i = 0; i < z; i++) //x becomes z
			{
				for (int j = 0; j < x; j++) //y becomes x
				{
					for (int k = 0; k < y; k++) //z becomes y
					{
						// Within each z slice i, the new cell at x j, y k takes the old cell at x
						// k, y x-1-j.
						temp[GetIndex(j,k,i)] = grid[GetIndex(k,(x-1)-j,i)];
					}
				}
			}
			for	(int i = 0; i < x; i++)
			{
				for (int j = 0; j < y; j++) 
				{
					for (int k = 0; k < z; k++) 
					{
						grid[GetIndex(i,j,k)] = temp[GetIndex(i,j,k)];
						if (grid[GetIndex(i,j,k)] != -1) 
						{
							stack[grid[GetIndex(i,j,k)]].GetComponent<CubeLogic>().state = CubeLogic.CubeState.CUBE_ROTATE; //Flag for shifting
							stack[grid[GetIndex(i,j,k)]].GetComponent<RotateLogic>().RotateZ(90);
						}
					}
				}
			}
			spressed++;
		}
		else if (Input.GetKeyDown("w") || rotatew) 
		{
			rotatew = false;
			shifted = true;
			int[] temp = new int[x*y*z];
			for	(int i = 0; i < z; i++) //x becomes z
			{
				for (int j = 0; j < x; j++) //y becomes x
				{
					for (int k = 0; k < y; k++) //z becomes y
					{
						// Within each z slice i, the new cell at x j, y k takes the old cell at x
						// y-1-k, y j.
						temp[GetIndex(j,k,i)] = grid[GetIndex((y-1)-k,j,i)];
					}
				}
			}
			for	(int i = 0; i < x; i++)
			{
				for (int j = 0; j < y; j++) 
				{
					for (int k = 0; k < z; k++) 
					{
						grid[GetIndex(i,j,k)] = temp[GetIndex(i,j,k)];
						if (grid[GetIndex(i,j,k)] != -1) 
						{
							stack[grid[GetIndex(i,j,k)]].GetComponent<CubeLogic>().state = CubeLogic.CubeState.CUBE_ROTATE; //Flag for shifting
							stack[grid[GetIndex(i,j,k)]].GetComponent<RotateLogic>().RotateZ(-90);
						}
					}
				}
			}
			wpressed++;
		}
		else if (Input.GetKeyDown("a") || rotatea) 
		{
			rotatea = false;
			shifted = true;
			int[] temp = new int[x*y*z];
			for	(int i = 0; i < y; i++) //x becomes y
			{
				for (int j = 0; j < x; j++) //y becomes x
				{
					for (int k = 0; k < z; k++) //z stays
					{
						// Within each y layer i, the new cell at x j, z k takes the old cell at x
						// z-1-k, z j.
						temp[GetIndex(j,i,k)] = grid[GetIndex((z-1)-k,i,j)];
					}
				}
			}
			for	(int i = 0; i < x; i++)
			{
				for (int j = 0; j < y; j++) 
				{
					for (int k = 0; k < z; k++) 
					{
						grid[GetIndex(i,j,k)] = temp[GetIndex(i,j,k)];
						if (grid[GetIndex(i,j,k)] != -1) 
						{
							stack[grid[GetIndex(i,j,k)]].GetComponent<CubeLogic>().state = CubeLogic.CubeState.CUBE_ROTATE; //Flag for shifting
							stack[grid[GetIndex(i,j,k)]].GetComponent<RotateLogic>().RotateY(90);
						}
					}
				}
			}
			apressed++;
		}
		else if (Input.GetKeyDown("f") || rotatef) 
		{
			rotatef = false;
			shifted = true;
			int[] temp = new int[x*y*z];
			for	(int i = 0; i < y; i++) //x becomes y
			{
				for (int j = 0; j < x; j++) //y becomes x
				{
					for (int k = 0; k < z; k++) //z stays
					{
						// Within each y layer i, the new cell at x j, z k takes the old cell at x
						// k, z x-1-j.
						temp[GetIndex(j,i,k)] = grid[GetIndex(k,i,(x-1)-j)];
					}
				}
			}
			for	(int i = 0; i < x; i++)
			{
				for (int j = 0; j < y; j++) 
				{
					for (int k = 0; k < z; k++) 
					{
						grid[GetIndex(i,j,k)] = temp[GetIndex(i,j,k)];
						if (grid[GetIndex(i,j,k)] != -1) 
						{
							stack[grid[GetIndex(i,j,k)]].GetComponent<CubeLogic>().state = CubeLogic.CubeState.CUBE_ROTATE; //Flag for shifting
							stack[grid[GetIndex(i,j,k)]].GetComponent<RotateLogic>().RotateY(-90);
						}
					}
				}
			}
			fpressed++;
		}
		// Cell indices and face colours must be refreshed once grid has been permuted.
		if (shifted)
		{
			UpdateIndices();
			FadeOutBlocks();
		}
	}
	
	/// <summary>
	/// Cycles slabs with wraparound: q and a move every x slab one step along x, and e and d move
	/// every z layer one step along z. The slab pushed off one end is saved in temp and reinserted
	/// at the other end. Returns true when a shift happened so Game refreshes face colours; unlike
	/// rotation, these moves are not counted.
	/// </summary>
	bool UpdateLayers()
	{
		if (AllowShift() == false) 
		{
			return false;
		}
		bool shifted = false;
		if (Input.GetKeyDown("q")) 
		{
			shifted = true;
			int[] temp = new int[y*z];
			for (int i = 0; i < y; i++)
			{
				for (int j = 0; j < z; j++)
				{
					temp[GetIndex(0,i,j)] = grid[GetIndex((x-1),i,j)];
				}
			}
			// Copies run from the far end toward 0, so each slab is moved before it is
			// overwritten.
			for (int i = x-2; i >= 0; i--)
			{
				for (int j = 0; j < y; j++)
				{
					for (int k = 0; k < z; k++)
					{
						grid[GetIndex(i+1,j,k)] = grid[GetIndex(i,j,k)];
						if (grid[GetIndex(i+1,j,k)] != -1) 
						{
							// Moved cubes slide one unit from where they stand, via
							// SetShiftTarget.
							stack[grid[GetIndex(i+1,j,k)]].GetComponent<CubeLogic>().SetShiftTarget(
																			 stack[grid[GetIndex(i+1,j,k)]].transform.position.x + 1, 
																			 stack[grid[GetIndex(i+1,j,k)]].transform.position.y, 
																			 stack[grid[GetIndex(i+1,j,k)]].transform.position.z);
						}
					}
				}
			}
			for (int j = 0; j < y; j++)
			{
				for (int k = 0; k < z; k++)
				{
					grid[GetIndex(0,j,k)] = temp[GetIndex(0,j,k)];
					if (grid[GetIndex(0,j,k)] != -1)
					{
						// The wrapped slab is placed at x -2 and slides 2 units to x 0, entering
						// from the side it moves toward instead of crossing the board.
						stack[grid[GetIndex(0,j,k)]].transform.position = new Vector3(-2, 
																		 stack[grid[GetIndex(0,j,k)]].transform.position.y, 
																		 stack[grid[GetIndex(0,j,k)]].transform.position.z);
						stack[grid[GetIndex(0,j,k)]].GetComponent<CubeLogic>().SetShiftTarget(
																		 stack[grid[GetIndex(0,j,k)]].transform.position.x + 2, 
																		 stack[grid[GetIndex(0,j,k)]].transform.position.y, 
																		 stack[grid[GetIndex(0,j,k)]].transform.position.z);
					}
				}
			}
		}
		else if (Input.GetKeyDown("a")) 
		{
			shifted = true;
			int[] temp = new int[y*z];
			for (int i = 0; i < y; i++)
			{
				for (int j = 0; j < z; j++)
				{
					temp[GetIndex(0,i,j)] = grid[GetIndex(0,i,j)];
				}
			}
			// Copies run upward from x 1 so each slab is read before it is overwritten. The saved
			// slab 0 re-enters at x-1, starting at x+1 and sliding 2 units back.
			for (int i = 1; i < x; i++)
			{
				for (int j = 0; j < y; j++)
				{
					for (int k = 0; k < z; k++)
					{
						grid[GetIndex(i-1,j,k)] = grid[GetIndex(i,j,k)];
						if (grid[GetIndex(i-1,j,k)] != -1) 
						{
							stack[grid[GetIndex(i-1,j,k)]].GetComponent<CubeLogic>().SetShiftTarget(
																				stack[grid[GetIndex(i-1,j,k)]].transform.position.x - 1, 
																				stack[grid[GetIndex(i-1,j,k)]].transform.position.y, 
																				stack[grid[GetIndex(i-1,j,k)]].transform.position.z);
						}
					}
				}
			}
			for (int i = 0; i < y; i++)
			{
				for (int j = 0; j < z; j++)
				{
					grid[GetIndex(x-1,i,j)] = temp[GetIndex(0,i,j)];
					if (grid[GetIndex(x-1,i,j)] != -1)
					{
						stack[grid[GetIndex(x-1,i,j)]].transform.position = new Vector3(x+1, 
																				 stack[grid[GetIndex(x-1,i,j)]].transform.position.y, 
																				 stack[grid[GetIndex(x-1,i,j)]].transform.position.z);
						stack[grid[GetIndex(x-1,i,j)]].GetComponent<CubeLogic>().SetShiftTarget(
																				 stack[grid[GetIndex(x-1,i,j)]].transform.position.x - 2, 
																				 stack[grid[GetIndex(x-1,i,j)]].transform.position.y, 
																				 stack[grid[GetIndex(x-1,i,j)]].transform.position.z);
					}
				}
			}
		}
		else if (Input.GetKeyDown("e")) 
		{
			shifted = true;
			int[] temp = new int[x*y];
			for (int i = 0; i < x; i++)
			{
				for (int j = 0; j < y; j++)
				{
					// temp is indexed i*y+j here because a z layer holds x*y cells.
					temp[i*y+j] = grid[GetIndex(i,j,z-1)];
				}
			}
			for (int i = z-2; i >= 0; i--)
			{
				for (int j = 0; j < x; j++)
				{
					for (int k = 0; k < y; k++)
					{
						grid[GetIndex(j,k,i+1)] = grid[GetIndex(j,k,i)];
						if (grid[GetIndex(j,k,i+1)] != -1) 
						{
							stack[grid[GetIndex(j,k,i+1)]].GetComponent<CubeLogic>().SetShiftTarget(
																				stack[grid[GetIndex(j,k,i+1)]].transform.position.x, 
																				stack[grid[GetIndex(j,k,i+1)]].transform.position.y, 
																				stack[grid[GetIndex(j,k,i+1)]].transform.position.z +1);
						}
					}
				}
			}
			for (int i = 0; i < x; i++)
			{
				for (int j = 0; j < y; j++)
				{
					grid[GetIndex(i,j,0)] = temp[i*y+j];
					if (grid[GetIndex(i,j,0)] != -1)
					{
						stack[grid[GetIndex(i,j,0)]].transform.position = new Vector3(stack[grid[GetIndex(i,j,0)]].transform.position.x, 
																		 stack[grid[GetIndex(i,j,0)]].transform.position.y, 
																		 -2);
						stack[grid[GetIndex(i,j,0)]].GetComponent<CubeLogic>().SetShiftTarget(
																		 stack[grid[GetIndex(i,j,0)]].transform.position.x, 
																		 stack[grid[GetIndex(i,j,0)]].transform.position.y, 
																		 stack[grid[GetIndex(i,j,0)]].transform.position.z + 2);
					}
				}
			}
		}
		else if (Input.GetKeyDown("d")) 
		{
			shifted = true;
			int[] temp = new int[x*y];
			for (int i = 0; i < x; i++)
			{
				for (int j = 0; j < y; j++)
				{
					temp[i*y+j] = grid[GetIndex(i,j,0)];
				}
			}
			for (int i = 0; i < x; i++)
			{
				for (int j = 0; j < y; j++)
				{
					for (int k = 1; k < z; k++)
					{
						grid[GetIndex(i,j,k-1)] = grid[GetIndex(i,j,k)];
						if (grid[GetIndex(i,j,k-1)] != -1) 
						{
							stack[grid[GetIndex(i,j,k-1)]].GetComponent<CubeLogic>().SetShiftTarget(
																				stack[grid[GetIndex(i,j,k-1)]].transform.position.x, 
																				stack[grid[GetIndex(i,j,k-1)]].transform.position.y, 
																				stack[grid[GetIndex(i,j,k-1)]].transform.position.z - 1);
						}
					}
				}
			}
			for (int i = 0; i < x; i++)
			{
				for (int j = 0; j < y; j++)
				{
					grid[GetIndex(i,j,z-1)] = temp[i*y+j];
					if (grid[GetIndex(i,j,z-1)] != -1)
					{
						stack[grid[GetIndex(i,j,z-1)]].transform.position = new Vector3(stack[grid[GetIndex(i,j,z-1)]].transform.position.x, 
																		 stack[grid[GetIndex(i,j,z-1)]].transform.position.y, 
																		 z+1);
						stack[grid[GetIndex(i,j,z-1)]].GetComponent<CubeLogic>().SetShiftTarget(
																		 stack[grid[GetIndex(i,j,z-1)]].transform.position.x, 
																		 stack[grid[GetIndex(i,j,z-1)]].transform.position.y, 
																		 stack[grid[GetIndex(i,j,z-1)]].transform.position.z - 2);
					}
				}
			}
		}
		if (shifted)
		{
			UpdateIndices();
		}
		return shifted;
	}
	
	/// <summary>
	/// Applies gravity. In every (x, z) column, cubes above the lowest empty cell move down to fill
	/// the gaps in order, each flagged CUBE_DROP with the number of cells it falls. For a column
	/// [A, -, -, B, C] from the bottom, the first gap is at 1, so B falls 2 to cell 1 and C falls 2
	/// to cell 2, giving [A, B, C, -, -].
	/// </summary>
	void UpdateBlocks()
	{
		if (AllowShift() == false) 
		{
			return;
		}
		for (int k = 0; k < x; k++)
		{
			for (int i = 0; i < z; i++)
			{
				int emptyindex = -1;
				int jj = 0;
				for (int j = 0; j < y; j++)
				{
					if (jj == y)
					{
						break;
					}
					// emptyindex is the lowest free cell found so far; after a cube moves into it,
					// the next free cell is the one just above.
					if (emptyindex == -1) 
					{
						if (grid[GetIndex(k,jj,i)] == -1)
						{
							emptyindex = jj;
						}
					}
					else if (grid[GetIndex(k,jj,i)] != -1)
					{
						int dropheight;
						if (jj < emptyindex) 
						{
							dropheight = (emptyindex+((y-1)-(jj)));
						}
						else
						{
							dropheight = (jj-emptyindex);
						}
						stack[grid[GetIndex(k,jj,i)]].GetComponent<CubeLogic>().dropheight = dropheight;
						stack[grid[GetIndex(k,jj,i)]].GetComponent<CubeLogic>().state = CubeLogic.CubeState.CUBE_DROP;
						int newindex = GetIndex(k,emptyindex,i);
						int originalindex = GetIndex(k,jj,i);
						grid[newindex] = grid[originalindex];
						stack[grid[newindex]].GetComponent<CubeLogic>().index = GetIndex(k,emptyindex,i);
						
						// The vacated cell is cleared so the rest of the scan, and DestroyBlocks,
						// see it as empty.
						grid[originalindex] = -1;
						if (emptyindex == (y-1)) 
						{
							emptyindex = 0;
						}
						else 
						{
							emptyindex = emptyindex + 1;
						}
					}
					if (jj == (y-1))
					{
						jj = 0;
					}
					else
					{
						jj = jj + 1;
					}
				}
			}
		}
		UpdateIndices();
	
	}
	
	/// <summary>
	/// Finds runs of three or more same-coloured cubes on the x 0 and z 0 faces, vertically and
	/// horizontally, removes them and awards pointsperblock for each. A set collects the cells, so
	/// a cube in both a vertical and a horizontal run is removed and counted once. Returns true
	/// when anything was removed.
	/// </summary>
	bool DestroyBlocks()
	{
		if (AllowShift() == false) 
		{
			return false;
		}
		HashSet<int> destroypos = new HashSet<int>();
		// Vertical runs on the x 0 face. A column is scanned only up to its first empty cell,
		// since gravity keeps cubes packed at the bottom.
		for (int k = 0; k < z; k++) //Z while X is locked to 0
		{
			int matchcount = 0;
			int index = -1;
			for (int i = 0; i < y; i++) //Column
			{
				if (grid[GetIndex(0, i, k)] == -1)
				{
					break;
				}
				if (i > 0) 
				{
						int previouscell = grid[GetIndex(0, i-1, k)];
						int currentcell = grid[GetIndex(0, i, k)];
						
						if (stack[previouscell].GetComponent<CubeLogic>().cubecolour == stack[currentcell].GetComponent<CubeLogic>().cubecolour)
						{
							// matchcount counts equal neighbouring pairs, and index remembers
							// where the run began. On the second pair (three in a row) the start
							// and the last two cells are added, and each further match adds the
							// newest cells. For R, R, R, B from the bottom, cells 0-2 are added at
							// the third R and B starts a new run.
							matchcount+=1;
							if (matchcount >= 2)
							{
								destroypos.Add(index);
								destroypos.Add(GetIndex(0, i-1, k));
								destroypos.Add(GetIndex(0, i, k));
							}
						}
						else
						{
							matchcount = 0;
							index = GetIndex(0, i, k);
						}
				}
				else
				{
					index = GetIndex(0, i, k);
				}
			}
		}
		for (int k = 1; k < x; k++) //X while Z is locked to 0. Exclude cubes processed with above loop
		{
			int matchcount = 0;
			int index = -1;
			for (int i = 0; i < y; i++) //Column
			{
				if (grid[GetIndex(k, i, 0)] == -1)
				{
					break;
				}
				if (i > 0) 
				{
						int previouscell = grid[GetIndex(k, i-1, 0)];
						int currentcell = grid[GetIndex(k, i, 0)];
						
						if (stack[previouscell].GetComponent<CubeLogic>().cubecolour == stack[currentcell].GetComponent<CubeLogic>().cubecolour)
						{
							matchcount+=1;
							if (matchcount >= 2)
							{
								destroypos.Add(index);
								destroypos.Add(GetIndex(k, i-1, 0));
								destroypos.Add(GetIndex(k, i, 0));
							}
						}
						else
						{
							matchcount = 0;
							index = GetIndex(k, i, 0);
						}
				}
				else
				{
					index = GetIndex(k,i,0);
				}
			}
		}
		
		//For selecting Z arrays
		int[] samplelayer = new int[(x+z-1)*(y)];
		// Each row of samplelayer unfolds both faces into one line of x+z-1 cells: positions 0 to
		// z-1 hold the x 0 face from z z-1 down to 0, and the rest hold x 1 to x-1 at z 0. With x
		// 5 and z 10 a row is 14 wide, position 9 is the corner and position 10 is (1, j, 0), so
		// horizontal runs can wrap round the corner.
		int samplelayerwidth = x+z-1;
		for (int i = 0; i < samplelayerwidth*(y); i++)
		{
			// The two fill loops below cover every position, so no -2 remains.
			samplelayer[i] = -2;
		}
		for (int k = z-1; k >= 0; k--) //Z
		{
			for (int j = 0; j < y; j++) //Y
			{
				samplelayer[j * samplelayerwidth + ((z-1) - k)] = GetIndex(0, j, k);
			}
		}
		for (int i = 1; i < x; i++)
		{
			for (int j = 0; j < y; j++)
			{
				samplelayer[j * samplelayerwidth + z + i - 1] = GetIndex(i, j, 0);
			}
		}
		for (int i = 0; i < y; i++)
		{
			int matchcount = 0;
			int index = -1;
			for (int j = 0; j < samplelayerwidth; j++)
			{
				if (j > 0) 
				{
					int previouscell = grid[samplelayer[i*(samplelayerwidth) + (j-1)]];
					int currentcell = grid[samplelayer[i*(samplelayerwidth) + j]];
					// Unlike the vertical scan, an empty cell does not end the row; it resets the
					// run and the scan continues after it.
					if (currentcell == -1 || previouscell == -1)
					{
						matchcount = 0;
						index = samplelayer[i * (samplelayerwidth) + j];
					}
					else if (stack[previouscell].GetComponent<CubeLogic>().cubecolour == stack[currentcell].GetComponent<CubeLogic>().cubecolour)
					{
						matchcount+=1;
						if (matchcount >= 2)
						{
							destroypos.Add(index);
							destroypos.Add(samplelayer[i*(samplelayerwidth) + (j-1)]);
							destroypos.Add(samplelayer[i*(samplelayerwidth) + j]);
						}
					}
					else
					{
						matchcount = 0;
						index = samplelayer[i * (samplelayerwidth) + j];
					}
				}
				else
				{
					index = samplelayer[i * (samplelayerwidth) + j];
				}
			}
		}
		
		foreach (int dest in destroypos) //for each item in set
		{
			if (grid[dest] != -1) 
			{
				// Only the five plain colours have tallies here; other colours count only toward
				// numdestroyed.
				switch(stack[grid[dest]].GetComponent<CubeLogic>().cubecolour)
				{
				case CubeLogic.CubeColour.CUBE_COLOUR_BLUE:
					numblue++;
					break;
				case CubeLogic.CubeColour.CUBE_COLOUR_RED:
					numred++;
					break;
				case CubeLogic.CubeColour.CUBE_COLOUR_YELLOW:
					numyellow++;
					break;
				case CubeLogic.CubeColour.CUBE_COLOUR_GREEN:
					numgreen++;
					break;
				case CubeLogic.CubeColour.CUBE_COLOUR_PURPLE:
					numpurple++;
					break;
				}
				numdestroyed++;
				// Removed cubes join the respawn pool, and their cells are emptied before gravity
				// runs.
				inactiveblocks.Add(stack[grid[dest]]);
				stack[grid[dest]].GetComponent<CubeLogic>().state = CubeLogic.CubeState.CUBE_DISAPPEAR;
				grid[dest] = -1;
				newpoints+=pointsperblock;
			}
		}
		if (destroypos.Count > 0) 
		{
			
			// Surviving cubes get their indices rewritten from grid.
			for (int i = 0; i < x; i++) //X
			{
				for (int j = 0; j < y; j++) //Column
				{ 	
					for (int k = 0; k < z; k++) 
					{
						int gridindex = GetIndex(i,j,k);
						int itemindex = grid[gridindex];
						if (itemindex != -1)
						{
							stack[itemindex].GetComponent<CubeLogic>().index = gridindex;
						}
					}
				}
			}
			return true;
		}
		return false; 
	}
	
	/// <summary>
	/// Checks the objective and updates the Remaining display. The current display is parsed as the
	/// fallback, so while AllowDestroy is false, or for action objectives, the number shown stays
	/// as it was.
	/// </summary>
	bool WinConditionFulfilled()
	{
		bool won = false;
		int clearremaining = int.Parse(GameObject.Find("Remaining").GetComponent<OTTextSprite>().text);
		if (AllowDestroy()) 
		{
			switch(clearcondition)
			{
				case GameLogic.ClearCondition.CLEAR_ACTIONS:
					switch(clearaction)
					{
						case Action.ACTION_A:
							if (apressed >= clearvalue)
							{
								won = true;
							}
							break;
						case Action.ACTION_D:
							if (dpressed >= clearvalue)
							{
								won = true;
							}
							break;
						case Action.ACTION_E:
							if (epressed >= clearvalue)
							{
								won = true;
							}
							break;
						case Action.ACTION_F:
							if (fpressed >= clearvalue)
							{
								won = true;
							}
							break;
						case Action.ACTION_S:
							if (spressed >= clearvalue)
							{
								won = true;
							}
							break;
						case Action.ACTION_W:
							if (wpressed >= clearvalue)
							{
								won = true;
							}
							break;
						case Action.ACTION_SWAP:
							if (swaps >= clearvalue)
							{
								won = true;
							}
							break;
					}
					break;
				case GameLogic.ClearCondition.CLEAR_BLOCKS:
					switch (clearcolour)
					{
						case CubeLogic.CubeColour.CUBE_COLOUR_BLUE:
							clearremaining = clearvalue-numblue;
							if (numblue >= clearvalue)
							{
								won = true;
							}
							break;
						case CubeLogic.CubeColour.CUBE_COLOUR_RED:
							clearremaining = clearvalue-numred;
							if (numred >= clearvalue)
							{
								won = true;
							}
							break;
						case CubeLogic.CubeColour.CUBE_COLOUR_PURPLE:
							clearremaining = clearvalue-numpurple;
							if (numpurple >= clearvalue)
							{
								won = true;
							}
							break;
						case CubeLogic.CubeColour.CUBE_COLOUR_YELLOW:
							clearremaining = clearvalue-numyellow;
							if (numyellow >= clearvalue)
							{
								won = true;
							}
							break;
						case CubeLogic.CubeColour.CUBE_COLOUR_GREEN:
							clearremaining = clearvalue-numgreen;
							if (numgreen >= clearvalue)
							{
								won = true;
							}
							break;
						case CubeLogic.CubeColour.CUBE_COLOUR_BRICK:
							clearremaining = clearvalue-numbrick;
							if (numbrick >= clearvalue)
							{
								won = true;
							}
							break;
						case CubeLogic.CubeColour.CUBE_COLOUR_DIAMOND:
							clearremaining = clearvalue-numdiamond;
							if (numdiamond >= clearvalue)
							{
								won = true;
							}
							break;
						case CubeLogic.CubeColour.CUBE_COLOUR_TOTAL:
							clearremaining = clearvalue-numdestroyed;
							if (numdestroyed >= clearvalue)
							{
								won = true;
							}
							break;

					}
					break;
				case GameLogic.ClearCondition.CLEAR_POINTS:
					clearremaining = clearvalue-points;
					if (points >= clearvalue)
					{
						won = true;
					}
					break;
			}
		}

		// Remaining never shows a negative value: 12 blue cleared against a target of 10 shows 0.
		if (clearremaining < 0)
		{
			clearremaining = 0;
		}
		GameObject remtext = GameObject.Find("Remaining");
		// The number pulses only when its value changes.
		if (remtext.GetComponent<OTTextSprite>().text != clearremaining.ToString())
		{
			remtext.GetComponent<OTTextSprite>().size = new Vector2(2.65395f, 2.65395f);
			iTween.ScaleFrom(GameObject.Find("Remaining"), iTween.Hash("x",3f, "y",3f, "time",0.5f));
		}
		GameObject.Find("Remaining").GetComponent<OTTextSprite>().text = clearremaining.ToString();
		return won;
	}

	/// <summary>
	/// Marks the level cleared; End reads cleared for the fanfare, unlocks, rating and result
	/// screen.
	/// </summary>
	void Win()
	{
		cleared = true;
		if (continueafterclear == false)
		{
			state = LevelState.LEVEL_END;
		}
	}
}
