// The start: plays the engine's part for the game's scripts. It builds the scenes in code, turns
// typed commands into touches, keys and button taps, runs frames and prints what the screen shows.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

public static class Player
{
	public static void Main() { Run(Console.In); }

	/// <summary>
	/// Starts the game on StartScene and follows the commands, one a line, until the input ends or
	/// the game quits.
	/// </summary>
	public static void Run(TextReader input)
	{
		Engine.Reset();
		Application.levelBuilder = Scenes.Build;
		Scenes.Build("StartScene");
		Engine.Frame();
		string line;
		while (!Application.hasQuit && (line = input.ReadLine()) != null)
		{
			string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			try
			{
				if (words.Length > 0 && !Command(words)) Console.WriteLine("unknown command: " + line);
			}
			catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException)
			{
				Console.WriteLine("cannot read: " + line);
			}
		}
	}

	static float Number(string word) { return float.Parse(word, CultureInfo.InvariantCulture); }

	static bool Command(string[] words)
	{
		switch (words[0])
		{
			case "down":
			case "move":
				Input.fingers[int.Parse(words[1])] = new Vector2(Number(words[2]), Number(words[3]));
				return true;
			case "up":
				Input.fingers[int.Parse(words[1])] = null;
				return true;
			case "wait":
				for (int i = Math.Max(1, (int)Math.Round(Number(words[1]) * 60)); i > 0 && !Application.hasQuit; i--)
					Engine.Frame();
				return true;
			case "key":
				Input.keysUp.Add(Enum.Parse<KeyCode>(words[1]));
				Engine.Frame();
				return true;
			case "press":
				UIButton button = UnityEngine.Object.FindObjectsOfType(typeof(UIButton)).Cast<UIButton>().FirstOrDefault(b => b.name == words[1]);
				if (button == null) Console.WriteLine("no button " + words[1] + " is shown");
				else if (!button.Tap()) Console.WriteLine(words[1] + " is disabled");
				else Engine.Frame();
				return true;
			case "show":
				Show();
				return true;
		}
		return false;
	}

	/// <summary>
	/// Each visible text, each shown button, and each other shown object that is drawn.
	/// </summary>
	static void Show()
	{
		foreach (GameObject g in UnityEngine.Object.FindObjectsOfType(typeof(GameObject)))
		{
			SpriteText text = g.GetComponent<SpriteText>();
			UIButton button = g.GetComponent<UIButton>();
			Renderer drawn = g.renderer;
			if (button != null) Console.WriteLine("[" + g.name + "]" + (button.controlState == UIButton.CONTROL_STATE.DISABLED ? " disabled" : ""));
			if (text != null && !text.hidden) Console.WriteLine(g.name + ": \"" + text.Text + "\"");
			if (text == null && button == null && drawn != null && drawn.enabled)
				Console.WriteLine(g.name + " at " + g.transform.position + " turned " + g.transform.rotation.eulerAngles + " size " + g.transform.lossyScale
					+ (drawn.material != null ? FormattableString.Invariant($" lit {drawn.material.color.r:F2}") : ""));
		}
	}
}
