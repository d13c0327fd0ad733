/*
 * Talks to a drawing-sharing REST API using gzip-compressed JSON, through HttpWebRequest's
 * Begin/End async calls, and hands back Task objects that the callbacks complete. Each public
 * method builds a request with MakeRequest and packs the request, the expected response type and
 * the task into a RequestState passed as async state. GETs go straight to OnGetResponse; a POST
 * first streams the serialized drawing in OnGetRequestStream. OnGetResponse either returns the
 * Location header or deserializes the body, and every failure goes to task.SetException.
 */
using Unity.IO.Compression;
using Newtonsoft.Json;
using System;
using System.IO;
using System.Net;
using Unity.Threading;
using UnityEngine;

public class HttpClient
{
	/// <summary>
	/// Relative paths from the public methods are appended directly to this base.
	/// </summary>
	public string baseUrl = Environment.GetEnvironmentVariable("SHARING_BASE_URL") ?? "http://api.example/api/";

	JsonSerializer _serializer = new JsonSerializer();

	/// <summary>
	/// Boxed into AsyncState and unboxed as a copy in each callback; its fields are references, so
	/// every copy completes the same task.
	/// </summary>
	struct RequestState
	{
		public HttpWebRequest request;
		public bool headerOnly;
		public Type responseType;
		public Task task;
	}

	HttpWebRequest MakeRequest(string url, string method)
	{
		Debug.Log(method + ": " + url);

		var request = WebRequest.Create(baseUrl + url) as HttpWebRequest;
		request.Method = method;
		// 30-second timeout; request and response bodies are both gzip, and a content type is set
		// only for methods that send a body.
		request.Timeout = 30000;
		request.Accept = "application/gzip";
		request.Headers["Accept-Encoding"] = "gzip";
		if (method == "POST" || method == "PUT")
		{
			request.ContentType = "application/gzip";
		}

		return request;
	}

	public Task<DrawingData> GetDrawing(string id)
	{
		var task = new Task<DrawingData>();
		var request = MakeRequest("drawings/" + id, "GET");
		var state = new RequestState
		{
			request = request,
			responseType = typeof (DrawingData),
			task = task
		};

		request.BeginGetResponse(delegate(IAsyncResult result) { OnGetResponse(result); }, state);

		return task;
	}

	public Task<string> PostDrawing(DrawingData drawing, bool shorten)
	{
		var task = new Task<string>();
		var request = MakeRequest("drawings", "POST");
		if (!shorten)
		{
			// Sent only when shortening is declined.
			request.Headers.Add("X-DisableShorten", "1");
		}
		var state = new RequestState
		{
			request = request,
			headerOnly = true,
			task = task
		};

		request.BeginGetRequestStream(delegate(IAsyncResult result) { OnGetRequestStream(drawing, result); }, state);

		return task;
	}

	public Task<AssetBundleInfo> GetBundle(string version)
	{
		var task = new Task<AssetBundleInfo>();
		var request = MakeRequest("bundle?version=" + version, "GET");
		var state = new RequestState
		{
			request = request,
			responseType = typeof (AssetBundleInfo),
			task = task
		};

		request.BeginGetResponse(delegate(IAsyncResult result) { OnGetResponse(result); }, state);

		return task;
	}

	/// <summary>
	/// The using blocks dispose writer, then gzip stream, then request stream, which flushes the
	/// compressed body completely before the response is requested.
	/// </summary>
	void OnGetRequestStream(object obj, IAsyncResult result)
	{
		var state = (RequestState) result.AsyncState;

		try
		{
			using (var requestStream = state.request.EndGetRequestStream(result))
			using (var gzipStream = new GZipStream(requestStream, CompressionMode.Compress))
			using (var gzipWriter = new StreamWriter(gzipStream))
			{
				_serializer.Serialize(gzipWriter, obj);
			}

			// The response is requested only after the whole body has been written.
			state.request.BeginGetResponse(delegate(IAsyncResult r) { OnGetResponse(r); }, state);
		}
		catch (Exception e)
		{
			state.task.SetException(e);
		}
	}

	void OnGetResponse(IAsyncResult result)
	{
		var state = (RequestState) result.AsyncState;

		try
		{
			using (var response = state.request.EndGetResponse(result) as HttpWebResponse)
			{
				if (state.headerOnly)
				{
					// A blank Location fails the task and includes the status code.
					var location = response.Headers["Location"];
					if (!string.IsNullOrEmpty(location))
					{
						state.task.SetResult(location);
					}
					else
					{
						state.task.SetException(new Exception("Location is blank, StatusCode: " + response.StatusCode));
					}
				}
				else
				{
					using (var responseStream = response.GetResponseStream())
					using (var gzipStream = new GZipStream(responseStream, CompressionMode.Decompress))
					using (var gzipReader = new StreamReader(gzipStream))
					{
						var obj = _serializer.Deserialize(gzipReader, state.responseType);
						state.task.SetResult(obj);
					}
				}
			}
		}
		catch (Exception e)
		{
			// Network errors, HTTP error statuses raised by EndGetResponse, and JSON failures all
			// end the task with an exception.
			state.task.SetException(e);
		}
	}
}
