/*
 * Plain data describing one map. Save writes seven of its fields as a JSON object, and storyText
 * is not among them. CompareTo orders maps by numPlayers, so sorting a list of them sorts by
 * player count.
 */
using UnityEngine;
using MiniJSON;
using System.Collections.Generic;

public class MapProperties : System.IComparable {
	public string title;
	public string mapfile;
	public string author;
	public string tileset;
	public string storyText;
	public int numPlayers;
	public int tileManaValue;
	public int relicValue;

	public string Save(){
		Dictionary<string, object> dict = new Dictionary<string, object>();
		dict.Add("title", title);
		dict.Add("mapfile", mapfile);
		dict.Add("author", author);
		dict.Add("tileset", tileset);
		dict.Add("numPlayers", numPlayers);
		dict.Add("tileManaValue", tileManaValue);
		dict.Add("relicValue", relicValue);
		return Json.Serialize(dict);
	}


	public int CompareTo(object obj) {
		// A null compares as smaller, equal numPlayers give 0, and any other type throws
		// ArgumentException.
		if (obj == null) return 1;
		
		MapProperties otherMap = obj as MapProperties;
		if (otherMap != null)
			return this.numPlayers.CompareTo(otherMap.numPlayers);
		else
			throw new System.ArgumentException("otherMap is not a MapProperties object.");
	}
}
