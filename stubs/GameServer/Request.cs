// Stand-in for the game's servers: one request as received, with its query and body fields decoded.
using System;
using System.Collections.Generic;
using System.Net;
using System.Text;
using System.Text.Json;

namespace GameServer;

/// <summary>One field of a form (urlencoded or multipart), of a JSON object body or of the query.</summary>
public sealed class Field
{
    public string Name;
    public byte[] Data;
    public bool IsBinary;   // a multipart file part, or a part that is not text

    public string Text
    {
        get { return Encoding.UTF8.GetString(Data); }
    }
}

public sealed class Request
{
    private static readonly UTF8Encoding StrictUtf8 = new UTF8Encoding(false, true);

    public readonly string Path;
    private readonly string method;
    private readonly string rawUrl;
    private readonly string contentType;
    private readonly byte[] body;
    private readonly List<Field> query = new List<Field>();
    private readonly List<Field> fields = new List<Field>();
    private readonly string bodyKind;   // "form", "multipart", "json", "text", "binary" or "none"

    public Request(string method, string rawUrl, string contentType, byte[] body)
    {
        this.method = method;
        this.rawUrl = rawUrl;
        this.contentType = contentType ?? string.Empty;
        this.body = body;
        int q = rawUrl.IndexOf('?');
        Path = q < 0 ? rawUrl : rawUrl.Substring(0, q);
        if (q >= 0)
        {
            ParseUrlEncoded(rawUrl.Substring(q + 1), query);
        }
        bodyKind = ParseBody();
    }

    /// <summary>A field's value: from the body first, else from the query; null when absent.</summary>
    public string Get(string name)
    {
        Field field = GetField(name) ?? query.FindLast(f => f.Name == name);
        return field == null ? null : field.Text;
    }

    /// <summary>Whether the body is JSON.</summary>
    public bool BodyIsJson
    {
        get { return bodyKind == "json"; }
    }

    /// <summary>Whether text is JSON (null is not).</summary>
    public static bool IsJson(string text)
    {
        try
        {
            JsonDocument.Parse(text ?? string.Empty).Dispose();
            return true;
        }
        catch (JsonException)
        {
            return false;
        }
    }

    public Field GetField(string name)
    {
        return fields.FindLast(f => f.Name == name);
    }

    /// <summary>The text when the bytes are UTF-8 without control characters (tab and line ends aside), else null.</summary>
    public static string AsText(byte[] data)
    {
        string s;
        try
        {
            s = StrictUtf8.GetString(data);
        }
        catch (ArgumentException)
        {
            return null;
        }
        foreach (char c in s)
        {
            if (char.IsControl(c) && c != '\t' && c != '\r' && c != '\n')
            {
                return null;
            }
        }
        return s;
    }

    /// <summary>Writes the request's block: method, path with query, then the body.</summary>
    public void Describe(StringBuilder sb)
    {
        sb.Append(method).Append(' ').Append(rawUrl).Append('\n');
        if (bodyKind == "binary")
        {
            sb.Append("  body: ").Append(body.Length).Append(" bytes (binary)\n");
            return;
        }
        if (bodyKind == "none")
        {
            return;
        }
        sb.Append("  body (").Append(bodyKind).Append(", ").Append(body.Length).Append(" bytes):\n");
        if (bodyKind != "form" && bodyKind != "multipart")
        {
            Indent(sb, Encoding.UTF8.GetString(body), "    ", true);
            return;
        }
        foreach (Field f in fields)
        {
            sb.Append("    ").Append(f.Name);
            if (!f.IsBinary)
            {
                sb.Append(" = ");
                Indent(sb, f.Text, "      ", false);
                continue;
            }
            string text = AsText(f.Data);
            sb.Append(": ").Append(f.Data.Length).Append(" bytes").Append(text == null ? " (binary)\n" : ", UTF-8 text:\n");
            if (text != null)
            {
                Indent(sb, text, "      ", true);
            }
        }
    }

    private static void Indent(StringBuilder sb, string text, string pad, bool padFirst)
    {
        text = text.Replace("\r\n", "\n");
        string[] lines = (text.EndsWith("\n") ? text.Substring(0, text.Length - 1) : text).Split('\n');
        for (int i = 0; i < lines.Length; i++)
        {
            sb.Append(i > 0 || padFirst ? pad : string.Empty).Append(lines[i]).Append('\n');
        }
    }

