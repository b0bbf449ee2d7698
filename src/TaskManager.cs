using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 每日任务: the tasks of Game/Tasks.txt keyed by ID ("TaskN"). Each counts the MesManager events
/// with its eventId (Task8 counts "Enemy8", chests); progress is kept in the "<ID>.progress" prefs.
/// It subscribes in Awake, so the first use of Instance is enough before MesManager.Check.
/// </summary>
public class TaskManager : MonoSingletion<TaskManager>
{
	public class TaskInfo
	{
		public string ID;
		public string eventId;		// TaskEventArgs.id counted by this task
	}

	public Dictionary<string, TaskInfo> dictionary = new Dictionary<string, TaskInfo>();

	private MesManager _mesManager;

	void Awake()
	{
		TaskInfo[] tasks = ResourceManager.DeserializeFromTextFile<TaskInfo[]>("Game/Tasks.txt");
		for (int i = 0; i < tasks.Length; i++)
		{
			dictionary[tasks[i].ID] = tasks[i];
		}

		_mesManager = MesManager.Instance;
		_mesManager.checkEvent += OnCheck;
	}

	void OnCheck(object sender, TaskEventArgs e)
	{
		foreach (TaskInfo task in dictionary.Values)
		{
			if (task.eventId == e.id)
			{
				PlayerPrefs.SetInt(task.ID + ".progress", GetProgress(task.ID) + e.amount);
			}
		}
		PlayerPrefs.Save();
	}

	public int GetProgress(string taskId)
	{
		return PlayerPrefs.GetInt(taskId + ".progress");
	}

	void OnDestroy()
	{
		if (_mesManager != null)
		{
			_mesManager.checkEvent -= OnCheck;
		}
	}
}
