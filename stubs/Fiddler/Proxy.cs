// Plain stand-in for Fiddler, written for Willow; it is not Fiddler's code.
// The host's small HTTP/1.1 proxy on 127.0.0.1: one request per connection, answered with Connection: close.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace Fiddler
{
    internal class Proxy
    {
        private TcpListener m_listener;
        private readonly List<Session> m_live = new List<Session>();
        private volatile bool m_running;

        public int Port;

        public void Start(int port)
        {
            m_listener = new TcpListener(IPAddress.Loopback, port);
            m_listener.Start();
            Port = ((IPEndPoint)m_listener.LocalEndpoint).Port;
            m_running = true;
            new Thread(AcceptLoop) { IsBackground = true }.Start();
        }

        // Stops listening and releases the sessions held by a break.
        public void Stop()
        {
            m_running = false;
            m_listener.Stop();
            lock (m_live)
            {
                m_live.ForEach(s => s.ThreadResume());
            }
        }

        private void AcceptLoop()
        {
            while (m_running)
            {
                try
                {
                    TcpClient client = m_listener.AcceptTcpClient();
                    new Thread(() => Handle(client)) { IsBackground = true }.Start();
                }
                catch (Exception)
                {
                    return;
                }
            }
        }

        private void Handle(TcpClient client)
        {
            Session s = null;
            try
            {
                using (client)
                {
                    NetworkStream cs = client.GetStream();
                    s = ReadRequest(new BufferedStream(cs), cs);
                    if (s != null)
                    {
                        lock (m_live)
                        {
                            m_live.Add(s);
                        }
                        Run(s, cs);
                    }
                }
            }
            catch (Exception ex)
            {
                FiddlerApplication.Log.LogString("Session " + (s == null ? "?" : s.id.ToString()) + ": " + ex.Message);
            }
            lock (m_live)
            {
                m_live.Remove(s);
            }
        }

        private static Session ReadRequest(Stream input, Stream output)
        {
            string[] lines = ReadHead(input);
            string[] first = lines == null ? new string[0] : lines[0].Split(' ');
            if (first.Length < 3)
            {
                return null;
            }
            HTTPRequestHeaders h = new HTTPRequestHeaders { HTTPMethod = first[0], HTTPVersion = first[2], RequestPath = first[1] };
            ParseHeaders(lines, h);
            string target = first[1];
            if (h.HTTPMethod.Equals("CONNECT", StringComparison.OrdinalIgnoreCase))
            {
                h["Host"] = target;
            }
            else if (target.StartsWith("http://", StringComparison.OrdinalIgnoreCase))
            {
                string rest = target.Substring(7);
                int end = rest.IndexOfAny(new[] { '/', '?' });
                h["Host"] = end < 0 ? rest : rest.Substring(0, end);
                h.RequestPath = end < 0 ? "/" : (rest[end] == '?' ? "/" : string.Empty) + rest.Substring(end);
            }
            if (h["Expect"].IndexOf("100-continue", StringComparison.OrdinalIgnoreCase) >= 0)
            {
                h.Remove("Expect");
                Write(output, "HTTP/1.1 100 Continue\r\n\r\n", new byte[0], null);
            }
            return new Session(h, ReadBody(input, h, false));
        }

        private void Run(Session s, Stream cs)
        {
            if (FiddlerApplication.UI != null)
            {
                FiddlerApplication.UI.AddSession(s);
            }
            IAutoTamper[] tampers = FiddlerApplication.Tampers();
            Call(tampers, s, t => t.AutoTamperRequestBefore(s));
            Call(tampers, s, t => t.AutoTamperRequestAfter(s));
            Break(s, "x-breakrequest");

            bool ok = true;
            string file = s["x-replywithfile"];
            if (file != null && File.Exists(file))
            {
                s.oResponse.headers = new HTTPResponseHeaders();
                s.oResponse.headers.SetStatus(200, "OK");
                s.oResponse.headers["Content-Type"] = ContentTypeFor(file);
                s.responseBodyBytes = File.ReadAllBytes(file);
                s["x-repliedwithfile"] = file;
            }
            else if (file != null)
            {
                Fail(s, 404, "Not Found", "The file " + file + " was not found.");
            }
            else if (s.HTTPMethodIs("CONNECT") && !s.BypassServer)
            {
                // Fiddler answers CONNECT by opening a tunnel to the server, or by decrypting it
                // when that is turned on; this stub tunnels nothing, so any CONNECT that no
                // extension bypassed gets this 502.
                ok = Fail(s, 502, "Fiddler - Tunnels Not Supported", "This stand-in proxies plain HTTP only.");
            }
            else if (!s.BypassServer)
            {
                ok = Forward(s);
            }

            Call(tampers, s, t =>
            {
                if (ok)
                {
                    t.AutoTamperResponseBefore(s);
                }
                else
                {
                    t.OnBeforeReturningError(s);
                }
            });
            Break(s, "x-breakresponse");
            HTTPResponseHeaders h = s.oResponse.headers;
            byte[] body = s.HTTPMethodIs("HEAD") ? new byte[0] : s.responseBodyBytes ?? new byte[0];
            h.Remove("Transfer-Encoding");
            h["Connection"] = "close";
            if (!s.HTTPMethodIs("HEAD"))
            {
                h["Content-Length"] = body.Length.ToString();
            }
            Write(cs, "HTTP/1.1 " + h.HTTPResponseStatus + "\r\n" + h + "\r\n", body, s["response-trickle-delay"]);
            Call(tampers, s, t => t.AutoTamperResponseAfter(s));
            Refresh(s);
        }

        private static void Call(IAutoTamper[] tampers, Session s, Action<IAutoTamper> call)
        {
            foreach (IAutoTamper t in tampers)
            {
                try
                {
                    call(t);
                }
                catch (Exception ex)
                {
                    FiddlerApplication.Log.LogString(t.GetType().FullName + " failed on session " + s.id + ": " + ex);
                }
            }
        }

        private static void Refresh(Session s)
        {
            if (FiddlerApplication.UI != null)
            {
                FiddlerApplication.UI.UpdateSession(s);
            }
        }

        // Shows the row and, when the flag is set, holds the session until ThreadResume().
        private void Break(Session s, string flag)
        {
            if (s[flag] != null && m_running)
            {
                s.Pause(() => Refresh(s));
            }
            Refresh(s);
        }

        private static bool Fail(Session s, int code, string status, string text)
        {
            s.oResponse.headers = new HTTPResponseHeaders();
            s.oResponse.headers.SetStatus(code, status);
            s.oResponse.headers["Content-Type"] = "text/plain; charset=utf-8";
            s.responseBodyBytes = Encoding.UTF8.GetBytes("[Fiddler] " + text);
            return false;
        }

        private static string ContentTypeFor(string path)
        {
            string[] map =
            {
                ".js", "application/javascript", ".css", "text/css", ".html", "text/html", ".htm", "text/html", ".json", "application/json",
                ".txt", "text/plain", ".png", "image/png", ".jpg", "image/jpeg", ".jpeg", "image/jpeg", ".gif", "image/gif"
            };
            int i = Array.IndexOf(map, Path.GetExtension(path).ToLowerInvariant());
            return i >= 0 && i % 2 == 0 ? map[i + 1] : "application/octet-stream";
        }

        // Connects to x-overrideHost (host[:port], the URL's port when none) or else the Host header's host.
        private static bool Forward(Session s)
        {
            // Each forwarded request opens a new connection straight to the target and closes it
            // afterwards. Fiddler instead reuses server connections and can route through an
            // upstream gateway proxy; this stub does neither.
            string target = s["x-overrideHost"] ?? s.host;
            int port;
            string name = Session.SplitHost(target, s.port, out port).Trim('[', ']');
            try
            {
                using (TcpClient up = new TcpClient())
                {
                    up.Connect(name, port);
                    up.ReceiveTimeout = 120000;
                    s["x-hostIP"] = ((IPEndPoint)up.Client.RemoteEndPoint).Address.ToString();
                    HTTPRequestHeaders h = s.oRequest.headers;
                    h.Remove("Proxy-Connection");
                    h["Connection"] = "close";
                    if (s.requestBodyBytes.Length > 0 || h.Exists("Content-Length"))
                    {
                        h["Content-Length"] = s.requestBodyBytes.Length.ToString();
                    }
                    string head = h.HTTPMethod + " " + h.RequestPath + " HTTP/1.1\r\n" + h + "\r\n";
                    Write(up.GetStream(), head, s.requestBodyBytes, s["request-trickle-delay"]);

                    Stream input = new BufferedStream(up.GetStream());
                    HTTPResponseHeaders rh = new HTTPResponseHeaders();
                    while (rh.HTTPResponseCode < 200)
                    {
                        string[] lines = ReadHead(input);
                        if (lines == null)
                        {
                            throw new IOException("The server closed the connection without a response.");
                        }
                        int sp = (lines[0] + " ").IndexOf(' ');
                        rh = new HTTPResponseHeaders { HTTPVersion = lines[0].Substring(0, sp), HTTPResponseStatus = lines[0].Substring(sp) };
                        ParseHeaders(lines, rh);
                    }
                    bool noBody = s.HTTPMethodIs("HEAD") || rh.HTTPResponseCode == 204 || rh.HTTPResponseCode == 304;
                    s.responseBodyBytes = noBody ? new byte[0] : ReadBody(input, rh, true);
                    s.oResponse.headers = rh;
                    return true;
                }
            }
            catch (Exception ex)
            {
                return Fail(s, 502, "Fiddler - Connection Failed", "The connection to '" + target + "' failed. " + ex.Message);
            }
        }

        // Writes head and body, sleeping msPerKB (when set) after each KB.
        private static void Write(Stream to, string head, byte[] body, string msPerKB)
        {
            MemoryStream all = new MemoryStream();
            byte[] h = Encoding.UTF8.GetBytes(head);
            all.Write(h, 0, h.Length);
            all.Write(body, 0, body.Length);
            byte[] data = all.ToArray();
            int delay;
            int.TryParse(msPerKB, out delay);
            int step = delay > 0 ? 1024 : Math.Max(1, data.Length);
            for (int i = 0; i < data.Length; i += step)
            {
                to.Write(data, i, Math.Min(step, data.Length - i));
                to.Flush();
                Thread.Sleep(Math.Max(0, delay));
            }
        }

        // The start line and header lines up to the blank line; null at end of stream.
        private static string[] ReadHead(Stream input)
        {
            List<string> lines = new List<string>();
            string line;
            while ((line = ReadLine(input)) != null && (line.Length > 0 || lines.Count == 0))
            {
                if (line.Length > 0)
                {
                    lines.Add(line);
                }
            }
            return lines.Count == 0 ? null : lines.ToArray();
        }

        private static string ReadLine(Stream input)
        {
            MemoryStream line = new MemoryStream();
            int b;
            while ((b = input.ReadByte()) >= 0 && b != '\n')
            {
                line.WriteByte((byte)b);
            }
            return b < 0 && line.Length == 0 ? null : Encoding.UTF8.GetString(line.ToArray()).TrimEnd('\r');
        }

        private static void ParseHeaders(string[] lines, HTTPHeaders h)
        {
            for (int i = 1; i < lines.Length; i++)
            {
                int colon = lines[i].IndexOf(':');
                if (colon > 0)
                {
                    h.Add(lines[i].Substring(0, colon).Trim(), lines[i].Substring(colon + 1).Trim());
                }
            }
        }

        // A body by chunks (stored whole, with Content-Length), by Content-Length, or to the end (responses).
        private static byte[] ReadBody(Stream input, HTTPHeaders h, bool toClose)
        {
            MemoryStream body = new MemoryStream();
            int size;
            // A chunked body is rebuilt whole and given Content-Length as soon as it is read.
            // Fiddler keeps a chunked response body in its chunked form with Transfer-Encoding
            // still set until utilDecodeResponse runs; this stub does not.
            if (h["Transfer-Encoding"].IndexOf("chunked", StringComparison.OrdinalIgnoreCase) >= 0)
            {
                while (int.TryParse((ReadLine(input) ?? "0").Split(';')[0].Trim(), NumberStyles.HexNumber, null, out size) && size > 0)
                {
                    Copy(input, body, size);
                    ReadLine(input);
                }
                while (!string.IsNullOrEmpty(ReadLine(input)))
                {
                }
                h.Remove("Transfer-Encoding");
                h["Content-Length"] = body.Length.ToString();
            }
            else if (int.TryParse(h["Content-Length"], out size))
            {
                Copy(input, body, size);
            }
            else if (toClose)
            {
                input.CopyTo(body);
            }
            return body.ToArray();
        }

        private static void Copy(Stream from, Stream to, int count)
        {
            byte[] buf = new byte[8192];
            int n;
            for (; count > 0; count -= n)
            {
                n = from.Read(buf, 0, Math.Min(buf.Length, count));
                if (n <= 0)
                {
                    throw new IOException("The connection closed before the body ended.");
                }
                to.Write(buf, 0, n);
            }
        }
    }
}
