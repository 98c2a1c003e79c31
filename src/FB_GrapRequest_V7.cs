/// <summary>
/// Runs a Facebook Graph API request and returns its outcome as an FB_Result. Each constructor
/// stores the callback and starts the request at once. GraphCallback then turns the IGraphResult
/// into an FB_Result and hands it to that callback.
/// </summary>
public class FB_GrapRequest_V7 {
	private SPFacebook.FB_Delegate _Callback;

	public FB_GrapRequest_V7(string query, Facebook.Unity.HttpMethod method, SPFacebook.FB_Delegate callback) {
		this._Callback = callback;
		// The request starts inside the constructor, so _Callback must be assigned before this
		// line; this overload sends no form data.
		Facebook.Unity.FB.API(query, method, new Facebook.Unity.FacebookDelegate<Facebook.Unity.IGraphResult>(this.GraphCallback), (System.Collections.Generic.IDictionary<string, string>)null);
	}
	
	public FB_GrapRequest_V7( string query, Facebook.Unity.HttpMethod method, SPFacebook.FB_Delegate callback, UnityEngine.WWWForm form ) {
		this._Callback = callback;
		Facebook.Unity.FB.API(query, method, new Facebook.Unity.FacebookDelegate<Facebook.Unity.IGraphResult>(this.GraphCallback), form);
	}
	
	private void GraphCallback(Facebook.Unity.IGraphResult result) {
		FB_Result newResult;
		
		if (result == null) {
			// A missing result still reaches the caller, with empty raw text and a "Null Response"
			// error.
			newResult = new FB_Result(string.Empty, "Null Response");
		} else {
			newResult = new FB_Result(result.RawResult, result.Error);
		}
		
		this._Callback(newResult);
	}
}
