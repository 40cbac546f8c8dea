// Stand-in for the outside map servers (OSM tile server, WMS, WFS, static map service): one small
// HTTP server on 127.0.0.1 that computes its answers from the request. It also acts as an HTTP
// proxy: a request with an absolute URI ("GET http://any.host/path") is answered as the same path here.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;

namespace GisServer
{
    /// <summary>One parsed request: its path, its query (keys case-insensitive) and the base URL it was sent to.</summary>
    public class Request
    {
        public string Method, Path, BaseUrl;
        public Dictionary<string, string> Query = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        public string Get(string key, string def = null) => Query.TryGetValue(key, out var v) && v != "" ? v : def;
        public int Int(string key, int def) => int.TryParse(Get(key), out var v) ? v : def;
    }

    public class Response
    {
        public int Status = 200;
        public string ContentType = "text/plain";
        public byte[] Body = new byte[0];
        public static Response Xml(string xml) => new Response { ContentType = "text/xml; charset=utf-8", Body = Encoding.UTF8.GetBytes(xml) };
        public static Response Text(int status, string text) => new Response { Status = status, Body = Encoding.UTF8.GetBytes(text + "\n") };
    }

    public class Server : IDisposable
    {
        readonly TcpListener _listener;
        Thread _thread;
        volatile bool _running;
        readonly Wfs _wfs;

        /// <summary>Port 0 takes a free port; Url tells it after Start.</summary>
        public Server(int port, string featuresPath = null)
        {
            _listener = new TcpListener(IPAddress.Loopback, port);
            _wfs = new Wfs(featuresPath ?? System.IO.Path.Combine(
                System.IO.Path.GetDirectoryName(typeof(Server).Assembly.Location), "features.gml"));
        }

        public int Port => ((IPEndPoint)_listener.LocalEndpoint).Port;
        public string Url => "http://127.0.0.1:" + Port + "/";

        public void Start()
        {
            _listener.Start();
            _running = true;
            _thread = new Thread(Loop) { IsBackground = true, Name = "GisServer" };
            _thread.Start();
        }

        public void Stop()
        {
            if (!_running) return;
            _running = false;
            _listener.Stop();
            _thread?.Join(2000);
        }

        public void Dispose() => Stop();

        void Loop()
        {
            while (_running)
            {
                TcpClient client;
                try { client = _listener.AcceptTcpClient(); }
                catch (Exception) { if (_running) continue; return; }
                ThreadPool.QueueUserWorkItem(_ => Serve(client));
            }
        }

        void Serve(TcpClient client)
        {
            using (client)
            using (var stream = client.GetStream())
            {
                try
                {
                    stream.ReadTimeout = 10000;
                    Request req = Read(stream);
                    if (req == null) return;
                    Response resp;
                    try { resp = Answer(req); }
                    catch (Exception e) { resp = Response.Text(500, e.ToString()); }
                    Write(stream, resp, req.Method == "HEAD");
                }
                catch (Exception) { /* the client went away */ }
            }
        }

        static string ReadLine(Stream s)
        {
            var sb = new StringBuilder();
            int b;
            while ((b = s.ReadByte()) >= 0 && b != '\n') if (b != '\r') sb.Append((char)b);
            return b < 0 && sb.Length == 0 ? null : sb.ToString();
        }

