using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine stand-in and the game keep static state: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts the game as the start does (the same scene, the same typed commands), in a save folder of its own.
public static class Game
{
	public static string SaveDir;

	// A first run in an empty save folder; keepSaves starts again over the saves of the run before (a restart).
	public static void Start(bool keepSaves = false)
	{
		if (!keepSaves || SaveDir == null)
		{
			SaveDir = Path.Combine(Path.GetTempPath(), "program-tests", Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(SaveDir);
		}
		Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", SaveDir);
		Commands.Start();
	}

	// Runs typed commands, one a line, and returns all they printed.
	public static string Run(params string[] lines)
	{
		return string.Concat(lines.Select(Commands.Run));
	}

	public static string Screen() { return Commands.Run("screen"); }

	public static T Find<T>() where T : UnityEngine.Object { return (T)UnityEngine.Object.FindObjectOfType(typeof(T)); }
}
