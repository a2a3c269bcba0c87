// The start: a short stand-in for the Unity player, which cannot be had here. It builds the game's scenes
// the way the Unity scenes would (the objects that the scripts find or are handed, with their inspector
// values), runs the frames, takes typed commands from standard input and prints what happens.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

public static class Host
{
	/// <summary>
	/// Every line the host prints goes to this writer, including each sound start reported through
	/// AudioSource.started.
	/// </summary>
	public static TextWriter output = Console.Out;
	static bool layers; // `main layers`: every main scene of the run shifts layers instead of turning the block

	public static void Main(string[] args)
	{
		// With no arguments the logo scene is built. An unknown scene name makes Start return
		// false, so the usage line is printed and nothing runs.
		if (!Start(args.Length > 0 ? args : new[] { "logo" }))
		{
			Console.Error.WriteLine("usage: dotnet run -- [logo|mainmenu|main [layers]]");
			return;
		}
		string line;
		// Reads commands until input ends or quit makes Command return false. The prefs are
		// written to disk only after that.
		while ((line = Console.ReadLine()) != null && Command(line)) { }
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Needs at least one argument, the scene name. Only an exact second word "layers" turns on
	/// layers.
	/// </summary>
	public static bool Start(params string[] args)
	{
		string scene = args[0];
		layers = args.Length > 1 && args[1] == "layers";
		// Clears the scene, input and any pending level, and reseeds Random with 0, so a second
		// Start begins empty and repeats the same run.
		Engine.Reset();
		// The scenes are registered by name so that Engine.Frame can rebuild them when a script
		// calls Application.LoadLevel.
		Application.levels["logo"] = LogoScene;
		Application.levels["mainmenu"] = MainMenuScene;
		Application.levels["main"] = MainScene;
		// For example, whoosh played at volume 0.5 prints "sound whoosh 0.5".
		AudioSource.started = (clip, volume) => output.WriteLine("sound " + clip.name + " " + F(volume));
		if (!Application.levels.ContainsKey(scene))
			return false;
		Application.levels[scene]();
		return true;
	}

	// Runs one typed command; false on quit
	public static bool Command(string line)
	{
		// Empty entries are dropped, so extra spaces do not matter and a blank line does nothing.
		string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		// The target is looked up for every command with a second word, even for wait and key,
		// where that word is a count or a key and the result is not used.
		GameObject target = w.Length > 1 ? Target(w[1]) : null;
		if (w.Length == 0)
			return true;
		// Any command with a second word, other than wait and key, needs that word to find an
		// object. So "show x" or "quit now" prints "no x" or "no now" and does nothing else.
		if (w.Length > 1 && w[0] != "wait" && w[0] != "key" && target == null)
			output.WriteLine("no " + w[1]);
		else if (w[0] == "wait" && w.Length > 1)
			Frames(int.Parse(w[1]));
		else if (w[0] == "key" && w.Length > 1)
		{
			// Lowercased to match Input.GetKeyDown, which compares lowercased KeyCode names. The
			// key counts for only one frame, because Frame clears keysDown afterwards.
			Input.keysDown.Add(w[1].ToLowerInvariant());
			Frames(1);
		}
		else if ((w[0] == "click" || w[0] == "drag" && w.Length > 3) && target != null)
		{
			// The press gets a frame of its own, so scripts see the button held before any move or
			// release.
			target.SendMessage("OnMouseDown");
			Frames(1);
			if (w[0] == "drag")
			{
				// Parsed with the invariant culture, so "1.5" reads the same under any locale. The
				// offset adds to mousePosition, which only Reset sets back to 0,0,0, so drags
				// accumulate. The extra frame lets a held draggable sprite follow the mouse.
				Input.mousePosition += new Vector3(float.Parse(w[2], CultureInfo.InvariantCulture), float.Parse(w[3], CultureInfo.InvariantCulture), 0);
				Frames(1);
			}
			// mouseUp is set before OnMouseUp and holds through the next frame, where
			// GetMouseButtonUp sees it, and then Frame clears it.
			Input.mouseUp = true;
			target.SendMessage("OnMouseUp");
			Frames(1);
		}
		else if (w[0] == "enter" && target != null)
			target.SendMessage("OnMouseEnter");
		else if (w[0] == "exit" && target != null)
			target.SendMessage("OnMouseExit");
		else if (w[0] == "show")
			Show();
		else if (w[0] == "quit")
			return false;
		else
			output.WriteLine("commands: wait N, key K, click NAME, drag NAME DX DY, enter NAME, exit NAME, show, quit");
		return true;
	}

	public static void Frames(int n)
	{
		for (int i = 0; i < n; i++)
			Engine.Frame();
	}

	// An object by name, or the cube at grid place x,y,z
	static GameObject Target(string name)
	{
		// For example "2,0,4" gives [2,0,4]. A part that is not a number becomes -1, and a name
		// without commas gives one part; either way the name is looked up as a plain object name.
		int[] p = name.Split(',').Select(s => int.TryParse(s, out int v) ? v : -1).ToArray();
		GameLogic game = GameObject.Find("GameObject")?.GetComponent<GameLogic>();
		// Grid places only work once a GameLogic on the object named "GameObject" has built its
		// grid. Until then every name is an object name.
		if (p.Length != 3 || p.Min() < 0 || game == null || game.grid == null)
			return GameObject.Find(name);
		// A place outside the block gives null, so Command prints "no NAME".
		if (p[0] >= game.x || p[1] >= game.y || p[2] >= game.z)
			return null;
		// Each grid entry is an index into game.stack, or -1 for an empty place.
		int stack = game.grid[game.GetIndex(p[0], p[1], p[2])];
		return stack == -1 ? null : game.stack[stack];
	}

	static void Show()
	{
		// Objects are listed in the order they were made. Audio lines appear only for looping
		// sources, because a one-shot play never sets isPlaying.
		foreach (GameObject g in GameObject.scene.Where(g => g.active))
		{
			OTSprite s = g.GetComponent<OTSprite>();
			if (s != null)
				output.WriteLine((s is OTTextSprite ? "text " : "sprite ") + g.name + " " + F(s.position.x) + "," + F(s.position.y)
					+ " frame " + s.frameIndex + " alpha " + F(s.alpha) + (s is OTTextSprite t ? " \"" + t.text + "\"" : ""));
			foreach (AudioSource a in g.components.OfType<AudioSource>().Where(a => a.isPlaying))
				output.WriteLine("audio " + a.clip.name + " " + F(a.volume));
		}
		// The camera, highlight, star and face lines are printed only in the main scene after the
		// grid exists. They rely on the objects that MainScene makes.
		GameLogic game = GameObject.Find("GameObject")?.GetComponent<GameLogic>();
		if (game == null || game.grid == null)
			return;
		output.WriteLine("camera " + P(GameObject.Find("Main Camera").transform.position));
		GameObject highlight = GameObject.Find("HighlightCube"), star = GameObject.Find("Star");
		output.WriteLine("HighlightCube " + P(highlight.transform.position) + " alpha " + F(highlight.renderer.material.GetColor("_TintColor").a));
		output.WriteLine("Star " + P(star.transform.position) + " alpha " + F(star.renderer.material.color.a));
		// The two faces that the camera sees: x=0 from the far end to the corner, then z=0
		for (int y = game.y - 1; y >= 0; y--)
		{
			string row = "";
			for (int z = game.z - 1; z >= 0; z--)
				row += Letter(game, 0, y, z);
			for (int x = 1; x < game.x; x++)
				row += Letter(game, x, y, 0);
			output.WriteLine("face " + row);
		}
	}

	static char Letter(GameLogic game, int x, int y, int z)
	{
		int stack = game.grid[game.GetIndex(x, y, z)];
		// The cube's cubecolour value indexes this string, so value 0 gives 'B' and value 4 gives
		// 'P'.
		return stack == -1 ? '.' : "BRYGP"[(int)game.stack[stack].GetComponent<CubeLogic>().cubecolour];
	}

	static string F(float f)
	{
		// Up to two decimals with trailing zeros dropped, in the invariant culture: 1 gives "1",
		// 0.5 gives "0.5", and -1862.021 gives "-1862.02".
		return f.ToString("0.##", CultureInfo.InvariantCulture);
	}

	static string P(Vector3 v)
	{
		return F(v.x) + "," + F(v.y) + "," + F(v.z);
	}

	static GameObject Make(string name, float x, float y)
	{
		GameObject g = new GameObject(name);
		g.transform.position = new Vector3(x, y, 0);
		return g;
	}

	static OTSprite Sprite(string name, float x, float y)
	{
		return Make(name, x, y).AddComponent<OTSprite>();
	}

	static OTTextSprite Text(string name, float x, float y)
	{
		return Make(name, x, y).AddComponent<OTTextSprite>();
	}

	// A menu button that slides in from above
	static GameObject Button(string name, float x, float y)
	{
		GameObject g = Sprite(name, x, y).gameObject;
		g.AddComponent<MoveIn>();
		return g;
	}

	static void Hidden(GameObject g, float hidey)
	{
		g.AddComponent<Mover>().hidepos = new Vector3(g.transform.position.x, hidey, 0);
	}

	static void LogoScene()
	{
		output.WriteLine("scene logo");
		OTSprite dp = Sprite("DP", 0, 0);
		OTSprite crow = Sprite("Crow", 0, 0);
		dp.alpha = crow.alpha = 0;
		// AddComponent runs Awake at once, so the sprites set on LogoFade afterwards are only seen
		// from its Start on, which Engine.Frame calls before its first Update. The same order
		// holds for every field set in these scene builders.
		LogoFade logo = new GameObject("Logo").AddComponent<LogoFade>();
		logo.DP = dp;
		logo.crow = crow;
	}

	static void SoundManager()
	{
		SoundBoard board = new GameObject("SoundManager").AddComponent<SoundBoard>();
		// There is one clip per SoundType name in enum order, so SoundBoard's sounds[(int)type]
		// gets the clip named after that type. A board made in a later scene destroys itself in
		// Awake if one was kept.
		board.sounds = Enum.GetNames(typeof(SoundBoard.SoundType)).Select(n => new AudioClip(n)).ToArray();
		board.whoosh = new AudioClip("whoosh");
		board.rotation = new AudioClip("rotation");
		board.stars = new AudioClip("stars");
		board.music = new[] { "BGMmenu", "BGM1to3", "BGM4to5", "BGM6" }.Select(n => new AudioClip(n)).ToArray();
	}

	static void MainMenuScene()
	{
		output.WriteLine("scene mainmenu");
		SoundManager();
		new GameObject("BGM").AddComponent<BGM>();
		Sprite("Fade", 0, 0).gameObject.AddComponent<FadeLogic>();
		Sprite("MainMenuBar", 0, 250).gameObject.AddComponent<MainMenuBar>();

		GameObject optionsbutton = Button("OptionsButton", -300, -250);
		optionsbutton.AddComponent<Hover>();
		optionsbutton.AddComponent<OptionsButton>();
		GameObject creditsbutton = Button("CreditsButton", 0, -250);
		creditsbutton.AddComponent<Hover2>();
		CreditsButton credits = creditsbutton.AddComponent<CreditsButton>();
		credits.CreditsScreen = Sprite("MainCreditsScreen", 0, 0).gameObject;
		credits.hidepos = new Vector2(-951, -9.204857f);
		credits.CreditsScreen.AddComponent<MainCreditsScreen>();
		Sprite("FullScreenButton", 450, 330).gameObject.AddComponent<FullScreenButton>();

		GameObject confirmationbutton = Button("ConfirmationButton", 300, -250);
		confirmationbutton.AddComponent<Hover>();
		Confirmation confirmation = confirmationbutton.AddComponent<Confirmation>();
		confirmation.confirmationbg = Sprite("ConfirmationBG", 0, 0).gameObject;
		confirmation.confirmationtext = Sprite("ConfirmationText", 0, 50).gameObject;
		confirmation.confirmationyes = Sprite("ConfirmationYes", -100, -50).gameObject;
		confirmation.confirmationno = Sprite("ConfirmationNo", 100, -50).gameObject;
		Hidden(confirmation.confirmationbg, 800);
		Hidden(confirmation.confirmationtext, 850);
		Hidden(confirmation.confirmationyes, 750);
		Hidden(confirmation.confirmationno, 750);
		NoButton no = confirmation.confirmationno.AddComponent<NoButton>();
		no.confirmationbg = confirmation.confirmationbg;
		no.confirmationtext = confirmation.confirmationtext;
		no.confirmationyes = confirmation.confirmationyes;

		// The options panel is built hidden, 800 above its place on screen
		GameObject optionsbg = Sprite("OptionsBG", 0, 800).gameObject;
		// Each option sits 800 above its place. When ShowOptions is 1, OptionsShifter moves them
		// down by 800 to 0, 90, -35 and -150.
		GameObject[] knobs = { Sprite("OptionsVolumeKnob", 0, 890).gameObject, Sprite("OptionsSFXKnob", 0, 765).gameObject };
		foreach (GameObject knob in knobs)
		{
			knob.GetComponent<OTSprite>().draggable = true;
			knob.AddComponent<OptionsKnobs>();
		}
		GameObject back = Sprite("OptionsBackButton", 0, 650).gameObject;
		back.AddComponent<Hover>();
		back.AddComponent<OptionsBackButton>();
		// Both shifters share the same four objects. Each records the heights it finds at its own
		// Start as the hidden heights.
		foreach (GameObject g in new[] { credits.CreditsScreen, confirmation.confirmationno })
		{
			OptionsShifter shifter = g.AddComponent<OptionsShifter>();
			shifter.optionsbg = optionsbg;
			shifter.volumeknob = knobs[0];
			shifter.sfxknob = knobs[1];
			shifter.backbutton = back;
		}
		new GameObject("HandyResetter").AddComponent<HandyResetter>();
	}

	static void MainScene()
	{
		output.WriteLine("scene main");
		SoundManager();
		GameObject game = new GameObject("GameObject");
		GameLogic logic = game.AddComponent<GameLogic>();
		game.AddComponent<AudioSource>();
		logic.cube = CubePrefab();
		// Reads stage1.txt to stage6.txt from a stages folder beside the built program. A missing
		// file throws and the scene is not built.
		TextAsset[] layouts = Enumerable.Range(1, 6).Select(i => new TextAsset("stage" + i,
			File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "stages", "stage" + i + ".txt")))).ToArray();
		logic.stage1layout = layouts[0];
		logic.stage2layout = layouts[1];
		logic.stage3layout = layouts[2];
		logic.stage4layout = layouts[3];
		logic.stage5layout = layouts[4];
		logic.stage6layout = layouts[5];
		logic.blueicon = new Texture2D("blueicon");
		logic.redicon = new Texture2D("redicon");
		logic.greenicon = new Texture2D("greenicon");
		logic.yellowicon = new Texture2D("yellowicon");
		logic.purpleicon = new Texture2D("purpleicon");
		logic.pointicon = new Texture2D("pointicon");
		logic.ticksound = new AudioClip("tick");
		logic.userotate = !layers;
		// The scene's block is a cube of 5: the turns' index sums and the 125 cubes of the intro need it
		logic.z = 5;

