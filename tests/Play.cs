using System;
using System.IO;
using System.Linq;
using UnityEngine;

/// <summary>Starts a scene as the start does, in a fresh data folder, and reads back the screen.</summary>
public static class Play
{
	public static void Start(string scene)
	{
		string root = Path.Combine(Path.GetTempPath(), "druids-tests");
		if (Directory.Exists(root)) Directory.Delete(root, true);
		Application.persistentDataPath = Path.Combine(root, Guid.NewGuid().ToString("N"));
		Engine.Echo = false;
		Engine.Log.Clear();
		UnityEngine.Random.seed = 1;
		Scenes.Register();
		Engine.Boot(scene);
	}

	public static string Gui() { return string.Join("\n", Engine.LastGui.Select(d => d.text)); }

	public static void Click(string name) { Engine.Click(GameObject.Find(name)); Engine.Frame(); }

	public static T Find<T>(string name) where T : Component { return GameObject.Find(name).GetComponent<T>(); }

	public static bool Logged(string text) { return Engine.Log.Any(l => l.Contains(text)); }
}

public static class Hotseat
{
	/// <summary>Starts a hotseat game on a shipped map, as the menu's map browser does.</summary>
	public static GameController Start(string map, float turnLimit = 0, string gameType = "multiskirmish")
	{
		Play.Start("MainMenu_scene");
		Engine.Frame();
		MapManager.Instance.mapName = map;
		MapManager.Instance.gameType = gameType;
		MapManager.Instance.turnTimeLimit = turnLimit;
		Application.LoadLevel("Game_scene");
		Engine.Run(0.5f);
		return Play.Find<GameController>("GameController");
	}

	public static GameSpace Space(int x, int y) { return Play.Find<GameSpace>("GL:" + x + "-" + y); }

	public static UnitStatus Unit(int x, int y)
	{
		GameObject u = GameObject.Find("Unit:" + x + "-" + y);
		return u == null ? null : u.GetComponent<UnitStatus>();
	}

	/// <summary>Takes every tile of one owner tag away (through the spaces' own SetOwner).</summary>
	public static void Unown(string ownerTag, int keep = 0)
	{
		foreach (GameObject g in GameObject.FindGameObjectsWithTag(ownerTag).Skip(keep)) g.GetComponent<GameSpace>().SetOwner(-1);
	}
}
