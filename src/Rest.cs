using System;

/// <summary>
/// Web requests. Failures are reported through ErrorCallback(reason, retry).
/// </summary>
public static class Rest
{
	public static Action<string, Action> ErrorCallback;
}
