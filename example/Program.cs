// The host's part: runs the engine loop from intro_scene and turns typed commands into input, one command a line.
using System;
using System.Globalization;
using System.Threading;
using Scenes;
using UnityEngine;

public static class Program
{
	public static void Main()
	{
		// Scenes are looked up by name, so they are registered before Host.Start loads
		// intro_scene.
		GameScenes.Register();
		Host.Start("intro_scene");
		string line;
		while (!Host.Quitted && (line = Console.ReadLine()) != null)
		{
			// Splits off only the first word and keeps the spaces inside the rest, so "set name
			// some value" passes "name some value" on. An empty line gives the command "", which
			// is skipped.
			string[] parts = line.Trim().Split(' ', 2);
			string rest = parts.Length > 1 ? parts[1].Trim() : "";
			switch (parts[0])
			{
				case "tap":
					Host.Tap(Point(rest, 0));
					break;
				case "drag":
					Host.Drag(Point(rest, 0), Point(rest, 2));
					break;
				case "second":
					Host.SecondTouch(Point(rest, 0));
					break;
				case "back":
					Host.BackKey();
					break;
				case "click":
					if (!Host.Click(rest))
						Console.WriteLine("nothing to click: " + rest);
					break;
				case "set":
					string[] nameAndValue = rest.Split(' ', 2);
					if (nameAndValue.Length < 2 || !Host.Set(nameAndValue[0], nameAndValue[1]))
						Console.WriteLine("nothing to set: " + rest);
					break;
				case "wait":
					// Runs the given seconds itself and skips the half second below. Text that is
					// not a number throws and ends Main.
					Run(float.Parse(rest, CultureInfo.InvariantCulture));
					continue;
				case "show":
					foreach (string text in Host.Texts())
						Console.WriteLine("  " + text);
					continue;
				case "quit":
					return;
				case "":
					continue;
				default:
					Console.WriteLine("unknown command: " + line);
					continue;
			}
			// Only the commands that break out of the switch reach this. Each one is followed by
			// half a second of frames so its effects can play out.
			Run(0.5f);
		}
	}

	private static Vector2 Point(string args, int first)
	{
		// Empty entries are dropped, so repeated spaces are fine. Drag reads numbers 0 and 1 as
		// the start and 2 and 3 as the end, and fewer numbers throw.
		string[] numbers = args.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		return new Vector2(float.Parse(numbers[first], CultureInfo.InvariantCulture), float.Parse(numbers[first + 1], CultureInfo.InvariantCulture));
	}

	/// <summary>Runs the frames of that much game time, leaving the cloud's worker threads time to answer.</summary>
	private static void Run(float seconds)
	{
		for (float t = 0; t < seconds && !Host.Quitted; t += Engine.FrameTime)
		{
			Host.RunFrames(1);
			Thread.Sleep(1);
		}
	}
}
