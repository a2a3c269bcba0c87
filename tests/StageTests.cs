/*
 * Stage loading, the countdown, cube swaps, clearing and refilling, and turning the block are
 * exercised through the shared Play base's typed commands on the main scene. The tests read the
 * GameLogic grid, which maps each cell index from GetIndex to a slot in stack, or to -1 for an
 * empty cell. They compare that grid with cube transforms and with the colour rows that show
 * prints for each face. Most tests wait 300 frames first so that the countdown has ended before
 * any move.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class StageTests : Play
{
	[Fact]
	public void StageLoadsTheNamedLayoutAndObjectiveThenCountsDown()
	{
		Start("main", "Stage2Score");
		Type("wait 1");
		// Stage 2 loads a red-block objective with three to clear and the red icon, and row 4 of
		// the printed faces is checked against its layout.
		Assert.Equal("3", Text("Remaining"));
		Assert.Equal((GameLogic.ClearCondition.CLEAR_BLOCKS, CubeLogic.CubeColour.CUBE_COLOUR_RED), (Game.clearcondition, Game.clearcolour));
		Assert.Equal("redicon", Sprite("ObjectiveIcon").texture.name);
		Assert.Equal("YYGYBGPBG", Shown("face")[4]);
		var counted = new List<string>();
		// After 30 frames the countdown shows 3, then steps every 60 frames to 2, 1 and START!; 60
		// more frames start play and remove the countdown object.
		foreach (int frames in new[] { 30, 60, 60, 60 })
		{
			Type("wait " + frames);
			counted.Add(Text("Countdown"));
		}
		Assert.Equal(new[] { "3", "2", "1", "START!" }, counted);
		Type("wait 60");
		Assert.Equal(GameLogic.LevelState.LEVEL_GAME, Game.state);
		Assert.Null(Find("Countdown"));
	}

	[Theory]
	[InlineData("0,0,2", 5, 0, 0, 0, 1)]  // on the x=0 face, right is z-1
	[InlineData("0,0,0", 5, 0, 1, 0, 0)]  // from the corner, right is the z=0 face
	[InlineData("2,0,0", -5, 0, 1, 0, 0)] // on the z=0 face, left is x-1
	[InlineData("0,0,0", -5, 0, 0, 0, 1)] // from the corner, left is the x=0 face
	[InlineData("0,1,3", 0, 5, 0, 2, 3)]
	[InlineData("0,1,3", 0, -5, 0, 0, 3)]
	public void DraggingAFrontCubeSwapsItWithThatNeighbour(string from, int dx, int dy, int x, int y, int z)
	{
		// A from value such as "0,1,3" becomes {0, 1, 3}.
		int[] p = from.Split(',').Select(int.Parse).ToArray();
		Start("main");
		Type("wait 300");
		GameObject dragged = Cube(p[0], p[1], p[2]), other = Cube(x, y, z);
		// The grid swaps at once, before any movement, so the two lookups already return each
		// other's cube.
		Assert.Contains("sound SWAP 1", Type($"drag {from} {dx} {dy}"));
		Assert.Equal((dragged, other), (Cube(x, y, z), Cube(p[0], p[1], p[2])));
		// After 601 frames the swap animation has finished, and the dragged cube's position
		// matches the neighbour's coordinates.
		Type("wait 601");
		Assert.Equal((x, y, z), ((int)dragged.transform.position.x, (int)dragged.transform.position.y, (int)dragged.transform.position.z));
	}

	[Fact]
	public void ThreeAlikeClearScoreLetCubesFallComboAndComeBackInNewColours()
	{
		Start("main");
		// After 601 frames the first three have cleared; 80 more let the falling three clear as a
		// second combo, lifting points to at most 630.
		Type("wait 300", "drag 0,0,2 5 0", "wait 601");
		Assert.Equal("6", Text("Remaining"));
		int points = Game.points;
		Type("wait 80");
		Assert.InRange(Game.points, points + 1, 630);
		Assert.Equal("3", Text("Remaining"));
		Assert.Equal(2, Game.combonumber);
		// A "." marks an empty cell in each printed face row.
		Assert.Equal(new[] { ".....GRGB", "GB.BPRPBR", "PGRPGPBGP", "BPBGRBGPB", "GBPGBGPBG" }, Shown("face"));

		// DropCubes puts cleared cubes back once the top layer is clear: clear the rest of it as long play would
		List<GameObject> cleared = Game.stack.Where(c => !c.active).ToList();
		// The colours are saved so that the refill can be checked for a new colour.
		var colours = cleared.Select(c => c.GetComponent<CubeLogic>().cubecolour).ToList();
		for (int x = 0; x < Game.x; x++)
			for (int z = 0; z < Game.z; z++)
			{
				int top = Game.GetIndex(x, Game.y - 1, z);
				// A -1 cell is already empty and has no cube to deactivate.
				if (Game.grid[top] != -1)
					Game.stack[Game.grid[top]].active = false;
				Game.grid[top] = -1;
			}
		// This waits frame by frame, up to 200 frames, until any cleared cube is active again.
		for (int i = 0; i < 200 && !cleared.Any(c => c.active); i++)
			Type("wait 1");
		List<GameObject> back = cleared.Where(c => c.active).ToList();
		Assert.InRange(back.Count, 2, 4);
		Assert.Contains(back, c => c.GetComponent<CubeLogic>().cubecolour != colours[cleared.IndexOf(c)]);
		// At least one returning cube sits on the far x or z edge.
		Assert.Contains(back, c => c.transform.position.x == Game.x - 1 || c.transform.position.z == Game.z - 1);
	}

	[Fact]
	public void KeysAndArrowsTurnTheBlock()
	{
		Start("main");
		Type("wait 300");
		string[] start = Shown("face");
		// ArrowLeftUp turns the block with the rotation sound, and ArrowLeftDown turns it back to
		// the starting faces.
		Assert.Contains("sound rotation", Type("click ArrowLeftUp", "wait 10"));
		Assert.Equal("RRGRBYRGP", Shown("face")[0]);
		// After the turn, every cube's transform matches the coordinates of the cell that holds
		// it.
		for (int i = 0; i < Game.grid.Length; i++)
			Assert.Equal(new Vector3(Game.GetX(i), Game.GetY(i), Game.GetZ(i)), Game.stack[Game.grid[i]].transform.position);
		Type("click ArrowLeftDown", "wait 10");
		Assert.Equal(start, Shown("face"));
		foreach (string key in new[] { "w", "s", "e", "d", "a", "f" })
		{
			int[] before = (int[])Game.grid.Clone();
			Type("key " + key);
			Assert.NotEqual(before, Game.grid);
			// Each key changes the grid but only reorders it: once sorted, it holds the same
			// slots.
			Assert.Equal(before.OrderBy(s => s), Game.grid.OrderBy(s => s));
			Type("wait 100");
		}
	}

	[Fact]
	public void WithRotationOffQAEDShiftTheLayers()
	{
		// Started this way, the scene has LayerKeys and no RotateKeys.
		Host.Start("main", "layers");
		Type("wait 300");
		Assert.Equal((null, "LayerKeys"), (Find("RotateKeys"), Find("LayerKeys")?.name));
		foreach (string key in new[] { "q", "a", "e", "d" })
		{
			int[] before = (int[])Game.grid.Clone();
			Type("key " + key);
			for (int x = 0; x < Game.x; x++)
				for (int y = 0; y < Game.y; y++)
					for (int z = 0; z < Game.z; z++)
					{
						// With q, cell x takes the slot from x-1, wrapping so that x=0 takes from
						// x=4 as (0+4)%5=4; a shifts the other way along x, and e and d do the
						// same along z.
						int from = key == "q" ? Game.GetIndex((x + 4) % 5, y, z) : key == "a" ? Game.GetIndex((x + 1) % 5, y, z)
							: key == "e" ? Game.GetIndex(x, y, (z + 4) % 5) : Game.GetIndex(x, y, (z + 1) % 5);
						Assert.Equal(before[from], Game.grid[Game.GetIndex(x, y, z)]);
					}
			// The 100-frame wait lets each shift finish before the next key.
			Type("wait 100");
		}
	}
}
