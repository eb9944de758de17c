// Plain stand-in for Fiddler, written for Willow; it is not Fiddler's code.
// It holds only the members Willow calls, plus what the host itself needs to run its proxy.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.IO.Compression;
using System.Text;
using System.Threading;

namespace Fiddler
{
    // Ordered header lines; names compare case-insensitively, duplicates may be stored.
    public class HTTPHeaders
    {
        internal class HeaderItem
        {
            public string Name;
            public string Value;
        }

        internal readonly List<HeaderItem> Items = new List<HeaderItem>();
        internal string HTTPVersion = "HTTP/1.1";

        private HeaderItem Find(string name)
        {
            return Items.Find(i => string.Equals(i.Name, name, StringComparison.OrdinalIgnoreCase));
        }

        public string this[string name]
        {
            get
            {
                lock (Items)
                {
                    HeaderItem item = Find(name);
                    return item == null ? string.Empty : item.Value;
                }
            }
            set
            {
                lock (Items)
                {
                    HeaderItem item = Find(name);
                    if (item == null)
                    {
                        Add(name, value);
                    }
                    else
                    {
                        item.Value = value ?? string.Empty;
                    }
                }
            }
        }

        public bool Exists(string name)
        {
            lock (Items)
            {
                return Find(name) != null;
            }
        }

        public void Remove(string name)
        {
            lock (Items)
            {
                Items.RemoveAll(i => string.Equals(i.Name, name, StringComparison.OrdinalIgnoreCase));
            }
        }

        internal void Add(string name, string value)
        {
            lock (Items)
            {
                Items.Add(new HeaderItem { Name = name, Value = value ?? string.Empty });
            }
        }

