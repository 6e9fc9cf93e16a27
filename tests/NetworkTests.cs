/*
 * Plays network games against the GameServer, which is created for each test with two listed
 * games, g7 and duo, and is disposed after it. A client boots the menu scene, fetches the game
 * list, sets the game ID and network mode on MapManager.Instance, and loads Game_scene. Each Join
 * starts from a new menu scene, so a second Join in the same test acts as the next player's client
 * on the same server game. The tests cover sending and replaying a turn, a turn that runs out of
 * time, sign-up, an unknown game and a full game.
 */
using System;
using UnityEngine;
using Xunit;

public class NetworkTests : IDisposable
{
	readonly GameServer server = new GameServer("g7:two_shores:2:1", "duo:four_corners:2:0");

	public void Dispose() { server.Dispose(); }

	static MapManager Client()
	{
		Play.Start("MainMenu_scene");
		Engine.Frame();
		return MapManager.Instance;
	}

	/// <summary>Joins a listed game as a network client and loads Game_scene.</summary>
	static GameController Join(string gameID, float turnLimit = 0)
	{
		MapManager mm = Client();
		mm.turnTimeLimit = turnLimit;
		// The game list is fetched before the game ID and mode are set, and the assertions on the
		// list count rely on it being in place once Game_scene has run.
		mm.StartCoroutine(mm.GetNetworkGameList());
		mm.gameID = gameID;
		mm.gameNetwork = "network";
		mm.gameType = "network_multiplayer";
		Application.LoadLevel("Game_scene");
		Engine.Run(0.5f);
		return Play.Find<GameController>("GameController");
	}

	[Fact]
	public void ATurnSentByOneClientIsReplayedByTheNext()
	{
		// The first client takes seat 0 and is told it is its turn. The turn is still player 0's
		// once the 7.5-second announcement is over.
		GameController gc = Join("g7");
		Assert.Equal(0, MapManager.Instance.clientPlayerNumber);
		Assert.Equal(2, MapManager.Instance.gameList.Count);
		Assert.Equal("Your Turn!", Play.Find<GUIText>("AnnounceText").text);
		Assert.Equal(0, gc.playerManager.GetCurrentPlayerNumber());
		Engine.Run(7.5f);
		Assert.Equal(0, gc.playerManager.GetCurrentPlayerNumber());

		// The turn moves the Blue Guardian from 2,1 to 2,2 and spawns a Guardian at 3,0. Ending
		// the turn submits these events and passes the turn to player 1.
		Play.Click("GL:2-1");
		Play.Click("GL:2-2");
		Play.Click("GuardianButton");
		Play.Click("GL:3-0");
		Play.Click("EndTurnButton");
		Assert.True(Play.Logged("Events Submitted Successfully"));
		Assert.Equal(1, gc.playerManager.GetCurrentPlayerNumber());

		// The second client takes seat 1 and at first sees the old board. Over 5 seconds it
		// replays the sent events, and after that it is its own turn.
		gc = Join("g7");
		Assert.Equal(1, MapManager.Instance.clientPlayerNumber);
		Assert.Equal("BlueGuardian", GameObject.Find("Unit:2-1").tag);
		Engine.Run(5);
		Assert.Null(GameObject.Find("Unit:2-1"));
		Assert.Equal("BlueGuardian", GameObject.Find("Unit:2-2").tag);
		Assert.Equal("BlueOwner", Hotseat.Space(2, 2).tag);
		Assert.Equal("BlueGuardian", GameObject.Find("Unit:3-0").tag);
		Assert.Equal(1, gc.playerManager.GetCurrentPlayerNumber());
		Assert.Equal("Your Turn!", Play.Find<GUIText>("AnnounceText").text);
	}

	[Fact]
	public void AnOwnTurnThatRunsOutIsSent()
	{
		GameController gc = Join("g7", 30);
		// The wait covers the 7.5-second opening announcement, the 30-second limit and the
		// 7.5-second "Time is Up!" announcement, after which the timed-out turn has been
		// submitted.
		Engine.Run(7.5f + 30 + 7.5f);
		Assert.Equal("Time is Up!", Play.Find<GUIText>("AnnounceText").text);
		Assert.True(Play.Logged("Events Submitted Successfully"));
		Assert.Equal(1, gc.playerManager.GetCurrentPlayerNumber());
	}

	[Fact]
	public void SignUpIsAnsweredAndATakenNameRefused()
	{
		MapManager mm = Client();
		PlayerProfile profile = new PlayerProfile { username = "rowan", email = "rowan@example.org", password = "oak", password2 = "oak" };
		// Each reply is expected in responseText as soon as StartCoroutine returns. The same name
		// a second time is refused, and passwords that do not match are rejected.
		mm.StartCoroutine(mm.PlayerSignup(profile));
		Assert.Contains("signed up", mm.responseText);
		mm.StartCoroutine(mm.PlayerSignup(profile));
		Assert.Contains("taken", mm.responseText);
		profile.username = "ash";
		profile.password2 = "elm";
		mm.StartCoroutine(mm.PlayerSignup(profile));
		Assert.Contains("do not match", mm.responseText);
	}

	[Fact]
	public void AnUnknownGameAnswersMinusOneAndTheClientLogsIt()
	{
		GameController gc = Join("g7");
		// With an unknown game ID, the server reply produces an error log line and no turn events
		// are loaded.
		MapManager.Instance.gameID = "nope";
		gc.eventManager.GetTurnEvents(0);
		Assert.True(Play.Logged("Errors retrieving TurnEvents."));
		Assert.Empty(gc.eventManager.turnEvents);
	}

	[Fact]
	public void AFullGameLeavesTheClientNumberUnset()
	{
		// Two clients fill duo's seats 0 and 1. The third client is refused, and its player number
		// is left at -2.
		for (int seat = 0; seat < 2; seat++)
		{
			MapManager taken = Client();
			taken.gameID = "duo";
			taken.StartCoroutine(taken.GetPlayerNumber());
			Assert.Equal(seat, taken.clientPlayerNumber);
		}
		MapManager mm = Client();
		mm.gameID = "duo";
		mm.StartCoroutine(mm.GetPlayerNumber());
		Assert.Equal(-2, mm.clientPlayerNumber);
		Assert.True(Play.Logged("Game is full."));
	}
}
