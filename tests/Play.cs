// What the tests share: each starts one of the host's scenes from cleared prefs and types the host's commands.
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class Play
{
	readonly StringWriter output = new StringWriter();

	protected Play()
	{
		// Saved ratings, scores and unlocks would otherwise carry over from one test to the next.
		PlayerPrefs.DeleteAll();
		// Host.output is static and shared, so the assembly runs tests one at a time.
		Host.output = output;
	}

	protected static void Start(string scene, string stage = null)
	{
		// With no stage given, CurrentStageScore stays unset after the wipe.
		if (stage != null)
			PlayerPrefs.SetString("CurrentStageScore", stage);
		Host.Start(scene);
	}

	// Runs the commands; returns what they printed
	protected string Type(params string[] commands)
	{
		output.GetStringBuilder().Clear();
		foreach (string command in commands)
			Host.Command(command);
		return output.ToString();
	}

	protected string[] Shown(string kind)
	{
		// A line "face YYG" yields "YYG"; Trim also drops a trailing '\r'.
		return Type("show").Split('\n').Where(l => l.StartsWith(kind + " ")).Select(l => l.Substring(kind.Length + 1).Trim()).ToArray();
	}

	protected static GameObject Find(string name) { return GameObject.Find(name); }
	protected static OTSprite Sprite(string name) { return Find(name).GetComponent<OTSprite>(); }
	protected static string Text(string name) { return Find(name).GetComponent<OTTextSprite>().text; }
	protected static GameLogic Game { get { return Find("GameObject").GetComponent<GameLogic>(); } }
	protected static GameObject Cube(int x, int y, int z) { return Game.stack[Game.grid[Game.GetIndex(x, y, z)]]; }

	// The opening that every stage layout holds: a swap on the bottom row clears three, and three more fall into a line
	protected string FirstMove()
	{
		return Type("wait 300", "drag 0,0,2 5 0", "wait 700");
	}
}
