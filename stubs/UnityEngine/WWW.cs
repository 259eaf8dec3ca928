// Stand-in for the game engine's UnityEngine API: WWW and WWWForm (the request runs with HttpClient when the WWW is made).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, IDisposable
    {
        private static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(5) };

        private readonly string requestUrl;
        private byte[] responseBytes = new byte[0];
        private string errorText;
        private Dictionary<string, string> headersReceived =
            new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        public WWW(string url)
            : this(url, null, null)
        {
        }

        public WWW(string url, WWWForm form)
            : this(url, form == null ? null : form.data, form == null ? null : form.headers)
        {
        }

        public WWW(string url, byte[] postData)
            : this(url, postData, null)
        {
        }

        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            requestUrl = url;
            Send(url, postData, headers);
        }

        public string url
        {
            get { return requestUrl; }
        }

        public bool isDone
        {
            get { return true; }
        }

        public float progress
        {
            get { return 1f; }
        }

        public string error
        {
            get { return errorText; }
        }

        public byte[] bytes
        {
            get { return responseBytes; }
        }

        public string text
        {
            get
            {
                string value = Encoding.UTF8.GetString(responseBytes);
                return value.Length > 0 && value[0] == '\uFEFF' ? value.Substring(1) : value;
            }
        }

        public Dictionary<string, string> responseHeaders
        {
            get { return headersReceived; }
        }

        public override bool keepWaiting
        {
            get { return false; }
        }

        public void Dispose()
        {
        }

        private void Send(string url, byte[] postData, Dictionary<string, string> headers)
        {
            if (string.IsNullOrEmpty(url))
            {
                errorText = "empty url";
                return;
            }
            Uri target;
            try
            {
                target = Redirect(new Uri(url));
            }
            catch (UriFormatException)
            {
                errorText = "invalid url: " + url;
                return;
            }
            try
            {
                HttpRequestMessage request = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, target);
                if (postData != null)
                {
                    request.Content = new ByteArrayContent(postData);
                    request.Content.Headers.ContentType = new MediaTypeHeaderValue("application/x-www-form-urlencoded");
                }
                if (headers != null)
                {
                    foreach (KeyValuePair<string, string> header in headers)
                    {
                        if (request.Content != null
                            && string.Equals(header.Key, "Content-Type", StringComparison.OrdinalIgnoreCase))
                        {
                            request.Content.Headers.Remove("Content-Type");
                            request.Content.Headers.TryAddWithoutValidation("Content-Type", header.Value);
                        }
                        else if (!request.Headers.TryAddWithoutValidation(header.Key, header.Value) && request.Content != null)
                        {
                            request.Content.Headers.TryAddWithoutValidation(header.Key, header.Value);
                        }
                    }
                }
                using (HttpResponseMessage response = client.Send(request))
                {
                    using (MemoryStream buffer = new MemoryStream())
                    {
                        response.Content.ReadAsStream().CopyTo(buffer);
                        responseBytes = buffer.ToArray();
                    }
                    headersReceived["STATUS"] = "HTTP/" + response.Version + " " + (int)response.StatusCode + " " + response.ReasonPhrase;
                    foreach (KeyValuePair<string, IEnumerable<string>> header in response.Headers)
                    {
                        headersReceived[header.Key] = string.Join(", ", header.Value);
                    }
                    foreach (KeyValuePair<string, IEnumerable<string>> header in response.Content.Headers)
                    {
                        headersReceived[header.Key] = string.Join(", ", header.Value);
                    }
                    int code = (int)response.StatusCode;
                    if (code < 200 || code > 299)
                    {
                        errorText = code + " " + response.ReasonPhrase;
                    }
                }
            }
            catch (Exception e)
            {
                errorText = e is OperationCanceledException ? "Request timeout" : Describe(e);
            }
        }

        private static string Describe(Exception e)
        {
            Exception inner = e;
            while (inner.InnerException != null && inner is HttpRequestException)
            {
                inner = inner.InnerException;
            }
            return string.IsNullOrEmpty(inner.Message) ? e.Message : inner.Message;
        }

        private static Uri Redirect(Uri original)
        {
            string server = Environment.GetEnvironmentVariable("WWW_SERVER");
            if (string.IsNullOrEmpty(server))
            {
                return original;
            }
            return new Uri(server.TrimEnd('/') + original.PathAndQuery);
        }
    }

    public class WWWForm
    {
        private readonly List<Part> parts = new List<Part>();
        private readonly string boundary = "----StandInFormBoundary" + Guid.NewGuid().ToString("N");

        public void AddField(string fieldName, string value)
        {
            parts.Add(new Part
            {
                Name = fieldName,
                Content = Encoding.UTF8.GetBytes(value ?? string.Empty),
                MimeType = "text/plain; charset=\"utf-8\"",
            });
        }

        public void AddField(string fieldName, int i)
        {
            AddField(fieldName, i.ToString(System.Globalization.CultureInfo.InvariantCulture));
        }

        public void AddBinaryData(string fieldName, byte[] contents)
        {
            AddBinaryData(fieldName, contents, null, null);
        }

        public void AddBinaryData(string fieldName, byte[] contents, string fileName)
        {
            AddBinaryData(fieldName, contents, fileName, null);
        }

        public void AddBinaryData(string fieldName, byte[] contents, string fileName, string mimeType)
        {
            parts.Add(new Part
            {
                Name = fieldName,
                FileName = string.IsNullOrEmpty(fileName) ? fieldName + ".dat" : fileName,
                Content = contents ?? new byte[0],
                MimeType = string.IsNullOrEmpty(mimeType) ? "application/octet-stream" : mimeType,
            });
        }

        public Dictionary<string, string> headers
        {
            get
            {
                return new Dictionary<string, string>
                {
                    { "Content-Type", "multipart/form-data; boundary=\"" + boundary + "\"" },
                };
            }
        }

        public byte[] data
        {
            get
            {
                using (MemoryStream stream = new MemoryStream())
                {
                    foreach (Part part in parts)
                    {
                        StringBuilder head = new StringBuilder();
                        head.Append("--").Append(boundary).Append("\r\n");
                        head.Append("Content-Disposition: form-data; name=\"").Append(part.Name).Append('"');
                        if (part.FileName != null)
                        {
                            head.Append("; filename=\"").Append(part.FileName).Append('"');
                        }
                        head.Append("\r\nContent-Type: ").Append(part.MimeType).Append("\r\n\r\n");
                        Write(stream, Encoding.UTF8.GetBytes(head.ToString()));
                        Write(stream, part.Content);
                        Write(stream, Encoding.ASCII.GetBytes("\r\n"));
                    }
                    Write(stream, Encoding.ASCII.GetBytes("--" + boundary + "--\r\n"));
                    return stream.ToArray();
                }
            }
        }

        private static void Write(Stream stream, byte[] bytes)
        {
            stream.Write(bytes, 0, bytes.Length);
        }

        private sealed class Part
        {
            public string Name;
            public string FileName;
            public string MimeType;
            public byte[] Content;
        }
    }
}
