/*
 * Runs three scenes, advancing time with Engine.Run and checking scene objects after clicks and
 * button presses: board tile toggling, tile destruction effects and a ping-pong motion sample.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class SceneTests
{
	[Fact]
	public void BoardForgeRaisesAndRemovesLand()
	{
		Play.Start("BoardForge_scene");
		Engine.Run(0.5f);
		Assert.Equal("Welcome to BoardForge!", Play.Find<GUIText>("Tooltip").text);
		Assert.True(Play.Find<AudioSource>("MusicManager").isPlaying);
		// Expects 13 * 7 - 6 = 85 objects named with the GL: prefix.
		Assert.Equal(13 * 7 - 6, Engine.SceneObjects.Count(g => g.name.StartsWith("GL:")));
		Assert.Equal("EmptySpace", Hotseat.Space(3, 4).tag);

		Play.Click("GL:3-4");
		Engine.Run(0.2f);
		// The first click turns an empty space into land of type 1.
		Assert.Equal("NoOwner", Hotseat.Space(3, 4).tag);
		Assert.Equal(1, Hotseat.Space(3, 4).GetTileType());
		Assert.Equal("3, 4", Play.Find<GUIText>("TileInfo").text);

		Play.Click("GL:3-4");
		Engine.Run(0.2f);
		// A second click on the same space reverts it to empty, type 0.
		Assert.Equal("EmptySpace", Hotseat.Space(3, 4).tag);
		Assert.Equal(0, Hotseat.Space(3, 4).GetTileType());
	}

	[Fact]
	public void DestroyTileShakesDropsAndFadesTheTileAndResetBringsItBack()
	{
		Play.Start("ShakeTile_scene");
		Engine.Run(0.2f);
		Engine.Press("Destroy Tile");
		Engine.Run(0.5f);
		GameObject tile = GameObject.Find("Tile");
		// Half a second after the press the tile is rotated; three seconds in, it is upright, near
		// y = -40 and fully transparent.
		Assert.NotEqual(0, tile.transform.eulerAngles.z);
		Engine.Run(2.5f);
		Assert.Equal(0, tile.transform.eulerAngles.z);
		Assert.Equal(-40, tile.transform.position.y, 1);
		Assert.Equal(0, tile.GetComponent<OTSprite>().alpha);

		Engine.Press("Reset Tile");
		// With no Engine.Run before these checks, the reset must apply during the press.
		Assert.Equal(0, tile.transform.position.y);
		Assert.Equal(1, tile.GetComponent<OTSprite>().alpha);

		Engine.Press("Play Leaves Animation");
		int leaves = Engine.SceneObjects.Count(g => g.name.StartsWith("Leaves"));
		// Checks a range rather than an exact count of Leaves objects.
		Assert.InRange(leaves, 8, 29);
		Engine.Run(2.5f);
		Assert.DoesNotContain(Engine.SceneObjects, g => g.name.StartsWith("Leaves"));

		Engine.Press("Animate Score");
		Assert.Equal(3, Engine.SceneObjects.Count(g => g.name.StartsWith("TriskBling")));
		Engine.Run(4.2f);
		Assert.DoesNotContain(Engine.SceneObjects, g => g.name.StartsWith("TriskBling"));
	}

	[Fact]
	public void SampleObjectPingPongsTwoUnitsAlongX()
	{
		Play.Start("iTweenSample_scene");
		GameObject mover = GameObject.Find("MoveSample");
		Engine.Run(1.1f + 0.05f);
		// At 1.15 seconds x is 2, then each further second swaps it between 0 and 2.
		Assert.Equal(2, mover.transform.position.x, 2);
		Engine.Run(1f);
		Assert.Equal(0, mover.transform.position.x, 2);
		Engine.Run(1f);
		Assert.Equal(2, mover.transform.position.x, 2);
		Assert.Contains("http://itween.pixelplacement.com", Play.Gui());
	}
}
