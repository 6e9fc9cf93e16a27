/*
 * Plays campaign maps against the computer player. The tests cover the story intro, a full
 * computer turn, the computer's spawn and move choices called directly, and the trisk scores saved
 * for a win or a loss. Each test starts its own game through Hotseat.Start with gameType
 * "campaign", so the menu scene, the data folder and the random seed are fresh each time.
 */
using System.Collections;
using System.Linq;
using UnityEngine;
using Xunit;

public class CampaignTests
{
	/// <summary>
	/// There is no turn limit, and the map is played in campaign mode, which makes player 1 the
	/// computer.
	/// </summary>
	static GameController Campaign(string map) { return Hotseat.Start(map, 0, "campaign"); }

	/// <summary>The computer player (Yellow), joined to the game as ChangeTurn joins it.</summary>
	static Ai.AiPlayer Computer(GameController gc)
	{
		// Player 1 is cast to the AI type and wired to the game's managers by hand, so its search
		// methods can be called without waiting for a turn change.
		Ai.AiPlayer ai = (Ai.AiPlayer)gc.playerManager.GetPlayer(1);
		ai.controller = gc;
		ai.unitManager = gc.unitManager;
		ai.playerManager = gc.playerManager;
		return ai;
	}

	[Fact]
	public void StoryIntroThenTheComputerPlaysItsTurnAndHandsBack()
	{
		GameController gc = Campaign("map_1");
		// After 1.5 seconds the story text should be fully faded in, and the mana display stays
		// empty while the story is shown.
		Engine.Run(1.5f);
		Assert.True(gc.storyTextMode);
		Assert.StartsWith("Warren:", gc.textSprite.text);
		Assert.Equal(1, gc.textSprite.alpha);
		Assert.Equal("", Play.Find<GUIText>("ManaDisplay").text);

		// Clicking the dialog background ends story mode, and Blue then starts with 10 mana.
		Play.Click("DialogBG");
		Engine.Run(1.5f);
		Assert.False(gc.storyTextMode);
		Assert.Equal("Blue", gc.playerManager.GetCurrentPlayer().color);
		Assert.Equal("10", Play.Find<GUIText>("ManaDisplay").text);

		// These are the names of Yellow's tagged objects before the computer plays, compared
		// afterwards to show that its turn changed the board.
		string[] yellowBefore = Engine.SceneObjects.Where(g => g.tag.StartsWith("Yellow")).Select(g => g.name).ToArray();
		Play.Click("EndTurnButton");
		Assert.True(gc.isAITurn);
		// A board click during the computer's turn must not select the Blue unit at 2,1.
		Play.Click("GL:2-1");
		Assert.False(Hotseat.Unit(2, 1).selected);
		Engine.Run(3);
		Assert.True(Play.Logged("GetEvents Error"));
		// The wait is at most 60 seconds, in one-second steps, until the computer hands the turn
		// back.
		for (int i = 0; i < 60 && gc.isAITurn; i++) Engine.Run(1);
		Assert.False(gc.isAITurn);
		Assert.Equal("Blue", gc.playerManager.GetCurrentPlayer().color);
		Assert.NotEqual(yellowBefore, Engine.SceneObjects.Where(g => g.tag.StartsWith("Yellow")).Select(g => g.name).ToArray());
		Assert.DoesNotContain(Engine.Log, l => l.Contains("Exception"));
	}

	[Fact]
	public void TheComputerSpawnsWhatItsManaAffordsOnItsOwnFreeLand()
	{
		GameController gc = Campaign("map_2");
		Ai.AiPlayer ai = Computer(gc);
		// With 4 mana nothing is affordable, so the search returns null. With 5 mana it picks a
		// Guardian, which must stand on free Yellow land.
		gc.gameState.currentPlayerMana = 4;
		Assert.Null(ai.FindBestUnitToSpawn());

		gc.gameState.currentPlayerMana = 5;
		Ai.AiSimUnit spawn = ai.FindBestUnitToSpawn();
		Assert.Equal("Guardian", spawn.GetTag());
		Assert.Equal("YellowOwner", Hotseat.Space(spawn.GetX(), spawn.GetY()).tag);
		Assert.Null(gc.unitManager.GetUnit(spawn.GetX(), spawn.GetY()));
		TurnEvent e = spawn.GenerateSpawnEvent();
		// The spawn event this produces carries action code 6.
		Assert.Equal(6, e.action);

		gc.gameState.currentPlayerMana = 15;
		// With 15 mana the choice may be any of the three listed types.
		Assert.Contains(ai.FindBestUnitToSpawn().GetTag(), new[] { "Guardian", "Hunter", "Striker" });
	}

