// Stand-in for the app's back-end on loopback: the MCB/CT TCP port (command requests, status connections,
// attachments), the PTT audio port and the HTTP side reached through http_proxy (configuration download,
// registration, unregister, impersonation list, log upload, texts and pages).
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Xml.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace StandIn
{
    public static class StandInServer
    {
        /// <summary>Starts the server on 127.0.0.1; port 0 picks a free port (the Host tells which). The audio port defaults to a free one.</summary>
        public static Host Start(int port, int http, int audio = 0, string datadir = null)
        {
            return new Host(port, http, audio, datadir ?? Path.Combine(AppContext.BaseDirectory, "data"));
        }
    }

    public sealed class Host : IDisposable
    {
        public readonly Pbx Pbx;
        public readonly int Port, HttpPort, AudioPort;
        /// <summary>The HTTP requests received, in order: method, URL and form.</summary>
        public readonly List<string> HttpRequests = new List<string>();
        readonly string sampleconfig;
        readonly TcpListener command, web, audio;
        readonly List<AudioLink> talkers = new List<AudioLink>();

        sealed class AudioLink
        {
            public string Userid;
            public int Session;
            public bool ToMyself;
            public Stream Stream;
        }

        public Host(int port, int http, int audioport, string datadir)
        {
            Pbx = new Pbx(datadir);
            sampleconfig = Path.Combine(datadir, "..", "sampleconfig");
            command = Listen(port, ServeCommand);
            web = Listen(http, ServeHttp);
            audio = Listen(audioport, ServeAudio);
            Port = ((IPEndPoint)command.LocalEndpoint).Port;
            HttpPort = ((IPEndPoint)web.LocalEndpoint).Port;
            AudioPort = ((IPEndPoint)audio.LocalEndpoint).Port;
        }

        static TcpListener Listen(int port, Action<TcpClient> serve)
        {
            TcpListener l = new TcpListener(IPAddress.Loopback, port);
            l.Start();
            new Thread(() =>
            {
                try
                {
                    while (true)
                    {
                        TcpClient c = l.AcceptTcpClient();
                        new Thread(() => { using (c) try { serve(c); } catch (Exception) { } }) { IsBackground = true }.Start();
                    }
                }
                catch (Exception) { }
            }) { IsBackground = true }.Start();
            return l;
        }

        public void Dispose()
        {
            command.Stop();
            web.Stop();
            audio.Stop();
        }

        // ---------------------------------------------------------------- the MCB/CT port

        void ServeCommand(TcpClient c)
        {
            NetworkStream s = c.GetStream();
            c.SendTimeout = 5000;
            string line = ReadLine(s);
            if (line == null)
                return;
            string[] f = line.Split(',');
            switch (f[0])
            {
                case "LOGIN":
                    Status(s, f);
                    return;
                case "ATTACHMENT":
                    if (s.ReadByte() != '#')
                        return;
                    byte[] data = ReadExactly(s, f.Length > 4 ? int.Parse(f[4]) : 0);
                    WriteFrame(s, Encoding.UTF8.GetBytes(Pbx.Attachment(f, data)));
                    break;
                case "RETRIEVEATTACHMENT":
                    User u = f.Length > 3 ? Pbx.Find(f[1]) : null;
                    int id;
                    Tuple<string, int, byte[]> a = u != null && u.Password == f[2] && int.TryParse(f[3], out id) ? Pbx.GetAttachment(id) : null;
                    if (a == null)
                        return;
                    WriteFrame(s, Encoding.ASCII.GetBytes(a.Item1 + "," + a.Item2));
                    WriteFrame(s, a.Item3);
                    break;
                default:
                    if (line.StartsWith("GET "))
                    {
                        Http(s, line);
                        return;
                    }
                    break;
            }
            // command requests: CMD lines until "exit" or the end of the connection
            while (line != null && line != "exit")
            {
                if (line.StartsWith("CMD,"))
                {
                    WriteFrame(s, Encoding.UTF8.GetBytes(Cmd(line)));
                    Pbx.Flush(line.Split(',')[1]);
                }
                line = ReadLine(s);
            }
        }

        string Cmd(string line)
        {
            string[] f = line.Split(new[] { ',' }, 3);
            return Pbx.Command(f[1], f.Length > 2 ? f[2] : "");
        }

        /// <summary>A status connection: pushes from the Pbx and replies to CMD lines go out as frames until the app leaves.</summary>
        void Status(NetworkStream s, string[] login)
        {
            object writing = new object();
            StatusLink link = new StatusLink { Send = xml => { lock (writing) WriteFrame(s, Encoding.UTF8.GetBytes(xml)); }, Close = () => s.Socket.Shutdown(SocketShutdown.Both) };
            try
            {
                string refused = Pbx.Login(login, link), line;
                if (refused != null)
                {
                    link.Send("<UserStatus><response>" + refused + "</response><statusthreadpause>-1</statusthreadpause></UserStatus>");
                    return;
                }
                while ((line = ReadLine(s)) != null && line != "exit")
                    if (line.StartsWith("CMD,"))
                    {
                        link.Send(Cmd(line));
                        Pbx.Flush(link.Userid);
                    }
                    else if (line == "PING")
                        link.Send("<UserStatus><response>OK</response></UserStatus>");
            }
            finally
            {
                Pbx.Logout(link);
            }
        }

        // ---------------------------------------------------------------- PTT audio

        /// <summary>AUDIOSTREAM,&lt;userid&gt;,&lt;password&gt;,&lt;sessionid&gt;,&lt;bytebuffer&gt;,&lt;sendtomyself&gt;,...: DATA frames go to the session's other listeners as length + payload;
        /// the user shows as listening (AudioOnline) while connected, STAR and STOP as talking or not.</summary>
        void ServeAudio(TcpClient c)
        {
            NetworkStream s = c.GetStream();
            c.SendTimeout = 5000;
            string[] f = (ReadLine(s) ?? "").Split(',');
            User u = f.Length > 5 && f[0] == "AUDIOSTREAM" ? Pbx.Find(f[1]) : null;
            if (u == null || u.Password != f[2])
                return;
            AudioLink me = new AudioLink { Userid = u.Id, Session = int.Parse(f[3]), ToMyself = f[5] == "1", Stream = s };
            lock (talkers)
                talkers.Add(me);
            Pbx.Audio(u, "AudioOnline", true);
            try
            {
                byte[] head;
                while ((head = ReadExactly(s, 18)) != null)
                {
                    string cmd = Encoding.ASCII.GetString(head, 0, 4), param = Encoding.ASCII.GetString(head, 4, 10).Trim();
                    byte[] payload = ReadExactly(s, BitConverter.ToInt32(head, 14));
                    if (payload == null)
                        break;
                    if (cmd == "TLKS")
                        me.Session = int.TryParse(param, out int session) ? session : me.Session;
                    else if (cmd == "STAR" || cmd == "STOP")
                        Pbx.Audio(u, "Talking", cmd == "STAR");
                    else if (cmd == "DATA")
                    {
                        Interlocked.Add(ref u.AudioBytes, payload.Length);
                        lock (talkers)
                            foreach (AudioLink l in talkers.Where(l => l.Session == me.Session && (l != me || me.ToMyself)))
                                try { WriteFrame(l.Stream, payload); } catch (Exception) { }
                    }
                }
            }
            finally
            {
                bool listening;
                lock (talkers)
                    listening = talkers.Remove(me) && talkers.Any(l => l.Userid == u.Id);
                Pbx.Audio(u, "Talking", false);
                Pbx.Audio(u, "AudioOnline", listening);
            }
        }

        // ---------------------------------------------------------------- HTTP (proxy form: absolute URLs)

        void ServeHttp(TcpClient c)
        {
            NetworkStream s = c.GetStream();
            string line = ReadLine(s);
            if (line != null)
                Http(s, line);
        }

        void Http(NetworkStream s, string requestline)
        {
            string[] r = requestline.Split(' ');
            int length = 0;
            string host = "", h;
            while (!string.IsNullOrEmpty(h = ReadLine(s)))
            {
                if (h.StartsWith("Content-Length:", StringComparison.OrdinalIgnoreCase))
                    length = int.Parse(h.Substring(15).Trim());
                if (h.StartsWith("Host:", StringComparison.OrdinalIgnoreCase))
                    host = h.Substring(5).Trim();
            }
            string body = length > 0 ? Encoding.UTF8.GetString(ReadExactly(s, length)) : "";
            Uri url;
            string type = "text/plain";
            // a CONNECT (https through the proxy) has no absolute URL and gets a 404: no TLS here
            byte[] answer = r.Length > 1 && Uri.TryCreate(r[1].StartsWith("/") ? "http://" + host + r[1] : r[1], UriKind.Absolute, out url) && url.Scheme == "http"
                ? Answer(r[0], url, body, ref type) : null;
            byte[] head = Encoding.ASCII.GetBytes("HTTP/1.1 " + (answer == null ? "404 Not Found" : "200 OK") + "\r\nContent-Type: " + type
                + "\r\nContent-Length: " + (answer ?? new byte[0]).Length + "\r\nConnection: close\r\n\r\n");
            s.Write(head, 0, head.Length);
            if (answer != null)
                s.Write(answer, 0, answer.Length);
        }

        byte[] Answer(string method, Uri url, string body, ref string type)
        {
            string path = url.AbsolutePath.ToLowerInvariant(), query = url.Query.ToLowerInvariant();
            string text;
            if (path.StartsWith("/attachment/"))
            {
                Tuple<string, int, byte[]> a = Pbx.GetAttachment(int.TryParse(path.Substring(12), out int id) ? id : 0);
                type = "application/octet-stream";
                return a == null ? null : a.Item3;
            }
            lock (HttpRequests)
                HttpRequests.Add(method + " " + url + (body != "" ? " " + body : ""));
            System.Collections.Specialized.NameValueCollection q = System.Web.HttpUtility.ParseQueryString(url.Query);
            if (path.Contains("regist") && q["action"] == "type")
                text = Pbx.RegistrationType(q["code"] ?? "", Setting("CCODE"));
            else if (path.Contains("regist") || query.Contains("regcode") || query.Contains("regway"))
                text = "Registration refused: this back-end registers no device";
            else if (url.Host == "make.example" && path.EndsWith(".php") && !path.Contains("version"))
                // configuration and demo download: every device is not registered (the app reads two characters); the lines
                // after it offer the sample installation as a demo (name;pbxid;prgtyp;ctid)
                text = "#\n" + Setting("INSTALLNAME") + " MCB;" + Setting("PBXUSED") + ";" + Setting("PGTYPE") + ";" + Setting("CONFIGID") + "\n";
            else if (path.StartsWith("/api/user-log-out"))
                text = Pbx.Find(q["licenseId"] ?? "") != null ? "ok" : "Unknown licence";
            else if (path.EndsWith("admintriggerdownload.php") && query.Contains("action=2"))
                text = Pbx.ImeiList();
            else if (path.EndsWith("adddebugdata.php"))
            {
                Pbx.LogUpload(method == "POST" ? body : url.Query.TrimStart('?'));
                text = "OK: " + System.Web.HttpUtility.ParseQueryString(url.Query)["logfilesize"] + " characters of log received";
            }
            else if (path.EndsWith("version.php"))
                text = "1";
            else if (path.EndsWith("gettextfilesxml.php"))
                text = "<?xml version=\"1.0\"?><ArrayOfStringLang><StringLang iso639=\"en\"><StringKvp name=\"registrationerror\">Registration failed</StringKvp></StringLang></ArrayOfStringLang>";
            else
            {
                type = "text/html";
                text = "<html><head><title>Stand-in page</title></head><body><h1>" + WebUtility.HtmlEncode(url.Host + url.AbsolutePath) + "</h1><p>" + method + " "
                    + WebUtility.HtmlEncode(url.ToString()) + "</p>" + (body != "" ? "<p>Form: " + WebUtility.HtmlEncode(body) + "</p>" : "") + "</body></html>";
            }
            return Encoding.UTF8.GetBytes(text);
        }

        // ---------------------------------------------------------------- the sample configuration

        /// <summary>A value of the sample configuration's settings.txt.</summary>
        string Setting(string key)
        {
            return File.ReadAllLines(Path.Combine(sampleconfig, "settings.txt")).Select(l => l.Split('=', 2)).Where(kv => kv.Length == 2 && kv[0] == key).Select(kv => kv[1]).FirstOrDefault() ?? "";
        }

        /// <summary>The sample configuration as the zip the splash unpacks (conf/settings.xml made from settings.txt, conf/menu.xml, conf/values/strings.xml),
        /// with the server's address and ports and the given user's licence id, password and identity filled in, and the
        /// given "KEY=value" settings that the back-end's administrator set for this user.</summary>
        public byte[] ConfigZip(string userid, params string[] settings)
        {
            User u = Pbx.Find(userid);
            Dictionary<string, string> set = new Dictionary<string, string>
            {
                ["CTURL"] = "127.0.0.1", ["CTPORT"] = Port.ToString(), ["CTAUDIOPORT"] = AudioPort.ToString(), ["MYLICID"] = u.Id, ["CTUSERNAME"] = u.Id,
                ["CTPASSWORD"] = u.Password, ["NAME"] = u.S("Name"), ["ANKN"] = u.S("Extension"), ["MOBILENUMBER"] = u.S("MobileNumber"),
                ["CTEPOST"] = u.S("email"), ["CTMYGROUP"] = u.S("Mobgroup"),
            };
            foreach (string kv in settings)
                set[kv.Split('=')[0]] = kv.Split('=', 2)[1];
            MemoryStream ms = new MemoryStream();
            using (ZipArchive zip = new ZipArchive(ms, ZipArchiveMode.Create))
            {
                foreach (string dir in Directory.GetDirectories(sampleconfig, "*", SearchOption.AllDirectories))
                    zip.CreateEntry(Path.GetRelativePath(sampleconfig, dir).Replace('\\', '/') + "/");
                foreach (string file in Directory.GetFiles(sampleconfig, "*", SearchOption.AllDirectories))
                {
                    string name = Path.GetRelativePath(sampleconfig, file).Replace('\\', '/');
                    string text = File.ReadAllText(file);
                    if (name == "settings.txt")
                    {
                        // The app reads its settings as conf/settings.xml: <config><confvalue name="" value=""/>...</config>.
                        name = "conf/settings.xml";
                        text = new XElement("config", File.ReadAllLines(file).Concat(settings).Where(l => l.Contains('=')).Select(l => l.Split('=', 2)).DistinctBy(kv => kv[0])
                            .Select(kv => new XElement("confvalue", new XAttribute("name", kv[0]), new XAttribute("value", set.TryGetValue(kv[0], out string v) ? v : kv[1])))).ToString();
                    }
                    using (StreamWriter w = new StreamWriter(zip.CreateEntry(name).Open()))
                        w.Write(text);
                }
            }
            return ms.ToArray();
        }

        // ---------------------------------------------------------------- framing

        /// <summary>4-byte little-endian length, then the bytes.</summary>
        static void WriteFrame(Stream s, byte[] data)
        {
            byte[] frame = new byte[4 + data.Length];
            BitConverter.GetBytes(data.Length).CopyTo(frame, 0);
            data.CopyTo(frame, 4);
            s.Write(frame, 0, frame.Length);
        }

        static string ReadLine(Stream s)
        {
            List<byte> line = new List<byte>();
            int b;
            while ((b = s.ReadByte()) >= 0 && b != '\n')
                line.Add((byte)b);
            if (b < 0 && line.Count == 0)
                return null;
            return Encoding.UTF8.GetString(line.ToArray()).TrimEnd('\r');
        }

        static byte[] ReadExactly(Stream s, int n)
        {
            byte[] data = new byte[n];
            int got = 0, r;
            while (got < n && (r = s.Read(data, got, n - got)) > 0)
                got += r;
            return got == n ? data : null;
        }
    }
}
