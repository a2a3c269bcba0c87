using UnityEngine;
using Xunit;

public class RuleTests : Play
{
	/// <summary>
	/// InlineData takes only constants, so the steps are joined with ';' and split again when run.
	/// </summary>
	const string Opening = "wait 300;drag 0,0,2 5 0;wait 700";

	// The opening clears three, then three more for about 630 points; three swaps there and back
	[Theory]
	[InlineData("Stage1Score", Opening, "3", false, 0)] // block total 9
	[InlineData("Stage2Score", Opening, "0", true, 3)]  // block red 3, rated by time
	[InlineData("Stage3Score", "wait 300;drag 0,1,3 0 5;wait 610;drag 0,1,3 0 5;wait 610;drag 0,1,3 0 5;wait 610", "3", true, 0)] // action swap 3
	[InlineData("Stage3Score", "wait 300;drag 0,1,3 0 5;wait 610;drag 0,1,3 0 5;wait 610;drag 0,1,3 0 5;drag 1,1,0 0 5;wait 1200", "3", true, 0)] // a fourth swap before the third is seen
	[InlineData("Stage4Score", Opening, "0", true, 1)]  // points 600, rated by points
	public void ObjectivesAreMetByTheirKindAndRatedByTimeOrPoints(string stage, string moves, string remaining, bool won, int stars)
	{
		Start("main", stage);
		Type(moves.Split(';'));
		Assert.Equal(remaining, Text("Remaining"));
		Assert.Equal(won, Game.state == GameLogic.LevelState.LEVEL_END);
		Assert.Equal(stars, Game.currentrating);
	}

	[Theory]
	[InlineData(0, 0, 1)]
	[InlineData(2, 5000, 2)]
	public void StarsAndHighScoreAreSavedOnlyWhenBetter(int savedstars, int savedscore, int stars)
	{
		// Seeded before Start. With nothing saved, the earned rating and points are stored; a
		// saved 2 stars and 5000 points are kept.
		PlayerPrefs.SetInt("Stage4Rating", savedstars);
		PlayerPrefs.SetInt("Stage4Score", savedscore);
		Start("main", "Stage4Score");
		FirstMove();
		Assert.Equal(stars, PlayerPrefs.GetInt("Stage4Rating"));
		Assert.Equal(savedscore == 0 ? Game.points : savedscore, PlayerPrefs.GetInt("Stage4Score"));
		// The next stage unlocks in both cases.
		Assert.Equal(1, PlayerPrefs.GetInt("Stage5Unlocked"));
	}
}
