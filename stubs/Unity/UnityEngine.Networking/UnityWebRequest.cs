// Stand-in for UnityEngine.Networking.UnityWebRequest: hands on to HttpClient. The request runs in
// the background; the operation it returns is done, for a coroutine yielding on it, once the
// answer has come.
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
	public class UnityWebRequestAsyncOperation : AsyncOperation
	{
	}

	public class DownloadHandler
	{
		public string text { get; internal set; }
	}

	public class UnityWebRequest : IDisposable
	{
		private static readonly HttpClient s_http = new HttpClient();
		private readonly string m_url;
		private readonly string m_postData;

		private UnityWebRequest(string url, string postData)
		{
			m_url = url;
			m_postData = postData;
		}

		public bool isNetworkError { get; private set; }
		public bool isHttpError { get; private set; }
		public DownloadHandler downloadHandler { get; } = new DownloadHandler();

		public static UnityWebRequest Post(string url, string postData)
		{
			return new UnityWebRequest(url, postData);
		}

		public UnityWebRequestAsyncOperation SendWebRequest()
		{
			UnityWebRequestAsyncOperation operation = new UnityWebRequestAsyncOperation();
			Task.Run(() =>
			{
				try
				{
					HttpResponseMessage response = s_http.PostAsync(m_url, new StringContent(m_postData)).Result;
					isHttpError = (int)response.StatusCode >= 400;
					downloadHandler.text = response.Content.ReadAsStringAsync().Result;
				}
				catch (Exception)
				{
					isNetworkError = true;
				}
				operation.isDone = true;
			});
			return operation;
		}

		public void Dispose()
		{
		}
	}
}
