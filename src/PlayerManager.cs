/*
 * Creates the players of a match and tracks whose turn it is, the order of defeats and per-player
 * statistic counters. A Setup overload (local or networked) or SetupFromSave fills playerList and
 * sets currentPlayer and defeatCounter. CyclePlayer then advances turns past inactive players, and
 * DefeatPlayer counts positions down from the player count. A player's list index equals its
 * playerNumber, and the Count methods credit the player at currentPlayer.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;
using MiniJSON;

public class PlayerManager : MonoBehaviour {
	public List<Player> playerList;
	public List<Player> defeatList;

	public int currentPlayer;

	/// <summary>
	/// This is the next defeat position to hand out. It starts at the player count and falls by one
	/// per defeat, so the first player out holds the highest number.
	/// </summary>
	public int defeatCounter = 0;

	void Awake() {
		playerList = new List<Player>();
		defeatList = new List<Player>();
	}

	public void Setup(string gameType, int numPlayers) {
		playerList.Clear();
		defeatList.Clear();

		for(int i = 0; i < numPlayers; i++) {
			Player p;

			// When the map's game type is campaign, seat 0 is human and every other seat is an
			// Ai.AiPlayer. In other game types every seat is human.
			if(MapManager.Instance.gameType == "campaign") {
				if(i == 0) {
					p = new Player();
				}
				else {
					p = new Ai.AiPlayer();
				}
			}
			else {
				p = new Player();
			}

			p.playerNumber = i;
			p.color = GetPlayerColor(i);
			p.ownerTag = p.color + "Owner";
			p.ownerFrame = i;
			p.enabled = false;
			p.turn = 0;
			p.active = true;
			p.lastTurnMana = 0;
			p.manaBank = 0;
			p.stat_mana_gen = 0;
			p.stat_mana_spent = 0;
			p.stat_units_placed = 0;
			p.stat_units_lost = 0;
			p.stat_units_captured = 0;
			p.stat_units_upgraded = 0;
			p.stat_defeated_position = 0;

			playerList.Add(p);
		}

		// A campaign starts on the last seat, so the first CyclePlayer call wraps to seat 0.
		// Otherwise the int overload of Random.Range picks a seat from 0 to numPlayers - 1.
		if(gameType == "campaign") {
			currentPlayer = numPlayers - 1;
		}
		else {
			currentPlayer = (int)Mathf.Floor(Random.Range(0, numPlayers));
		}

		defeatCounter = numPlayers;
	}

	public void Setup(string gameType, int numPlayers, int firstPlayer, int myNumber) {
		playerList.Clear();
		defeatList.Clear();

		print ("Creating Network Players");

		for(int i = 0; i < numPlayers; i++) {
			Player p = new Player();

			// Only seat myNumber is marked as this client. GetMyPlayerNumber later returns the
			// last marked seat, or -1 when none is marked.
			if( i == myNumber ) {
				p.isThisClient = true;
			}
			else {
				p.isThisClient = false;
			}

			p.playerNumber = i;
			p.color = GetPlayerColor(i);
			p.ownerTag = p.color + "Owner";
			p.ownerFrame = i;
			p.enabled = false;
			p.turn = 0;
			p.active = true;
			p.lastTurnMana = 0;
			p.manaBank = 0;
			p.stat_mana_gen = 0;
			p.stat_mana_spent = 0;
			p.stat_units_placed = 0;
			p.stat_units_lost = 0;
			p.stat_units_captured = 0;
			p.stat_units_upgraded = 0;
			p.stat_defeated_position = 0;

			playerList.Add(p);
		}

		currentPlayer = firstPlayer;
		defeatCounter = numPlayers;
	}

	public void SetupFromSave(string gameType, string saveData) {
		var dict = Json.Deserialize(saveData) as Dictionary<string, object>;
		if(dict != null) {
			List <object> pList = dict["players"] as List<object>;

			playerList.Clear();
			defeatList.Clear();

			for(int i = 0; i < pList.Count; i++) {
				var pDict = pList[i] as Dictionary<string, object>;

				if(pDict != null) {
					Player p;

					// The saved isAi flag picks the class, and entries that are not JSON objects
					// are skipped.
					if(System.Convert.ToBoolean(pDict["isAi"])) {
						p = new Ai.AiPlayer();
					}
					else {
						p = new Player();
					}

					p.SetupFromSave(pDict);
					playerList.Add(p);
				}
			}

			// currentPlayer is not read from saveData; instead its existing value steps back by
			// one. A following CyclePlayer moves it forward again if that seat is active: for
			// example 2 becomes 1 here and 2 again there, and 0 becomes -1 and then 0.
			currentPlayer--;
			// The counter is reset before the replay, so DefeatPlayer hands out the same positions
			// again.
			defeatCounter = playerList.Count;
			RebuildDefeatList();
		}
		else {
			print ("Player dict is null");
		}
	}

	public Player GetPlayer(int index) {
		return playerList[index];
	}

	public int GetCurrentPlayerNumber() {
		return currentPlayer;
	}

	public Player GetCurrentPlayer() {
		return playerList[currentPlayer];
	}

	public string GetCurrentPlayerColor() {
		return GetPlayerColor (currentPlayer);
	}

	public bool IsPlayerStillActive(int playerNumber) {
		return GetPlayer(playerNumber).active;
	}

	public List<Player> GetActivePlayers() {
		List<Player> l = new List<Player>();

		for(int i = 0; i < playerList.Count; i++) {
			Player p = playerList[i];
			if(p.active) {
				l.Add(p);
			}
		}

		return l;
	}

	/// <summary>
	/// Takes a defeat position as DefeatPlayer assigns it, where the highest number is the first
	/// player out. In a four-player game position 4 gets 3, 3 gets 7, 2 gets 10 and anything else
	/// gets 20. Player counts outside 2 to 4 give 0.
	/// </summary>
	public int GetPlacementBonus(int defeated) {
		switch(playerList.Count) {
			case 2:
				return GetTwoPlayerBonus(defeated);
			case 3:
				return GetThreePlayerBonus(defeated);
			case 4:
				return GetFourPlayerBonus(defeated);
			default:
				return 0;
		}
	}

	private int GetTwoPlayerBonus(int defeated) {
		if(defeated == 2) {
			return 2;
		}
		else {
			return 5;
		}
	}

	private int GetThreePlayerBonus(int defeated) {
		if(defeated == 3) {
			return 2;
		}
		else if(defeated == 2) {
			return 5;
		}
		else {
			return 10;
		}
	}

	private int GetFourPlayerBonus(int defeated) {
		if(defeated == 4) {
			return 3;
		}
		else if(defeated == 3) {
			return 7;
		}
		else if(defeated == 2) {
			return 10;
		}
		else {
			return 20;
		}
	}

	public void RebuildDefeatList() {
		// The first player defeated holds the highest position, so the defeats are replayed from it down.
		for(int position = playerList.Count; position > 0; position--) {
			for(int i = 0; i < playerList.Count; i++) {
				Player p = playerList[i];

				if(p.stat_defeated_position == position) {
					Debug.Log(p.color + " had already been defeated.");
					DefeatPlayer(i);
				}
			}
		}
	}

	/// <summary>
	/// Inserting at the front keeps defeatList ordered from the latest defeat to the earliest.
	/// </summary>
	public void DefeatPlayer(int playerNumber) {
		Player p = playerList[playerNumber];

		p.active = false;
		p.enabled = false;
		p.stat_defeated_position = defeatCounter;
		defeatCounter--;

		defeatList.Insert(0, p);
	}

	public void SetCurrentPlayer(int player) {
		if(GetCurrentPlayerNumber() != player) {
			currentPlayer = player;
		}
	}

	public void CountCapture() {
		Player p = playerList[currentPlayer];
		p.stat_units_captured++;
	}

	public void CountLandCapture(GameSpace toLoc, int playerNum) {
		Player p = playerList[currentPlayer];

		// The capture counts only when the target's tag contains neither the current player's
		// color nor "Bridge".
		if(!toLoc.tag.Contains(p.color) && !toLoc.tag.Contains("Bridge")) {
			p.stat_land_captured++;
		}
	}

	public void CountLandCapture() {
		Player p = playerList[currentPlayer];
		p.stat_land_captured++;
	}

	public void CountLandCreation() {
		Player p = playerList[currentPlayer];
		p.stat_land_created++;
	}

	/// <summary>
	/// Wraps to 0 after the last seat (with four players, 3 goes to 0) and keeps stepping until it
	/// reaches an active player. Only that player is then enabled and has its turn count raised.
	/// </summary>
	public void CyclePlayer() {
		if(currentPlayer > playerList.Count || currentPlayer+1 >= playerList.Count) {
			currentPlayer = 0;
		}
		else {
			currentPlayer++;
		}

		Player p = playerList[currentPlayer];

		while(!p.active) {
			if(currentPlayer > playerList.Count || currentPlayer+1 >= playerList.Count) {
				currentPlayer = 0;
			}
			else {
				currentPlayer++;
			}

			p = playerList[currentPlayer];
		}
		
		for(int i = 0; i < playerList.Count; i++) {
			if(i == currentPlayer) {
				p = playerList[i];
				p.enabled = true;
				p.turn++;
			}
			else {
				p = playerList[i];
				p.enabled = false;
			}
		}
	}

	/// <summary>
	/// Joins the player objects with commas and no enclosing brackets, so three players give
	/// {...},{...},{...}. An empty list gives an empty string.
	/// </summary>
	public string SavePlayerData() {
		StringBuilder saveData = new StringBuilder();

		int count = 1;

		foreach(var p in playerList) {
			saveData.Append(p.Save());

			if(count < playerList.Count) {
				saveData.Append(",");
			}

			count++;
		}

		return saveData.ToString();
	}

	public string GetPlayerColor(int playerNumber) {
		if(playerNumber == 0) {
			return "Blue";
		}
		else if(playerNumber == 1) {
			return "Yellow";
		}
		else if(playerNumber == 2) {
			return "Red";
		}
		else if(playerNumber == 3) {
			return "Black";
		}
		else {
			// Seats above 3 get no color, which leaves their ownerTag as just "Owner".
			return string.Empty;
		}
	}

	public int GetMyPlayerNumber() {
		int result = -1;

		for(int i = 0; i < playerList.Count; i++) {
			Player p = playerList[i];
			if(p.isThisClient) {
				result = i;
			}
		}
		
		return result;
	}
}
