using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts the game as the Player does, with PlayerPrefs in a temporary file, and runs typed
// commands, returning what they print.
public sealed class Session : IDisposable
{
	readonly StringWriter output = new StringWriter();
	readonly TextWriter console = Console.Out;
	public readonly string prefs;

	public Session(string prefsFile = null)
	{
		prefs = prefsFile ?? Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".txt");
		Environment.SetEnvironmentVariable("PLAYERPREFS", prefs);
		Console.SetOut(output);
		Player.Start();
	}

	public string Output { get { return output.ToString(); } }

	public string Run(params string[] commands)
	{
		int start = output.GetStringBuilder().Length;
		foreach (string command in commands) Player.Do(command);
		return output.ToString().Substring(start);
	}

	// Past the loading screen and the intro, into the menu.
	public string ToMenu() { return Run("wait 3.1", "click 1 1", "wait 0.6"); }

	// The Level button clicks that open the level select from the menu.
	public string ToLevelSelect() { return ToMenu() + Run("click StartButton", "wait 0.4"); }

	// From the menu into a level, as a player does: its page, its button, OK on the guest intro.
	public string ToLevel(int level)
	{
		string output = ToLevelSelect();
		for (int page = 0; page < (level - 1) / 6; page++) output += Run("click ArrowRightButton", "wait 0.4");
		output += Run("click LevelButton" + level, "wait 0.3");
		if (Application.loadedLevelName == "GuestScene") output += Run("wait 11", "click OkButton", "wait 0.3");
		return output;
	}

	// A temporary PlayerPrefs file holding the given "Key=value" words.
	public static string NewPrefs(string lines)
	{
		string file = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".txt");
		File.WriteAllText(file, lines.Replace(' ', '\n'));
		return file;
	}

	public static T Find<T>(string name) where T : Component { return GameObject.Find(name).GetComponent<T>(); }

	// The text that a GUI element shows.
	public static string Text(string name) { return GameObject.Find(name).GetComponentsInChildren<TextMesh>()[0].text; }

	public static Enemy[] Enemies() { return GameObject.Find("Enemys").GetComponentsInChildren<Enemy>(); }

	public static GlobalSettings Settings { get { return Find<GlobalSettings>("System"); } }

	public void Dispose() { Console.SetOut(console); }
}
