using System;
using System.Diagnostics;
using System.IO;
using System.Linq;

/// <summary>
/// Plays the built start in a process of its own (GameCore's state is static), in a new working
/// directory where a PlayerPrefs.txt written first stands for a player's saved progress.
/// </summary>
internal sealed class Session
{
	// Commands a player types; points are those of the 1280 x 720 screen's buttons.
	public const string boot = "wait 1\n";
	public const string picker = boot + "click 160 684\nwait 0.1\n";
	public const string level1 = picker + "click 230 285\nwait 0.1\n";
	public const string tip_ok = "click 640 576\nwait 0.1\n";
	public const string forward = "click 1215 379\n";
	public const string completed_menu = "click 481 576\nwait 0.1\n";
	public const string completed_next = "click 799 576\nwait 0.1\n";
	public const string laser = "click 809 89\nwait 0.1\n";

	public readonly string directory = Directory.CreateTempSubdirectory("game").FullName;

	public Session(string prefs = null)
	{
		if (prefs != null)
		{
			File.WriteAllText(Path.Combine(directory, "PlayerPrefs.txt"), prefs + "\n");
		}
	}

	/// <summary>
	/// Saved stars: the same count for the first levels.
	/// </summary>
	public static string stars(int levels, int count)
	{
		return "level_stars=" + string.Join(",", Enumerable.Repeat(count, levels));
	}

	/// <summary>
	/// A double click on the robot at side 1 (Robot01) or -1 (Robot02), for the level's camera
	/// distance, then time for the shot to fly there.
	/// </summary>
	public static string shoot_robot(int distance, int side)
	{
		int x = (int)Math.Round(640 + side * 1870.6 / (10 + distance));
		return "wait 1\nclick " + x + " 360\nclick " + x + " 360\nwait 3\n";
	}

	/// <summary>
	/// Shots into empty sky: each press within 0.4 s of the one before fires.
	/// </summary>
	public static string waste_shots(int shots)
	{
		return "wait 1\n" + string.Concat(Enumerable.Repeat("click 640 200\n", shots + 1));
	}

	public string run(string commands, string argument = "", string language = "C.UTF-8")
	{
		ProcessStartInfo start = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "Example.dll") + " " + argument);
		start.WorkingDirectory = directory;
		start.RedirectStandardInput = true;
		start.RedirectStandardOutput = true;
		start.Environment["LANG"] = language;
		start.Environment.Remove("LC_ALL");
		using (Process game = Process.Start(start))
		{
			game.StandardInput.Write(commands);
			game.StandardInput.Close();
			string output = game.StandardOutput.ReadToEnd();
			game.WaitForExit();
			return output;
		}
	}

	public string pref(string key)
	{
		string line = File.ReadAllLines(Path.Combine(directory, "PlayerPrefs.txt")).FirstOrDefault(l => l.StartsWith(key + "="));
		return line == null ? null : line.Substring(key.Length + 1);
	}

	/// <summary>
	/// How often the text stands in the output.
	/// </summary>
	public static int count(string output, string text)
	{
		return output.Split(text).Length - 1;
	}
}
