// The host's part: loads the level, then runs one frame for each line typed and prints the HUD texts that changed.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

static class Program
{
	const float Frame = 1 / 60f;

	static void Main(string[] args)
	{
		var prefs = args.Select(a => a.Split('=')).ToDictionary(a => a[0], a => float.Parse(a[1], CultureInfo.InvariantCulture));
		Level.Start(prefs.TryGetValue("Language", out var language) ? (int)language : 0,
			prefs.TryGetValue("ZombiesModifier", out var modifier) ? modifier : 1,
			prefs.TryGetValue("Music", out var music) ? (int)music : 0);
		var shown = new Dictionary<Text, string>();
		Print(shown);
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			var command = words.FirstOrDefault()?.ToLowerInvariant();
			float Number(int i) => float.Parse(words[i], CultureInfo.InvariantCulture);
			var keys = new List<KeyCode>();
			if (command == "wait")
			{
				for (float t = 0; t < Number(1); t += Frame)
				{
					Engine.Frame(Frame);
					Print(shown);
				}
				continue;
			}
			if (command == "move")
				Level.Move(Number(1), Number(2), Number(3));
			else if (command == "look")
				Level.Look(Number(1), Number(2), Number(3));
			else if (command == "press")
				GameObject.Find(string.Join(" ", words.Skip(1)))?.GetComponent<Button>()?.Click();
			else if (command == "icon")
			{
				var icons = GameObject.Find("InventoryBase")?.transform;
				if (icons != null && Number(1) >= 1 && Number(1) <= icons.childCount)
					icons.GetChild((int)Number(1) - 1).GetComponent<Button>().Click();
			}
			else
				foreach (var word in words)
				{
					if (word == "click") keys.Add(KeyCode.Mouse0);
					else if (word == "wheel+" || word == "wheel-") Engine.Scroll = word == "wheel+" ? 0.1f : -0.1f;
					else if (Enum.TryParse<KeyCode>(word, true, out var key)) keys.Add(key);
					else Console.WriteLine("Unknown input: " + word);
				}
			Engine.Frame(Frame, keys.ToArray());
			Print(shown);
		}
	}

	static void Print(Dictionary<Text, string> shown)
	{
		foreach (var text in Level.Texts.ToList())
		{
			if (shown.TryGetValue(text, out var before) ? before == text.text : text.text == "") continue;
			shown[text] = text.text;
			Console.WriteLine("[" + text.name + "] " + text.text.Replace("\n", " | "));
		}
	}
}
