/*
 * Checks that a shipped campaign map loads through a bare Board component: a scene holding only
 * the Board is registered, booted and run for one frame, and then the map's header and per-cell
 * tile, owner, obstacle and unit codes are read back. The assembly attribute runs all test classes
 * one at a time, since every test drives the same static Engine and scene.
 */
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class BoardTests
{
	[Fact]
	public void ShippedMapLoadsThroughBoard()
	{
		Board board = null;
		// The scene factory stores the Board it creates in the local, which is how the test
		// reaches it once Boot has run.
		Engine.RegisterScene("BoardOnly", () => board = new GameObject("Board").AddComponent<Board>());
		Engine.Boot("BoardOnly");
		Engine.Frame();

		// The map is loaded only after the first frame, so the Board has gone through one frame of
		// start-up before the map is loaded.
		board.LoadMapFromXML("map_1");

		MapProperties props = board.GetMapProperties();
		Assert.Equal("A Long Road", props.title);
		Assert.Equal(2, props.numPlayers);
		Assert.Equal("Highsommar", props.tileset);
		Assert.StartsWith("Warren:", props.storyText);
		Assert.Equal(1, board.GetTile(0, 2));
		Assert.Equal(2, board.GetTile(1, 2));
		Assert.Equal(0, board.GetTile(0, 0));
		Assert.Equal(17, board.GetOwner(0, 2));
		Assert.Equal(18, board.GetOwner(12, 2));
		Assert.Equal(11, board.GetObstacle(6, 3));
		Assert.Equal(23, board.GetUnit(0, 3));
		Assert.Equal(29, board.GetUnit(11, 2));
	}
}
