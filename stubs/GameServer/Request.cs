// Stand-in for the game's servers: one request as received, with its query and body fields decoded.
using System;
using System.Collections.Generic;
using System.Net;
using System.Text;
using System.Text.Json;

namespace GameServer
{
    /// <summary>One field of a form (urlencoded or multipart) or of a JSON object body.</summary>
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

        public readonly string Method;
        public readonly string RawUrl;
        public readonly string Path;
        public readonly string ContentType;
        public readonly byte[] Body;
        public readonly List<KeyValuePair<string, string>> Query = new List<KeyValuePair<string, string>>();
        public readonly List<Field> Fields = new List<Field>();
        private readonly string bodyKind;   // "form", "multipart", "json", "text", "binary" or "none"

        public Request(string method, string rawUrl, string contentType, byte[] body)
        {
            Method = method;
            RawUrl = rawUrl;
            ContentType = contentType ?? string.Empty;
            Body = body;
            int q = rawUrl.IndexOf('?');
            Path = q < 0 ? rawUrl : rawUrl.Substring(0, q);
            if (q >= 0)
            {
                Query.AddRange(ParseUrlEncoded(rawUrl.Substring(q + 1)));
            }
            bodyKind = ParseBody();
        }

        /// <summary>A field's value: from the body first, else from the query; null when absent.</summary>
        public string Get(string name)
        {
            for (int i = Fields.Count - 1; i >= 0; i--)
            {
                if (Fields[i].Name == name)
                {
                    return Fields[i].Text;
                }
            }
            for (int i = Query.Count - 1; i >= 0; i--)
            {
                if (Query[i].Key == name)
                {
                    return Query[i].Value;
                }
            }
            return null;
        }

        public Field GetField(string name)
        {
            for (int i = Fields.Count - 1; i >= 0; i--)
            {
                if (Fields[i].Name == name)
                {
                    return Fields[i];
                }
            }
            return null;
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
            sb.Append(Method).Append(' ').Append(RawUrl).Append('\n');
            switch (bodyKind)
            {
                case "none":
                    break;
                case "form":
                case "multipart":
                    sb.Append("  body (").Append(bodyKind).Append(", ").Append(Body.Length).Append(" bytes):\n");
                    foreach (Field f in Fields)
                    {
                        if (f.IsBinary)
                        {
                            string text = AsText(f.Data);
                            sb.Append("    ").Append(f.Name).Append(": ").Append(f.Data.Length).Append(" bytes");
                            sb.Append(text == null ? " (binary)\n" : ", UTF-8 text:\n");
                            if (text != null)
                            {
                                Indent(sb, text, "      ");
                            }
                        }
                        else
                        {
                            sb.Append("    ").Append(f.Name).Append(" = ");
                            Indent(sb, f.Text, "      ", false);
                        }
                    }
                    break;
                case "binary":
                    sb.Append("  body: ").Append(Body.Length).Append(" bytes (binary)\n");
                    break;
                default:
                    sb.Append("  body (").Append(bodyKind).Append(", ").Append(Body.Length).Append(" bytes):\n");
                    Indent(sb, Encoding.UTF8.GetString(Body), "    ");
                    break;
            }
        }

        private static void Indent(StringBuilder sb, string text, string pad, bool padFirst = true)
        {
            text = text.Replace("\r\n", "\n");
            string[] lines = (text.EndsWith("\n") ? text.Substring(0, text.Length - 1) : text).Split('\n');
            for (int i = 0; i < lines.Length; i++)
            {
                if (i > 0 || padFirst)
                {
                    sb.Append(pad);
                }
                sb.Append(lines[i]).Append('\n');
            }
        }

        private string ParseBody()
        {
            if (Body.Length == 0)
            {
                return "none";
            }
            string media = ContentType.Split(';')[0].Trim().ToLowerInvariant();
            if (media == "multipart/form-data")
            {
                ParseMultipart(HeaderParam(ContentType, "boundary"));
                return "multipart";
            }
            string text = AsText(Body);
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
                foreach (KeyValuePair<string, string> kv in ParseUrlEncoded(text))
                {
                    Fields.Add(new Field { Name = kv.Key, Data = Encoding.UTF8.GetBytes(kv.Value) });
                }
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
                            Fields.Add(new Field { Name = p.Name, Data = Encoding.UTF8.GetBytes(value) });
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

        private static IEnumerable<KeyValuePair<string, string>> ParseUrlEncoded(string s)
        {
            foreach (string pair in s.Split('&', StringSplitOptions.RemoveEmptyEntries))
            {
                int eq = pair.IndexOf('=');
                string key = eq < 0 ? pair : pair.Substring(0, eq);
                string value = eq < 0 ? string.Empty : pair.Substring(eq + 1);
                yield return new KeyValuePair<string, string>(WebUtility.UrlDecode(key), WebUtility.UrlDecode(value));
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
            int pos = IndexOf(Body, delimiter, 0);
            while (pos >= 0)
            {
                pos += delimiter.Length;
                if (pos + 1 < Body.Length && Body[pos] == '-' && Body[pos + 1] == '-')
                {
                    return;
                }
                int headersStart = pos + 2;   // past the CRLF after the delimiter
                int headersStop = IndexOf(Body, headerEnd, headersStart);
                if (headersStop < 0)
                {
                    return;
                }
                int dataStart = headersStop + headerEnd.Length;
                int dataStop = IndexOf(Body, nextDelimiter, dataStart);
                if (dataStop < 0)
                {
                    return;
                }
                string headers = Encoding.UTF8.GetString(Body, headersStart, headersStop - headersStart);
                string disposition = null;
                string partType = null;
                foreach (string line in headers.Split("\r\n"))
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
                byte[] data = new byte[dataStop - dataStart];
                Array.Copy(Body, dataStart, data, 0, data.Length);
                bool isFile = disposition != null && (HeaderParam(disposition, "filename") != null || HeaderParam(disposition, "filename*") != null);
                bool isText = partType == null || partType.StartsWith("text/", StringComparison.OrdinalIgnoreCase);
                Fields.Add(new Field
                {
                    Name = disposition == null ? string.Empty : HeaderParam(disposition, "name") ?? string.Empty,
                    Data = data,
                    IsBinary = isFile || !isText || AsText(data) == null,
                });
                pos = dataStop + 2;   // at the next delimiter
            }
        }

        private static int IndexOf(byte[] haystack, byte[] needle, int start)
        {
            int found = haystack.AsSpan(Math.Min(start, haystack.Length)).IndexOf(needle);
            return found < 0 ? -1 : found + start;
        }
    }
}