        // The header lines, each as "Name: value\r\n".
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            lock (Items)
            {
                foreach (HeaderItem item in Items)
                {
                    sb.Append(item.Name).Append(": ").Append(item.Value).Append("\r\n");
                }
            }
            return sb.ToString();
        }
    }

    public class HTTPRequestHeaders : HTTPHeaders
    {
        public string HTTPMethod = "GET";
        public string RequestPath = "/";
    }

    public class HTTPResponseHeaders : HTTPHeaders, ICloneable
    {
        private int m_code;
        private string m_text = string.Empty;

        public int HTTPResponseCode
        {
            get { return m_code; }
            set
            {
                if (value != m_code)
                {
                    m_text = ReasonFor(value);
                }
                m_code = value;
            }
        }

        // Code and reason, e.g. "404 Not Found".
        public string HTTPResponseStatus
        {
            get { return (m_code + " " + m_text).Trim(); }
            set
            {
                string s = (value ?? string.Empty).Trim();
                int sp = s.IndexOf(' ');
                int code;
                int.TryParse(sp < 0 ? s : s.Substring(0, sp), out code);
                m_code = code;
                m_text = sp < 0 ? ReasonFor(code) : s.Substring(sp + 1).Trim();
            }
        }

        public void SetStatus(int code, string text)
        {
            m_code = code;
            m_text = string.IsNullOrEmpty(text) ? ReasonFor(code) : text;
        }

        public HTTPResponseHeaders Clone()
        {
            HTTPResponseHeaders copy = new HTTPResponseHeaders { m_code = m_code, m_text = m_text, HTTPVersion = HTTPVersion };
            lock (Items)
            {
                Items.ForEach(i => copy.Add(i.Name, i.Value));
            }
            return copy;
        }

        object ICloneable.Clone()
        {
            return Clone();
        }

        internal static string ReasonFor(int code)
        {
            switch (code)
            {
                case 200: return "OK";
                case 302: return "Found";
                case 304: return "Not Modified";
                case 403: return "Forbidden";
                case 404: return "Not Found";
                case 500: return "Internal Server Error";
                case 502: return "Bad Gateway";
                default: return "Status";
            }
        }
    }

    // The client's side of a session: the request headers.
    public class ClientChatter
    {
        public HTTPRequestHeaders headers { get; set; }

        public string this[string sHeader]
        {
            get { return headers[sHeader]; }
            set { headers[sHeader] = value; }
        }
    }

    // The server's side of a session: the response headers (status code 0 until a response exists).
    public class ServerChatter
    {
        public HTTPResponseHeaders headers { get; set; }

        public string this[string sHeader]
        {
            get { return headers[sHeader]; }
            set { headers[sHeader] = value; }
        }
    }

    public class Session
    {
        private static int s_lastId;
        private readonly ManualResetEvent m_resume = new ManualResetEvent(false);

        public readonly StringDictionary oFlags = new StringDictionary();
        public ClientChatter oRequest;
        public ServerChatter oResponse;
        public byte[] requestBodyBytes;
        public byte[] responseBodyBytes = new byte[0];

        internal bool BypassServer;
        internal volatile bool IsPaused;
        internal object ViewItem;

        public Session(HTTPRequestHeaders oRequestHeaders, byte[] arrRequestBody)
        {
            id = Interlocked.Increment(ref s_lastId);
            oRequest = new ClientChatter { headers = oRequestHeaders ?? new HTTPRequestHeaders() };
            oResponse = new ServerChatter { headers = new HTTPResponseHeaders() };
            requestBodyBytes = arrRequestBody ?? new byte[0];
        }

        public int id { get; private set; }

        // A session flag; null when absent. Setting null removes the flag.
        public string this[string sFlag]
        {
            get
            {
                lock (oFlags)
                {
                    return oFlags[sFlag];
                }
            }
            set
            {
                lock (oFlags)
                {
                    if (value == null)
                    {
                        oFlags.Remove(sFlag);
                    }
                    else
                    {
                        oFlags[sFlag] = value;
                    }
                }
            }
        }

        public string RequestMethod
        {
            get { return oRequest.headers.HTTPMethod; }
        }

        public string PathAndQuery
        {
            get { return oRequest.headers.RequestPath; }
        }

        // host[:port] from the Host header.
        public string host
        {
            get { return oRequest.headers["Host"]; }
        }

        public string hostname
        {
            get
            {
                int p;
                return SplitHost(host, 0, out p);
            }
        }

        public int port
        {
            get
            {
                int p;
                SplitHost(host, HTTPMethodIs("CONNECT") ? 443 : 80, out p);
                return p;
            }
        }

        // "name[:port]" into name and port.
        internal static string SplitHost(string value, int defaultPort, out int port)
        {
            int colon = value.LastIndexOf(':');
            if (colon > value.LastIndexOf(']') && int.TryParse(value.Substring(colon + 1), out port))
            {
                return value.Substring(0, colon);
            }
            port = defaultPort;
            return value;
        }

        // host + path, without scheme; ":80" left out.
        public string url
        {
            get
            {
                string h = HTTPMethodIs("CONNECT") || port != 80 ? host : hostname;
                return HTTPMethodIs("CONNECT") ? h : h + PathAndQuery;
            }
        }

        public string fullUrl
        {
            get { return (HTTPMethodIs("CONNECT") ? "https://" : "http://") + url; }
        }

        public bool HTTPMethodIs(string sTestFor)
        {
            return string.Equals(RequestMethod, sTestFor, StringComparison.OrdinalIgnoreCase);
        }

        public bool bHasResponse
        {
            get { return responseCode > 0; }
        }

        public int responseCode
        {
            get { return oResponse.headers.HTTPResponseCode; }
            set { oResponse.headers.HTTPResponseCode = value; }
        }

        // The request will not go to the server: an empty 200 response is made for the caller to fill.
        public void utilCreateResponseAndBypassServer()
        {
            HTTPResponseHeaders h = new HTTPResponseHeaders();
            h.SetStatus(200, "OK");
            h["Content-Length"] = "0";
            oResponse.headers = h;
            responseBodyBytes = new byte[0];
            BypassServer = true;
        }

        public void utilSetResponseBody(string sString)
        {
            if (responseCode == 0)
            {
                oResponse.headers.SetStatus(200, "OK");
            }
            oResponse.headers.Remove("Transfer-Encoding");
            oResponse.headers.Remove("Content-Encoding");
            responseBodyBytes = CharsetOf(oResponse.headers["Content-Type"]).GetBytes(sString ?? string.Empty);
            oResponse.headers["Content-Length"] = responseBodyBytes.Length.ToString();
        }

        public string GetResponseBodyAsString()
        {
            byte[] body = Decode(responseBodyBytes ?? new byte[0], oResponse.headers["Content-Encoding"]);
            using (StreamReader reader = new StreamReader(new MemoryStream(body), CharsetOf(oResponse.headers["Content-Type"]), true))
            {
                return reader.ReadToEnd();
            }
        }

        // Removes gzip/deflate Content-Encoding (and chunking) from the response body.
        public bool utilDecodeResponse()
        {
            HTTPResponseHeaders h = oResponse.headers;
            byte[] decoded = Decode(responseBodyBytes ?? new byte[0], h["Content-Encoding"]);
            bool changed = decoded != responseBodyBytes || h.Exists("Transfer-Encoding");
            if (decoded != responseBodyBytes)
            {
                h.Remove("Content-Encoding");
            }
            h.Remove("Transfer-Encoding");
            responseBodyBytes = decoded;
            h["Content-Length"] = decoded.Length.ToString();
            return changed;
        }

        // Releases a session held by a break flag.
        public void ThreadResume()
        {
            m_resume.Set();
        }

        internal void Pause(Action shown)
        {
            m_resume.Reset();
            IsPaused = true;
            shown();
            m_resume.WaitOne();
            IsPaused = false;
        }

        internal static Encoding CharsetOf(string contentType)
        {
            int i = contentType.IndexOf("charset=", StringComparison.OrdinalIgnoreCase);
            try
            {
                if (i >= 0)
                {
                    return Encoding.GetEncoding(contentType.Substring(i + 8).Split(';', ' ')[0].Trim('"', '\''));
                }
            }
            catch (ArgumentException)
            {
            }
            return new UTF8Encoding(false);
        }

        private static byte[] Decode(byte[] body, string coding)
        {
            coding = (coding ?? string.Empty).Trim().ToLowerInvariant();
            // Only one coding, exactly gzip or deflate, is undone. Any other value, including a
            // list such as "gzip, deflate", leaves the body unchanged. Fiddler also decodes such
            // stacked codings; this stub does not.
            if (body.Length == 0 || (coding != "gzip" && coding != "deflate"))
            {
                return body;
            }
            int offset = 0;
            if (coding == "deflate" && body.Length > 2 && (body[0] & 0x0F) == 8 && ((body[0] << 8) | body[1]) % 31 == 0)
            {
                offset = 2; // zlib wrapper
            }
            using (MemoryStream input = new MemoryStream(body, offset, body.Length - offset))
            using (Stream z = coding == "gzip" ? (Stream)new GZipStream(input, CompressionMode.Decompress) : new DeflateStream(input, CompressionMode.Decompress))
            using (MemoryStream output = new MemoryStream())
            {
                z.CopyTo(output);
                return output.ToArray();
            }
        }
    }
}
