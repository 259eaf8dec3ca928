// Stand-in for the game engine's UnityEngine API: WWW and WWWForm (the request runs with HttpClient when the WWW is made).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;

namespace UnityEngine;

/// <summary>Done once constructed: GET without body, else POST. With WWW_SERVER set, the request goes to that
/// base with the original path and query. error is null on a 2xx answer.</summary>
public class WWW : CustomYieldInstruction, IDisposable
{
    /// <summary>
    /// Requests here fail with "Request timeout" after five seconds. Unity's WWW has no timeout of
    /// its own.
    /// </summary>
    private static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(5) };

    private byte[] responseBytes = new byte[0];

    public WWW(string url) : this(url, null, null)
    {
    }

    public WWW(string url, WWWForm form) : this(url, form == null ? null : form.data, form == null ? null : form.headers)
    {
    }

    public WWW(string url, byte[] postData) : this(url, postData, null)
    {
    }

    public WWW(string url, byte[] postData, Dictionary<string, string> headers)
    {
        this.url = url;
        // The request runs to the end inside the constructor and blocks the caller. Unity's WWW
        // starts the request in the background and keeps isDone false until it finishes.
        Send(postData, headers);
    }

    public string url { get; }

    public bool isDone
    {
        get { return true; }
    }

    public string error { get; private set; }

    public string text
    {
        get { return Decode(responseBytes); }
    }

    public Dictionary<string, string> responseHeaders { get; } = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

    public override bool keepWaiting
    {
        get { return false; }
    }

    public void Dispose()
    {
    }

    /// <summary>UTF-8 text without a leading byte order mark.</summary>
    internal static string Decode(byte[] data)
    {
        string value = Encoding.UTF8.GetString(data);
        return value.Length > 0 && value[0] == '\uFEFF' ? value.Substring(1) : value;
    }

    private void Send(byte[] postData, Dictionary<string, string> headers)
    {
        if (string.IsNullOrEmpty(url))
        {
            error = "empty url";
            return;
        }
        Uri target;
        try
        {
            target = new Uri(url);
            string server = Environment.GetEnvironmentVariable("WWW_SERVER");
            if (!string.IsNullOrEmpty(server))
            {
                target = new Uri(server.TrimEnd('/') + target.PathAndQuery);
            }
        }
        catch (UriFormatException)
        {
            error = "invalid url: " + url;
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
            foreach (KeyValuePair<string, string> header in headers ?? new Dictionary<string, string>())
            {
                if (request.Content != null && string.Equals(header.Key, "Content-Type", StringComparison.OrdinalIgnoreCase))
                {
                    request.Content.Headers.Remove("Content-Type");
                    request.Content.Headers.TryAddWithoutValidation("Content-Type", header.Value);
                }
                else if (!request.Headers.TryAddWithoutValidation(header.Key, header.Value) && request.Content != null)
                {
                    request.Content.Headers.TryAddWithoutValidation(header.Key, header.Value);
                }
            }
            using (HttpResponseMessage response = client.Send(request))
            {
                MemoryStream buffer = new MemoryStream();
                response.Content.ReadAsStream().CopyTo(buffer);
                responseBytes = buffer.ToArray();
                responseHeaders["STATUS"] = "HTTP/" + response.Version + " " + (int)response.StatusCode + " " + response.ReasonPhrase;
                foreach (KeyValuePair<string, IEnumerable<string>> header in response.Headers)
                {
                    responseHeaders[header.Key] = string.Join(", ", header.Value);
                }
                foreach (KeyValuePair<string, IEnumerable<string>> header in response.Content.Headers)
                {
                    responseHeaders[header.Key] = string.Join(", ", header.Value);
                }
                int code = (int)response.StatusCode;
                if (code < 200 || code > 299)
                {
                    error = code + " " + response.ReasonPhrase;
                }
            }
        }
        catch (Exception e)
        {
            Exception inner = e;
            while (inner.InnerException != null && inner is HttpRequestException)
            {
                inner = inner.InnerException;
            }
            error = e is OperationCanceledException ? "Request timeout" : string.IsNullOrEmpty(inner.Message) ? e.Message : inner.Message;
        }
    }
}

/// <summary>A multipart/form-data body.</summary>
public class WWWForm
{
    private readonly MemoryStream body = new MemoryStream();
    private readonly string boundary = "----StandInFormBoundary" + Guid.NewGuid().ToString("N");

    public void AddField(string fieldName, string value)
    {
        AddPart(fieldName, null, Encoding.UTF8.GetBytes(value ?? string.Empty), "text/plain; charset=\"utf-8\"");
    }

    public void AddField(string fieldName, int i)
    {
        AddField(fieldName, i.ToString(CultureInfo.InvariantCulture));
    }

    public void AddBinaryData(string fieldName, byte[] contents, string fileName = null, string mimeType = null)
    {
        AddPart(fieldName, string.IsNullOrEmpty(fileName) ? fieldName + ".dat" : fileName, contents ?? new byte[0],
            string.IsNullOrEmpty(mimeType) ? "application/octet-stream" : mimeType);
    }

    private void AddPart(string name, string fileName, byte[] content, string mimeType)
    {
        string head = "--" + boundary + "\r\nContent-Disposition: form-data; name=\"" + name + "\""
            + (fileName == null ? string.Empty : "; filename=\"" + fileName + "\"")
            + "\r\nContent-Type: " + mimeType + "\r\n\r\n";
        Write(Encoding.UTF8.GetBytes(head), body);
        Write(content, body);
        Write(Encoding.ASCII.GetBytes("\r\n"), body);
    }

    public Dictionary<string, string> headers
    {
        get
        {
            // This stub always sends a multipart body. Unity's WWWForm sends
            // application/x-www-form-urlencoded when only AddField was used, and switches to
            // multipart once binary data is added.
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
            MemoryStream stream = new MemoryStream();
            Write(body.ToArray(), stream);
            Write(Encoding.ASCII.GetBytes("--" + boundary + "--\r\n"), stream);
            return stream.ToArray();
        }
    }

    private static void Write(byte[] bytes, Stream stream)
    {
        stream.Write(bytes, 0, bytes.Length);
    }
}
