using System;

/// <summary>
/// A task event sent through MesManager.Check: which counter (id) and by how much.
/// </summary>
public class TaskEventArgs : EventArgs
{
	public string id;
	public int amount;
}
