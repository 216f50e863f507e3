// Stand-in for the app's back-end (the MCB/CT server and the PBX behind it): its state, seeded from data/*.json,
// and the commands that read and change it. The replies are the XML that the app's XmlSerializer classes read
// (TeltaLix.MobComm.ArrayOfUserStatus / UserStatus / ServerClientCommand / Message, TeltaLix.CallLogItem ...).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace StandIn
{
    /// <summary>A user of the stand-in PBX: the UserStatus elements it shows and what only the server keeps.</summary>
    public sealed class User
    {
        public string Id, Password;
        public string PushToken = "", Bluetooth = "";   // the push channel the app registered; the Bluetooth device connected
        public readonly Dictionary<string, string> Status = new Dictionary<string, string>();
        public readonly HashSet<string> Favourites = new HashSet<string>();
        public readonly SortedSet<int> Pinned = new SortedSet<int>();
        public readonly Dictionary<string, int> Unread = new Dictionary<string, int>();   // chat messages not yet fetched, by sender
        public Call Call;
        /// <summary>Bytes of push-to-talk audio received from the user on the audio port.</summary>
        public long AudioBytes;
        /// <summary>The device orientation states the user's phone reported, in order (e.g. "1 UPSIDEDOWN").</summary>
        public readonly List<string> Orientations = new List<string>();
        public string S(string key) { string v; return Status.TryGetValue(key, out v) ? v : ""; }
    }

    /// <summary>A call in progress on a user's phone, from the dial states the app reports.</summary>
    public sealed class Call
    {
        public string Number, Name, Peer;
        public int Direction;
        public DateTime Start;
    }

    /// <summary>An open status connection: frames pushed to it reach the app's StatusDataHandler.</summary>
    public sealed class StatusLink
    {
        public string Userid;
        public Action<string> Send;
        public Action Close;
    }

    public sealed class Pbx
    {
        /// <summary>The switchboard and main number (SWTBNR and CUSTOMERMAINNUMBER in the sample configuration).</summary>
        public const string MainNumber = "+4686000200";
        // TeltaLix.MobComm.ServerClientCmds
        const int SETMESSAGEGROUPS = 14, SHOWCHATMESS = 4, SHOWCOLLEGUEINCOMING = 22, SYNCCHATMESSAGES = 32, DIAL = 37,
            SETPBXACDGROUPS = 2, SETMOBGROUPS = 15, SENDMISSEDCALLS = 18, FASTDIALDDINRS = 20, FORCEUPDATECONFIG = 9,
            LONEWORKERCHECKIN = 34, LONEWORKERCHECKOUT = 35, SETCONVERSATIONS = 16, UPDATEMESSAGESTATUS = 19, COLLEGUERECEIVED = 7,
            INCOMINGCALLPOPUP = 21, SENDQIKDESC = 28;
        static readonly XNamespace Xsi = "http://www.w3.org/2001/XMLSchema-instance", Xsd = "http://www.w3.org/2001/XMLSchema";

        readonly object sync = new object();
        readonly List<User> users = new List<User>();
        readonly List<JObject> calllog, voicemail, messages, chatgroups, huntgroups, sessions, qikrules;
        readonly Dictionary<int, Tuple<string, int, byte[]>> attachments = new Dictionary<int, Tuple<string, int, byte[]>>();
        readonly List<StatusLink> links = new List<StatusLink>();
        /// <summary>The log uploads received (adddebugdata.php): one form (imei, confdata, logdata, ...) each.</summary>
        public readonly List<Dictionary<string, string>> LogUploads = new List<Dictionary<string, string>>();
        readonly List<JObject> licences;
        readonly List<XElement> geofences = new List<XElement>();
        readonly List<Tuple<string, XElement>> afterreply = new List<Tuple<string, XElement>>();
        int nextid = 100;

        public Pbx(string datadir)
        {
            foreach (JObject o in Load(datadir, "users.json"))
            {
                User u = new User { Id = (string)o["userid"], Password = (string)o["password"] };
                foreach (JProperty p in o.Properties())
                    if (p.Name == "favourites")
                        u.Favourites.UnionWith(p.Value.Values<string>());
                    else if (p.Name != "password")
                        u.Status[p.Name] = Str(p.Value);
                u.Status["Online"] = "0";
                u.Status["dialing"] = "1";
                u.Status["UserType"] = "1";   // TeltaLix CybebexUserTypes.CYBEBEX: an app user
                u.Status["clientversion"] = "2";   // every user's client is release 2.0 (ClientVersions.REL_2_0: attachments)
                users.Add(u);
            }
            calllog = Load(datadir, "calllog.json");
            voicemail = Load(datadir, "voicemail.json");
            huntgroups = Load(datadir, "huntgroups.json");
            sessions = Load(datadir, "sessions.json");
            qikrules = Load(datadir, "qikrules.json");
            licences = Load(datadir, "licences.json");
            JObject chat = (JObject)Parse(File.ReadAllText(Path.Combine(datadir, "messages.json")));
            chatgroups = chat["groups"].Cast<JObject>().ToList();
            messages = chat["messages"].Cast<JObject>().ToList();
            foreach (JObject m in messages)
            {
                m["chText"] = ToHex((string)m["text"]);
                m.Remove("text");
                NameMessage(m);
            }
            nextid += messages.Count + chatgroups.Count + sessions.Count;
        }

        static JToken Parse(string json)
        {
            return JsonConvert.DeserializeObject<JToken>(json, new JsonSerializerSettings { DateParseHandling = DateParseHandling.None });
        }

        static List<JObject> Load(string dir, string file)
        {
            return Parse(File.ReadAllText(Path.Combine(dir, file))).Cast<JObject>().ToList();
        }

        /// <summary>The administrators' impersonation list (TeltaLix.ArrayOfImeis): resellers, their installations, and the licences in each named by their users.</summary>
        public string ImeiList()
        {
            lock (sync)
                return new XElement("ArrayOfImeis", licences.GroupBy(l => (string)l["reseller"]).Select(r => new XElement("reseller", new XElement("resellername", r.Key),
                    r.GroupBy(l => (string)l["installation"]).Select(i => new XElement("installation", new XElement("installationname", i.Key),
                        i.Select(l => new XElement("licenseinfo", new XElement("licensename", Find((string)l["userid"]).S("Name") + " (" + l["userid"] + ")"),
                            new XElement("imei", (string)l["imei"])))))))).ToString();
        }

        /// <summary>The user a line's licence id names, or null.</summary>
        public User Find(string userid)
        {
            return users.FirstOrDefault(u => u.Id == userid);
        }

        User ByNumber(string number)
        {
            number = (number ?? "").Trim();
            return number == "" ? null : users.FirstOrDefault(u => u.S("Extension") == number || u.S("MobileNumber") == number || u.S("ExtensionDDI") == number);
        }

        // ---------------------------------------------------------------- status connection

        /// <summary>LOGIN,&lt;userid&gt;,&lt;password&gt;,&lt;imei&gt;,&lt;osid&gt;,... : null when accepted (the complete list is pushed), else the refusal text.</summary>
        public string Login(string[] f, StatusLink link)
        {
            lock (sync)
            {
                User u = f.Length > 2 ? Find(f[1]) : null;
                if (u == null || u.Password != f[2])
                    return "*Login refused: unknown licence id or wrong password";
                link.Userid = u.Id;
                links.Add(link);
                u.Status["Online"] = "1";
                if (f.Length > 12)
                {
                    u.Status["DeviceManufacturer"] = f[10];
                    u.Status["DeviceModel"] = f[11];
                    u.Status["DeviceOSVersion"] = f[12];
                    u.Status["device"] = (f[10] + " " + f[11]).Trim();
                }
                link.Send(Doc(users.Where(x => x == u || x.S("unlisted") != "true").SelectMany(x => StatusesOf(x, u)), 1));
                link.Send(Groups(u).ToString(SaveOptions.DisableFormatting));
                List<JObject> statics = qikrules.Where(r => (string)r["owner"] == u.Id && r["Static"] != null).ToList();
                if (statics.Count > 0)   // the descriptions of the user's static quick rules (in office ...), for the status rows
                    link.Send(Sc(SENDQIKDESC, "", new XElement("diversiondesc", statics.Select(r => new XElement("StaticDiversionDesc", new XElement("id", (int)r["timeid"]),
                        new XElement("statictype", (int)r["Static"]), new XElement("statictypeid", (int)r["StaticId"]), new XElement("enable", 1), new XElement("active", (int)r["activated"]),
                        new XElement("admin", "false"), new XElement("locked", "false"), new XElement("name", (string)r["name"]), new XElement("timeid", (int)r["timeid"]))))).ToString(SaveOptions.DisableFormatting));
                if (Missed(u).Element("missedcalls").HasElements)
                    link.Send(Missed(u).ToString(SaveOptions.DisableFormatting));
                link.Send(Conversations(u).ToString(SaveOptions.DisableFormatting));
                PushPresence(u);
                return null;
            }
        }

        public void Logout(StatusLink link)
        {
            lock (sync)
            {
                if (!links.Remove(link))
                    return;
                User u = Find(link.Userid);
                if (!links.Any(l => l.Userid == u.Id))
                {
                    u.Status["Online"] = "0";
                    PushPresence(u);
                }
            }
        }

        /// <summary>The back-end drops the user's status connections, as a restart or a cut line would: the user is offline until the app connects again.</summary>
        public void Drop(string userid)
        {
            List<StatusLink> gone;
            lock (sync)
                gone = links.Where(l => l.Userid == userid).ToList();
            foreach (StatusLink l in gone)
            {
                Logout(l);
                try { l.Close(); }
                catch (Exception) { }
            }
        }

        void Send(StatusLink l, string xml)
        {
            try { l.Send(xml); }
            catch (Exception) { }
        }

        /// <summary>A user's status as one recipient sees it: favourite is the recipient's, sessions the ones both are in (all in the own status).</summary>
        XElement StatusOf(User x, User to)
        {
            XElement e = new XElement("UserStatus", x.Status.Select(kv => new XElement(kv.Key, kv.Value)),
                new XElement("favourite", to.Favourites.Contains(x.Id) ? "true" : "false"),
                new XElement("Sessions", sessions.Where(s => s["users"][x.Id] != null && s["users"][to.Id] != null).Select(s => SessionXml(s, x))),
                new XElement("Groups", huntgroups.Where(h => Members(h, "members").Contains(x.Id)).Select(h => AcdGroup(h, x))),
                new XElement("groupsspecific", string.Join(",", huntgroups.Where(h => Members(h, "loggedin").Contains(x.Id)).Select(h => (string)h["floatingextnumber"]))),
                new XElement("messageswaiting", x == to ? to.Unread.Values.Sum() : to.Unread.GetValueOrDefault(x.Id)));
            if (x == to)
                e.Add(new XElement("pinnedmessages", x.Pinned.Select(i => new XElement("int", i))));
            return e;
        }

        /// <summary>A user's statuses in the list a recipient gets: the own user comes twice, as the own status (userid = the licence id)
        /// and among the colleagues under the main id (@extension) marked MyStatus, which the app's status link and popup look for.</summary>
        IEnumerable<XElement> StatusesOf(User x, User to)
        {
            XElement status = StatusOf(x, to);
            yield return status;
            if (x != to)
                yield break;
            XElement own = new XElement(status);
            own.Element("userid").Value = "@" + x.S("Extension");
            own.Add(new XElement("MyStatus", "true"));
            yield return own;
        }

        /// <summary>The audio port's state of a user: listening (AudioOnline) or talking (Talking).</summary>
        public void Audio(User u, string key, bool on)
        {
            lock (sync)
                if (u.S(key) != (on ? "1" : "0"))
                    Set(u, key, on ? "1" : "0");
        }

        void PushPresence(User x)
        {
            foreach (StatusLink l in links.ToList())
                Send(l, Doc(StatusesOf(x, Find(l.Userid)), 0));
        }

        void Push(string userid, XElement servercommand)
        {
            foreach (StatusLink l in links.Where(l => l.Userid == userid).ToList())
                Send(l, servercommand.ToString(SaveOptions.DisableFormatting));
        }

        /// <summary>An operator's action: pushes server command <paramref name="code"/> (MobComm.ServerClientCmds) to the user's
        /// status connections with scpara1.. from the arguments; the lists some commands carry come from the server's state.</summary>
        public void ServerCommand(string userid, int code, params string[] para)
        {
            lock (sync)
            {
                User u = Find(userid);
                XElement sc = code == SETMESSAGEGROUPS ? Groups(u) : Sc(code, "", para.Select((p, i) => new XElement("scpara" + (i + 1), p)));
                if (code == SETPBXACDGROUPS)
                    sc.Add(new XElement("Acdgroups", huntgroups.Where(h => Members(h, "members").Contains(u.Id)).Select(h => AcdGroup(h, u))));
                else if (code == SETMOBGROUPS)
                    sc.Add(new XElement("mgroups", users.Select(x => x.S("Mobgroup")).Distinct().Select(g => new XElement("MGroup", new XElement("MGroupName", g)))));
                else if (code == SENDMISSEDCALLS)
                    sc.Add(new XElement("missedcalls", calllog.Where(c => (string)c["owner"] == u.Id && (int)c["Direction"] == 3).Select(c => Flat("CallLogItem", c, "owner"))));
                else if (code == FASTDIALDDINRS)
                    sc.Add(new XElement("fastdialddinrs", users.Select(x => new XElement("string", x.S("ExtensionDDI")))));
                else if (code == SYNCCHATMESSAGES)
                    sc.Add(new XElement("messages", Chats(u, 0, 0, "a").Select(m => Flat("Message", m))));
                Push(u.Id, sc);
            }
        }

        static XElement Sc(int code, string from, params object[] content)
        {
            return new XElement("ServerClientCommand", new XElement("sccommand", code), new XElement("scuserid", from), content);
        }

        /// <summary>A log upload (the form of adddebugdata.php) is kept as received.</summary>
        public void LogUpload(string form)
        {
            System.Collections.Specialized.NameValueCollection f = System.Web.HttpUtility.ParseQueryString(form);
            lock (LogUploads)
                LogUploads.Add(f.AllKeys.Where(k => k != null).ToDictionary(k => k, k => f[k]));
        }

        /// <summary>The user's open status connections.</summary>
        public int Links(string userid)
        {
            lock (sync)
                return links.Count(l => l.Userid == userid);
        }

        /// <summary>An operator asks a user's phone to fetch its configuration again (scpara1 "1": overwriting its settings).</summary>
        public void ForceUpdateConfig(string userid, bool overwrite)
        {
            lock (sync)
                Push(userid, Sc(FORCEUPDATECONFIG, "", new XElement("scpara1", overwrite ? "1" : "0")));
        }

        /// <summary>What a registration code stands for, as the RegistrationInfo the app reads: a user's licence id is registered
        /// with that user's password, a department's name with the new user's own details; anything else is no code.</summary>
        public string RegistrationType(string code, string ccode)
        {
            lock (sync)
            {
                string way = Find(code) != null ? "Username" : code != "" && users.Any(u => string.Equals(u.S("Mobgroup"), code, StringComparison.OrdinalIgnoreCase)) ? "Code" : null;
                return way == null ? "!Unknown code" : new XElement("RegistrationInfo", new XElement("RegWay", way), new XElement("CCode", ccode), new XElement("AreaCodeRemove", "0")).ToString();
            }
        }

        // ---------------------------------------------------------------- command port

        /// <summary>The CMD queries received, as "userid query", in order.</summary>
        public readonly List<string> Received = new List<string>();

        /// <summary>Runs one CMD line's query for the user its licence id names; returns the reply document.</summary>
        public string Command(string userid, string query)
        {
            lock (Received)
                Received.Add(userid + " " + query);
            Dictionary<string, string> q = new Dictionary<string, string>();
            foreach (string pair in query.Split('&'))
            {
                int i = pair.IndexOf('=');
                if (i > 0)
                    q[pair.Substring(0, i)] = pair.Substring(i + 1).TrimEnd('=');
            }
            string cmd = q.ContainsKey("cmd") ? q["cmd"] : "";
            lock (sync)
            {
                User u = Find(userid);
                if (u == null)
                    return Doc(new[] { Reply(cmd, "*Unknown licence id " + userid) }, 0);
                if (q.ContainsKey("password") && q["password"] != u.Password)
                    return Doc(new[] { Reply(cmd, "*Wrong password") }, 0);
                return Doc(Run(u, cmd, q), 0);
            }
        }

        static XElement Reply(string cmd, string response, params object[] payload)
        {
            return new XElement("UserStatus", new XElement("userid", ""), new XElement("response", response), new XElement("commandstring", cmd), payload);
        }

        static string P(Dictionary<string, string> q, int n)
        {
            string v;
            return q.TryGetValue("postvar" + n, out v) ? v : "";
        }

        IEnumerable<XElement> Run(User u, string cmd, Dictionary<string, string> q)
        {
            string p1 = P(q, 1), p2 = P(q, 2), p3 = P(q, 3);
            XElement ok = Reply(cmd, "OK");
            switch (cmd)
            {
                case "mob.internal.presence":
                    Set(u, "presence", p1, "presencepara", p2, "Available", "0", "statustype", "1");
                    break;
                case "mob.internal.removepresence":
                    Set(u, "presence", "", "presencepara", "", "Available", "1", "statustype", "0");
                    break;
                case "setmoodtext":
                    Set(u, "Moodtext", FromHex(p1));
                    break;
                case "setinoffice":
                    Set(u, "InOffice", p1);
                    break;
                case "deleteuserpic":
                    u.Status.Remove("phonebookpic");
                    Set(u, "picdate", Now());
                    break;
                case "location":
                    Set(u, "gpslat", p2, "gpslong", p3, "MapTimeStamp", p1);
                    break;
                case "networkinfo":
                    Set(u, "Wifi", p1, "NetworkCoverage", p2, "currentnetworkname", p3);
                    break;
                case "reportstatusserver":
                    Set(u, "PhoneSoundProfile", Q(q, "spstat"), "hiddennumber", Q(q, "hidnrstat"), "MobileTwinning", Q(q, "twinstat"), "BatteryStatus", Q(q, "btstat"));
                    break;
                case "movementorientation":
                    u.Orientations.Add(p1 + " " + p2);
                    break;
                case "emergency":
                    Set(u, "Available", p1 == "1" ? "6" : "1", "AvailableReason", p1 == "1" ? p2 : "0");
                    break;
                case "addfavourite":
                case "removefavourite":
                    User fav = Find(p1);
                    if (fav == null)
                        return new[] { Reply(cmd, "*User not found") };
                    if (cmd == "addfavourite") u.Favourites.Add(p1); else u.Favourites.Remove(p1);
                    foreach (StatusLink l in links.Where(l => l.Userid == u.Id).ToList())
                        Send(l, Doc(new[] { StatusOf(fav, u) }, 0));
                    break;
                case "getuserstatus":
                case "getcaller":
                    User who = cmd == "getcaller" ? ByNumber(p1) : Find(p1);
                    if (who == null)
                        return new[] { cmd == "getcaller" ? ok : Reply(cmd, "*User not found") };
                    XElement found = StatusOf(who, u);
                    found.Add(new XElement("response", "OK"), new XElement("commandstring", cmd));
                    return new[] { found };
                case "getpeople":   // postvar3 1 (CybebexGroupTypes.MCBDepartment): the asker's own department
                    return People(u, cmd, FromHex(p1), p3 == "1" && p2 == "x" ? u.S("Mobgroup") : p2);
                case "getcalllog":   // oldest first: the dial pad redials the last one; postvar1 1 resets the missed calls
                    if (p1 == "1")
                    {
                        foreach (JObject c in calllog.Where(c => (string)c["owner"] == u.Id))
                            c["read"] = true;
                        Push(u.Id, Missed(u));
                    }
                    ok.Add(new XElement("callogitems", calllog.Where(c => (string)c["owner"] == u.Id)
                        .OrderBy(c => (long)c["datemsepoch"]).Select(c => Flat("CallLogItem", c, "owner", "read"))));
                    break;
                case "getvoicemail":
                case "deletevoicemail":
                    if (cmd == "deletevoicemail")
                        voicemail.RemoveAll(v => (string)v["owner"] == u.Id && (string)v["AttachmentId"] == p1);
                    ok.Add(new XElement("VoiceMailMessages", voicemail.Where(v => (string)v["owner"] == u.Id).Select(v => Flat("ActiveVoiceMail", v, "owner"))));
                    break;
                case "voicemailread":
                case "voicemaildownloaded":
                    JObject vm = voicemail.FirstOrDefault(v => (string)v["owner"] == u.Id && (string)v["id"] == p1);
                    if (vm == null)
                        return new[] { Reply(cmd, "*Voicemail not found") };
                    vm[cmd == "voicemailread" ? "Read" : "downloaded"] = p2 == "1";
                    break;
                case "getchatmessages":
                    if (u.Unread.Remove(p3))
                        PushUnread(u, Find(p3));
                    ok.Add(new XElement("messages", Chats(u, ToInt(p1), ToInt(p2), p3).Select(m => Flat("Message", m))));
                    break;
                case "chatmessage":
                    JObject sent = NewMessage(u, p1, p2);
                    ok.Add(new XElement("chdbid", (int)sent["chdbid"]));
                    break;
                case "removechat":
                    messages.RemoveAll(m => (string)m["chdbid"] == p1 && ((string)m["chuseridfrom"] == u.Id || (string)m["chuserid"] == u.Id));
                    break;
                case "pinmessage":
                    if (p2 == "1") u.Pinned.Add(ToInt(p1)); else u.Pinned.Remove(ToInt(p1));
                    PushPresence(u);
                    break;
                case "createmessagegroup":
                case "updatemessagegroup":
                    JObject g = cmd == "createmessagegroup" ? new JObject { ["groupid"] = ++nextid } : Group(ToInt(p3));
                    if (g == null)
                        return new[] { Reply(cmd, "*Group not found") };
                    List<string> before = Members(g);
                    g["GroupName"] = FromHex(p2);
                    g["userides"] = new JArray(p1.Split('/').Where(id => Find(id) != null).Union(new[] { u.Id }).ToArray());
                    if (cmd == "createmessagegroup")
                        chatgroups.Add(g);
                    PushGroups(before.Union(Members(g)));
                    ok.Add(new XElement("chdbid", (int)g["groupid"]));
                    break;
                case "deletemessagegroup":
                    JObject gone = Group(ToInt(p1));
                    if (gone != null)
                    {
                        chatgroups.Remove(gone);
                        PushGroups(Members(gone));
                    }
                    break;
                case "getacdgroups":
                    ok.Add(new XElement("Groups", huntgroups.Select(h => AcdGroup(h, u))));
                    break;
                case "acdgroupinfo":
                    JObject hg = huntgroups.FirstOrDefault(h => (string)h["floatingextnumber"] == p1);
                    if (hg == null)
                        return new[] { Reply(cmd, "*Hunt group not found") };
                    ok.Add(new XElement("AcdGroupinfo", new XElement("extensionmembers", Members(hg, "members").Select(id => Member(StatusOf(Find(id), u), Members(hg, "loggedin").Contains(id)))),
                        new XElement("AcdGroupName", (string)hg["AcdGroupName"]), new XElement("floatingextnumber", p1)));
                    break;
                case "mob.internal.groups.all.login":
                case "mob.internal.groups.all.logout":
                case "mob.internal.groups.specific.login":
                case "mob.internal.groups.specific.logout":
                    bool login = cmd.EndsWith(".login");
                    foreach (JObject hunt in huntgroups.Where(h => Members(h, "members").Contains(u.Id) && (cmd.Contains(".all.") || (string)h["floatingextnumber"] == p1)))
                        hunt["loggedin"] = new JArray(login ? Members(hunt, "loggedin").Union(new[] { u.Id }) : Members(hunt, "loggedin").Where(id => id != u.Id));
                    Set(u, "groupsall", huntgroups.Any(h => Members(h, "loggedin").Contains(u.Id)) ? "1" : "0");
                    break;
                case "endmeeting":
                    Set(u, "Cal_subject", "", "Cal_Text", "", "Cal_Location", "", "Cal_End", "", "Cal_Attandees", "");
                    break;
                case "postponemeeting":
                    DateTime end;
                    if (DateTime.TryParseExact(u.S("Cal_End"), "HH:mm", CultureInfo.InvariantCulture, DateTimeStyles.None, out end))
                        Set(u, "Cal_End", end.AddMinutes(ToInt(p1)).ToString("HH:mm", CultureInfo.InvariantCulture));
                    break;
                case "startdialing":
                case "ringing":
                case "enddialing":
                    DialState(u, cmd, p1);
                    break;
                case "callthrough":
                    // fast dial: the PBX puts the call through to the number when the mobile calls its main number
                    DialState(u, "startdialing", Number(p3));
                    ok.Add(new XElement("Extension", MainNumber));
                    break;
                case "callback":
                    // the PBX calls the user's mobile and puts it through to the number
                    DialState(u, "startdialing", Number(p3));
                    break;
                case "transfercall":
                    if (u.Call == null)
                        return new[] { Reply(cmd, "*No call to transfer") };
                    Transfer(u, p1);
                    break;
                case "dialfrommobile":
                    Push(u.Id, Sc(DIAL, u.Id, new XElement("scpara1", p1), new XElement("scpara2", p2), new XElement("scpara3", p3 == "1" ? "true" : "false")));
                    break;
                case "pbx.utilities.dialfromdeskphone":
                    DialState(u, "startdialing", p1);   // the desk phone reports no states: the call is logged as placed and ended
                    Hangup(u);
                    break;
                case "createloneworker":
                    sessions.RemoveAll(s => (int)s["SessionType"] == 1 && s["users"][u.Id] != null);
                    JObject lw = new JObject { ["SessionId"] = ++nextid, ["SessionType"] = 1, ["SessionName"] = "Lone worker " + u.S("Name"),
                        ["SessionDesc"] = p1 + " check-in every " + p2 + " min", ["SessionState"] = 1, ["users"] = new JObject { [u.Id] = 1 }, ["geoitems"] = new JArray() };
                    sessions.Add(lw);
                    PushPresence(u);
                    LoneWorkerPrompts(u, lw, p1, ToInt(p2));
                    break;
                case "endloneworker":
                case "loneworkercheckout":
                    sessions.RemoveAll(s => (int)s["SessionType"] == 1 && s["users"][u.Id] != null);
                    PushPresence(u);
                    break;
                case "setsessionstate":
                case "setsessionuserstate":
                    JObject se = sessions.FirstOrDefault(s => (string)s["SessionId"] == p1 && s["users"][u.Id] != null);
                    if (se == null)
                        return new[] { Reply(cmd, "*Session not found") };
                    if (cmd == "setsessionstate") se["SessionState"] = ToInt(p2); else se["users"][u.Id] = ToInt(p2);
                    foreach (JProperty m in ((JObject)se["users"]).Properties().ToList())
                        PushPresence(Find(m.Name));
                    break;
                case "getgeoitems":
                case "mob.internal.getgeoitems":
                    JObject gs = sessions.FirstOrDefault(s => (string)s["SessionId"] == p1);
                    ok.Add(new XElement("geoitems", gs == null ? null : gs["geoitems"].Select(i => GeoItem((JObject)i))));
                    break;
                case "getgeofences":
                case "mob.internal.getgeofences":
                    JObject fs = sessions.FirstOrDefault(s => (string)s["SessionId"] == p1);
                    ok.Add(new XElement("geofences", (fs?["geofences"]?.Select(f => new XElement("GeoFence", new XElement("type", 1), new XElement("Name", (string)f["Name"]),
                        new XElement("pol", f["pol"].Select(c => Coordinate(Str(c[0]), Str(c[1]), "Coordinate"))))) ?? Enumerable.Empty<XElement>()).Concat(geofences)));
                    break;
                case "mob.internal.creategeofence":   // a square of about 200 m around the position, for the user in it
                    double lat = ToDouble(p1), lon = ToDouble(p2);
                    int fence = ++nextid;
                    geofences.Add(new XElement("GeoFence", new XElement("type", 1), new XElement("GeoFenceId", fence), new XElement("Userid", u.Id),
                        new XElement("Name", "Around " + u.S("Name")), new XElement("pol", new[] { -1, 1, 1, -1 }.Select((dx, i) => new XElement("Coordinate",
                            new XElement("Longitude", Str(lon + dx * 0.001)), new XElement("Latitude", Str(lat + (i < 2 ? -0.001 : 0.001))))))));
                    Set(u, "CurrentGeoFenceIds", string.Join(",", new[] { u.S("CurrentGeoFenceIds"), fence.ToString() }.Where(x => x != "")));
                    break;
                case "markplace":
                case "mob.internal.markplace":
                    JObject ms = sessions.FirstOrDefault(s => (string)s["SessionId"] == P(q, 5));
                    if (ms == null)
                        return new[] { Reply(cmd, "*Session not found") };
                    JArray items = (JArray)ms["geoitems"];
                    foreach (JToken old in items.Where(i => (string)i["Id"] == P(q, 7)).ToList())
                        old.Remove();
                    if (P(q, 6) != "1")
                        items.Add(new JObject { ["Id"] = ++nextid, ["Name"] = FromHex(p3), ["Type"] = ToInt(P(q, 4)), ["lat"] = ToDouble(p1), ["lon"] = ToDouble(p2) });
                    break;
                case "mob.internal.getqikrules":   // the quick-rule menu (menu.xml "menutest"): the user's rules as menus
                    ok.Add(new XElement("menucommands", qikrules.Where(r => (string)r["owner"] == u.Id).Select(QikRule)));
                    break;
                case "mob.internal.editqikrule":   // postvar1 the static type of the rule (1: a listed rule), postvar2 its id; the reply carries the rule's page
                    JObject edited = qikrules.FirstOrDefault(r => (string)r["owner"] == u.Id && (p1 == "1" ? (string)r["timeid"] == p2 : (string)r["Static"] == p1 && (string)r["StaticId"] == p2));
                    if (edited == null)
                        return new[] { Reply(cmd, "*Quick rule not found") };
                    ok.Add(new XElement("webpicurl", "www.cybebex.example/rules/mydiversionsedit?id=" + edited["timeid"]));
                    break;
                case "mob.internal.setqikrule":
                case "mob.internal.deleteqikrule":
                    JObject rule = qikrules.FirstOrDefault(r => (string)r["owner"] == u.Id && (string)r["timeid"] == p1);
                    if (rule == null)
                        return new[] { Reply(cmd, "*Quick rule not found") };
                    if (cmd == "mob.internal.setqikrule") rule["activated"] = p2 == "1" ? 1 : 0; else qikrules.Remove(rule);
                    break;
                case "tile":
                    u.PushToken = p1;
                    break;
                case "bluetoothinfo":
                    u.Bluetooth = p1 == "1" ? p2 : "";
                    break;
                case "stopmonitoringsearch":
                case "missedcallsread":
                case "pbxdtmf":
                case "extendloneworker":
                case "loneworkercheckin":
                case "setactivesession":
                case "mob.internal.storesetting":
                case "CloneAdminQikRule":
                    break;
                default:
                    if (!cmd.StartsWith("mob.internal.callforward."))
                        return new[] { Reply(cmd, "*Unknown command " + cmd) };
                    Set(u, "forward", cmd.EndsWith(".remove") ? "" : cmd.Substring(25) + " " + p1);
                    break;
            }
            return new[] { ok };
        }

        /// <summary>A lone worker session's prompts: check in every so many minutes (0: none), check out when the duration ("h-m") is over.</summary>
        void LoneWorkerPrompts(User u, JObject session, string duration, int every)
        {
            string[] hm = duration.Split('-');
            DateTime end = DateTime.UtcNow.AddMinutes(ToInt(hm[0]) * 60 + (hm.Length > 1 ? ToInt(hm[1]) : 0));
            System.Threading.Tasks.Task.Run(async () =>
            {
                for (DateTime next = DateTime.UtcNow.AddMinutes(every); every > 0 && next < end; next = next.AddMinutes(every))
                {
                    await System.Threading.Tasks.Task.Delay(next - DateTime.UtcNow);
                    lock (sync)
                        if (sessions.Contains(session))
                            Push(u.Id, Sc(LONEWORKERCHECKIN, ""));
                }
                await System.Threading.Tasks.Task.Delay(end > DateTime.UtcNow ? end - DateTime.UtcNow : TimeSpan.Zero);
                lock (sync)
                    if (sessions.Contains(session))
                        Push(u.Id, Sc(LONEWORKERCHECKOUT, ""));
            });
        }

        /// <summary>The number in "number;name" as it arrives (the app's form data drops the ';'): the leading digits, halved when the name is the number.</summary>
        static string Number(string numbername)
        {
            string n = new string(numbername.TakeWhile(c => char.IsDigit(c) || c == '+' || c == '*' || c == '#').ToArray());
            return n.Length % 2 == 0 && n.Length > 0 && n.Substring(0, n.Length / 2) == n.Substring(n.Length / 2) ? n.Substring(n.Length / 2) : n;
        }

        static string Q(Dictionary<string, string> q, string key)
        {
            string v;
            return q.TryGetValue(key, out v) ? v : "";
        }

        /// <summary>Sets pairs of UserStatus elements and pushes the user's presence to every status connection.</summary>
        void Set(User u, params string[] kv)
        {
            for (int i = 0; i < kv.Length; i += 2)
                u.Status[kv[i]] = kv[i + 1];
            PushPresence(u);
        }

        IEnumerable<XElement> People(User u, string cmd, string search, string group)
        {
            search = search.ToLowerInvariant();
            List<XElement> hits = users.Where(x => (group == "x" || group == "" || x.S("Mobgroup") == group
                    || huntgroups.Any(h => (string)h["AcdGroupName"] == group && Members(h, "members").Contains(x.Id)))
                && new[] { "Name", "Extension", "MobileNumber", "email", "Title" }.Any(k => x.S(k).ToLowerInvariant().Contains(search)))
                .Select(x => StatusOf(x, u)).ToList();
            if (hits.Count > 0)
                hits[0].Add(new XElement("response", "OK"), new XElement("commandstring", cmd));
            return hits;
        }

        /// <summary>Dial states the app reports (CTDIALING, CTRINGING, CTHANGUP): presence, the callee's incoming popup, the call log.</summary>
        void DialState(User u, string cmd, string numbertext)
        {
            string[] nt = numbertext.Split(new[] { '/' }, 2);
            if (nt[0].StartsWith(MainNumber + ","))   // through the switchboard (DISA): the digits after the pause, an external number after the line access 0
                nt[0] = nt[0].Substring(MainNumber.Length + 1 + (nt[0].Length > MainNumber.Length + 4 && nt[0][MainNumber.Length + 1] == '0' ? 1 : 0));
            if (cmd == "enddialing")
            {
                Hangup(u);
                return;
            }
            User peer = ByNumber(nt[0]);
            string name = peer != null ? peer.S("Name") : nt.Length > 1 && nt[1] != "" ? nt[1] : nt[0];
            // directions as the call log shows them: 1 incoming, 2 outgoing, 3 missed (incoming until it is answered)
            bool same = u.Call != null && u.Call.Number == nt[0] && cmd == "startdialing";
            if (same && u.Call.Direction == 3)
                u.Call.Direction = 1;
            else if (!same)
                u.Call = new Call { Number = nt[0], Name = name, Peer = peer != null ? peer.Id : null, Direction = cmd == "ringing" ? 3 : 2, Start = DateTime.UtcNow };
            Set(u, "dialing", cmd == "ringing" ? "3" : "2", "dialingnumber", nt[0], "dialingname", name, "dialingdirection", u.Call.Direction == 2 ? "2" : "1");
            if (peer == null && cmd == "ringing" && !same)   // a caller who is no user: the PBX's caller popup
                Push(u.Id, Sc(INCOMINGCALLPOPUP, "", new XElement("scpara1", name), new XElement("scpara2", nt[0]), new XElement("scpara3", ""), new XElement("scpara4", "")));
            if (peer != null && cmd == "startdialing" && !same && peer != u)
            {
                peer.Call = new Call { Number = u.S("Extension"), Name = u.S("Name"), Peer = u.Id, Direction = 3, Start = DateTime.UtcNow };
                Set(peer, "dialing", "3", "dialingnumber", u.S("Extension"), "dialingname", u.S("Name"), "dialingdirection", "1");
                Push(peer.Id, Sc(SHOWCOLLEGUEINCOMING, u.Id, new XElement("scpara1", u.S("Name")), new XElement("scpara2", u.Id),
                    new XElement("scpara3", "1"), new XElement("scpara4", "")));
            }
        }

        void Hangup(User u)
        {
            Call c = u.Call;
            u.Call = null;
            if (c != null)
            {
                long now = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
                calllog.Add(new JObject { ["owner"] = u.Id, ["DisplayName"] = c.Name, ["Number"] = c.Number, ["userid"] = c.Peer ?? "", ["Direction"] = c.Direction,
                    ["DurationSeconds"] = (long)(DateTime.UtcNow - c.Start).TotalSeconds, ["datemsepoch"] = now });
                User peer = c.Peer != null ? Find(c.Peer) : null;
                if (peer != null && peer.Call != null && peer.Call.Peer == u.Id)
                    Hangup(peer);
                if (c.Direction == 3)
                    Push(u.Id, Missed(u));
            }
            Set(u, "dialing", "1", "dialingnumber", "", "dialingname", "");
        }

        /// <summary>The server command with the user's missed calls that are not reset yet.</summary>
        XElement Missed(User u)
        {
            return Sc(SENDMISSEDCALLS, "", new XElement("missedcalls", calllog.Where(c => (string)c["owner"] == u.Id && (int)c["Direction"] == 3 && c["read"] == null)
                .Select(c => Flat("CallLogItem", c, "owner", "read"))));
        }

        /// <summary>The other party of the user's call goes on with the number it is transferred to; the user's part is logged.</summary>
        void Transfer(User u, string number)
        {
            Call c = u.Call;
            User peer = c.Peer != null ? Find(c.Peer) : null, to = ByNumber(number);
            if (peer != null && peer.Call != null)
            {
                peer.Call.Peer = to != null ? to.Id : null;
                peer.Call.Number = number;
                Set(peer, "dialingnumber", number, "dialingname", to != null ? to.S("Name") : number);
            }
            Hangup(u);
            if (to == null)
                return;
            to.Call = new Call { Number = c.Number, Name = c.Name, Peer = c.Peer, Direction = 3, Start = DateTime.UtcNow };
            Set(to, "dialing", "3", "dialingnumber", c.Number, "dialingname", c.Name, "dialingdirection", "1");
            Push(to.Id, Sc(SHOWCOLLEGUEINCOMING, c.Peer ?? "", new XElement("scpara1", c.Name), new XElement("scpara2", c.Peer ?? ""),
                new XElement("scpara3", "1"), new XElement("scpara4", c.Number)));
        }

        // ---------------------------------------------------------------- chat

        void NameMessage(JObject m)
        {
            User from = Find((string)m["chuseridfrom"]), to = Find((string)m["chuserid"] ?? "");
            m["chnamefrom"] = from != null ? from.S("Name") : "";
            JObject g = Group((int)m["groupid"]);
            m["chnameto"] = to != null ? to.S("Name") : g != null ? (string)g["GroupName"] : "";
        }

        JObject Group(int id)
        {
            return chatgroups.FirstOrDefault(g => (int)g["groupid"] == id);
        }

        static List<string> Members(JObject o, string key = "userides")
        {
            return o[key] == null ? new List<string>() : o[key].Values<string>().ToList();
        }

        bool Sees(User u, JObject m)
        {
            int gid = (int)m["groupid"];
            return gid > 0 ? Members(Group(gid) ?? new JObject()).Contains(u.Id) : (string)m["chuseridfrom"] == u.Id || (string)m["chuserid"] == u.Id;
        }

        /// <summary>CTGETCHATS: "a" = the user's messages after startid; "g&lt;id&gt;" or a userid = that chat, before startid when it is set;
        /// the latest count of them (10 for -1).</summary>
        IEnumerable<JObject> Chats(User u, int startid, int count, string which)
        {
            IEnumerable<JObject> mine = messages.Where(m => Sees(u, m));
            if (which == "a")
                mine = mine.Where(m => (int)m["chdbid"] > startid);
            else
            {
                mine = which.StartsWith("g") ? mine.Where(m => (int)m["groupid"] == ToInt(which.Substring(1)))
                    : mine.Where(m => (int)m["groupid"] == 0 && ((string)m["chuseridfrom"] == which || (string)m["chuserid"] == which));
                if (startid > 0)
                    mine = mine.Where(m => (int)m["chdbid"] < startid);
            }
            List<JObject> list = mine.OrderBy(m => (int)m["chdbid"]).ToList();
            count = count > 0 ? count : 10;   // the default amount
            return list.Skip(Math.Max(0, list.Count - count));
        }

        /// <summary>Stores a chat message to a user (its id or its main id, "@" and its extension) or "g&lt;groupid&gt;" and pushes it (sync + notice) to the recipients' status connections.</summary>
        JObject NewMessage(User u, string to, string hextext, JObject extra = null)
        {
            if (to.StartsWith("@"))
                to = users.FirstOrDefault(x => "@" + x.S("Extension") == to)?.Id ?? to;
            int gid = to.StartsWith("g") ? ToInt(to.Substring(1)) : 0;
            JObject m = new JObject { ["chdbid"] = ++nextid, ["chuseridfrom"] = u.Id, ["chuserid"] = gid > 0 ? "" : to, ["groupid"] = gid,
                ["chText"] = hextext, ["chTimestamp"] = Now(), ["diststatus"] = 2 };
            if (extra != null)
                m.Merge(extra);
            NameMessage(m);
            messages.Add(m);
            IEnumerable<string> recipients = gid > 0 ? Members(Group(gid) ?? new JObject()) : new List<string> { to };
            foreach (string r in recipients.Where(r => r != u.Id))
            {
                Push(r, Sc(SYNCCHATMESSAGES, u.Id, new XElement("messages", Flat("Message", m))));
                Push(r, Sc(SHOWCHATMESS, u.Id, new XElement("scpara1", u.Id), new XElement("scpara2", FromHex(hextext)), new XElement("scpara3", gid)));
                User ru = Find(r);
                if (gid == 0 && ru != null)
                {
                    ru.Unread[u.Id] = ru.Unread.GetValueOrDefault(u.Id) + 1;
                    PushUnread(ru, u);
                }
            }
            // a colleague's client got it: the sender hears so once it has the message's id (after the command's reply)
            if (recipients.Any(r => r != u.Id && links.Any(l => l.Userid == r)))
            {
                m["diststatus"] = COLLEGUERECEIVED;
                afterreply.Add(Tuple.Create(u.Id, Sc(UPDATEMESSAGESTATUS, "", new XElement("scpara1", (int)m["chdbid"]), new XElement("scpara2", COLLEGUERECEIVED))));
            }
            return m;
        }

        /// <summary>Pushes what waited for the user's command reply.</summary>
        public void Flush(string userid)
        {
            lock (sync)
            {
                foreach (Tuple<string, XElement> p in afterreply.Where(p => p.Item1 == userid).ToList())
                {
                    afterreply.Remove(p);
                    Push(userid, p.Item2);
                }
            }
        }

        /// <summary>The members of the message group of that name (none when there is no such group).</summary>
        public List<string> MembersOf(string groupname)
        {
            lock (sync)
                return chatgroups.Where(g => (string)g["GroupName"] == groupname).SelectMany(g => Members(g)).ToList();
        }

        /// <summary>The user's messages waiting (the sender's status and the own total) to the user's status connections.</summary>
        void PushUnread(User u, User sender)
        {
            foreach (StatusLink l in links.Where(l => l.Userid == u.Id).ToList())
                Send(l, Doc(new[] { StatusOf(sender, u), StatusOf(u, u) }, 0));
        }

        XElement Groups(User u)
        {
            return Sc(SETMESSAGEGROUPS, "", new XElement("messagegroups", chatgroups.Where(g => Members(g).Contains(u.Id)).Select(g =>
                new XElement("MessageGroup", new XElement("GroupName", (string)g["GroupName"]), new XElement("groupid", (int)g["groupid"]),
                    new XElement("userides", Members(g).Select(id => new XElement("string", id)))))));
        }

        /// <summary>SETCONVERSATIONS: the user's chats, one per group or other party, with their message ids.</summary>
        XElement Conversations(User u)
        {
            return Sc(SETCONVERSATIONS, "", new XElement("conversations", messages.Where(m => Sees(u, m))
                .GroupBy(m => (int)m["groupid"] > 0 ? (string)m["groupid"] : (string)m[(string)m["chuseridfrom"] == u.Id ? "chuserid" : "chuseridfrom"])
                .Select(c => new XElement("Conversation", new XElement("userids", (int)c.First()["groupid"] > 0 ? "" : c.Key),
                    new XElement("groupid", (int)c.First()["groupid"]), new XElement("desc", (string)c.First()[(string)c.First()["chuseridfrom"] == u.Id ? "chnameto" : "chnamefrom"]),
                    new XElement("conversationid", c.Key), new XElement("messageschdbid", c.Select(m => new XElement("int", (int)m["chdbid"])))))));
        }

        void PushGroups(IEnumerable<string> ids)
        {
            foreach (string id in ids.Distinct().ToList())
                Push(id, Groups(Find(id)));
        }

        // ---------------------------------------------------------------- attachments

        /// <summary>ATTACHMENT,&lt;userid&gt;,&lt;password&gt;,&lt;type&gt;,&lt;size&gt;,&lt;filename&gt;,&lt;groupid&gt;,&lt;chatuserid&gt;,&lt;chat&gt;,&lt;latestmessageid&gt;,&lt;orientation&gt;,&lt;hextext&gt;
        /// plus the bytes: the &lt;UserStatus&gt; reply document.</summary>
        public string Attachment(string[] f, byte[] data)
        {
            lock (sync)
            {
                User u = f.Length > 11 ? Find(f[1]) : null;
                if (u == null || u.Password != f[2])
                    return Root(new XElement("UserStatus", new XElement("response", "*Attachment refused")));
                int type = ToInt(f[3]), id = ++nextid;
                attachments[id] = Tuple.Create(Path.GetExtension(f[5]), type, data);
                XElement reply = new XElement("UserStatus", new XElement("response", "OK"), new XElement("messages"));
                if (type == 5)
                    Set(u, "phonebookpic", Convert.ToBase64String(data), "picdate", Now());
                else
                {
                    string to = ToInt(f[6]) > 0 ? "g" + f[6] : f[7];
                    JObject m = NewMessage(u, to, f[11], new JObject { ["attachmentid"] = id, ["attachmenttype"] = type, ["attachmentsize"] = data.Length,
                        ["attachmentext"] = Path.GetExtension(f[5]), ["orientation"] = ToInt(f[10]) });
                    reply.Element("messages").Add(Flat("Message", new JObject(m) { ["localid"] = ToInt(f[9]), ["diststatus"] = 2 }));
                }
                return Root(reply);
            }
        }

        /// <summary>An attachment's extension, file type and bytes (voicemail audio is made up for the seeded voicemails, which count as downloaded then), or null.</summary>
        public Tuple<string, int, byte[]> GetAttachment(int id)
        {
            lock (sync)
            {
                Tuple<string, int, byte[]> a;
                if (attachments.TryGetValue(id, out a))
                    return a;
                JObject vm = voicemail.FirstOrDefault(v => (string)v["AttachmentId"] == id.ToString());
                if (vm != null)
                {
                    vm["downloaded"] = true;
                    return Tuple.Create(".mp3", 3, Encoding.ASCII.GetBytes("ID3 stand-in voicemail " + id));
                }
                return null;
            }
        }

        // ---------------------------------------------------------------- XML

        static string Root(XElement e)
        {
            e.Add(new XAttribute(XNamespace.Xmlns + "xsi", Xsi), new XAttribute(XNamespace.Xmlns + "xsd", Xsd));
            return "<?xml version=\"1.0\"?>" + e.ToString(SaveOptions.DisableFormatting);
        }

        /// <summary>The reply shape the app reads: &lt;?xml version="1.0"?&gt;&lt;ArrayOfUserStatus complete=".."&gt;&lt;UserStatus&gt;...</summary>
        public static string Doc(IEnumerable<XElement> entries, int complete)
        {
            return Root(new XElement("ArrayOfUserStatus", new XAttribute("complete", complete), entries));
        }

        /// <summary>A flat JSON object as an XmlSerializer element: one child element per property.</summary>
        static XElement Flat(string name, JObject o, params string[] skip)
        {
            return new XElement(name, o.Properties().Where(p => !skip.Contains(p.Name))
                .Select(p => p.Value is JObject inner ? Flat(p.Name, inner) : new XElement(p.Name, Str(p.Value))));
        }

        /// <summary>A hunt group member as the group info shows it: groupsspecific "1" while logged in to that group.</summary>
        static XElement Member(XElement status, bool loggedin)
        {
            status.SetElementValue("groupsspecific", loggedin ? "1" : "0");
            return status;
        }

        XElement AcdGroup(JObject h, User u)
        {
            return new XElement("AcdGroup", new XElement("id", (int)h["id"]), new XElement("AcdGroupName", (string)h["AcdGroupName"]),
                new XElement("loggedin", Members(h, "loggedin").Contains(u.Id) ? "true" : "false"), new XElement("floatingextnumber", (string)h["floatingextnumber"]));
        }

        static XElement SessionXml(JObject s, User u)
        {
            JObject su = (JObject)s["users"];
            return new XElement("MSession", Flat("x", s, "users", "geoitems", "geoitemtypes", "geofences").Elements(), new XElement("SessionRole", 0),
                new XElement("SessionUserState", (int)su[u.Id]),
                new XElement("SessionUsers", su.Properties().Select(p => new XElement("MSessionUser", new XElement("SessionUserState", (int)p.Value),
                    new XElement("SessionRole", 0), new XElement("MainUserid", p.Name)))),
                new XElement("geoitems", s["geoitems"].Select(i => GeoItem((JObject)i))),
                new XElement("geoitemtypes", s["geoitemtypes"]?.Select(t => Flat("GeoItemType", (JObject)t))));
        }

        /// <summary>A quick rule as a swipeable menu row (TeltaLix ArrayOfMenus); tapping it opens the rule's page on the web server.</summary>
        static XElement QikRule(JObject r)
        {
            return new XElement("menu", new XAttribute("name", "qikrule" + r["timeid"]), new XAttribute("Menutype", "3"), new XAttribute("str_resource", (string)r["name"]),
                new XAttribute("img_resource", "diversion"), new XAttribute("infotext", (string)r["info"]), new XAttribute("presetrule", 1),
                new XAttribute("timeid", (int)r["timeid"]), new XAttribute("Static", (int?)r["Static"] ?? 0), new XAttribute("StaticId", (int?)r["StaticId"] ?? 0), new XAttribute("activated", (int)r["activated"]),
                new XElement("action", new XAttribute("data", "r,www.cybebex.example/rules/mydiversionsedit?id=" + r["timeid"] + ",*licid:%MYLICID;"),
                    new XAttribute("motherstat", "0"), new XAttribute("removeitem", "0"), new XAttribute("databackup", ""), new XAttribute("dobackupalways", "0")));
        }

        static XElement Coordinate(string lat, string lon, string name = "coordinate")
        {
            return new XElement(name, new XElement("Longitude", lon), new XElement("Latitude", lat));
        }

        static XElement GeoItem(JObject i)
        {
            return new XElement("GeoItem", Coordinate(Str(i["lat"]), Str(i["lon"])),
                new XElement("Name", (string)i["Name"]), new XElement("Type", (int)i["Type"]), new XElement("Id", (int)i["Id"]));
        }

        static string Str(JToken t)
        {
            switch (t.Type)
            {
                case JTokenType.Boolean: return (bool)t ? "true" : "false";
                case JTokenType.Float: return ((double)t).ToString(CultureInfo.InvariantCulture);
                case JTokenType.Null: return "";
                default: return t.ToString();
            }
        }

        static string Now() { return DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss"); }

        static int ToInt(string s) { int i; return int.TryParse(s, out i) ? i : 0; }

        static double ToDouble(string s) { double d; return double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out d) ? d : 0; }

        /// <summary>The app's text encoding on the wire: 4 hex digits per UTF-16 unit.</summary>
        public static string ToHex(string s) { return string.Concat((s ?? "").Select(c => ((int)c).ToString("x4"))); }

        public static string FromHex(string h)
        {
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i + 4 <= h.Length; i += 4)
            {
                int c;
                if (!int.TryParse(h.Substring(i, 4), NumberStyles.HexNumber, null, out c))
                    return h;
                sb.Append((char)c);
            }
            return sb.ToString();
        }
    }
}
