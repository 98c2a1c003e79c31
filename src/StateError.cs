using UnityEngine;

/// <summary>
/// The "Error" state: it logs the message it is given.
/// </summary>
public class StateError : State
{
	public StateError() : base("Error")
	{
	}

	public override void Begin(object arg)
	{
		Debug.LogError("[Error] " + arg);
	}
}
