// The start, standing in for Unity's player: it builds StartScene, then runs frames of 1/60 s and
// does the player's part from typed commands, one a line (the README lists them).
using System;
using System.Globalization;
using UnityEngine;

public static class Player
{
	public static void Main()
	{
		Start();
		string line;
		while ((line = Console.ReadLine()) != null && Do(line)) { }
	}

	public static void Start()
	{
		Scenes.Register();
		Engine.Boot("StartScene");
	}

	// Runs one command; false after quit.
	public static bool Do(string line)
	{
		string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0) return true;
		string rest = line.Trim().Substring(words[0].Length).Trim();
		switch (words[0])
		{
			case "quit":
				return false;
			case "wait":
				Run(Number(words[1]));
				break;
			case "click":
				if (words.Length == 3 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float x))
					Click("Fire1", new Vector3(x, Number(words[2]), 0f));
				else
				{
					GameObject target = GameObject.Find(rest);
					GameObject gui = GameObject.Find("GUICamera");
					if (target == null || gui == null) Console.WriteLine("no active object " + rest);
					else Click("Fire1", gui.GetComponent<Camera>().WorldToScreenPoint(target.transform.position));
				}
				break;
			case "rightclick":
				Click("Fire2", Input.mousePosition);
				break;
			case "key":
				Hold(Key(words[1]), 1f / 60f);
				break;
			case "hold":
				Hold(Key(words[1]), Number(words[2]));
				break;
			case "press":
				Press(Key(words[1]));
				break;
			case "release":
				Input.keysHeld.Remove(Key(words[1]));
				break;
			case "axis":
				string axis = string.Join(" ", words, 1, words.Length - 3);
				Input.axes[axis] = Number(words[words.Length - 2]);
				Run(Number(words[words.Length - 1]));
				Input.axes.Remove(axis);
				break;
			case "send":
				GameObject receiver = GameObject.Find(words[1]);
				if (receiver == null) Console.WriteLine("no active object " + words[1]);
				else receiver.SendMessage(words[2], words.Length > 3 ? string.Join(" ", words, 3, words.Length - 3) : null);
				break;
			case "show":
				Show();
				break;
			default:
				Console.WriteLine("unknown command " + words[0]);
				break;
		}
		return true;
	}

	static float Number(string word) { return float.Parse(word, CultureInfo.InvariantCulture); }

	static KeyCode Key(string word) { return Enum.Parse<KeyCode>(word, true); }

	static void Run(float seconds)
	{
		for (int i = (int)Math.Round(seconds * 60); i > 0; i--) Engine.Frame();
	}

	static void Click(string button, Vector3 screenPoint)
	{
		Input.mousePosition = screenPoint;
		Input.buttonsDown.Add(button);
		Engine.Frame();
	}

	// Key down on the next frame, held until released.
	static void Press(KeyCode key)
	{
		Input.keysDown.Add(key);
		Input.keysHeld.Add(key);
	}

	static void Hold(KeyCode key, float seconds)
	{
		Press(key);
		Run(Math.Max(seconds, 1f / 60f));
		Input.keysHeld.Remove(key);
	}

	// The screen: each GUI element under GUICamera whose renderer is on, with its text, and the
	// labels that OnGUI drew in the last frame.
	static void Show()
	{
		GameObject gui = GameObject.Find("GUICamera");
		if (gui != null)
			foreach (Transform child in gui.transform)
			{
				if (child.renderer == null || !child.renderer.enabled) continue;
				TextMesh[] texts = child.gameObject.GetComponentsInChildren<TextMesh>();
				string text = texts.Length > 0 ? texts[0].text : null;
				Console.WriteLine("gui " + child.name + (string.IsNullOrEmpty(text) ? "" : ": " + text.Replace("\n", " ")));
			}
		foreach (string label in GUI.labels) Console.WriteLine("label " + label);
	}
}
