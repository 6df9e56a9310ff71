using System;
using UnityEngine;

// The start: plays the Unity player's part. Builds the main scene, runs a frame, then reads one command a line
// from standard input until its end (see Commands), echoing each command and what it printed.
public static class Program
{
	public static void Main(string[] args)
	{
		Commands.Start();
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			if (line.Trim().Length == 0) continue;
			Console.WriteLine("> " + line);
			Console.Write(Commands.Run(line));
			if (UnityPlayer.QuitRequested) { Console.WriteLine("(the game quit)"); break; }
		}
	}
}
