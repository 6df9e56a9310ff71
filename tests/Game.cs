using System;
using System.IO;
using System.Linq;
using System.Reflection;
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
		foreach (var a in new[] { typeof(H_Core).Assembly, typeof(PhotonNetwork).Assembly, typeof(SimpleFogOfWar.FogOfWarSystem).Assembly })
			ResetStatics(a);
		Commands.Start();
	}

	// The game keeps its state in statics: set them back to what a new process starts with.
	static void ResetStatics(Assembly assembly)
	{
		foreach (Type t in assembly.GetTypes().Where(t => !t.ContainsGenericParameters))
		{
			foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				if (!f.IsLiteral && !f.IsInitOnly) f.SetValue(null, null);
			// Reflection won't run a type initializer twice: call its code directly.
			if (t.TypeInitializer != null)
				unsafe { ((delegate*<void>)t.TypeInitializer.MethodHandle.GetFunctionPointer())(); }
		}
	}

	// Runs typed commands, one a line, and returns all they printed.
	public static string Run(params string[] lines)
	{
		return string.Concat(lines.Select(Commands.Run));
	}

	// A new game from the main menu's Play button: no tutorial, then difficulty button 1 (high), 2 (low) or 3 (mid);
	// the world map shows.
	public static void NewGame(int difficultyButton = 3)
	{
		Run("press Canvas/Menu/Play", "press Canvas/Message/MsgWin/Buttons/Btn2",
			"press Canvas/Message/MsgWin/Buttons/Btn" + difficultyButton, "frames 100");
	}

	// A new game, then off the map to sea.
	public static Ship NewGameAtSea()
	{
		NewGame();
		Run("press Canvas/UI/Map/Exit/ToSea", "frames 100");
		return T_Core.MyShip;
	}

	public static string Screen() { return Commands.Run("screen"); }

	// 20 frames of sailing as the player steers for point p (A or D, as it lies off the bow); returns how far it was.
	public static float SteerFor(Vector3 p)
	{
		Ship me = T_Core.MyShip;
		Vector3 d = p - me.transform.position;
		float turn = Mathf.DeltaAngle(me.Ship_RotationCurr360, Mathf.Atan2(-d.x, -d.z) * Mathf.Rad2Deg);
		Run(turn > 5f ? "hold D" : turn < -5f ? "hold A" : "frames 1", "frames 20", "release A", "release D");
		return d.magnitude;
	}

	public static T Find<T>() where T : UnityEngine.Object { return (T)UnityEngine.Object.FindObjectOfType(typeof(T)); }
}