		GameObject camera = new GameObject("Main Camera");
		camera.transform.position = new Vector3(-8, 8, -8);
		camera.AddComponent<CameraLogic>();
		GameObject highlight = new GameObject("HighlightCube");
		highlight.AddComponent<Renderer>().material.SetColor("_TintColor", new Color(1, 1, 1, 0.5f));
		highlight.AddComponent<HighlightCubeLogic>();
		Make("HighlightCube2", 4000, 0);
		foreach (string wall in new[] { "WallLeft", "WallRight", "WallTop", "WallBottom", "WallFront", "WallBack" })
			new GameObject(wall);
		new GameObject("Walls").AddComponent<WallHandler>();
		string[] arrows = { "ArrowLeft", "ArrowRight", "ArrowLeftUp", "ArrowRightUp", "ArrowLeftDown", "ArrowRightDown" };
		for (int i = 0; i < arrows.Length; i++)
			Sprite(arrows[i], i % 2 == 0 ? -400 : 400, 200 - 200 * (i / 2)).gameObject.AddComponent<ArrowLogic>();
		Sprite("RotateKeys", -400, -300);
		Sprite("LayerKeys", -400, -300);

		Sprite("PausemenuBG", 0, 30.88129f);
		Sprite("PauseResumeButton", 0, 150).gameObject.AddComponent<PauseResumeLogic>();
		MainMenuButton pausemainmenu = Sprite("PauseMainmenuButton", 0, 75).gameObject.AddComponent<MainMenuButton>();
		Sprite("PauseOptionsButton", 0, 0);
		Sprite("PauseHowToPlayButton", 0, -75);
		CreditsButton credits = Sprite("PauseCreditsButton", 0, -150).gameObject.AddComponent<CreditsButton>();
		credits.CreditsScreen = Sprite("CreditsScreen", 0, 0).gameObject;
		credits.hidepos = new Vector2(0, 800);
		credits.CreditsScreen.AddComponent<CreditsScreen>();

