// The start: plays the host's part. It builds the scenes (Scenes.cs) and runs the player loop on
// commands read from standard input: wait S, click NAME, drag X,Y X,Y ..., look, quit.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

public static class Program
{
	public static void Main()
	{
		Engine.SceneBuilder = Scenes.Build;
		Engine.LoadScene(0);
		Run(Console.In);
	}

	public static void Run(TextReader input)
	{
		string line;
		while (!Engine.quit && (line = input.ReadLine()) != null)
		{
			string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0) continue;
			switch (words[0])
			{
				case "wait": Engine.Wait(float.Parse(words[1], CultureInfo.InvariantCulture)); break;
				case "click": if (!Engine.Click(words[1])) Console.WriteLine("no button " + words[1]); break;
				case "drag": Engine.Drag(words.Skip(1).Select(Point).ToList()); break;
				case "look": Console.WriteLine(Engine.Look()); break;
				case "quit": Engine.quit = true; break;
				default: Console.WriteLine("commands: wait S, click NAME, drag X,Y X,Y ..., look, quit"); break;
			}
		}
	}

	/// <summary>A point written "x,y".</summary>
	public static UnityEngine.Vector3 Point(string word)
	{
		string[] xy = word.Split(',');
		return new UnityEngine.Vector3(float.Parse(xy[0], CultureInfo.InvariantCulture), float.Parse(xy[1], CultureInfo.InvariantCulture), 0);
	}
}