	[Fact]
	public void TheComputerPicksOneUnitsChainOfActions()
	{
		GameController gc = Campaign("map_2");
		Ai.AiPlayer ai = Computer(gc);
		gc.unitManager.EnablePlayerUnits("Yellow");
		ArrayList units = gc.unitManager.GetPlayerUnitLocations("Yellow");
		int before = units.Count;
		// The search takes out the one unit it picked, so the list shrinks by one, and it fills
		// activeEvents with that unit's chain.
		ai.FindBestUnitActions(units);

		Assert.Equal(before - 1, units.Count);
		TurnEvent[] chain = ai.activeEvents.Cast<TurnEvent>().ToArray();
		Assert.NotEmpty(chain);
		// Events with action 7 or 5 are set aside. The rest must start on a Yellow unit and be
		// chained, each one starting where the one before it ended.
		TurnEvent first = chain.First(ev => ev.action != 7 && ev.action != 5);
		Assert.StartsWith("Yellow", gc.unitManager.GetUnit(first.fromX, first.fromY).tag);
		TurnEvent[] moves = chain.Where(ev => ev.action != 7 && ev.action != 5).ToArray();
		for (int i = 1; i < moves.Length; i++)
		{
			Assert.Equal(moves[i - 1].toX, moves[i].fromX);
			Assert.Equal(moves[i - 1].toY, moves[i].fromY);
		}
	}

	/// <summary>
	/// Sets Blue's turn counter to the given round, takes away all Yellow land, and lets
	/// CheckPlayers end the game with one frame to show the result.
	/// </summary>
	static void WinAtRound(GameController gc, int round)
	{
		gc.playerManager.GetPlayer(0).turn = round;
		Hotseat.Unown("YellowOwner");
		gc.CheckPlayers();
		Engine.Frame();
	}

	[Fact]
	public void AWinScoresTrisksByRoundsAndAStoredBetterScoreIsKept()
	{
		GameController gc = Campaign("map_2");
		// A win at round 5 stores 3 trisks for map_2 and shows three TriskScore sprites, each at
		// frame 0.
		WinAtRound(gc, 5);
		Assert.Equal(3, PlayerPrefs.GetInt("map_2"));
		Assert.Equal(3, Engine.SceneObjects.Count(g => g.name.StartsWith("TriskScore")));
		Assert.Equal(new[] { 0, 0, 0 }, Engine.SceneObjects.Where(g => g.name.StartsWith("TriskScore")).Select(g => g.GetComponent<OTSprite>().frameIndex));

		// With 1 trisk stored, a win at round 11 raises the score to 2, while a win at round 12
		// scores 1 and leaves the stored 1 in place.
		foreach (int round in new[] { 11, 12 })
		{
			gc = Hotseat.Start("map_3", 0, "campaign");
			PlayerPrefs.SetInt("map_3", 1);
			WinAtRound(gc, round);
			Assert.Equal(round < 12 ? 2 : 1, PlayerPrefs.GetInt("map_3"));
		}

		gc = Campaign("map_2");
		PlayerPrefs.SetInt("map_2", 2);
		// A win at round 20 scores lower than the stored 2, so the 2 is kept.
		WinAtRound(gc, 20);
		Assert.Equal(2, PlayerPrefs.GetInt("map_2"));
	}

	[Fact]
	public void ALossShowsYouLost()
	{
		GameController gc = Campaign("map_2");
		// The turn is ended first, so the loss is checked during the computer's turn. No score is
		// saved for a loss.
		Play.Click("EndTurnButton");
		Hotseat.Unown("BlueOwner");
		gc.CheckPlayers();
		Engine.Frame();
		Assert.True(gc.gameOver);
		Assert.Contains("You Lost!", Play.Gui());
		Assert.Equal(0, PlayerPrefs.GetInt("map_2"));
	}
}
