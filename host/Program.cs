using System;
using System.IO;

using UnityEngine;

/// <summary>
/// The engine's part: builds the scene, runs frames and takes typed commands until the end of input.
/// </summary>
public static class Program
{
	public const int StartFrames = 3;

	public static void Main(string[] args)
	{
		if(Environment.GetEnvironmentVariable("PLAYERPREFS") == null)
			Environment.SetEnvironmentVariable("PLAYERPREFS", Path.Combine(Directory.GetCurrentDirectory(), "PlayerPrefs.txt"));

		Scene.Build();
		for(int i = 0; i < StartFrames; i++)
			Engine.Step(Commands.FrameTime);

		string line;
		while((line = Console.ReadLine()) != null)
			Commands.Run(line, Console.Out);

		PlayerPrefs.Save();
	}
}
