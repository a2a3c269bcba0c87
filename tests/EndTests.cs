/*
 * End-of-stage, pause, music and camera behaviour are checked through the host's typed commands
 * from the shared Play base. Each test starts a scene from cleared prefs and types a script of
 * frame waits, drags, keys and clicks. It then checks the printed sound and scene lines, sprite
 * positions, text, saved prefs and the GameLogic state. Because waits count frames, every check
 * depends on animation timings, such as the 300 frames the tests wait before the first drag.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class EndTests : Play
{
	[Fact]
	public void MeetingTheObjectiveEndsTheStageWithUnlockStarsAndResultThenContinueLoadsTheNext()
	{
		Start("main");
		FirstMove();
		// FirstMove leaves three to go, and this sideways swap at 0,2,1 clears the rest within 640
		// frames.
		string end = Type("drag 0,2,1 5 0", "wait 640");
		Assert.Contains("sound LEVELCOMPLETE 1", end);
		Assert.Equal("Cleared!", Text("Countdown"));
		// Clearing writes the next stage's unlock flag as 1 and this stage's rating, two stars
		// here.
		Assert.Equal((1, 2), (PlayerPrefs.GetInt("Stage2Unlocked"), PlayerPrefs.GetInt("Stage1Rating")));
		// The result panel does not exist yet and is only created after a further delay.
		Assert.Null(Find("ResultText"));
		Type("wait 320");
		Assert.Equal(("Your score: 630", "Level cleared!"), (Text("ResultText"), Text("ResultHighScoreText")));
		Assert.Equal(-1907.059f, Sprite("Countdownbg").position.x, 2);
		// Exactly one particle effect is spawned, and it is placed on the Remaining counter.
		Assert.Single(GameObject.scene, g => g.name == "Particles(Clone)" && g.transform.position.Equals(Find("Remaining").transform.position));
		Type("wait 60");
		// The rating sprite reaches frame 2, matching the two-star rating saved above.
		Assert.Equal(2, Sprite("ResultRating").frameIndex);

		Assert.Contains("scene main", Type("click ResultContinue", "wait 10"));
		// Continue advances CurrentStageScore to the next stage key and reloads main, whose
		// counter then shows that stage's target.
		Assert.Equal(("Stage2Score", "3"), (PlayerPrefs.GetString("CurrentStageScore"), Text("Remaining")));
	}

	[Fact]
	public void TimeRunningOutEndsWithTimeUpAndNoUnlock()
	{
		Start("main");
		// Making no move for 3280 frames runs the clock out, so the output holds the stage music,
		// the tick and the time-up sound.
		string run = Type("wait 3280");
		Assert.Contains("sound BGM1to3 1", run);
		Assert.Contains("sound tick 1", run);
		Assert.Contains("sound LEVELTIMEUP 1", run);
		Assert.Equal("Time Up", Text("Countdown"));
		// Failing writes neither the unlock flag nor a rating.
		Assert.False(PlayerPrefs.HasKey("Stage2Unlocked") || PlayerPrefs.HasKey("Stage1Rating"));
		Type("wait 320");
		Assert.Equal("Your score: 0", Text("ResultText"));
		// A failed stage offers no continue button.
		Assert.Null(Find("ResultContinue"));
	}

	[Fact]
	public void EscapePausesWithTheCubesStillAndEscapeOrResumeResumes()
	{
		Start("main");
		// A swap takes about 600 frames, so after 100 the cube is still moving when escape is
		// pressed.
		Type("wait 300", "drag 0,0,2 5 0", "wait 100");
		GameObject swapping = Cube(0, 0, 2);
		Vector3 at = swapping.transform.position;
		Assert.Contains("sound MENUWHOOSH", Type("key escape", "wait 60"));
		Assert.Equal(GameLogic.LevelState.LEVEL_PAUSED, Game.state);
		Assert.Equal(30.88129f, Sprite("PausemenuBG").position.y, 3);
		Assert.Equal(150f, Sprite("PauseResumeButton").position.y);
		// While the game is paused, the swapping cube does not move.
		Assert.Equal(at, swapping.transform.position);
		Type("key escape", "wait 60");
		Assert.Equal((GameLogic.LevelState.LEVEL_GAME, 800f), (Game.state, Sprite("PausemenuBG").position.y));
		// Resuming lets the swap carry on, so the cube leaves the position recorded before the
		// pause.
		Assert.NotEqual(at, swapping.transform.position);
		// This is the second route out of the pause: escape pauses again, and the resume button
		// closes the menu with a whoosh.
		Assert.Contains("sound whoosh", Type("key escape", "click PauseResumeButton", "wait 60"));
		Assert.Equal((GameLogic.LevelState.LEVEL_GAME, 800f), (Game.state, Sprite("PausemenuBG").position.y));
	}

	[Fact]
	public void ContinueLoadsTheNextStageWithTheSameMusicAndMainMenuFadesToTheMenu()
	{
		// The test starts on stage 2 so that Continue leads to stage 3.
		Start("main", "Stage2Score");
		string first = FirstMove();
		Assert.Contains("sound BGM1to3 1", first);
		Type("wait 320");
		string next = Type("click ResultContinue", "wait 340");
		Assert.Contains("scene main", next);
		// Moving between stages that share a track does not start it again; the single audio entry
		// stays BGM1to3 at full volume.
		Assert.DoesNotContain("sound BGM", next);
		Assert.Equal((GameLogic.ClearCondition.CLEAR_ACTIONS, "Stage3Score"), (Game.clearcondition, PlayerPrefs.GetString("CurrentStageScore")));
		Assert.Equal(new[] { "BGM1to3 1" }, Shown("audio"));

		Type("key escape", "click PauseMainmenuButton");
		// Main menu first starts a fade, and the scene switch shows within the next 10 frames.
		Assert.True(Sprite("Fade").alpha > 0);
		Assert.Contains("scene mainmenu", Type("wait 10"));
		// Back in the menu, no BGM is current.
		Assert.Equal("", Find("SoundManager").GetComponent<SoundBoard>().GetCurrentBGM());
	}

	[Fact]
	public void StageMusicStartsAfterTheCountdownAndTheMenuMusicMakesWay()
	{
		Start("mainmenu");
		Type("wait 120");
		// The stage key is set before main is loaded straight from the menu, so stage 4 and its
		// BGM4to5 track are used.
		PlayerPrefs.SetString("CurrentStageScore", "Stage4Score");
		Application.LoadLevel("main");
		string countdown = Type("wait 272");
		Assert.DoesNotContain("sound BGM4to5", countdown);
		// No audio plays during the countdown, so the menu music has stopped rather than carrying
		// over.
		Assert.Empty(Shown("audio"));
		// The stage track starts between 272 and 342 frames after the load.
		Assert.Contains("sound BGM4to5 1", Type("wait 70"));
		Assert.Equal(new[] { "BGM4to5 1" }, Shown("audio"));
	}

	[Fact]
	public void CameraTurnsTheHighlightCubeFollowsTheMouseAndPulsesAndTheStarTwinkles()
	{
		Start("main");
		Type("wait 300");
		Transform camera = Find("Main Camera").transform;
		Vector3 from = camera.position, origin = new Vector3(2, 2, 2);
		Type("key i", "wait 12");
		Assert.Equal(from.x, camera.position.x);
		Assert.NotEqual(from, camera.position);
		// Key i turns the camera about the x axis: x is unchanged, and the distance from 2,2,2
		// stays the same to three places.
		Assert.Equal(Length(from - origin), Length(camera.position - origin), 3);

		// No cube exists at 9,9,9, so the drag only prints a refusal; enter then hovers over cube
		// 0,2,3.
		Assert.Equal("no 9,9,9", Type("drag 9,9,9 5 0", "enter 0,2,3").Trim());
		// A bare click prints the command list.
		Assert.StartsWith("commands:", Type("click"));
		Assert.StartsWith("0,2,3 alpha ", Shown("HighlightCube").Single());
		var tints = new System.Collections.Generic.List<float>();
		var star = new System.Collections.Generic.List<float>();
		for (int i = 0; i < 200; i++)
		{
			Type("wait 1");
			// The show line reads "0,2,3 alpha v", so the third word is the alpha; the star line
			// holds its alpha in the same place.
			tints.Add(float.Parse(Shown("HighlightCube").Single().Split(' ')[2]));
			star.Add(float.Parse(Shown("Star").Single().Split(' ')[2]));
		}
		// Over 200 frames, the highlight alpha swings between about 0.1 and 0.55, and the star
		// goes from nearly clear to nearly opaque.
		Assert.InRange(tints.Min(), 0.09f, 0.11f);
		Assert.InRange(tints.Max(), 0.54f, 0.56f);
		Assert.True(star.Min() < 0.02f && star.Max() > 0.98f);

		// Each Start reloads the scene, so the camera begins from its starting place again.
		Start("main");
		Type("wait 300", "key k", "wait 12");
		// Camera positions print as integer triples: k gives -8,-8,-4, and i after it gives
		// -8,8,-8.
		Assert.Equal("-8,-8,-4", Shown("camera").Single());
		Type("key i", "wait 12");
		Assert.Equal("-8,8,-8", Shown("camera").Single());
		Start("main");
		Type("wait 300", "key l", "wait 12");
		Assert.Equal("12,8,-8", Shown("camera").Single());
	}

	static float Length(Vector3 v)
	{
		return (float)System.Math.Sqrt(v.x * v.x + v.y * v.y + v.z * v.z);
	}
}
