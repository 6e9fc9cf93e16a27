/*
 * Holds one map as four 14-by-7 integer grids (ground tiles, ownership, obstacles and units) plus
 * its MapProperties, and fills them from either an XML map resource or a JSON save file. Both
 * loaders gather each layer into a flat list and then copy it row by row into the grids. The lists
 * must hold at least GameController.rows times GameController.longCols entries, and those bounds
 * must fit the 14-by-7 arrays. Start allocates the grids, so it must run before any load; the
 * getters then read single cells with no bounds checks.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Xml.Linq;
using MiniJSON;
using System.Collections.Generic;
using System.IO;

public class Board : MonoBehaviour {
	/// <summary>
	/// Ground tile types: empty space, the two land tiles and the two bridge tiles.
	/// </summary>
	public class TileTypes {
		public const int EMPTY = 0;
		public const int DESERT = 1;
		public const int FOREST = 2;
		public const int HOME0 = 3;
		public const int HOME1 = 4;
	}

	/// <summary>
	/// Indexed [row][column]; Start gives each of the 14 rows 7 columns and zeroes them.
	/// </summary>
	int[][] tiles = new int[14][];
	int[][] obstacles = new int[14][];
	int[][] owners = new int[14][];
	int[][] units = new int[14][];
	MapProperties props = new MapProperties();
	/// <summary>
	/// Raw JSON text of the last save read, kept so GetSavefileData can return it; it stays empty
	/// after a failed read.
	/// </summary>
	string SavefileData = string.Empty;

	// Use this for initialization
	void Start () {
		for (int i = 0; i < tiles.Length; i += 1)
		{
			tiles[i] = new int[7];
			obstacles[i] = new int[7];
			owners[i] = new int[7];
			units[i] = new int[7];

			for (int j = 0; j < tiles[i].Length; j += 1)
			{
				tiles[i][j] = 0;
				obstacles[i][j] = 0;
				owners[i][j] = 0;
				units[i][j] = 0;
			}
		}
	}

	/// <summary>
	/// Sets defaults in props only; the grids are left as they are.
	/// </summary>
	public void InitNewBoard() {
		props.title = "New Board";
		props.author = string.Empty;
		props.numPlayers = 1;
		props.tileManaValue = 0;
		props.relicValue = 10;
		props.tileset = "Highsommar";
		props.storyText = String.Empty;
	}

	public void LoadMapFromXML(string mapfile) {
		List<int> tileList = new List<int>();
		List<int> ownList = new List<int>();
		List<int> obstList = new List<int>();
		List<int> unitList = new List<int>();

		// Resources.Load paths are relative to a Resources folder and omit the extension; the
		// campaign folder is tried only when the plain maps folder has no such asset.
		TextAsset tMap = Resources.Load("maps/"+mapfile) as TextAsset;
		if (tMap == null) {
			tMap = Resources.Load("campaign_maps/"+mapfile) as TextAsset;
		}
    	if (tMap != null) {
			XDocument mapData = XDocument.Parse(tMap.text);
			// Properties are read first; any property the file lacks keeps the value props already
			// had.
			ReadMapProperties(mapData);
			if (props.title != String.Empty && props != null) {
				IEnumerable<XElement> mapLayers = mapData.Descendants("layer");
				foreach(XElement lyr in mapLayers) {
					// Tiles are appended in document order, so each list follows the map's
					// row-major order; layers with other names are ignored.
					if (lyr.Attribute("name").Value == "ground_tiles") {
						IEnumerable<XElement> mapTiles = lyr.Descendants ("tile");
						foreach(XElement tl in mapTiles) {
							tileList.Add (Convert.ToInt32(tl.Attribute("gid").Value));
						}
					}
					if (lyr.Attribute("name").Value == "ownership") {
						IEnumerable<XElement> mapOwners = lyr.Descendants ("tile");
						foreach(XElement ol in mapOwners) {
							ownList.Add (Convert.ToInt32(ol.Attribute("gid").Value));
						}
					}
					if (lyr.Attribute("name").Value == "obstacles") {
						IEnumerable<XElement> mapObstacles = lyr.Descendants ("tile");
						foreach(XElement ol in mapObstacles) {
							obstList.Add (Convert.ToInt32(ol.Attribute("gid").Value));
						}
					}
					if (lyr.Attribute("name").Value == "units") {
						IEnumerable<XElement> mapUnits = lyr.Descendants ("tile");
						foreach(XElement ul in mapUnits) {
							unitList.Add (Convert.ToInt32(ul.Attribute("gid").Value));
						}
					}
				}
				int index = 0;
				// Cell (x, y) takes list entry x * longCols + y; for example, with 7 columns cell
				// (1, 2) takes entry 9. A list shorter than rows * longCols throws
				// ArgumentOutOfRangeException.
				for (int x = 0; x < GameController.rows; x++) {
					for (int y = 0; y < GameController.longCols; y++) {
						tiles[x][y] = tileList[index];
						index++;
					}
				}

				index = 0;
				for (int x = 0; x < GameController.rows; x++) {
					for (int y = 0; y < GameController.longCols; y++) {
						owners[x][y] = ownList[index];
						index++;
					}
				}

				index = 0;
				for (int x = 0; x < GameController.rows; x++) {
					for (int y = 0; y < GameController.longCols; y++) {
						obstacles[x][y] = obstList[index];
						index++;
					}
				}

				index = 0;
				for (int x = 0; x < GameController.rows; x++) {
					for (int y = 0; y < GameController.longCols; y++) {
						units[x][y] = unitList[index];
						index++;
					}
				}
			}

		} else {
			print ("Total map loading failure based on filepath or filename: " + mapfile);
		}
	}

	public void ReadMapProperties(XDocument mapData){
		IEnumerable<XElement> mapProps = mapData.Descendants("property");
		if (mapProps != null) {
			foreach(XElement prop in mapProps) {
				// Each property is matched on its name attribute and unknown names are skipped; a
				// non-numeric value for a numeric property makes Convert.ToInt32 throw a
				// FormatException.
				if (prop.Attribute("name").Value == "title") {
					props.title = prop.Attribute("value").Value;
				} 
				if (prop.Attribute("name").Value == "author") {
					props.author = prop.Attribute("value").Value;
				} 
				if (prop.Attribute("name").Value == "numPlayers") {
					props.numPlayers = Convert.ToInt32(prop.Attribute("value").Value);
				} 
				if (prop.Attribute("name").Value == "tileManaValue") {
					props.tileManaValue = Convert.ToInt32(prop.Attribute("value").Value);
				} 
				if (prop.Attribute("name").Value == "relicValue") {
					props.relicValue = Convert.ToInt32(prop.Attribute("value").Value);
				} 
				if (prop.Attribute("name").Value == "preferredTileset") {
					props.tileset = prop.Attribute("value").Value;
					print ("tileset: " + props.tileset);
				}
				if (prop.Attribute("name").Value == "storyText") {
					props.storyText = prop.Attribute("value").Value;
					print ("storyText: " + props.storyText);
				}
			}
		} else {
			Debug.Log("Map properties is null");
		}
	}

	public void LoadMapFromSaveFile(string saveGameID) {
		List<int> tileList = new List<int>();
		List<int> ownList = new List<int>();
		List<int> obstList = new List<int>();
		List<int> unitList = new List<int>();
		
		SavefileData = LoadSaveGameData(saveGameID);
		if (SavefileData != string.Empty) { 
			// Expects a top-level "layers" array whose entries each carry a "name" and a data
			// array under a key that differs per layer, such as ground_tile_data.
			Dictionary<string, object> dict = Json.Deserialize(SavefileData) as Dictionary<string, object>;
			if (dict != null) {
				List<object> layers = dict["layers"] as List<object>;
				for (int i = 0; i < layers.Count; i++) {
					Dictionary<string,object> layer = layers[i] as Dictionary<string,object>;
					if (layer != null) {
						// Names are matched by substring, so a name containing several layer words
						// feeds several lists.
						if (layer["name"].ToString().Contains("ground_tiles")) {
							List<object> tileLayer = layer["ground_tile_data"] as List<object>;
							if (tileLayer != null) {
								foreach (object tile in tileLayer) {
									// Convert.ToInt32 turns whatever numeric object the JSON
									// parser produced into an int, and throws if the value is out
									// of range.
									tileList.Add(Convert.ToInt32(tile));
								}
							} else {
								print ("tileLayer is null");
							}
						}
						if (layer["name"].ToString().Contains("ownership")) {
							List<object> ownerLayer = layer["ownership_data"] as List<object>;
							if (ownerLayer != null) {
								foreach (object own in ownerLayer) {
									ownList.Add(Convert.ToInt32(own));
								}
							} else {
								print ("ownwer layer is null");
							}
						}
						
						if (layer["name"].ToString().Contains("obstacles")) {
							List<object> obstacleLayer = layer["obstacle_data"] as List<object>;
							if (obstacleLayer != null) {
								foreach (object obs in obstacleLayer) {
									obstList.Add(Convert.ToInt32(obs));
								}
							} else {
								print ("obstacle layer is null");
							}
						}
						
						if (layer["name"].ToString().Contains("units")) {
							List<object> unitLayer = layer["unit_data"] as List<object>;
							if (unitLayer != null) {
								foreach (object unit in unitLayer) {
									unitList.Add(Convert.ToInt32(unit));
								}
							} else {
								print ("obstacle layer is null");
							}
						}
					} else {
						print ("layers is null");
					}
				}
					
				// Uses the same row-major copy as the XML loader, with the same length
				// requirement.
				int index = 0;
				for (int x = 0; x < GameController.rows; x++) {
					for (int y = 0; y < GameController.longCols; y++) {
						tiles[x][y] = tileList[index];
						index++;
					}
				}
				
				index = 0;
				for (int x = 0; x < GameController.rows; x++) {
					for (int y = 0; y < GameController.longCols; y++) {
						owners[x][y] = ownList[index];
						index++;
					}
				}
				
				index = 0;
				for (int x = 0; x < GameController.rows; x++) {
					for (int y = 0; y < GameController.longCols; y++) {
						obstacles[x][y] = obstList[index];
						index++;
					}
				}
				
				index = 0;
				for (int x = 0; x < GameController.rows; x++) {
					for (int y = 0; y < GameController.longCols; y++) {
						units[x][y] = unitList[index];
						index++;
					}
				}
			} else {
				Debug.Log("Dict is Null");
			}
		} else {
			print ("Savefile data is empty.");
		}
	}

	private string LoadSaveGameData(string saveGameID){ 
		// A saveGameID of "3" gives the file _ddsave_3.json under Application.persistentDataPath.
		string saveFile = "_ddsave_" + saveGameID + ".json";
		string fullSavePath = Path.Combine(Application.persistentDataPath, saveFile);
		Debug.Log ("Open file at: " + fullSavePath);
		
		try {
			using (StreamReader sr = new StreamReader(fullSavePath)) {
				return sr.ReadToEnd();
			}
		} catch (Exception e) {
			Console.WriteLine("The file could not be read:");
			Console.WriteLine(e.Message);
		}	
		return string.Empty;
	}

	public MapProperties GetMapProperties(){
		return props;
	}

	public string GetSavefileData(){
		return SavefileData;
	}

	/// <summary>
	/// Returns the JSON that MapProperties.Save builds from the current props.
	/// </summary>
	public string SaveMapProperties(){
		return props.Save();
	}

	/// <summary>
	/// x is the row and y the column; values outside 0..13 and 0..6 throw IndexOutOfRangeException,
	/// and the same holds for the other three getters.
	/// </summary>
	public int GetTile(int x, int y){
		return tiles[x][y];
	}

	public int GetOwner(int x, int y){
		return owners[x][y];
	}

	public int GetObstacle(int x, int y){
		return obstacles[x][y];
	}

	public int GetUnit(int x, int y){
		return units[x][y];
	}
}
