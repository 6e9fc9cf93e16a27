/*
 * Keeps one persistent MapManager that holds the chosen game's settings and the lists of network
 * games, saved games and bundled maps. Instance creates the component on first access, and Start
 * marks it to survive scene loads. The request methods are coroutines that a caller must run with
 * StartCoroutine. Each one writes its outcome into fields such as responseText, gameList or
 * clientPlayerNumber rather than returning it. GetSelectedNetworkGame needs gameID set and
 * gameList filled beforehand, because it looks the ID up in that list.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using SimpleJSON;
using System.Xml.Linq;
using MiniJSON;
using System.IO;

public class MapManager : MonoBehaviour
{
    public string myGlobalVar = "hello!";
    private string listURL = "http://localhost:8888/addserver/trunk/game_list.php";
    private string listURLLive = "http://play.gameserver.example/game_list.php";
    private string startgameURL = "http://localhost:8888/addserver/trunk/start_game.php";
    private string startgameURLLive = "http://play.gameserver.example/start_game.php";
    private string playerSignUpURL = "http://localhost:8888/addserver/trunk/player_signup.php";
    
    /// <summary>
    /// Holds the last request's outcome: a status message, the raw server text, or the error
    /// string.
    /// </summary>
    public string responseText = string.Empty;
    public string gameID;
    public string mapName;
    public string gameType;
    public string gameNetwork;
    public float turnTimeLimit;
    public int campaignLevel = 1;
   
    public List<GameListing> gameList;
    public List<GameListing> localGameList;
    public List<MapProperties> mapList;

    /// <summary>
    /// Start sets this to -2, and it stays there until GetPlayerNumber receives a server number of
    /// 0 or more.
    /// </summary>
    public int clientPlayerNumber;
    
    // Instance declaration for our singleton script
    private static MapManager instance = null;
    public static MapManager Instance
    {
        get
        {
            // Creates the component lazily on a new GameObject named "singleton" when none is
            // stored. Start on that component then calls DontDestroyOnLoad, so it persists across
            // scenes.
            if (instance == null)
            {   // if we don't have an instance of our singleton, get one going now.
                Debug.Log("instantiate");
                var go = new GameObject();
                instance = go.AddComponent<MapManager>();
                go.name = "singleton";
            }
            return instance;
        }
    }

    void Start()
    {
        // -2 marks that no player number has been assigned yet.
        clientPlayerNumber = -2;
        gameID = String.Empty;
        mapName = String.Empty;
        gameType = String.Empty;
        turnTimeLimit = 0;
        gameNetwork = "local";

        if (gameType == "campaign")
        {
            campaignLevel = 1;
        }

        // Keeps the chosen map, game and player settings when scenes change.
        DontDestroyOnLoad(this);
    }

    public void SetNextLevel()
    {
        // Advances the campaign by one level. No maximum is checked here.
        campaignLevel = campaignLevel + 1;
    }
    
    // coroutines with IEnumerator
    public IEnumerator GetNetworkGameList()
    {
        print("getting list from server...");
        WWW request = new WWW(listURL);
        // Suspends until the request finishes, which only works when the method runs through
        // StartCoroutine.
        yield return request;
        if (request.error == null)
        {
            // The list is replaced only on success, so a failed request leaves the previous list
            // in place.
            gameList = new List<GameListing>();
            var data = JSON.Parse(request.data);
            // Expects a top-level games array and reads each entry's fields by name.
            var games = data["games"];
            for(var i = 0; i < games.Count; i++)
            {
                GameListing thisGame = new GameListing();
                thisGame.gameID = games[i]["gameID"].Value;
                thisGame.mapName = games[i]["mapName"].Value;
                thisGame.numPlayers = games[i]["numPlayers"].AsInt;
                thisGame.firstPlayer = games[i]["firstPlayer"].AsInt;
                print(thisGame);
                gameList.Add(thisGame);
            }
            responseText = "gameList now contains: " + gameList.Count;
        }
        else
        {
            responseText = request.error;
            Debug.Log("WWW Error: " + request.error);
        }
    }

    public IEnumerator PlayerSignup(PlayerProfile profile)
    {
        WWWForm form = new WWWForm();
        form.AddField("username", profile.username);
        form.AddField("email", profile.email);
        form.AddField("password1", profile.password);
        form.AddField("password2", profile.password2);
        Debug.Log("Submitting to server...");
        // Passing a form makes WWW send a POST with these fields.
        WWW request = new WWW(playerSignUpURL,form);
        yield return request;

        if (request.error == null)
        {
            // The response text is stored without any parsing.
            responseText = request.text;
            Debug.Log(request.text);
        }
        else
        {
            responseText = request.error;
            Debug.Log("Player Signup Error: " + request.error);
        }
    }

    public IEnumerator GetPlayerNumber()
    {
        WWWForm form = new WWWForm();
        form.AddField("gameID", gameID);
        WWW request = new WWW(startgameURL,form);
        yield return request;

        if (request.error == null)
        {
            var data = JSON.Parse(request.data);
            // The server's color field is the seat number. A negative value means the game is
            // full, and clientPlayerNumber keeps its previous value.
            var pNum = data["color"].AsInt;
            if (pNum > -1)
            {
                clientPlayerNumber = pNum;
                print("From Server: You are Player: " + pNum);
            }
            else
            {
                print("Game is full.");
            }
        }
        else
        {
            responseText = request.error;
            Debug.Log("GetPlayerNumber Error: " + request.error);
        }
    }

    public GameListing GetSelectedNetworkGame()
    {
        // A probe with only gameID set is enough, because IndexOf uses GameListing.Equals, which
        // compares gameID alone. The full listing is then returned from gameList.
        GameListing gl = new GameListing();
        gl.gameID = gameID;
        int index = gameList.IndexOf(gl);
        return gameList[index];
    }

    public void LoadLocalSavedGameList()
    {
        localGameList = new List<GameListing>();
        string path = Application.persistentDataPath;
        var directoryInfo = new DirectoryInfo(path);
        // Every .json file in the persistent data folder is read as a saved game.
        var fileInfo = directoryInfo.GetFiles("*.json");
        foreach (var file in fileInfo)
        {
            GameListing thisGame = new GameListing();
            using (System.IO.StreamReader sr = file.OpenText())
            {
                var jsonData = sr.ReadToEnd();
                var dict = Json.Deserialize(jsonData) as Dictionary<string, object>;

                // Content that does not deserialize to a JSON object gives null and is skipped, so
                // a listing is added only for parsed objects.
                if (dict != null)
                {
                    thisGame.gameID = (string)dict["gameID"];
                    // The saved mapFile value becomes mapName, and the title comes from the nested
                    // mapProperties object.
                    thisGame.mapName = (string)dict["mapFile"];

                    Dictionary<string, object> props = dict["mapProperties"] as Dictionary<string, object>;
                    thisGame.mapTitle = props["title"].ToString();
                    
                    localGameList.Add(thisGame);
                } 
            }
        }
    }

    public void BuildMapList()
    {
        mapList = new List<MapProperties>();
        // Loads every asset under Resources/maps, and each one is read as a TextAsset holding map
        // XML.
        UnityEngine.Object[] files = Resources.LoadAll("maps/");
        foreach(var file in files)
        {
            var text = file as TextAsset;
            XDocument xmlData = XDocument.Parse(text.text);
            MapProperties props = ReadMapProperties(xmlData);
            props.mapfile = file.name; // filename - asset name
            if (props != null)
            {
                mapList.Add(props);
            }
            else
            {
                Debug.Log("MapManger.BuildMapList: Props is null");
            }
        }
        // Sorts with the default comparer for MapProperties, so that type has to provide its own
        // ordering.
        mapList.Sort();
    }

    public MapProperties ReadMapProperties(XDocument mapData)
    {
        MapProperties mapProps = new MapProperties();
		//Parse Properties:
		
		var mapProperties = 
			from property in mapData.Descendants("property")
		    select property;
		
		// The query result is never null. A document without property elements gives no iterations
		// and returns the defaults.
		if (mapProperties != null)
		{
	
		    foreach (var property in mapProperties)
		    {
		        // Each property element needs name and value attributes. For example,
		        // name="numPlayers" value="4" sets numPlayers to 4. Unknown names are ignored, and
		        // a later duplicate overwrites an earlier one.
		        if (property.Attribute("name").Value == "title")
	            {
		          mapProps.title = property.Attribute("value").Value;
		        }
		        if (property.Attribute("name").Value == "author")
	            {
		          mapProps.author = property.Attribute("value").Value;
		        }
		        if (property.Attribute("name").Value == "numPlayers")
	            {
		         	// Convert.ToInt32 throws FormatException on non-numeric text, which stops
		         	// reading the map.
		         	mapProps.numPlayers = Convert.ToInt32(property.Attribute("value").Value);
		        }
                if (property.Attribute("name").Value == "tileManaValue")
	            {
		         	mapProps.tileManaValue = Convert.ToInt32(property.Attribute("value").Value);
		        }
                if (property.Attribute("name").Value == "relicValue")
	            {
		         	mapProps.relicValue = Convert.ToInt32(property.Attribute("value").Value);
		        }
                if (property.Attribute("name").Value == "preferredTileset")
	            {
		         	mapProps.tileset = property.Attribute("value").Value;
		        }
		    }
		}
		else
		{
			Debug.Log("Map properties is null");
		}
        return mapProps;
    }

    public List<GameListing> GetLocalGameList()
    {
        // Returns null until LoadLocalSavedGameList has run.
        if (localGameList != null) {
            return localGameList;
        }
        return null;
    }
}

/// <summary>
/// Two listings are equal when their gameID matches; the other fields are not compared.
/// </summary>
public class GameListing : IEquatable<GameListing>
{
    internal string gameID;
    internal string mapName;
    internal int numPlayers;
    internal int firstPlayer;
    internal string mapTitle;

    public GameListing()
    {}

    public bool Equals(GameListing other)
    {
      if (gameID == other.gameID) {
        return true;
      }
      else {
        return false;
      }
    }
}
