/*
 * Holds one player's identity, turn state, mana and per-game statistics, and converts them to and
 * from a flat JSON object. Save writes every field under a key of the same name through MiniJSON,
 * and SetupFromSave reads those keys back from the dictionary that MiniJSON produces, so the two
 * key lists must stay in step.
 */
using UnityEngine;
using System.Collections.Generic;

public class Player
{
	public enum playerLocation {local, network};
	public enum playerType {human, AI};

	public int playerNumber;
	public string color;
	public bool isThisClient;
	public string ownerTag;
    public int ownerFrame;
	public bool enabled;
	public int turn;
	public bool active;
	public int manaBank;
	public int lastTurnMana;
	public int stat_mana_gen;
	public int stat_mana_spent;
	public int stat_units_placed;
	public int stat_units_lost;
	public int stat_units_captured;
	public int stat_units_upgraded;
	public int stat_defeated_position;
	public int stat_land_created;
	public int stat_land_captured;

	/// <summary>
	/// PlayerManager reads this key from saved data to choose between Player and Ai.AiPlayer before
	/// calling SetupFromSave.
	/// </summary>
	public bool isAi;

	public bool campaignWinner;

	public Player() {
		isAi = false;
	}
	
	void Awake()
	{
		turn = 0;
	}

	/// <summary>
	/// Every key is read by direct indexing, so a saved object missing any one of them throws
	/// instead of keeping a default. Numbers go through Convert.ToInt32 because MiniJSON returns
	/// integers as long, which a direct int cast would reject. Bools come back as bool and are cast
	/// directly. Null data changes nothing and is only logged.
	/// </summary>
	public void SetupFromSave(Dictionary<string, object> data) {
		if(data != null) {
			isAi = System.Convert.ToBoolean(data["isAi"]);
			playerNumber = System.Convert.ToInt32(data["playerNumber"]);
			color = data["color"].ToString();
			isThisClient = (bool)data["isThisClient"];
			ownerTag = data["ownerTag"].ToString();
			ownerFrame = System.Convert.ToInt32(data["ownerFrame"]);
			enabled = (bool)data["enabled"];
			turn = System.Convert.ToInt32(data["turn"]);
			active = (bool)data["active"];
			manaBank = System.Convert.ToInt32(data["manaBank"]);
			lastTurnMana = System.Convert.ToInt32(data["lastTurnMana"]);
			stat_mana_gen = System.Convert.ToInt32(data["stat_mana_gen"]);
			stat_mana_spent = System.Convert.ToInt32(data["stat_mana_spent"]);
			stat_units_placed = System.Convert.ToInt32(data["stat_units_placed"]);
			stat_units_lost = System.Convert.ToInt32(data["stat_units_lost"]);
			stat_units_captured = System.Convert.ToInt32(data["stat_units_captured"]);
			stat_units_upgraded = System.Convert.ToInt32(data["stat_units_upgraded"]);
			stat_defeated_position = System.Convert.ToInt32(data["stat_defeated_position"]);
			stat_land_created = System.Convert.ToInt32(data["stat_land_created"]);
			stat_land_captured = System.Convert.ToInt32(data["stat_land_captured"]);
		}
		else {
			Debug.Log("player data is null");
		}
	}

	/// <summary>
	/// Returns a single JSON object, not an array; PlayerManager.SavePlayerData joins several of
	/// these with commas.
	/// </summary>
	public string Save() {
		Dictionary<string, object> data = new Dictionary<string, object>();
		data.Add("isAi", isAi);
		data.Add("playerNumber", playerNumber);
		data.Add("color", color);
		data.Add("isThisClient", isThisClient);
		data.Add("ownerTag", ownerTag);
		data.Add("ownerFrame", ownerFrame);
		data.Add("enabled", enabled);
		data.Add("turn", turn);
		data.Add("active", active);
		data.Add("manaBank", manaBank);
		data.Add("lastTurnMana", lastTurnMana);
		data.Add("stat_mana_gen", stat_mana_gen);
		data.Add("stat_mana_spent", stat_mana_spent);
		data.Add("stat_units_placed", stat_units_placed);
		data.Add("stat_units_lost", stat_units_lost);
		data.Add("stat_units_captured", stat_units_captured);
		data.Add("stat_units_upgraded", stat_units_upgraded);
		data.Add("stat_defeated_position", stat_defeated_position);
		data.Add("stat_land_created", stat_land_created);
		data.Add("stat_land_captured", stat_land_captured);

		return MiniJSON.Json.Serialize(data);
	}
}
