/*
 * Logo, main menu, music and options behaviour are checked by loading a scene and typing frame
 * waits, hovers, clicks, drags and keys through the shared Play base. Panels slide between a
 * hidden place and a resting place, so most checks read sprite positions once enough frames have
 * passed for the slide to finish. Each sound output line carries a track or effect name and a
 * volume, and the audio listing from show gives each playing track with its volume. Saved prefs
 * are read back to confirm settings and progress, and a second menu load checks that a setting
 * persists.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests : Play
{
	[Fact]
	public void LogoFadesDPThenCrowThenLoadsTheMenu()
	{
		Start("logo");
		Type("wait 200");
		// At 200 frames the DP sprite is fully shown and Crow is hidden; by 600 they have swapped,
		// and by 730 the menu has loaded.
		Assert.Equal((1f, 0f), (Sprite("DP").alpha, Sprite("Crow").alpha));
		Type("wait 400");
		Assert.Equal((0f, 1f), (Sprite("DP").alpha, Sprite("Crow").alpha));
		Assert.Contains("scene mainmenu", Type("wait 130"));
		Assert.NotNull(Find("MainMenuBar"));
	}

	[Fact]
	public void MenuSlidesInWithWhooshesAndButtonsLightOnlyOnceStopped()
	{
		Start("mainmenu");
		Type("wait 1");
		// On the first frame the bar is at x -1500 and the options button at y 1000, both away
		// from their resting places.
		Assert.Equal(-1500f, Sprite("MainMenuBar").position.x);
		Assert.Equal(1000f, Sprite("OptionsButton").position.y);
		// Hovering while the menu slides gives no hover sound, and the slide itself plays
		// whooshes.
		string sliding = Type("enter OptionsButton", "exit OptionsButton", "wait 130");
		// Splitting on the phrase gives one more piece than there are occurrences, so this counts
		// exactly three whooshes.
		Assert.Equal(3, sliding.Split("sound whoosh").Length - 1);
		Assert.DoesNotContain("MENUHOVER", sliding);
		Assert.Equal((0f, -250f), (Sprite("MainMenuBar").position.x, Sprite("OptionsButton").position.y));
		// Once the slide has stopped, hovering plays MENUHOVER and lights the button with frame 1,
		// and exit returns it to frame 0.
		Assert.Contains("sound MENUHOVER 1", Type("enter OptionsButton"));
		Assert.Equal(1, Sprite("OptionsButton").frameIndex);
		Type("exit OptionsButton");
		Assert.Equal(0, Sprite("OptionsButton").frameIndex);

		// With ShowDesc set to 1, hovering neither plays the hover sound nor lights the button.
		PlayerPrefs.SetInt("ShowDesc", 1);
		Assert.DoesNotContain("MENUHOVER", Type("enter CreditsButton", "wait 1"));
		Assert.Equal(0, Sprite("CreditsButton").frameIndex);
		PlayerPrefs.SetInt("ShowDesc", 0);
		Assert.Contains("sound MENUHOVER", Type("enter CreditsButton"));
		Assert.Equal(1, Sprite("CreditsButton").frameIndex);
		// Switching ShowDesc on and off again while the button is lit must not stop exit from
		// resetting the frame.
		PlayerPrefs.SetInt("ShowDesc", 1);
		Type("wait 1");
		PlayerPrefs.SetInt("ShowDesc", 0);
		Type("exit CreditsButton");
		Assert.Equal(0, Sprite("CreditsButton").frameIndex);
	}

	[Fact]
	public void MenuMusicFadesInAfterASecondAndZXCVCrossFadeFadeOutAndFadeIn()
	{
		Start("mainmenu");
		// No music starts in the first 55 frames; within the next 10 the menu track starts at
		// volume 0, and thirty frames later it has faded in to between 0.3 and 0.7.
		Assert.DoesNotContain("BGM", Type("wait 55"));
		Assert.Contains("sound BGMmenu 0", Type("wait 10"));
		Type("wait 30");
		Assert.InRange(float.Parse(Shown("audio").Single().Split(' ')[1]), 0.3f, 0.7f);
		Type("key z", "wait 30");
		// Thirty frames after key z, both tracks play; descending order puts BGMmenu before
		// BGM1to3 because 'm' sorts after '1'.
		Assert.Equal(new[] { "BGMmenu", "BGM1to3" }, Shown("audio").Select(a => a.Split(' ')[0]).OrderByDescending(a => a));
		Type("wait 60");
		// After 60 more frames, only the new track remains, at full volume.
		Assert.Equal(new[] { "BGM1to3 1" }, Shown("audio"));
		Type("key x", "wait 90");
		Assert.Equal(new[] { "BGMmenu 1" }, Shown("audio"));
		Type("key c", "wait 70");
		// Key c fades all music out and clears the current BGM name; key v then fades the menu
		// track back in.
		Assert.Empty(Shown("audio"));
		Assert.Equal("", Find("SoundManager").GetComponent<SoundBoard>().GetCurrentBGM());
		Type("key v", "wait 90");
		Assert.Equal(new[] { "BGMmenu 1" }, Shown("audio"));
	}

	[Fact]
	public void OptionsSlideInAndOutAndKnobsSetClampedVolumesThatStayForTheNextLoad()
	{
		Start("mainmenu");
		Type("wait 150", "click OptionsButton", "wait 90");
		// After the slide, the options panel, the two knobs and the back button rest at these
		// heights.
		Assert.Equal(new[] { 0f, 90f, -35f, -150f }, new[] { "OptionsBG", "OptionsVolumeKnob", "OptionsSFXKnob", "OptionsBackButton" }.Select(n => Sprite(n).position.y));
		// Dragging the music knob 129 to the left leaves it at x 139 and saves a volume of
		// 258/387, about 0.667, which the playing menu track takes and the listing shows rounded
		// to 0.67.
		Type("drag OptionsVolumeKnob -129 0", "wait 1");
		Assert.Equal(139f, Sprite("OptionsVolumeKnob").position.x);
		Assert.Equal(258f / 387f, PlayerPrefs.GetFloat("BGMVolume"), 4);
		Assert.Equal(new[] { "BGMmenu 0.67" }, Shown("audio"));
		// A drag far to the left clamps the effects knob at x -119 and ignores the vertical part,
		// keeping y at -35; at that clamped end the volume is 0.
		Type("drag OptionsSFXKnob -900 40");
		Assert.Equal((-119f, -35f), (Sprite("OptionsSFXKnob").position.x, Sprite("OptionsSFXKnob").position.y));
		Assert.Equal(0f, PlayerPrefs.GetFloat("SFXVolume"));
		// The back button's sound plays at the new effects volume of 0, and the panel returns to y
		// 800.
		Assert.Contains("sound MENUBUTTONPRESS 0", Type("click OptionsBackButton", "wait 90"));
		Assert.Equal(800f, Sprite("OptionsBG").position.y);

		// Reloading the menu without clearing prefs places the music knob from the saved volume.
		Host.Start("mainmenu");
		Type("wait 1");
		Assert.Equal(139f, Sprite("OptionsVolumeKnob").position.x, 3);
	}

	[Fact]
	public void CreditsSlideInAndOutInTheMenuAndThePauseMenuAndMoveTheOptionsOutOfTheWay()
	{
		string[] options = { "OptionsBG", "OptionsVolumeKnob", "OptionsSFXKnob", "OptionsBackButton" };
		Start("mainmenu");
		Type("wait 1");
		Assert.Equal(-951f, Sprite("MainCreditsScreen").position.x);
		// Opening credits while options show slides credits to 0,0 and lifts each options part by
		// 800: 0 to 800, 90 to 890, -35 to 765, -150 to 650.
		Type("click OptionsButton", "wait 90", "click CreditsButton", "wait 90");
		Assert.Equal((0f, 0f), (Sprite("MainCreditsScreen").position.x, Sprite("MainCreditsScreen").position.y));
		Assert.Equal(new[] { 800f, 890f, 765f, 650f }, options.Select(n => Sprite(n).position.y));
		// Clicking the credits screen slides it back to x -951, after which options can open
		// again.
		Type("click MainCreditsScreen", "wait 70", "click OptionsButton", "wait 90");
		Assert.Equal(-951f, Sprite("MainCreditsScreen").position.x);
		Assert.Equal(0f, Sprite("OptionsBG").position.y);
		// The confirmation button brings in its dialog and sends options back up to 800.
		Type("click ConfirmationButton", "wait 90");
		Assert.Equal((0f, 800f), (Sprite("ConfirmationBG").position.y, Sprite("OptionsBG").position.y));

		Start("main");
		// The pause menu has its own credits screen, which slides down to 0 and returns to 800 on
		// a click.
		Type("wait 300", "key escape", "click PauseCreditsButton", "wait 70");
		Assert.Equal(0f, Sprite("CreditsScreen").position.y);
		Type("click CreditsScreen", "wait 70");
		Assert.Equal(800f, Sprite("CreditsScreen").position.y);
	}

	[Fact]
	public void ConfirmationDialogComesInAndNoTakesItOut()
	{
		string[] dialog = { "ConfirmationBG", "ConfirmationText", "ConfirmationYes", "ConfirmationNo" };
		Start("mainmenu");
		Type("wait 1");
		// At rest, every dialog part sits at y 750 or above.
		Assert.All(dialog, n => Assert.True(Sprite(n).position.y >= 750));
		Type("click ConfirmationButton", "wait 70");
		// When open, the parts sit at 0, 50, -50 and -50, and No sends them all back up.
		Assert.Equal(new[] { 0f, 50f, -50f, -50f }, dialog.Select(n => Sprite(n).position.y));
		Type("click ConfirmationNo", "wait 70");
		Assert.All(dialog, n => Assert.True(Sprite(n).position.y >= 750));
	}

	[Fact]
	public void FullScreenButtonToggles()
	{
		Start("mainmenu");
		// The state is set first so that the two clicks check both directions.
		Screen.fullScreen = false;
		Type("click FullScreenButton");
		// Frame 1 marks full screen and frame 0 windowed.
		Assert.Equal((true, 1), (Screen.fullScreen, Sprite("FullScreenButton").frameIndex));
		Type("click FullScreenButton");
		Assert.Equal((false, 0), (Screen.fullScreen, Sprite("FullScreenButton").frameIndex));
	}

	[Fact]
	public void KeysMAndNSetProgress()
	{
		Start("mainmenu");
		Type("key m");
		// Key m writes stage 1 progress: score 4000, two stars and stage 2 unlocked, leaving stage
		// 3 locked.
		Assert.Equal((4000, 2, 1, 0), (PlayerPrefs.GetInt("Stage1Score"), PlayerPrefs.GetInt("Stage1Rating"), PlayerPrefs.GetInt("Stage2Unlocked"), PlayerPrefs.GetInt("Stage3Unlocked")));
		Type("key n");
		// Key n writes stage 6's score, rating and unlock flag.
		Assert.Equal((10000, 2, 1), (PlayerPrefs.GetInt("Stage6Score"), PlayerPrefs.GetInt("Stage6Rating"), PlayerPrefs.GetInt("Stage6Unlocked")));
	}
}
