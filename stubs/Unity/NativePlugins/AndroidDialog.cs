// Stand-in for the Android native dialog plug-in: no device here, so the dialog shown waits for
// its answer from a call of the stand-in, Current.Click(result) (a test or the host).
using UnityEngine;

public enum AndroidDialogResult
{
	YES,
	NO,
	CLOSED
}

public class AndroidDialog
{
	public event ActionCompleteHandler ActionComplete;

	public static AndroidDialog Current { get; private set; }

	public static AndroidDialog Create(string title, string message, string yes, string no)
	{
		Debug.Log("[AndroidDialog] " + title + ": " + message + " [" + yes + "/" + no + "]");
		Current = new AndroidDialog();
		return Current;
	}

	/// <summary>Stand-in only: answers the dialog as the player would.</summary>
	public void Click(AndroidDialogResult result)
	{
		if (Current == this)
		{
			Current = null;
		}
		if (ActionComplete != null)
		{
			ActionComplete(result);
		}
	}

	public delegate void ActionCompleteHandler(AndroidDialogResult result);
}