		foreach (string name in new[] { "Objective", "ObjectiveIcon", "Marker1", "Marker2", "Marker3" })
			Sprite(name, 0, 330);
		Sprite("Countdownbg", -4000, 0);
		Sprite("Fade2", 0, 0);
		Sprite("GameBG2", 0, -10);
		Sprite("GameBG3", 0, -10);
		Sprite("Timerbar", -1862.021f, 350);
		Sprite("bar", 480, 0);
		Sprite("ResultBG", 0, 0);
		Sprite("ResultRetry", -200, -200);
		// One fade object is handed to all three buttons that leave the game.
		GameObject fade = Sprite("Fade", 0, 0).gameObject;
		fade.AddComponent<FadeLogic>();
		pausemainmenu.fade = fade;
		Sprite("ResultMainMenu", 0, -200).gameObject.AddComponent<MainMenuButton>().fade = fade;
		Sprite("ResultContinue", 200, -200).gameObject.AddComponent<ContinueButton>().fade = fade;
		Sprite("ResultRating", 0, 0).gameObject.AddComponent<ResultRatingLogic>();

		Text("Countdown", 0, 0);
		Text("Timer", 0, 350);
		Text("CurrentScore", 400, 350);
		Text("Remaining", -400, 330).gameObject.AddComponent<RemainingLogic>().cleared = Particles();
		Text("ResultHighScoreText", 0, 100);
		Text("ResultText", 0, 50);
		GameObject star = Make("Star", 300, 300);
		star.AddComponent<Renderer>();
		star.AddComponent<TwinkleLogic>();
	}

	static GameObject CubePrefab()
	{
		// As a prefab the cube stays out of the scene and its components do not wake. Instantiate
		// clones it into the scene and wakes the clone. The shallow copy gives every clone the
		// same destroyparticles system.
		GameObject cube = new GameObject("Cube", true);
		cube.AddComponent<Renderer>();
		cube.AddComponent<Collider>();
		CubeLogic logic = cube.AddComponent<CubeLogic>();
		logic.cubeblue = new Texture2D("cubeblue");
		logic.cubered = new Texture2D("cubered");
		logic.cubegreen = new Texture2D("cubegreen");
		logic.cubepurple = new Texture2D("cubepurple");
		logic.cubeyellow = new Texture2D("cubeyellow");
		logic.destroyparticles = Particles();
		cube.AddComponent<RotateLogic>();
		return cube;
	}

	static ParticleSystem Particles()
	{
		// A prefab object, so Find, the frame loop and Show never see it, and its particle count
		// only grows as Emit is called.
		return new GameObject("Particles", true).AddComponent<ParticleSystem>();
	}
}
