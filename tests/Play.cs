using System;
using System.IO;
using System.Linq;
using UnityEngine;

/// <summary>Starts a scene as the start does, in a fresh data folder, and reads back the screen.</summary>
public static class Play
{
	public static void Start(string scene)
	{
		Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "druids-tests", Guid.NewGuid().ToString("N"));
		Engine.Echo = false;
		Engine.Log.Clear();
		Scenes.Register();
		Engine.Boot(scene);
	}

	public static string Gui() { return string.Join("\n", Engine.LastGui.Select(d => d.text)); }

	public static void Click(string name) { Engine.Click(GameObject.Find(name)); Engine.Frame(); }

	public static T Find<T>(string name) where T : Component { return GameObject.Find(name).GetComponent<T>(); }

	public static bool Logged(string text) { return Engine.Log.Any(l => l.Contains(text)); }
}
