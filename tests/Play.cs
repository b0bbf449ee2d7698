using System.IO;

using UnityEngine;

/// <summary>
/// Drives the game as a user does: the host's scene, then the host's typed commands.
/// </summary>
public static class Play
{
	// a fresh engine and the host's scene, run to the title screen
	public static void Boot()
	{
		Engine.Reset();
		Scene.Build();
		for(int i = 0; i < Program.StartFrames; i++)
			Engine.Step(Commands.FrameTime);
	}

	// runs the commands, one a line, and returns what they printed
	public static string Run(params string[] lines)
	{
		StringWriter output = new StringWriter();
		foreach(string line in lines)
			Commands.Run(line, output);
		return output.ToString();
	}

	public static bool Active(string name)
	{
		return GameObject.Find(name) != null;
	}

	public static int Count(TileId id)
	{
		return GameObject.Find("/Inventory").GetComponent<Inventory>().GetItemCount(id);
	}
}
