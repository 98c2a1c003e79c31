// Stand-in for the SPFacebook wrapper of the native plug-ins: its result type and delegate.
public class SPFacebook
{
	public delegate void FB_Delegate(FB_Result result);
}

public class FB_Result
{
	public readonly string RawData;
	public readonly string Error;

	public FB_Result(string rawData, string error)
	{
		RawData = rawData;
		Error = error;
	}

	public bool IsSucceeded
	{
		get { return string.IsNullOrEmpty(Error); }
	}
}
