/*
 * Keeps the last thirty messages and shows them in a label, oldest first and newest last; the
 * static Log only writes to the console.
 */
using UnityEngine;

public sealed class DebugInfo : MonoBehaviour
{
	public UILabel	lbDebug;
	
	private string[] sDebugLog = new string[30];
	
	public static void Log(string sMessage)
	{
		Debug.Log(sMessage);
	}
	
	public void LogMessage(string sItem)
	{
		
		if (null != lbDebug)
		{
			string sMessage = string.Empty;
			// Shifts each entry one slot down, dropping slot 29, and builds the text from slot 29
			// to slot 1 before appending the new item.
			for (int iItem = 29 ; iItem > 0; iItem--)
			{
				sDebugLog[iItem] = sDebugLog[iItem-1];
				sMessage += sDebugLog[iItem]+"\n";
			}
			sDebugLog[0] = sItem;
			sMessage += sItem;
			lbDebug.text = sMessage;
		}
	}	
}
