// Stand-in only: plays the game's drawing-sharing server (the one src/Scripts/Services/HttpClient.cs talks to) for runs and
// tests. A small HttpListener on 127.0.0.1 and a free port: POST <base>drawings with a gzip-compressed JSON drawing stores it
// and answers 201 Created with a Location header ending in "?id=<id>"; GET <base>drawings/<id> serves it back gzip-compressed
// (404 for an unknown id). Point the game at it with the environment variable SHARING_BASE_URL = BaseUrl.
// Bounded: local only, at most MaxDrawings drawings of at most MaxBodyBytes compressed / MaxJsonBytes uncompressed each.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Net.Sockets;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;

namespace Plugins.StandIn
{
    public class SharingServerStandIn : IDisposable
    {
        public const int MaxBodyBytes = 4 * 1024 * 1024;
        public const int MaxJsonBytes = 16 * 1024 * 1024;
        public const int MaxDrawings = 1000;

        private readonly object _lock = new object();
        private readonly Dictionary<string, byte[]> _drawings = new Dictionary<string, byte[]>();
        private HttpListener _listener;
        private string _root;
        private int _lastId;

        // The URL the game's HttpClient uses as its baseUrl, e.g. "http://127.0.0.1:41234/api/" (null when stopped).
        public string BaseUrl { get; private set; }

        public int DrawingCount
        {
            get { lock (_lock) { return _drawings.Count; } }
        }

        // Starts listening on a free port of 127.0.0.1 and returns BaseUrl.
        public string Start()
        {
            if (_listener != null)
            {
                return BaseUrl;
            }
            HttpListenerException lastError = null;
            for (int attempt = 0; attempt < 10; attempt++)
            {
                int port = FreePort();
                HttpListener listener = new HttpListener();
                listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
                try
                {
                    listener.Start();
                }
                catch (HttpListenerException e)
                {
                    lastError = e;
                    listener.Close();
                    continue;
                }
                _listener = listener;
                _root = "http://127.0.0.1:" + port;
                BaseUrl = _root + "/api/";
                Task.Run(() => Listen(listener));
                return BaseUrl;
            }
            throw new InvalidOperationException("SharingServerStandIn could not find a free port", lastError);
        }

        public void Stop()
        {
            HttpListener listener = _listener;
            _listener = null;
            BaseUrl = null;
            if (listener != null)
            {
                listener.Close();
            }
        }

        public void Dispose()
        {
            Stop();
        }

        // The JSON text of a stored drawing, or null.
        public string GetDrawingJson(string id)
        {
            lock (_lock)
            {
                byte[] json;
                return id != null && _drawings.TryGetValue(id, out json) ? System.Text.Encoding.UTF8.GetString(json) : null;
            }
        }

        private static int FreePort()
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        private async Task Listen(HttpListener listener)
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = await listener.GetContextAsync().ConfigureAwait(false);
                }
                catch (Exception)
                {
                    return; // stopped
                }
                HttpListenerContext current = context;
                ThreadPool.QueueUserWorkItem(state => Handle(current));
            }
        }

        private void Handle(HttpListenerContext context)
        {
            HttpListenerResponse response = context.Response;
            try
            {
                Answer(context.Request, response);
            }
            catch (Exception)
            {
                TrySetStatus(response, 500);
            }
            finally
            {
                try
                {
                    response.Close();
                }
                catch (Exception)
                {
                }
            }
        }

        private void Answer(HttpListenerRequest request, HttpListenerResponse response)
        {
            string path = request.Url.AbsolutePath;
            if (path == "/api/drawings")
            {
                if (request.HttpMethod != "POST")
                {
                    response.StatusCode = 405;
                    return;
                }
                PostDrawing(request, response);
                return;
            }
            if (path.StartsWith("/api/drawings/", StringComparison.Ordinal))
            {
                if (request.HttpMethod != "GET")
                {
                    response.StatusCode = 405;
                    return;
                }
                GetDrawing(Uri.UnescapeDataString(path.Substring("/api/drawings/".Length)), response);
                return;
            }
            response.StatusCode = 404;
        }

        private void PostDrawing(HttpListenerRequest request, HttpListenerResponse response)
        {
            if (request.ContentType == null || !request.ContentType.StartsWith("application/gzip", StringComparison.OrdinalIgnoreCase))
            {
                response.StatusCode = 415;
                return;
            }
            byte[] compressed = ReadAtMost(request.InputStream, MaxBodyBytes);
            if (compressed == null)
            {
                response.StatusCode = 413;
                return;
            }
            byte[] json;
            try
            {
                using (GZipStream gzip = new GZipStream(new MemoryStream(compressed), CompressionMode.Decompress))
                {
                    json = ReadAtMost(gzip, MaxJsonBytes);
                }
                if (json == null)
                {
                    response.StatusCode = 413;
                    return;
                }
                using (JsonDocument document = JsonDocument.Parse(json))
                {
                    if (document.RootElement.ValueKind != JsonValueKind.Object)
                    {
                        response.StatusCode = 400;
                        return;
                    }
                }
            }
            catch (Exception)
            {
                response.StatusCode = 400;
                return;
            }

            string id;
            lock (_lock)
            {
                if (_drawings.Count >= MaxDrawings)
                {
                    response.StatusCode = 507;
                    return;
                }
                _lastId++;
                id = _lastId.ToString(System.Globalization.CultureInfo.InvariantCulture);
                _drawings[id] = json;
            }
            response.StatusCode = 201;
            response.AddHeader("Location", _root + "/share?id=" + id);
        }

        private void GetDrawing(string id, HttpListenerResponse response)
        {
            byte[] json;
            lock (_lock)
            {
                if (!_drawings.TryGetValue(id, out json))
                {
                    response.StatusCode = 404;
                    return;
                }
            }
            MemoryStream body = new MemoryStream();
            using (GZipStream gzip = new GZipStream(body, CompressionMode.Compress, true))
            {
                gzip.Write(json, 0, json.Length);
            }
            response.StatusCode = 200;
            response.ContentType = "application/gzip";
            response.ContentLength64 = body.Length;
            body.Position = 0;
            body.CopyTo(response.OutputStream);
        }

        // The whole stream, or null when it holds more than limit bytes.
        private static byte[] ReadAtMost(Stream stream, int limit)
        {
            MemoryStream result = new MemoryStream();
            byte[] buffer = new byte[81920];
            int read;
            while ((read = stream.Read(buffer, 0, buffer.Length)) > 0)
            {
                if (result.Length + read > limit)
                {
                    return null;
                }
                result.Write(buffer, 0, read);
            }
            return result.ToArray();
        }

        private static void TrySetStatus(HttpListenerResponse response, int status)
        {
            try
            {
                response.StatusCode = status;
            }
            catch (Exception)
            {
            }
        }
    }
}
