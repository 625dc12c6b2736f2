// The host's part: registers the levels, loads the title menu and reads typed commands from standard
// input, one a line, until it ends.
using System;
using System.Globalization;
using UnityEngine;

public static class Program
{
	public static void Main(string[] args)
	{
		// "--prefs" takes the next argument as the prefs file; for example, "--prefs a.txt" uses
		// a.txt, while a missing flag or a flag given last falls back to "playerprefs.txt".
		int prefs = System.Array.IndexOf(args, "--prefs");
		PlayerPrefs.UseFile(prefs >= 0 && prefs + 1 < args.Length ? args[prefs + 1] : "playerprefs.txt");
		Levels.Register(System.Array.IndexOf(args, "--lite") >= 0);
		Application.LoadLevel("title_menu");
		// One frame runs after loading, before any command is read.
		Engine.RunFrame();
		string line;
		while ((line = Console.ReadLine()) != null) Run(line);
	}

	/// <summary>
	/// The invariant culture makes "0.5" parse the same way under any locale.
	/// </summary>
	static float Number(string text) { return float.Parse(text, CultureInfo.InvariantCulture); }

	static void MouseAt(float x, float y) { Input.SetMousePosition(new Vector3(x * Screen.width, y * Screen.height, 0)); }

	/// <summary>
	/// Assumes 60 frames per second: "wait 0.5" runs 30 frames, and Math.Round rounds halves to
	/// even.
	/// </summary>
	static void Wait(float seconds) { for (int i = 0; i < Math.Round(seconds * 60); i++) Engine.RunFrame(); }

	/// <summary>Carries out one typed command.</summary>
	public static void Run(string line)
	{
		string[] w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0) return;
		try {
			switch (w[0]) {
				case "click":
					MouseAt(Number(w[1]), Number(w[2]));
					Input.SetMouseButton(true);
					Engine.RunFrame();
					Input.SetMouseButton(false);
					Engine.RunFrame();
					return;
				case "drag":
					float x1 = Number(w[1]), y1 = Number(w[2]), x2 = Number(w[3]), y2 = Number(w[4]);
					MouseAt(x1, y1);
					Input.SetMouseButton(true);
					Engine.RunFrame();
					// Ten equal steps; the button is released in the last step's frame, at (x2,
					// y2).
					for (int i = 1; i <= 10; i++) {
						MouseAt(x1 + (x2 - x1) * i / 10, y1 + (y2 - y1) * i / 10);
						if (i == 10) Input.SetMouseButton(false);
						Engine.RunFrame();
					}
					return;
				case "key":
					Input.SetKeyDown((KeyCode)Enum.Parse(typeof(KeyCode), w[1]));
					Engine.RunFrame();
					return;
				case "steer":
					Input.SetAxis("Horizontal", Number(w[1]));
					return;
				case "wait":
					Wait(Number(w[1]));
					return;
				case "screen":
					Console.Write("level: " + Application.loadedLevelName + "\n" + Engine.Describe());
					return;
				case "pause":
					Engine.SendApplicationPause(w[1] == "on");
					return;
				case "focus":
					Engine.SendApplicationFocus(w[1] == "on");
					return;
			}
		}
		catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException || e is ArgumentException) { }
		// Reached on an unknown command, a missing argument, a bad number or an unknown key name.
		Console.WriteLine("commands: click X Y | drag X1 Y1 X2 Y2 | key Escape|Space | steer V | wait S | screen | pause on|off | focus on|off");
	}
}
