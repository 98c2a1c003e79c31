using UnityEngine;

/// <summary>
/// A server reply as handed to the callbacks: its attachment, or the error.
/// </summary>
public class CEventDTO
{
	public object Attachment;
	public CError Error;

	/// <summary>True when the server answered without an error.</summary>
	public bool Validate()
	{
		return Error == null;
	}

	/// <summary>True when the server answered without an error and the attachment is a T.</summary>
	public bool Validate<T>(bool shouldLogError, bool isAttachmentRequired)
	{
		bool isValid = Error == null && (Attachment is T || (!isAttachmentRequired && Attachment == null));
		if (!isValid && shouldLogError)
		{
			Debug.LogWarning("[CEventDTO] expected a " + typeof(T).Name + " but got " + (Error != null ? "error " + Error.Type : (Attachment != null ? Attachment.GetType().Name : "nothing")));
		}
		return isValid;
	}
}