    private string ParseBody()
    {
        if (body.Length == 0)
        {
            return "none";
        }
        string media = contentType.Split(';')[0].Trim().ToLowerInvariant();
        if (media == "multipart/form-data")
        {
            ParseMultipart(HeaderParam(contentType, "boundary"));
            return "multipart";
        }
        string text = AsText(body);
        if (text == null)
        {
            return "binary";
        }
        if ((media.EndsWith("json") || text.TrimStart().StartsWith("{")) && ParseJson(text))
        {
            return "json";
        }
        if (media == "application/x-www-form-urlencoded")
        {
            ParseUrlEncoded(text, fields);
            return "form";
        }
        return "text";
    }

    private bool ParseJson(string text)
    {
        try
        {
            using (JsonDocument doc = JsonDocument.Parse(text))
            {
                if (doc.RootElement.ValueKind == JsonValueKind.Object)
                {
                    foreach (JsonProperty p in doc.RootElement.EnumerateObject())
                    {
                        string value = p.Value.ValueKind == JsonValueKind.String ? p.Value.GetString() : p.Value.GetRawText();
                        fields.Add(new Field { Name = p.Name, Data = Encoding.UTF8.GetBytes(value) });
                    }
                }
            }
            return true;
        }
        catch (JsonException)
        {
            return false;
        }
    }

    private static void ParseUrlEncoded(string s, List<Field> into)
    {
        foreach (string pair in s.Split('&', StringSplitOptions.RemoveEmptyEntries))
        {
            int eq = pair.IndexOf('=');
            string key = eq < 0 ? pair : pair.Substring(0, eq);
            string value = eq < 0 ? string.Empty : pair.Substring(eq + 1);
            into.Add(new Field { Name = WebUtility.UrlDecode(key), Data = Encoding.UTF8.GetBytes(WebUtility.UrlDecode(value)) });
        }
    }

    /// <summary>A parameter of a header value such as `form-data; name="json"`, quotes removed.</summary>
    private static string HeaderParam(string header, string name)
    {
        foreach (string part in header.Split(';'))
        {
            int eq = part.IndexOf('=');
            if (eq > 0 && part.Substring(0, eq).Trim().Equals(name, StringComparison.OrdinalIgnoreCase))
            {
                return part.Substring(eq + 1).Trim().Trim('"');
            }
        }
        return null;
    }

    private void ParseMultipart(string boundary)
    {
        if (string.IsNullOrEmpty(boundary))
        {
            return;
        }
        byte[] delimiter = Encoding.ASCII.GetBytes("--" + boundary);
        byte[] nextDelimiter = Encoding.ASCII.GetBytes("\r\n--" + boundary);
        byte[] headerEnd = Encoding.ASCII.GetBytes("\r\n\r\n");
        int pos = IndexOf(delimiter, 0);
        while (pos >= 0)
        {
            pos += delimiter.Length;
            if (pos + 1 < body.Length && body[pos] == '-' && body[pos + 1] == '-')
            {
                return;
            }
            int headersStart = pos + 2;   // past the CRLF after the delimiter
            int headersStop = IndexOf(headerEnd, headersStart);
            int dataStart = headersStop + headerEnd.Length;
            int dataStop = headersStop < 0 ? -1 : IndexOf(nextDelimiter, dataStart);
            if (dataStop < 0)
            {
                return;
            }
            string disposition = null;
            string partType = null;
            foreach (string line in Encoding.UTF8.GetString(body, headersStart, headersStop - headersStart).Split("\r\n"))
            {
                if (line.StartsWith("Content-Disposition:", StringComparison.OrdinalIgnoreCase))
                {
                    disposition = line.Substring(20);
                }
                else if (line.StartsWith("Content-Type:", StringComparison.OrdinalIgnoreCase))
                {
                    partType = line.Substring(13).Trim();
                }
            }
            byte[] data = body.AsSpan(dataStart, dataStop - dataStart).ToArray();
            bool isFile = disposition != null && (HeaderParam(disposition, "filename") != null || HeaderParam(disposition, "filename*") != null);
            bool isText = partType == null || partType.StartsWith("text/", StringComparison.OrdinalIgnoreCase);
            fields.Add(new Field
            {
                Name = disposition == null ? string.Empty : HeaderParam(disposition, "name") ?? string.Empty,
                Data = data,
                IsBinary = isFile || !isText || AsText(data) == null,
            });
            pos = dataStop + 2;   // at the next delimiter
        }
    }

    private int IndexOf(byte[] needle, int start)
    {
        int found = body.AsSpan(Math.Min(start, body.Length)).IndexOf(needle);
        return found < 0 ? -1 : found + start;
    }
}