        /// <summary>Request line and headers; a body (Content-Length) is read and ignored.</summary>
        static Request Read(Stream s)
        {
            string line = ReadLine(s);
            if (string.IsNullOrEmpty(line)) return null;
            string[] parts = line.Split(' ');
            if (parts.Length < 2) return null;
            var headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            for (string h; !string.IsNullOrEmpty(h = ReadLine(s));)
            {
                int i = h.IndexOf(':');
                if (i > 0) headers[h.Substring(0, i).Trim()] = h.Substring(i + 1).Trim();
            }
            // The body is read only to skip it, so a POST is answered from its query string alone.
            // Real WFS servers also accept XML requests sent in a POST body.
            if (headers.TryGetValue("Content-Length", out var cl) && int.TryParse(cl, out int n))
                for (var buf = new byte[4096]; n > 0;) { int r = s.Read(buf, 0, Math.Min(n, buf.Length)); if (r <= 0) break; n -= r; }

            var req = new Request { Method = parts[0].ToUpperInvariant() };
            string target = parts[1];
            if (Uri.TryCreate(target, UriKind.Absolute, out Uri abs) && abs.Scheme.StartsWith("http"))
            {   // proxy form: answer as for the same path on this server
                req.BaseUrl = abs.GetLeftPart(UriPartial.Authority);
                target = abs.PathAndQuery;
            }
            else
                req.BaseUrl = "http://" + (headers.TryGetValue("Host", out var host) ? host : "127.0.0.1");
            int q = target.IndexOf('?');
            req.Path = Uri.UnescapeDataString(q < 0 ? target : target.Substring(0, q));
            if (q >= 0)
                foreach (string pair in target.Substring(q + 1).Split('&'))
                {
                    if (pair == "") continue;
                    int e = pair.IndexOf('=');
                    string k = e < 0 ? pair : pair.Substring(0, e), v = e < 0 ? "" : pair.Substring(e + 1);
                    req.Query[Unescape(k)] = Unescape(v);
                }
            return req;
        }

        static string Unescape(string s) => Uri.UnescapeDataString(s.Replace('+', ' '));

        static void Write(Stream s, Response r, bool head)
        {
            string reason = r.Status == 200 ? "OK" : r.Status == 400 ? "Bad Request" : r.Status == 404 ? "Not Found" : r.Status == 501 ? "Not Implemented" : "Error";
            // Every answer closes its connection. A real HTTP/1.1 server keeps connections open by
            // default unless the client or server asks to close.
            string hdr = $"HTTP/1.1 {r.Status} {reason}\r\nContent-Type: {r.ContentType}\r\nContent-Length: {r.Body.Length}\r\nConnection: close\r\n\r\n";
            byte[] h = Encoding.ASCII.GetBytes(hdr);
            s.Write(h, 0, h.Length);
            if (!head) s.Write(r.Body, 0, r.Body.Length);
            s.Flush();
        }

        static readonly Regex TilePath = new Regex(@"/(\d+)/(-?\d+)/(-?\d+)\.png$", RegexOptions.IgnoreCase);

        /// <summary>The routes: tiles, WMS, WFS, static map, otherwise 404.</summary>
        public Response Answer(Request req)
        {
            // CONNECT, which an HTTPS client sends to a proxy, gets 501 here, so HTTPS requests
            // cannot pass through this proxy. A real proxy would tunnel them.
            if (req.Method != "GET" && req.Method != "HEAD" && req.Method != "POST")
                return Response.Text(501, req.Method + " is not served here (plain http only)");
            // Any path ending in z/x/y.png gets a drawn tile, whatever the numbers, negative ones
            // included. The OSM tile server answers only tiles that exist at that zoom.
            var m = TilePath.Match(req.Path);
            if (m.Success)
                return Maps.Tile(int.Parse(m.Groups[1].Value), int.Parse(m.Groups[2].Value), int.Parse(m.Groups[3].Value));
            string service = req.Get("SERVICE", "").ToUpperInvariant();
            if (service == "WMS") return Wms.Answer(req);
            if (service == "WFS") return _wfs.Answer(req);
            // Any path containing staticmap is answered, and no apiKey is checked. The Geoapify
            // static map service requires an apiKey parameter.
            if (req.Path.IndexOf("staticmap", StringComparison.OrdinalIgnoreCase) >= 0) return Maps.StaticMap(req);
            return Response.Text(404, "not found: " + req.Path);
        }

        public static void Main(string[] args)
        {
            int port = args.Length > 0 && int.TryParse(args[0], out int p) ? p : 8090;
            using (var server = new Server(port, args.Length > 1 ? args[1] : null))
            {
                server.Start();
                Console.WriteLine("GisServer listening on " + server.Url);
                while (Console.In.ReadLine() != null) { }
            }
        }
    }
}
