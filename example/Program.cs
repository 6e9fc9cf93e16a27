// The start: registers the scenes, loads Splash_scene (or the scene named on the command line) and
// plays the game from commands read on standard input. See README.md for the commands.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

public static class Program
{
	/// <summary>
	/// Counts the Engine.Log entries that Flush has already written, so each later Flush prints
	/// only the lines added since.
	/// </summary>
	static int printed;

	public static int Main(string[] args)
	{
		Engine.Echo = false;
		Scenes.Register();
		Engine.Boot(args.Length > 0 ? args[0] : "Splash_scene");
		Flush(Console.Out);
		string line;
		// Reads one command per line until standard input ends or the game asks to quit.
		while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
		{
			if (line.Trim() == "quit") break;
			Console.Write(Execute(line));
		}
		return 0;
	}

	/// <summary>Runs one command and returns what it printed, with the game's new log lines.</summary>
	public static string Execute(string line)
	{
		StringWriter o = new StringWriter();
		line = line.Trim();
		int sp = line.IndexOf(' ');
		// Splits at the first space and trims the rest, so "press  New Game " gives cmd "press"
		// and arg "New Game"; a line with no space has an empty arg.
		string cmd = sp < 0 ? line : line.Substring(0, sp), arg = sp < 0 ? "" : line.Substring(sp + 1).Trim();
		switch (cmd)
		{
			case "": break;
			case "wait":
				float s;
				// The invariant culture makes "0.5" parse as half a second whatever the machine's
				// locale.
				if (float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out s)) Engine.Run(s);
				else o.WriteLine("wait needs seconds");
				break;
			case "press":
				if (!Engine.Press(arg)) o.WriteLine("no control shows '" + arg + "'");
				break;
			case "down":
			case "up":
				// A frame runs only when a control showing that text took the mouse event.
				if (Engine.GuiMouse(cmd == "down" ? EventType.MouseDown : EventType.MouseUp, arg)) Engine.Frame();
				else o.WriteLine("no control shows '" + arg + "'");
				break;
			case "click":
				GameObject target = GameObject.Find(arg);
				if (target == null) o.WriteLine("no object '" + arg + "'");
				else { Engine.Click(target); Engine.Frame(); }
				break;
			case "hover":
				// An empty name hovers over nothing (null), which clears any hover.
				GameObject over = arg == "" ? null : GameObject.Find(arg);
				if (arg != "" && over == null) o.WriteLine("no object '" + arg + "'");
				else { Engine.Hover(over); Engine.Frame(); }
				break;
			case "gui":
				foreach (GUI.Drawn d in Engine.LastGui) o.WriteLine(d);
				break;
			case "find":
				foreach (GameObject g in Engine.SceneObjects.Where(g => g.name.StartsWith(arg, StringComparison.Ordinal))) o.WriteLine(Describe(g));
				break;
			default:
				o.WriteLine("commands: wait S | press TEXT | down TEXT | up TEXT | click NAME | hover [NAME] | gui | find PREFIX | quit");
				break;
		}
		StringWriter all = new StringWriter();
		// The game's new log lines are written ahead of the command's own output.
		Flush(all);
		all.Write(o.ToString());
		return all.ToString();
	}

	/// <summary>Writes the log lines not yet shown, one line for a run of repeats.</summary>
	static void Flush(TextWriter w)
	{
		// If the log is now shorter than what was already shown, printing starts again from its
		// first line.
		if (printed > Engine.Log.Count) printed = 0;
		List<string> lines = Engine.Log.Skip(printed).ToList();
		printed = Engine.Log.Count;
		for (int i = 0; i < lines.Count;)
		{
			int j = i;
			while (j + 1 < lines.Count && lines[j + 1] == lines[i]) j++;
			w.WriteLine(j > i ? lines[i] + "  (x" + (j - i + 1) + ")" : lines[i]);
			i = j + 1;
		}
	}

	public static string Describe(GameObject g)
	{
		// The cast to Vector2 drops z from the position.
		string s = g.name + " tag=" + g.tag + " pos=" + (Vector2)g.transform.position;
		Vector3 e = g.transform.eulerAngles;
		// Rotation is listed only when it is not zero, and never for board spaces.
		if ((e.x != 0 || e.y != 0 || e.z != 0) && g.GetComponent<GameSpace>() == null) s += " rot=" + e;
		OTSprite sprite = g.GetComponent<OTSprite>();
		// Alpha prints with at most two decimals and a dot, so 0.5 shows as "0.5".
		if (sprite != null) s += string.Format(CultureInfo.InvariantCulture, " frame={0} alpha={1:0.##}", sprite.frameIndex, sprite.alpha);
		GameSpace space = g.GetComponent<GameSpace>();
		if (space != null)
		{
			LocationDetails d = space.GetLocationInformation();
			s += " tile=" + d.tileType + (d.isOccupied ? " unit" : "") + (d.hasRelic ? " relic" : "") + (d.hasObstacle ? " rock" : "") + (d.isValid ? "" : " (invalid)");
		}
		AudioSource audio = g.GetComponent<AudioSource>();
		if (audio != null) s += audio.isPlaying ? " (music playing)" : " (music stopped)";
		GUIText text = g.GetComponent<GUIText>();
		if (text != null) s += " text=\"" + text.text + "\"" + (text.enabled ? "" : " (hidden)");
		return s;
	}
}
