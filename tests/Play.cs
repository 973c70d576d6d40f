using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Runs the example's scenes through its player loop and reads what `look` prints.</summary>
public static class Play
{
	static StringWriter output;

	/// <summary>A fresh load of the scene with no saved settings; setup runs before the load.</summary>
	public static void Scene(int index, Action setup = null, int seed = 1)
	{
		Console.SetOut(output = new StringWriter());
		UnityEngine.Random.InitState(seed);
		PlayerPrefs.DeleteAll();
		Config.Init();
		Time.timeScale = 1;
		Time.time = 0;
		GameControl.gamestate = GameState.Playing;
		Engine.quit = false;
		Input.held = false;
		if (setup != null) setup();
		Engine.SceneBuilder = Scenes.Build;
		Engine.LoadScene(index);
	}

	public static string Output { get { return output.ToString(); } }

	/// <summary>Runs player commands; returns what they printed.</summary>
	public static string Do(string commands)
	{
		int from = output.GetStringBuilder().Length;
		Program.Run(new StringReader(commands.Replace("; ", "\n")));
		return output.ToString().Substring(from);
	}

	/// <summary>The look line of the object at this path, or null when it is not shown.</summary>
	public static string Line(string path)
	{
		return Engine.Look().Split('\n').FirstOrDefault(l => l.StartsWith(path + " ("));
	}

	public static int Count(string path)
	{
		return Engine.Look().Split('\n').Count(l => l.StartsWith(path + " ("));
	}

	/// <summary>The sprite and alpha words after the position.</summary>
	public static string Shows(string path)
	{
		string line = Line(path);
		return line == null ? null : line.Substring(line.IndexOf(')') + 1).Trim();
	}

	public static float Y(string path)
	{
		string line = Line(path);
		return float.Parse(line.Substring(line.IndexOf(',') + 1).Split(')')[0], CultureInfo.InvariantCulture);
	}

	/// <summary>A drag command along the named shape of Gestures.txt, drawn at another size and place.</summary>
	public static string Stroke(string gesture, float x = 100, float y = 300, float size = 180)
	{
		string line = File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "Resources", "Gestures.txt")).First(l => l.StartsWith(gesture + " "));
		Vector3[] corners = line.Split(' ').Skip(1).Select(Program.Point).Select(p => new Vector3(x, y, 0) + p * size).ToArray();
		var points = Enumerable.Range(1, corners.Length - 1).SelectMany(i => Enumerable.Range(0, 6).Select(k => Vector3.Lerp(corners[i - 1], corners[i], k / 6f))).Append(corners.Last());
		return "drag " + string.Join(" ", points.Select(p => string.Format(CultureInfo.InvariantCulture, "{0:0},{1:0}", p.x, p.y)));
	}

	/// <summary>Names of the balloon sprites shown at the path (e.g. "BalloonList/Balloon").</summary>
	public static string[] Sprites(string path)
	{
		return Engine.Look().Split('\n').Where(l => l.StartsWith(path + " (")).Select(l => l.Substring(l.IndexOf(')') + 2)).ToArray();
	}

	/// <summary>The sprites of the shown digits NAME0 to NAME4 under the path, joined by spaces.</summary>
	public static string Digits(string path, string name = "Num")
	{
		return string.Join(" ", Enumerable.Range(0, 5).SelectMany(i => Sprites(path + "/" + name + i)).Select(s => s.Split(' ')[0]));
	}

	/// <summary>Runs one of the spawner's own creation methods, as its coroutine would.</summary>
	public static void Spawn(string method)
	{
		GameObject.FindGameObjectWithTag("EnemyCreator").SendMessage(method);
	}
}
