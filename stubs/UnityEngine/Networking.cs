// Stand-in for the Unity engine: UnityWebRequest and WWW, doing real HTTP through .NET.
using System;
using System.IO;
using System.Net;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    public class UnityWebRequest : IDisposable
    {
        public const string kHttpVerbGET = "GET";
        public const string kHttpVerbPOST = "POST";

        private readonly WebHeaderCollection headers = new WebHeaderCollection();

        public string method { get; set; } = kHttpVerbGET;
        public Uri uri { get; set; }
        public DownloadHandlerBuffer downloadHandler { get; set; }
        public UploadHandlerRaw uploadHandler { get; set; }

        /// <summary>
        /// True only when no HTTP answer came back.
        /// </summary>
        public bool isNetworkError { get; private set; }

        public void SetRequestHeader(string name, string value)
        {
            headers[name] = value;
        }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            var operation = new UnityWebRequestAsyncOperation();
            // The request runs on a thread-pool task, and isDone is set from that task rather than
            // by the engine's own loop as in Unity.
            Task.Run(() =>
            {
                try
                {
                    Send();
                }
                finally
                {
                    operation.isDone = true;
                }
            });
            return operation;
        }

        private void Send()
        {
            try
            {
                var request = (HttpWebRequest)WebRequest.Create(uri);
                request.Method = method;
                request.Proxy = null;
                foreach (string name in headers.AllKeys)
                {
                    if (name.Equals("Content-Type", StringComparison.OrdinalIgnoreCase))
                        request.ContentType = headers[name];
                    else
                        request.Headers[name] = headers[name];
                }
                if (uploadHandler != null)
                {
                    using (Stream body = request.GetRequestStream())
                        body.Write(uploadHandler.data, 0, uploadHandler.data.Length);
                }
                HttpWebResponse response;
                try
                {
                    // An answer with an error status still fills downloadHandler here, but this
                    // stub has no isHttpError or responseCode, so callers cannot tell it from a
                    // success as they can in Unity.
                    response = (HttpWebResponse)request.GetResponse();
                }
                catch (WebException e) when (e.Response != null)
                {
                    response = (HttpWebResponse)e.Response;
                }
                using (response)
                using (var reader = new StreamReader(response.GetResponseStream()))
                {
                    string text = reader.ReadToEnd();
                    if (downloadHandler != null)
                        downloadHandler.text = text;
                }
            }
            catch (Exception e) when (e is WebException || e is IOException || e is UriFormatException)
            {
                isNetworkError = true;
            }
        }

        /// <summary>
        /// Empty here; Unity's Dispose releases the request's native resources.
        /// </summary>
        public void Dispose()
        {
        }
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
    }

    public class DownloadHandlerBuffer
    {
        public string text { get; internal set; } = "";
    }

    public class UploadHandlerRaw
    {
        internal readonly byte[] data;

        public UploadHandlerRaw(byte[] data)
        {
            this.data = data;
        }
    }
}

namespace UnityEngine
{
    /// <summary>
    /// Downloads a URL in the background; progress, error and bytes as in Unity.
    /// </summary>
    public class WWW
    {
        private volatile bool done;
        private long received;
        private long total = -1;

        public WWW(string url)
        {
            Task.Run(() => Download(url));
        }

        public bool isDone => done;
        public float progress => done ? 1f : total > 0 ? (float)received / total : 0f;
        public string error { get; private set; }
        public byte[] bytes { get; private set; } = new byte[0];

        private void Download(string url)
        {
            try
            {
                var request = (HttpWebRequest)WebRequest.Create(url);
                request.Proxy = null;
                using (var response = (HttpWebResponse)request.GetResponse())
                using (Stream stream = response.GetResponseStream())
                using (var memory = new MemoryStream())
                {
                    total = response.ContentLength;
                    var buffer = new byte[81920];
                    int read;
                    while ((read = stream.Read(buffer, 0, buffer.Length)) > 0)
                    {
                        memory.Write(buffer, 0, read);
                        received += read;
                    }
                    bytes = memory.ToArray();
                }
            }
            catch (Exception e)
            {
                error = e.Message;
            }
            finally
            {
                done = true;
            }
        }
    }
}
