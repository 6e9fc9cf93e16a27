/*
 * Plays hotseat games on the shipped maps two_shores and four_corners through the real scene, with
 * clicks on named objects such as GL:x-y tiles and the GUI buttons. Each test calls Hotseat.Start,
 * which boots the menu scene in a new data folder, sets the map, game type and turn limit on
 * MapManager.Instance, loads Game_scene and runs half a second before the GameController is looked
 * up. The tests cover moving and taking land, the turn timer, restarting a turn and leaving the
 * game, saves, mana income, spawns and their costs, bridges, defeats and wins, and unit abilities.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class HotseatTests
{
	static string Current(GameController gc) { return gc.playerManager.GetCurrentPlayer().color; }

	[Fact]
	public void SelectMoveTakeLandAndEndTurn()
	{
		// Yellow opens two_shores with 10 mana.
		GameController gc = Hotseat.Start("two_shores");
		Assert.Equal("Yellow", Current(gc));
		Assert.Equal("10", Play.Find<GUIText>("ManaDisplay").text);

		// Selecting the Guardian at 2,11 should offer the tile next to it, 2,10, as a target with
		// the "move" cursor.
		Play.Click("GL:2-11");
		Assert.True(Hotseat.Unit(2, 11).selected);
		Assert.Equal("YellowGuardian", gc.gameState.selectedType);
		Assert.Contains(gc.gameState.selectionTargetMoves.Cast<Move>(), m => m.moveX == 2 && m.moveY == 10 && m.cursor == "move");

		// After 0.2 seconds the Guardian stands on 2,10, is disabled for the rest of the turn and
		// has claimed the tile for Yellow.
		Play.Click("GL:2-10");
		Engine.Run(0.2f);
		Assert.Null(Hotseat.Unit(2, 11));
		Assert.False(Hotseat.Unit(2, 10).enabled);
		Assert.Equal("YellowOwner", Hotseat.Space(2, 10).tag);
		Assert.Contains("12/10", Play.Gui());

		// Ending the turn hands control to Blue, enables Blue's unit at 2,1 and sets the GUI
		// background to frame 0.
		Play.Click("EndTurnButton");
		Engine.Run(0.2f);
		Assert.Equal("Blue", Current(gc));
		Assert.True(Hotseat.Unit(2, 1).enabled);
		Assert.Equal(0, Play.Find<OTSprite>("GUIBg").frameIndex);
	}

	[Fact]
	public void TurnLimitCountsDownTurnsRedAndPassesTheTurn()
	{
		// With a 30-second limit the timer shows 0:30 and turns red by 21 seconds. At 30 seconds
		// it announces that time is up, and about 7 seconds later the announcement is over and
		// Blue has the turn.
		GameController gc = Hotseat.Start("two_shores", 30);
		Assert.Equal("0:30", Play.Find<GUIText>("TurnTimer").text);
		Engine.Run(21);
		Assert.Equal(new Color(1, 0, 0), Play.Find<GUIText>("TurnTimer").material.color);
		Engine.Run(9);
		Assert.True(gc.announcing);
		Assert.Equal("Time is Up!", Play.Find<GUIText>("AnnounceText").text);
		Engine.Run(7.2f);
		Assert.False(gc.announcing);
		Assert.Equal("Blue", Current(gc));
	}

	[Fact]
	public void RestartTurnReloadsTheTurnAndExitGameAsksFirst()
	{
		GameController gc = Hotseat.Start("two_shores");
		// A move is made first, so the restart has something to undo. After the restart the
		// Guardian is back at 2,11 and 2,10 has no owner again.
		Play.Click("GL:2-11");
		Play.Click("GL:2-10");
		Play.Click("RestartTurnButton");
		Assert.Contains("Do you want to restart your turn?", Play.Gui());
		Engine.Press("Restart Turn");
		Engine.Run(0.2f);
		Assert.True(Hotseat.Unit(2, 11).enabled);
		Assert.Null(Hotseat.Unit(2, 10));
		Assert.Equal("NoOwner", Hotseat.Space(2, 10).tag);
		Assert.Equal("Yellow", Current(gc));

		Play.Click("ExitGameButton");
		Assert.Contains("Would you like to Quit this game and return to the Main Menu?", Play.Gui());
		// While the exit dialog is open, board clicks are ignored. Cancel unpauses the game, and
		// after that the same click selects the unit.
		Play.Click("GL:2-11");
		Assert.False(Hotseat.Unit(2, 11).selected);
		Engine.Press("Cancel");
		Assert.False(gc.isPaused);
		Play.Click("GL:2-11");
		Assert.True(Hotseat.Unit(2, 11).selected);

		// The music button toggles the game's own AudioSource on and off.
		AudioSource music = gc.musicManager.source;
		Assert.True(music.isPlaying);
		Play.Click("ToggleMusicButton");
		Assert.False(music.isPlaying);
		Play.Click("ToggleMusicButton");
		Assert.True(music.isPlaying);

		Play.Click("ExitGameButton");
		Engine.Press("Go to Main Menu");
		// One frame after the confirm button is pressed, the main menu is loaded.
		Engine.Frame();
		Assert.Equal("MainMenu_scene", Engine.LoadedLevel);
	}

	[Fact]
	public void EachTurnChangeSavesAndTheSavesAreListed()
	{
		GameController gc = Hotseat.Start("two_shores");
		// Starting a game writes exactly one save, whose file name is built from the listed game's
		// ID.
		string[] saves = Directory.GetFiles(Application.persistentDataPath, "_ddsave_*.json");
		Assert.Single(saves);

		MapManager.Instance.LoadLocalSavedGameList();
		GameListing listed = MapManager.Instance.GetLocalGameList().Single();
		Assert.Equal("two_shores", listed.mapName);
		Assert.Equal("Two Shores", listed.mapTitle);
		Assert.Equal("_ddsave_" + listed.gameID + ".json", Path.GetFileName(saves[0]));

		// Ending the game by taking all of Blue's land deletes every JSON file in the data folder.
		Hotseat.Unown("BlueOwner");
		gc.CheckPlayers();
		Assert.True(gc.gameOver);
		Assert.Empty(Directory.GetFiles(Application.persistentDataPath, "*.json"));
	}

	[Fact]
	public void ManaComesFromLandAndRelicsAndTheBankTopsItUp()
	{
		GameController gc = Hotseat.Start("two_shores");
		Player blue = gc.playerManager.GetPlayer(0);
		// Blue keeps one tile of its own and is given 3,6 as well, and its first turn is expected
		// to yield 2 + 10 mana.
		Hotseat.Space(3, 6).SetOwner(17);
		Hotseat.Unown("BlueOwner", 1);
		Play.Click("EndTurnButton");
		Assert.Equal(2 + 10, gc.gameState.currentPlayerMana);

		// Once 3,6 is taken away, each pair of clicks passes Yellow's turn back to Blue. The
		// expected mana and bank go 2 and 2, then 4 and 6, then 5 and 0.
		Hotseat.Space(3, 6).SetOwner(-1);
		Play.Click("EndTurnButton");
		Play.Click("EndTurnButton");
		Assert.Equal(2, gc.gameState.currentPlayerMana);
		Assert.Equal(2, blue.manaBank);
		Play.Click("EndTurnButton");
		Play.Click("EndTurnButton");
		Assert.Equal(4, gc.gameState.currentPlayerMana);
		Assert.Equal(6, blue.manaBank);
		Play.Click("EndTurnButton");
		Play.Click("EndTurnButton");
		Assert.Equal(5, gc.gameState.currentPlayerMana);
		Assert.Equal(0, blue.manaBank);
	}

	[Fact]
	public void SpawnsCostManaAreRefusedWithoutItAndWalkersAreLimited()
	{
		GameController gc = Hotseat.Start("two_shores");
		// The Guardian placed at 3,12 costs 5 of the 10 mana.
		Play.Click("GuardianButton");
		Play.Click("GL:3-12");
		Assert.Equal("YellowGuardian", GameObject.Find("Unit:3-12").tag);
		Assert.Equal(5, gc.gameState.currentPlayerMana);

		// With 5 mana left, the Hunter placement at 2,12 spends nothing and leaves spawn selection
		// off.
		Play.Click("HunterButton");
		Play.Click("GL:2-12");
		Engine.Run(0.1f);
		Assert.False(gc.gameState.addUnitSelect);
		Assert.Equal(5, gc.gameState.currentPlayerMana);

		// Mana is raised to 40, and the unit at 4,12 is removed and 2,11 emptied, so both tiles
		// are free for Walkers.
		gc.gameState.currentPlayerMana = 40;
		gc.unitManager.DestroyUnit(4, 12);
		Play.Click("GL:2-11");
		Play.Click("GL:2-10");
		Play.Click("WalkerButton");
		Play.Click("GL:2-11");
		// The Walker at 2,11 is expected to be enabled with 3 actions. The second Walker, at 4,12,
		// is expected to be disabled and to leave 0 mana.
		Assert.True(Hotseat.Unit(2, 11).enabled);
		Assert.Equal(3, Hotseat.Unit(2, 11).actions);
		Play.Click("WalkerButton");
		Play.Click("GL:4-12");
		Assert.Equal("YellowWalker", GameObject.Find("Unit:4-12").tag);
		Assert.False(Hotseat.Unit(4, 12).enabled);
		Assert.Equal(0, gc.gameState.currentPlayerMana);
	}

	[Fact]
	public void ABridgeNextToLandStandsAndFallsOnceTheLandIsGone()
	{
		GameController gc = Hotseat.Start("two_shores");
		Play.Click("BridgeButton");
		// 3,7 is never offered as a bridge target.
		Assert.DoesNotContain(gc.gameState.selectionTargetMoves.Cast<Move>(), m => m.moveX == 3 && m.moveY == 7);
		Play.Click("GL:1-11");
		Assert.Equal("Bridge", Hotseat.Space(1, 11).tag);
		Assert.Equal(10 - gc.bridgeCost, gc.gameState.currentPlayerMana);

		// The bridge stands while land of tile type 1 or 2 is next to it. Once the units on that
		// land are removed and the land is destroyed, the next check turns the bridge into empty
		// space.
		gc.CheckForHangingBridges();
		Assert.Equal("Bridge", Hotseat.Space(1, 11).tag);
		foreach (LocationDetails near in gc.GetAdjacentLocations(1, 11).Cast<LocationDetails>().Where(l => l.tileType == 1 || l.tileType == 2))
		{
			gc.unitManager.DestroyUnit(near.tileX, near.tileY);
			Hotseat.Space(near.tileX, near.tileY).DestroyLand();
		}
		gc.CheckForHangingBridges();
		Assert.Equal("EmptySpace", Hotseat.Space(1, 11).tag);
	}

	[Fact]
	public void ADefeatedPlayerLosesUnitsAndRelicsAndTheVictorGetsTheBonus()
	{
		GameController gc = Hotseat.Start("four_corners");
		Player victor = gc.playerManager.GetCurrentPlayer();
		// Red is given 3,5 before all of its land is taken, so the test can check that the tile is
		// freed when Red is defeated.
		Hotseat.Space(3, 5).SetOwnerFromPlayerNumber(2);
		Hotseat.Unown("RedOwner");
		gc.CheckPlayers();
		Engine.Frame();

		Player red = gc.playerManager.GetPlayer(2);
		Assert.False(red.active);
		// Red, the first of the four players to fall, gets defeated position 4. The victor
		// receives 5 bonus mana on top of its 10, which is also counted in its mana stat.
		Assert.Equal(4, red.stat_defeated_position);
		Assert.Equal(10 + 5, gc.gameState.currentPlayerMana);
		Assert.Equal(10 + 5, victor.stat_mana_gen);
		Assert.Contains("You defeated Red!", Play.Find<GUIText>("AnnounceText").text);
		Assert.Equal("NoOwner", Hotseat.Space(3, 5).tag);
		Assert.DoesNotContain(Engine.SceneObjects, g => g.tag.StartsWith("Red"));
		Assert.Contains("Defeated", Play.Gui());
		// Once the 7.5-second announcement has passed, the victor still has the turn.
		Engine.Run(7.5f);
		Assert.Same(victor, gc.playerManager.GetCurrentPlayer());

		// A second player falls and gets position 3. Both positions are expected to stay the same
		// after a turn end and a turn restart.
		Player second = gc.playerManager.GetPlayer(victor.playerNumber == 0 ? 1 : 0);
		Hotseat.Unown(second.ownerTag);
		gc.CheckPlayers();
		Engine.Run(7.5f);
		Play.Click("EndTurnButton");
		Play.Click("RestartTurnButton");
		Engine.Press("Restart Turn");
		Assert.Equal(new[] { 3, 4 }, new[] { second.playerNumber, 2 }.Select(n => gc.playerManager.GetPlayer(n).stat_defeated_position));
	}

	[Fact]
	public void TheLastPlayerStandingWinsAndTheStatsScreenLeadsToTheMenu()
	{
		GameController gc = Hotseat.Start("two_shores");
		// Taking all of Blue's land leaves Yellow as the only player, so Yellow wins and the stats
		// screen's main-menu button is fully shown.
		Hotseat.Unown("BlueOwner");
		gc.CheckPlayers();
		Engine.Frame();
		Assert.True(gc.gameOver);
		Assert.Contains("Yellow Wins!", Play.Gui());
		Assert.Contains("Trisks Earned", Play.Gui());
		Assert.Equal(1, Play.Find<OTSprite>("MMButton").alpha);
		Play.Click("MMButton");
		Engine.Frame();
		Assert.Equal("MainMenu_scene", Engine.LoadedLevel);
	}

	[Fact]
	public void HunterShotsRelicCapturesAndAnimalFormsLastingOneRound()
	{
		GameController gc = Hotseat.Start("two_shores");
		// A Blue Guardian placed at 3,8 lies in line with the Yellow Hunter at 3,11, which gets
		// the "shoot" cursor on it. The shot removes the Guardian and counts one captured unit.
		gc.unitManager.SpawnUnit("Guardian", "Blue", 3, 8);
		Play.Click("GL:3-11");
		Assert.Contains(gc.gameState.selectionTargetMoves.Cast<Move>(), m => m.moveX == 3 && m.moveY == 8 && m.cursor == "shoot");
		Play.Click("GL:3-8");
		Engine.Frame();
		Assert.Null(GameObject.Find("Unit:3-8"));
		Assert.Equal("YellowHunter", GameObject.Find("Unit:3-11").tag);
		Assert.Equal(1, gc.playerManager.GetCurrentPlayer().stat_units_captured);

		// A Yellow Guardian moved onto 3,6 takes that tile's relic. After this, every relic tile
		// is expected to have exactly one RelicMotes object.
		Hotseat.Space(3, 7).SetOwner(18);
		gc.unitManager.SpawnUnit("Guardian", "Yellow", 3, 7);
		gc.unitManager.EnablePlayerUnits("Yellow");
		Play.Click("GL:3-7");
		Play.Click("GL:3-6");
		Assert.Equal("YellowOwnerWithRelic", Hotseat.Space(3, 6).tag);
		int relics = Engine.SceneObjects.Count(g => g.GetComponent<GameSpace>() != null && g.GetComponent<GameSpace>().GetLocationInformation().hasRelic);
		Assert.Equal(relics, Engine.SceneObjects.Count(g => g.name.StartsWith("RelicMotes")));

		Play.Click("GL:2-11");
		// Upgrading to a Wolf costs wolfCost, and the unit turns back into a Guardian when the
		// turn ends.
		Play.Click("UpgradeUnitButton");
		Assert.Equal("YellowWolf", GameObject.Find("Unit:2-11").tag);
		Assert.Equal(10 - gc.wolfCost, gc.gameState.currentPlayerMana);
		Play.Click("EndTurnButton");
		Assert.Equal("YellowGuardian", GameObject.Find("Unit:2-11").tag);
		Play.Click("EndTurnButton");
		// When Yellow's turn comes round again, the expected income is six tiles' worth of mana
		// plus one relic.
		Assert.Equal(6 * gc.tileManaValue + gc.relicValue, gc.gameState.currentPlayerMana);
	}
}
