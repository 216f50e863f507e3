/*
 * Turns command templates into "CMD,<user>,key=value&..." lines, sends them to the MCB server over
 * sockets, and routes the replies to return values, callbacks and events. AddFormData builds the
 * pairs. DoIpEvvorioRes sends over the status socket when the user is online there, and otherwise
 * through CommandSocketExecute, which lets one command at a time use ConfClass.commandclient under
 * mre_ipcmd. The DoIpEvvorio overloads and the lazily started IpQueue dispatcher thread lead
 * there, while the BlockingCollection worker uses ConfClass.bgcommandclient. CheckResult and
 * CheckCommandResponse parse XML replies and raise the payload callbacks. The MCBServerDown and
 * MCBServerTryAgain flags gate the command paths, and attachments use ConfClass.attachmentclient.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Text;
using System.Net;
using System.Net.Sockets;
using System.IO;
using System.Threading;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.Xml;
using System.Net.Security;
using TeltaLix;
using static TeltaLix.MobComm;
using GartaTec;
using System.Threading.Tasks;
using System.Collections.Concurrent;


namespace Cybebex
{
    public static partial class IpEvvorio
    {
        public class IpEvvorioType
        {
            public const int Standard = 0;
            public const int Messages = 1;
        }
        /// <summary>
        /// Raised with an error text and either the failing command's IpEvvorioObject or null;
        /// CheckCommandResponse raises it with null. Every raise in this file checks for
        /// subscribers first.
        /// </summary>
        public delegate void IpBackgroundCompleted(IpEvvorioObject ipobj, string msg);
        public static event IpBackgroundCompleted commanderror;

        /// <summary>
        /// Raised when a command completes, with its IpEvvorioObject or null plus a reply or status
        /// text. One command can raise it more than once: CheckResult raises it while parsing, and
        /// the sending methods raise it again afterwards.
        /// </summary>
        public delegate void IpBackgroundFinished(IpEvvorioObject ipobj, string msg);
        public static event IpBackgroundFinished commandfinished;

        /// <summary>
        /// Invoked by DoIpEvvorioRes just before it tests ConfClass.ReachableStatus, so a
        /// subscriber runs ahead of that test.
        /// </summary>
        public delegate void GetReachAbility();
        public static event GetReachAbility reachabilitystatus;


        /// <summary>
        /// The dedicated dispatcher thread and the queue it drains. Both are created by
        /// StartIpQueue, which AddToIpQueue calls the first time ipqueue is null.
        /// </summary>
        public static Thread ipDispatcherThread;
        public static IpQueue ipqueue;
        /// <summary>
        /// Values passed as the splittypeoverride argument of CheckResult; this file passes
        /// STDSPLIT and the literal "2".
        /// </summary>
        public const string STDSPLIT = "0";
        public const string XMLPLIT = "1";
        public const string XMLEXTENSION = "2";
        public const string MENUS = "3";
        /// <summary>
        /// Guards ConfClass.commandclient in CommandSocketExecute. Each call waits on it, resets it
        /// with its own command text, and calls Set before every return. It is created signalled,
        /// so the first command does not wait.
        /// </summary>
        public static MAutoResetEvent mre_ipcmd = new MAutoResetEvent(true);
        public static ManualResetEvent mre_ipcmd_start = new ManualResetEvent(false);

        /// <summary>
        /// Lock object for _TimedOutRequests. Both accessors take it, so single reads and writes
        /// from different threads do not interleave. An increment through the property still takes
        /// the lock twice and is not one atomic step.
        /// </summary>
        private static object timedoutsync = new object();
        static int _TimedOutRequests = 0;
        public static int TimedOutRequests
        {
            get
            {
                lock (timedoutsync)
                {
                    return _TimedOutRequests;
                }
            }
            set
            {
                lock (timedoutsync)
                {
                    _TimedOutRequests = value;
                }
            }
        }

        /// <summary>
        /// State of the one consumer task started by StartIpBlockingQue. blockqueuestarted keeps a
        /// second consumer loop from starting. blockingCollection holds the commands queued by
        /// DoIpEvvorioBackGround. StartIpBlockingQueCount counts every start request, including
        /// those that returned early.
        /// </summary>
        public static bool blockqueuestarted = false;
        static BlockingCollection<IpEvvorioObject> blockingCollection = new BlockingCollection<IpEvvorioObject>();
        static int StartIpBlockingQueCount = 0;

        /// <summary>
        /// Consumers assign these callbacks to receive reply payloads. CheckCommandResponse invokes
        /// each one when the matching part of a UserStatus is present. The exception is
        /// onFastDialExtensionReceived, which it invokes for every parsed response, with a null
        /// Extension if none came.
        /// </summary>
        public delegate void FastDialCallBack(string extension);
        public static FastDialCallBack onFastDialExtensionReceived;

        public delegate void MenuCallBack(ArrayOfMenus menus);
        public static MenuCallBack onMenuReceived;

        public delegate void MessageCallBack(bool earlier);
        public static MessageCallBack onMessageReceived;

        /// <summary>
        /// Gets a fresh dictionary for each reply, keyed by the items' datemsepoch values and
        /// holding only items that passed ConfClass.ValidCallogItem.
        /// </summary>
        public delegate void CallLogitemsCallBack(TeltaLix.OrderedDictionary<long, CallLogItem> citems);
        public static CallLogitemsCallBack onCallogItemsReceived;

        public delegate void VoiceMailitemsCallBack(List<ActiveVoiceMail> voicemailitems);
        public static VoiceMailitemsCallBack onVoiceMailMessagesReceived;


        public delegate void AcdInfoCallBack(AcdGroupInfo acdgrpinfo);
        public static AcdInfoCallBack onIcdGroupItemsReceived;
                        
        /// <summary>
        /// Percent-encodes every character that is not a letter or digit as % plus its UTF-16 code
        /// in at least two uppercase hex digits. A space gives %20 and '&amp;' gives %26. U+20AC
        /// gives %20AC, so characters are not turned into UTF-8 byte sequences.
        /// Char.IsLetterOrDigit also accepts non-ASCII letters, so 'é' is kept unchanged.
        /// </summary>
        static string URLEncode2(string str)
        {
            StringBuilder sb = new StringBuilder();
            foreach (char c in str)
            {
                if (Char.IsLetterOrDigit(c))
                    sb.Append(c);
                else
                    sb.AppendFormat("%{0:X02}", (int)c);
            }
            return sb.ToString();
        }

        /// <summary>
        /// Posts requestXml as a UTF-8 text/xml body and returns the whole response body when the
        /// status is 200. Any other status that GetResponse returns without throwing falls through
        /// to the fixed message at the end. HttpWebRequest.GetResponse throws a WebException for
        /// error statuses and for connection failures, and these propagate to the caller.
        /// </summary>
        public static string postXMLData(string destinationUrl, string requestXml)
        {
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(destinationUrl);
            byte[] bytes = System.Text.Encoding.UTF8.GetBytes(requestXml);
            request.ContentType = "text/xml; encoding='utf-8'";
            // ContentLength is the UTF-8 byte count, not requestXml.Length, so non-ASCII text is
            // declared at its real size.
            request.ContentLength = bytes.Length;
            request.Method = "POST";
            using (Stream requestStream = request.GetRequestStream())
            {
                requestStream.Write(bytes, 0, bytes.Length);
                requestStream.Close();
                HttpWebResponse response;
                response = (HttpWebResponse)request.GetResponse();
                if (response.StatusCode == HttpStatusCode.OK)
                {
                    using (Stream responseStream = response.GetResponseStream())
                    {
                        return new StreamReader(responseStream).ReadToEnd();
                    }
                }
            }
            return "Får inte kontakt med Larmcentralen";
        }

        /// <summary>
        /// Form-style encoding. A space becomes '+' and each listed reserved character becomes a
        /// fixed %XX code. Every other character is copied unchanged: letters, digits, '-', '_',
        /// '.', '~', non-ASCII text and line breaks. Backslash maps to %2F, the same code as '/'.
        /// Example: "a b&amp;c" gives "a+b%26c".
        /// </summary>
        public static string URLEncode(string s)
        {
            string temp = "";
            foreach (char c in s)
            {
                switch (c)
                {
                    case ' ': temp += "+"; break;
                    case '!': temp += "%21"; break;
                    case '*': temp += "%2A"; break;
                    case '\'': temp += "%27"; break;
                    case '(': temp += "%28"; break;
                    case ')': temp += "%29"; break;
                    case ';': temp += "%3B"; break;
                    case ':': temp += "%3A"; break;
                    case '@': temp += "%40"; break;
                    case '&': temp += "%26"; break;
                    case '=': temp += "%3D"; break;
                    case '+': temp += "%2B"; break;
                    case '$': temp += "%24"; break;
                    case ',': temp += "%2C"; break;
                    case '/': temp += "%2F"; break;
                    case '\\': temp += "%2F"; break;
                    case '?': temp += "%3F"; break;
                    case '%': temp += "%25"; break;
                    case '#': temp += "%23"; break;
                    case '[': temp += "%5B"; break;
                    case ']': temp += "%5D"; break;

                    case 'A':
                    case 'B':
                    case 'C':
                    case 'D':
                    case 'E':
                    case 'F':
                    case 'G':
                    case 'H':
                    case 'I':
                    case 'J':
                    case 'K':
                    case 'L':
                    case 'M':
                    case 'N':
                    case 'O':
                    case 'P':
                    case 'Q':
                    case 'R':
                    case 'S':
                    case 'T':
                    case 'U':
                    case 'V':
                    case 'W':
                    case 'X':
                    case 'Y':
                    case 'Z':
                    case '0':
                    case '1':
                    case '2':
                    case '3':
                    case '4':
                    case '5':
                    case '6':
                    case '7':
                    case '8':
                    case '9':
                    case 'a':
                    case 'b':
                    case 'c':
                    case 'd':
                    case 'e':
                    case 'f':
                    case 'g':
                    case 'h':
                    case 'i':
                    case 'j':
                    case 'k':
                    case 'l':
                    case 'm':
                    case 'n':
                    case 'o':
                    case 'p':
                    case 'q':
                    case 'r':
                    case 's':
                    case 't':
                    case 'u':
                    case 'v':
                    case 'w':
                    case 'x':
                    case 'y':
                    case 'z':
                    case '-': // fall thru
                    case '_': // fall thru
                    case '.': // fall thru
                    case '~': // fall thru
                    default:  temp += c.ToString(); break;

                } // end of switch
            }

            // Line breaks pass through the switch untouched, so MSEnvironment.NewLine sequences
            // are still present here and are replaced by "<br>" after encoding.
            temp = temp.Replace(MSEnvironment.NewLine, "<br>");



            return temp;
        } // end of function URLEncode()

        /// <summary>
        /// Appends key=value to the request. '&amp;' is inserted only when the builder already
        /// holds text, so the first pair has no leading separator. Key and value are appended as
        /// given, with no escaping. The builder is created when null, which is why it is passed by
        /// ref. Example: items cmd=status and ext=12 give "cmd=status&amp;ext=12".
        /// </summary>
        static void EncodeAndAddItem(ref StringBuilder baseRequest, string key, string dataItem)
        {
            if (baseRequest == null)
            {
                baseRequest = new StringBuilder();
            }
            if (baseRequest.Length != 0)
            {
                baseRequest.Append("&");
            }
            baseRequest.Append(key);
            baseRequest.Append("=");
            baseRequest.Append(dataItem);
        }

        /// <summary>
        /// A socket call signals failure by returning text that starts with '*'. A lone "*" is only
        /// one character and counts as success here. result must not be null.
        /// </summary>
        static bool CheckSocketError(string result)
        {
            if (result.Length > 1 && result.Substring(0, 1).Equals("*"))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Applies the same '*' test as the one-argument form but accepts null. It logs the
        /// caller's socket label on every call and logs the result text on error.
        /// </summary>
        static bool CheckSocketError(string sockettype, string result)
        {
            Logging.WriteLogEntry("CheckSocketError", 0, true);
            Logging.WriteLogEntry("CheckSocketError sockettype: " + sockettype, 0, true);
            if (result != null && result.Length > 1 && result.Substring(0, 1).Equals("*"))
            {
                Logging.WriteLogEntry("CheckSocketError sockettype: Error " + result, 0, true);
                return true;
            }
            return false;
        }





        public static bool _MCBServerDown = false;
        /// <summary>
        /// Setting this also sets MCBServerTryAgain to the opposite value. Marking the server down
        /// makes DoIpEvvorioRes, DoIpEvvorioBackGroundWork and CommandSocketExecute return "MCB
        /// Server Down" at once; marking it up reopens them. While it is true, GetTimeout shortens
        /// socket timeouts to 2000 ms.
        /// </summary>
        public static bool MCBServerDown
        {
            get
            {

                return _MCBServerDown;
            }
            set
            {
                _MCBServerDown = value;
                MCBServerTryAgain = !_MCBServerDown;
            }
        }

        public static bool _MCBServerTryAgain = true;
        /// <summary>
        /// Starts true. The three entry points return early while it is false, so they never reach
        /// a connect that could clear it. Within this file it becomes true again when MCBServerDown
        /// is set to false, for example by a successful IsMCBOpen probe.
        /// </summary>
        public static bool MCBServerTryAgain
        {
            get
            {

                return _MCBServerTryAgain;
            }
            set
            {
                _MCBServerTryAgain = value;
                if (!_MCBServerTryAgain)
                {
                    Logging.WriteLogEntry("MCBServerTryAgain false", 0, true);
                }
            }
        }

        /// <summary>
        /// Starts a task that takes commands from blockingCollection one at a time, in queue order,
        /// and runs DoIpEvvorioBackGroundWork on each. Take blocks while the collection is empty,
        /// so the loop waits instead of spinning. An exception from one command is logged and the
        /// loop moves on to the next. blockqueuestarted is checked inside the task, so a call made
        /// while a consumer is already running only increments StartIpBlockingQueCount.
        /// </summary>
        public static void StartIpBlockingQue()
        {
            Task.Factory.StartNew(() =>
               {
                if (blockqueuestarted)
                {
                    StartIpBlockingQueCount++;
                    return;
                }
                blockqueuestarted = true;
                StartIpBlockingQueCount++;
                while (true)
                {

                        try
                        {
                            IpEvvorioObject ipobj = blockingCollection.Take();
                            IpEvvorio.DoIpEvvorioBackGroundWork(ipobj.indata, ipobj.hanvtyp);
                        }
                        catch (Exception ex)
                        {
                            Logging.WriteLogEntry(ex, "IpBlockingQue", 0, true);
                        }

                    
                 }
               }
            );
        }

        /// <summary>
        /// Queues a command for the background consumer and returns "OK" at once, starting the
        /// consumer first if it is not yet marked started. The reply is not returned here. It
        /// arrives through CheckResult's callbacks and the commanderror and commandfinished events
        /// raised by DoIpEvvorioBackGroundWork, which carry hanvtyp in their IpEvvorioObject.
        /// </summary>
        public static string DoIpEvvorioBackGround(string indata, int hanvtyp, int timeout = 10000)
        {
            Logging.WriteLogEntry("DoIpEvvorioBackGround " + indata, 0, true);
            if (!blockqueuestarted)
            {
                StartIpBlockingQue();
            }
            
            IpEvvorioObject ipobj = new IpEvvorioObject();
            ipobj.hanvtyp = hanvtyp;
            ipobj.indata = indata;
            ipobj.Timeout = timeout;
            Logging.WriteLogEntry("DoIpEvvorioBackGround blockingCollection.Add " + indata, 0, true);
            blockingCollection.Add(ipobj);

            return "OK";
        }

        /// <summary>
        /// Returns 2000 ms while MCBServerDown is true and the caller's value otherwise. Example: a
        /// 10000 ms request becomes 2000 ms after a failed IsMCBOpen probe, so connects to a server
        /// marked down give up after 2 s.
        /// </summary>
        public static int GetTimeout(int timeout)
        {
            if (MCBServerDown)
            {
                return 2000;
            }
            return timeout;
        }
        /// <summary>
        /// Probes the server with a plain TCP connect to ConfClass.txtRemoteHost on the CT port and
        /// records the result in MCBServerDown. When ReachableStatus is 0 it returns false without
        /// probing and leaves the flag unchanged. A connect that does not finish within 2 seconds,
        /// or that throws, marks the server down and so blocks further commands. A completed
        /// connect marks it up and reopens them. The using block closes the probe connection.
        /// </summary>
        public static bool IsMCBOpen()
        {
            if (ConfClass.ReachableStatus == 0)
            {
                return false;
            }
            try
            {
                using (TcpClient tcpClient = new TcpClient())
                {
                    TimeSpan connectionTimeout = TimeSpan.FromSeconds(2);
                    IAsyncResult connectResult = tcpClient.BeginConnect(ConfClass.txtRemoteHost, ConfClass.GetCTPort(), null, null);

                    // WaitOne returns false when the 2-second window ends before the connect
                    // completes.
                    if (!connectResult.AsyncWaitHandle.WaitOne(connectionTimeout))
                    {
                        MCBServerDown = true;
                        return false;
                    }

                    // End the connect.
                    tcpClient.EndConnect(connectResult);
                }
            }
            catch
            {
                MCBServerDown = true;
                return false;
            }
            MCBServerDown = false;
            return true;
        }

        /// <summary>
        /// Sends one command on ConfClass.bgcommandclient and passes the reply to CheckResult,
        /// which raises the payload callbacks. It returns "OK" on every path except the early "MCB
        /// Server Down" when MCBServerTryAgain is false. Results therefore arrive through events:
        /// commanderror on an exception, and commandfinished at the end with insertdebug, which
        /// holds the reply text or a diagnostic. A failed connect is tried once more; send and
        /// receive failures are not retried.
        /// </summary>
        public static string DoIpEvvorioBackGroundWork(string indata, int hanvtyp)
        {
           
            if (!MCBServerTryAgain)
            {
                Logging.WriteLogEntry("DoIpEvvorioBackGround DoIpEvvorioBackGroundWork MCBServerTryAgain == false " + indata, 0, true);
                return "MCB Server Down";
            }

            string errmsg = String.Empty;
            int timeout = 10000;
            bool myclosecon = false;
            Logging.WriteLogEntry("DoIpEvvorioBackGround DoIpEvvorioBackGroundWork Start " + indata, 0, true);            
            
            // Uses 2000 ms instead of 10000 while the server is marked down.
            timeout = GetTimeout(timeout);

            string resp = String.Empty;
            string insertdebug=String.Empty;
            try
            {
                bool ok = true;
                if (ok)
                {                    
                    PostSubmitter post = new PostSubmitter();
                    // AddFormData turns the command template into PostItems, which are then joined
                    // into key=value pairs. Example: the template "*cmd:status#" gives
                    // "cmd=status".
                    AddFormData(indata, post);
                    StringBuilder baseRequest = new StringBuilder();
                    foreach (string key in post.PostItems.Keys)
                    {

                        EncodeAndAddItem(ref baseRequest, key, post.PostItems[key]);
                    }

                    // The "cmd" indexer requires the template to define a cmd item. If it does
                    // not, the KeyNotFoundException is caught by the outer catch and reported
                    // through commanderror.
                    Logging.WriteLogEntry("BgCommand cmd in namevaluecoll: " + post.PostItems["cmd"], 0, true);

                    // Wire format: "CMD,<CTUSERNAME>,<pairs>", for example "CMD,u1,cmd=status".
                    string text = "CMD," + ConfClass.GetConfString("CTUSERNAME") + "," + baseRequest;
                    Logging.WriteLogEntry("BgCommand Sending command: " + text, 0, true);
                    post = null;
                    // Allows two connect attempts in all. After a failed first attempt the client
                    // is closed and the loop connects again, and a second failure ends the loop.
                    // Every other outcome breaks out after one pass.
                    int retries = 2, trycount = 0;
                    while (true)
                    {
                        // The client is created lazily and kept in ConfClass, so later background
                        // commands reuse the same RealTimeStatus object.
                        if (ConfClass.bgcommandclient == null)
                        {
                            ConfClass.bgcommandclient = new RealTimeStatus("BGCommandSocket");
                        }
                        trycount++;

                        int localPort = ConfClass.GetCTPort();
                        string response = String.Empty;

                        Logging.WriteLogEntry(String.Format("BgCommand: MConnect server '{0}' over port {1} (echo) ...",
                                                            ConfClass.txtRemoteHost, localPort), 0, true);
                        // The last argument to Connect is true while the app is not in background
                        // state. Connect errors come back as text starting with '*' rather than as
                        // exceptions.
                        resp = ConfClass.bgcommandclient.Connect(ConfClass.txtRemoteHost, localPort, timeout, StringExtensions.GetConfBool("CTUSESSL"), !ConfClass.inbackgroundstate);
                        Logging.WriteLogEntry("BgCommand: Connect result:" + resp, 0, true);

                        if (!CheckSocketError("BgCommand", resp))
                        {
                            Logging.WriteLogEntry(String.Format("BgCommand: Sending '{0}' to server ...", text), 0);
                            // A successful connect clears the down flag, which also sets
                            // MCBServerTryAgain back to true.
                            MCBServerDown = false;
                            resp = ConfClass.bgcommandclient.Send(text, true);
                            if (!CheckSocketError("BgCommand", resp))
                            {
                                Logging.WriteLogEntry(resp, 0, true);
                                Logging.WriteLogEntry("BgCommand: Waiting for recieve ...", 0, true);

                                bool busy = true;
                                int tries = 1;
                                int trycounter = 0;
                                string cmdrecerr = "";
                                int retval;
                                bool received = false;
                                do
                                {
                                    // ReceiveInt is asked for a 4-byte int, and its value is used
                                    // below as the reply length. busy comes back true when that
                                    // read worked. With tries set to 1, the do-while body runs
                                    // once.
                                    retval = ConfClass.bgcommandclient.ReceiveInt("BgCommand", 4, ref busy, 1, ref cmdrecerr);

                                    trycounter++;
                                    if (busy && retval > 0)
                                    {
                                        int rtotal = 0, rmsg = 0;
                                        int rval = retval;

                                        Logging.WriteLogEntry("BgCommand: Bytes to read: " + (retval - rtotal), 0, true);

                                        // Reads until rtotal, the sum of the byte counts reported
                                        // in rmsg, reaches the announced length, appending each
                                        // Receive result to response. busy is cleared before each
                                        // call and must come back true. Otherwise the client is
                                        // closed, errmsg is set and the reading loop stops.
                                        // Example: an announced 300 bytes arriving as 200 and then
                                        // 100 takes two passes.
                                        while (rtotal < retval)
                                        {
                                            rval = retval - rtotal;

                                            Logging.WriteLogEntry("BgCommand:Collecting data [" + rval + "]", 0, true);

                                            busy = false;
                                   
                                            resp = ConfClass.bgcommandclient.Receive("BgCommand", retval, ref rmsg, ref busy, 1, ref cmdrecerr, timeout);
                                            Logging.WriteLogEntry("BgCommand.Receive result received ok = " + busy.ToString(), 0, true);

                                            if (!busy)
                                            {
                                                Logging.WriteLogEntry("*** SOCKET CMD FALSE (RECEIVE ERROR) ****", 0, true);
                                                ConfClass.bgcommandclient.Close(true);
                                                errmsg = "BgCommand: " + StringRes.strings["internetresperror"] + "\n" + resp + "\n" + cmdrecerr;
                                                myclosecon = true;
                                                insertdebug = resp;
                                                response = null;
                                                resp = null;
                                                break;
                                            }
                                            rtotal = rtotal + rmsg;

                                            response = response + resp;

                                            Logging.WriteLogEntry("BgCommand:Receive data received [" + rtotal + "] of [" + retval + "]", 0, true);
                                        }
                                        // NUL characters are removed before the text is logged and
                                        // parsed.
                                        response = response.Replace("\0", "");
                                        Logging.WriteLogEntry(response, 0, true);
                                        insertdebug = response;
                                        object usobj = null;
                                        // With split type "2", CheckResult deserializes an XML
                                        // reply and raises the payload callbacks and
                                        // commandfinished. A reply without "xml" in it is left
                                        // alone. The return value is not used, so callers learn
                                        // the outcome through those events.
                                        CheckResult(insertdebug, ConfClass.ipara1, "2", ref usobj);
                                        response = null;
                                        resp = null;
                                        received = true;
                                        break;

                                    }

                                } while (ConfClass.bgcommandclient.Connected() && trycounter < tries);

                                // No announced length was read. errmsg gets the error text, and
                                // insertdebug, which commandfinished receives, gets the length,
                                // the read flag and the socket's error text.
                                if (!received)
                                {
                                    myclosecon = true;
                                    Logging.WriteLogEntry("BgCommand *** SOCKET CMD ERROR **** ", 0, true);
                                    errmsg = "BgCommand: " + StringRes.strings["internetresperror"] + "\n" + cmdrecerr;

                                    insertdebug = errmsg;
                                    insertdebug = "BgCommand ReceiveInt expecteddatalength = " + retval + " ok:" + busy.ToString() + " msg: " + cmdrecerr;
                                    resp = null;
                                }
                                break;
                            }

                            // Reached when the send returned a '*' error; the command is abandoned
                            // without another attempt.
                            myclosecon = true;
                            errmsg = StringRes.strings["interneterror"] + "\nCould not send command \n" + resp;
                            errmsg = "Problems retrieving data from MCB Server, Please try again";
                            Logging.WriteLogEntry(errmsg, 0, true);
                            insertdebug = "NOK";
                            insertdebug = errmsg;
                            resp = null;
                            break;
                        }

                        // After the second failed connect the loop gives up and IsMCBOpen probes
                        // the server. A failed probe marks it down, and later commands then return
                        // "MCB Server Down" at once until it is marked up again.
                        if (trycount >= retries)
                        {
                            myclosecon = true;
                            errmsg = StringRes.strings["interneterror"] + "\nConnect to " + ConfClass.txtRemoteHost + "\n" + resp;
                            errmsg = "Problems retrieving data from MCB Server, Please try again";
                            Logging.WriteLogEntry("BgCommand: Could not connect timeout:" + timeout + " for " + text);
                            Logging.WriteLogEntry(errmsg, 0, true);
                            insertdebug = resp;
                            resp = null;
                            IsMCBOpen();
                            break;
                        }
                        // Between connect attempts the client is closed with false before the loop
                        // reconnects.
                        if (ConfClass.bgcommandclient != null)
                        {
                            ConfClass.bgcommandclient.Close(false);
                        }
                    }


                    // The final close passes true when an error path set myclosecon or when
                    // ConfClass.inbackgroundstate is false. It passes false only for a successful
                    // command in background state.
                    if (ConfClass.bgcommandclient != null)
                    {
                        ConfClass.bgcommandclient.Close(myclosecon || !ConfClass.inbackgroundstate);
                    }

                }
                else
                {
                    insertdebug = "Timed out waiting for " + resp;
                    Logging.WriteLogEntry("########   DoIpEvvorioRes " + insertdebug, 0, true);
                        
                    if (IpEvvorio.commanderror != null)
                     {
                         IpEvvorio.commanderror(new IpEvvorioObject(hanvtyp), insertdebug);
                     }
                }
            }
            catch (Exception ex)
            {
                // An exception anywhere above, including a missing cmd item, leads here. If the
                // client is still connected it is sent "exit", then it is closed and the message
                // goes to commanderror. commandfinished below is still raised.
                Logging.WriteLogEntry(ex, "DoIpEvvorioBackGround", 0, true);
                if (ConfClass.bgcommandclient != null)
                {
                    if (ConfClass.bgcommandclient.Connected())
                    {
                        ConfClass.bgcommandclient.Send("exit", true);

                    }
                    ConfClass.bgcommandclient.Close(true);
                    
                }
                if (IpEvvorio.commanderror != null)
                {
                    IpEvvorio.commanderror(new IpEvvorioObject(hanvtyp), ex.Message);
                }
            }
            // Raised on every path past the MCBServerTryAgain check, with insertdebug. insertdebug
            // is empty if an exception came before it was set.
            if (IpEvvorio.commandfinished != null)
            {
                IpEvvorio.commandfinished(new IpEvvorioObject(hanvtyp), insertdebug);
            }
            Logging.WriteLogEntry("DoIpEvvorioBackGround DoIpEvvorioBackGroundWork End " + indata, 0, true);
            return "OK";
            
        }


        /// <summary>
        /// Adds a backgroundMode switch to the basic call and discards any reply data by forwarding
        /// to the overload that takes both backgroundMode and ref data.
        /// </summary>
        public static string DoIpEvvorio(string indata, string url, bool popup, int hanvtyp, string desc, bool backgroundMode, bool tryretry = true, bool fromserver = false, bool notonstatusthread = false, bool fromthread=false)
        {
            object obj = null;
            return DoIpEvvorio(indata, url, popup, hanvtyp, desc, backgroundMode, ref obj, tryretry, fromserver,notonstatusthread,fromthread);
        }
       
        /// <summary>
        /// Synchronous call without reply data. It forwards with getdirect false, so CheckResult
        /// parses the reply instead of it being returned raw.
        /// </summary>
        public static string DoIpEvvorio(string indata, string url, bool popup, int hanvtyp, string desc, bool fromserver = false, bool notonstatusthread = false, bool fromthread = false)
        {

            object data = null;
           return DoIpEvvorio(indata, url, popup, hanvtyp, desc, ref data, false, fromserver, notonstatusthread,fromthread);
            
        }

        /// <summary>
        /// Matches a status reply to a sent command by substring: the result is true when
        /// orgcommand contains incomingcomand. Example: a sent "CMD,u1,cmd=getstatus" matches a
        /// reply whose commandstring is "getstatus". An empty orgcommand or a blank incomingcomand
        /// never matches.
        /// </summary>
        public static bool IsSameCommand(string orgcommand, string incomingcomand)
        {
            if (!string.IsNullOrEmpty(orgcommand) && !string.IsNullOrWhiteSpace(incomingcomand))
            {
                if (orgcommand.Contains(incomingcomand)){
                    return true;
                }
            }
            return false;
        }

       



        /// <summary>
        /// Sends a command and later delivers its result to deledone from whichever comes first.
        /// One source is a StatusDataHandler.statuscommanddone event whose commandstring matches
        /// the command under IsSameCommand. The other is a one-shot timer that fires after timeout
        /// ms and delivers a UserStatus whose response is "Timed out"; either way the temporary
        /// handler is unsubscribed. If the send does not return "OK", deledone gets the send result
        /// at once, the timer is disposed and false is returned.
        /// </summary>
        public static bool DoCommandOnStatusThread(string command, string desc, StatusDataHandler.StatusCommandDone deledone, int timeout = 10000)
        {
            
            // Declared before the handler so the lambda can capture it. The timer is created after
            // the handler subscribes, and the handler disposes it when a matching reply arrives.
            Timer timer=null;
            
            if (deledone != null)
            {
                StatusDataHandler.StatusCommandDone mydelgate = null;
                mydelgate = (userstatus) =>
                {
                    if (IsSameCommand(command, userstatus.commandstring))
                    {
                        timer.Dispose();
                        StatusDataHandler.statuscommanddone -= mydelgate;
                        if (deledone != null)
                        {
                            deledone(userstatus);
                        }
                    }
                };
                StatusDataHandler.statuscommanddone += mydelgate;
                // Due time is timeout and the period is Timeout.Infinite, so the callback runs at
                // most once.
                timer = new Timer((state) =>
                {
                    StatusDataHandler.statuscommanddone -= mydelgate;
                    if (deledone != null)
                    {
                        UserStatus usstatus = new UserStatus();
                        usstatus.response = "Timed out";
                        deledone(usstatus);
                    }
                    if (timer != null)
                    {
                        timer.Dispose();
                    }
                          
                    
                }, null, timeout, Timeout.Infinite);

            }

            // These eight arguments bind to the overload taking fromserver, notonstatusthread and
            // fromthread, all false here, because that overload needs no default values. The call
            // is synchronous and may go out over the status socket, where "OK" only means the
            // command was sent.
            string response = DoIpEvvorio(command, ConfClass.txtRemoteHost, false, 0, desc, false, false, false);
            if (!response.Equals("OK"))
            {
                if (deledone != null)
                {
                    UserStatus usstatus = new UserStatus();
                    usstatus.response = response;
                    deledone(usstatus);
                }
                if (timer != null)
                {
                    timer.Dispose();
                }
                return false;
            }
            return true;
        }

        /// <summary>
        /// Runs the command synchronously through DoIpEvvorioRes with a fixed 9000 ms timeout and
        /// reduces the reply to one string. With getdirect, the raw reply goes into data and "OK"
        /// is returned without parsing. Otherwise CheckResult parses the reply, fills data with any
        /// payload such as the menu list, and raises the payload callbacks. The result is then
        /// "SHOWMENU", "OK", or an error text chosen in a fixed order.
        /// </summary>
        public static string DoIpEvvorio(string indata, string url, bool popup,
                              int hanvtyp, string desc, ref object data, bool getdirect = false, bool fromserver = false, bool notonstatusthread = false, bool fromthread = false)
        {

            string errmsg = "";
            Logging.WriteLogEntry("DoIpEvvorio " + desc, 0, true);
            string response = DoIpEvvorioRes(indata, url, popup, hanvtyp, ref errmsg, 9000, fromserver,notonstatusthread, fromthread);
            if (getdirect)
            {
                data = response;
                return "OK";
            }
            string ret = "Unknown Error";
            string[] chkres = CheckResult(response, ConfClass.ipara1, STDSPLIT, ref data);
            
            // Success needs an empty errmsg from DoIpEvvorioRes and "OK" in the first slot.
            // CheckResult returns a non-XML reply unchanged in the first slot, so a plain "OK"
            // from the status socket counts. CheckCommandResponse also puts "OK" there for parsed
            // replies that start with '*'.
            if (string.IsNullOrWhiteSpace(errmsg) && chkres[0] != null && chkres[0].Equals("OK"))
            {
                if (chkres[2].Equals("SHOWMENU"))
                {
                    ret = chkres[2];
                }
                else
                {
                    ret = "OK";
                }
                string statusstring = ConfClass.currentstatusstring;
            }
            else
            {
                // Error text precedence: errmsg from the transport first, then the second slot,
                // which for a parsed reply is "*" plus the server's response. After that comes the
                // first slot, which holds a non-XML reply as it arrived, and finally a fixed
                // message. Example: an XML reply that fails to deserialize leaves both slots null
                // and yields the fixed "*Invalid response" text.
                if (!errmsg.Equals(""))
                {
                    ret = errmsg;
                } else if (!string.IsNullOrWhiteSpace( chkres[1]))
                {
                    ret = chkres[1];
                }
                else if (!string.IsNullOrWhiteSpace(chkres[0]))
                {
                    ret = chkres[0];
                }
                else
                {
                    ret = "*Invalid response from MCB Server";
                }
                string statusstring2 = ConfClass.statusstring;


            }

            return ret;
        }

        /// <summary>
        /// With backgroundMode, the command runs on MThreadPool and "OK" is returned at once. The
        /// worker reports through events: commanderror with the result when it is not "OK",
        /// including "SHOWMENU", and commandfinished otherwise. Without backgroundMode it makes the
        /// same synchronous call as the overload without data. data is not filled on either path.
        /// </summary>
        public static string DoIpEvvorio(string indata, string url, bool popup,
                              int hanvtyp, string desc, bool backgroundMode, ref object data, bool tryretry = true, bool fromserver = false, bool notonstatusthread = false, bool fromthread = false)
        {
            string ret = "Unknown Error";
            if (backgroundMode)
            {
                ret = "OK";
                MThreadPool.QueueUserWorkItem(() =>
                {
                    // These eight arguments bind to the overload with fromserver,
                    // notonstatusthread and fromthread, because that overload needs no default
                    // values.
                    string resp = DoIpEvvorio(indata, url, popup, hanvtyp, desc, fromserver, notonstatusthread, fromthread);
                    if (!resp.Equals("OK"))
                    {
                        if (IpEvvorio.commanderror != null)
                        {
                            IpEvvorio.commanderror(new IpEvvorioObject(hanvtyp), resp);
                        }
                    }
                    else
                    {
                        if (IpEvvorio.commandfinished != null)
                        {
                            IpEvvorio.commandfinished(new IpEvvorioObject(hanvtyp), resp);
                        }
                    }
                }, "DoIpEvvorio 1",50000);

            }
            else
            {
                ret = DoIpEvvorio(indata, url, popup, hanvtyp, desc, fromserver, notonstatusthread, fromthread);
            }
            return ret;
        }

        /// <summary>
        /// Carries one queued command and is passed back to commanderror and commandfinished
        /// handlers. DoIpEvvorioBackGround fills indata, hanvtyp and Timeout, and AddToIpQueue
        /// fills the routing fields. The event paths often create one that holds only hanvtyp.
        /// </summary>
        public class IpEvvorioObject
        {
            public string indata;
            public string url;
            public bool popup;
            public bool display;
            public bool fromserver = false;
            public int hanvtyp;
            public int Timeout;
            public string desc;
            public IpEvvorioObject()
            {

            }
            public IpEvvorioObject(int _hanvtyp)
            {
                hanvtyp = _hanvtyp;
            }
        }



        /// <summary>
        /// Creates the queue and starts the dispatcher thread, then spins until the thread reports
        /// IsAlive before returning. Exceptions are logged rather than thrown.
        /// </summary>
        public static void StartIpQueue()
        {
            try
            {
                ipqueue = new IpQueue();
                ipDispatcherThread = new Thread(new ThreadStart(IpCmdMessageDispatcher));
                ipDispatcherThread.Start();
                while (ipDispatcherThread.IsAlive == false) { }
            }
            catch (Exception ex)
            {
                Logging.WriteLogEntry(ex, "StartIpQueue excepion", 2, true);
            }



        }

        /// <summary>
        /// Runs forever on ipDispatcherThread, taking one IpEvvorioObject at a time from ipqueue
        /// and sending it synchronously with fromthread set. Objects that are null or have null
        /// indata are skipped. A reply that starts with '*' and is longer than one character goes
        /// to commanderror. Any result that CheckResult does not classify as "OK", "SHOWMENU" or
        /// '*'-prefixed goes there as well. Each processed object ends with commandfinished, and
        /// handler exceptions are caught one by one so the loop continues.
        /// </summary>
        private static void IpCmdMessageDispatcher()
        {
            int retries = 0;
            // Declared outside the loop, so the outer catch reports the object from the most
            // recent successful GetMessage. If GetMessage itself threw, that is the previous
            // command's object, or null on the first pass.
            IpEvvorioObject ipobj = null;
            while (true)
            {
                try
                {
                    string errmsg = "IpCmdMessageDispatcher unknown error";
                    ipobj = (IpEvvorioObject)ipqueue.GetMessage();
                    if (ipobj != null && ipobj.indata != null)
                    {
                        string validresp = errmsg;
                        // With retries at 0 the body runs once. A result other than "OK" or a
                        // '*'-prefixed one only adds a 500 ms pause before the loop ends.
                        for (int i = 0; i <= retries; i++)
                        {
                            // These ten arguments bind to the overload with backgroundMode and
                            // tryretry, both false. The call passes fromserver through and sets
                            // fromthread to true.
                            validresp = DoIpEvvorio(ipobj.indata, ipobj.url, ipobj.popup, ipobj.hanvtyp, ipobj.desc, false, false, ipobj.fromserver, false, true);
                            if (validresp.Equals("OK") || validresp.StartsWith("*"))
                            {
                                if (validresp.StartsWith("*") && validresp.Length > 1 && commanderror != null)
                                {
                                    try
                                    {
                                        commanderror(ipobj, validresp);
                                    }
                                    catch (Exception ex)
                                    {
                                        Logging.WriteLogEntry(ex, "IpCmdMessageDispatcher commanderror.Invoke", 0, true);
                                    }

                                }
                                break;
                            }
                            Thread.Sleep(500);
                        }
                        // validresp is already the string produced by DoIpEvvorio, so CheckResult
                        // returns it unchanged in the first slot unless it contains "xml", in
                        // which case it is parsed again.
                        string[] chkres = CheckResult(validresp, ConfClass.ipara1, STDSPLIT);

                        // Example: "OK" or "*No answer" pass silently. "Problems retrieving data
                        // from MCB Server, Please try again" is reported through commanderror,
                        // joined with the second slot and trimmed.
                        if (!chkres[0].Equals("OK") && !chkres[0].Equals("SHOWMENU") && !chkres[0].StartsWith("*"))
                        {
                            string errorinfo = (chkres[0] + " " + chkres[1]).Trim();
                            Logging.WriteLogEntry("IpCmdMessageDispatcher error " + errorinfo + " " + validresp, 0, true);
                            

                            if (IpEvvorio.commanderror != null)
                            {
                                try
                                {
                                    IpEvvorio.commanderror(ipobj, errorinfo);
                                }
                                catch (Exception ex)
                                {
                                    Logging.WriteLogEntry(ex, "IpCmdMessageDispatcher commanderror.Invoke", 0, true);
                                }
                            }
                        }
                        if (IpEvvorio.commandfinished != null)
                        {
                            try
                            {
                                IpEvvorio.commandfinished(ipobj, validresp);
                            }
                            catch (Exception ex)
                            {
                                Logging.WriteLogEntry(ex, "IpCmdMessageDispatcher commandfinished.Invoke", 0, true);
                            }
                            
                        }
                    }
                }
                catch (Exception ex)
                {
                    Logging.WriteLogEntry(ex, "IpCmdMessageDispatcher Exception", 0, true);
                    if (IpEvvorio.commanderror != null)
                    {
                        try
                        {
                            IpEvvorio.commanderror(ipobj, "IpCmdMessageDispatcher Exception: " + ex.Message);
                        }
                        catch (Exception exp)
                        {
                             Logging.WriteLogEntry(exp, "IpCmdMessageDispatcher commanderror.Invoke 2", 0, true);
                        }
                    }
                    if (IpEvvorio.commandfinished != null)
                    {
                        try
                        {
                            IpEvvorio.commandfinished(ipobj, ex.Message);
                        }
                        catch (Exception exp)
                        {
                             Logging.WriteLogEntry(exp, "IpCmdMessageDispatcher commandfinished.Invoke 2", 0, true);
                        }
                        
                    }

                }

            }
        }

        /// <summary>
        /// Packs the arguments into an IpEvvorioObject and posts it to ipqueue for the dispatcher
        /// thread, creating the queue and thread on first use. The outcome arrives only through
        /// commanderror and commandfinished. An exception here is logged and the command is
        /// dropped.
        /// </summary>
        public static void AddToIpQueue(string indata, string url, bool popup, int hanvtyp, string desc, bool fromserver)
        {
            try
            {
                IpEvvorioObject ipobj = new IpEvvorioObject();
                ipobj.indata = indata;
                ipobj.url = url;
                ipobj.popup = popup;
                ipobj.hanvtyp = hanvtyp;
                ipobj.fromserver = fromserver;
                ipobj.desc = desc;
                if (ipqueue == null)
                {
                    StartIpQueue();
                }
                ipqueue.AddMessage(ipobj);
            }
            catch (Exception ex)
            {
                Logging.WriteLogEntry(ex, "AddToIpQueue ecxeption", 2, true);
            }
        }

        /// <summary>
        /// Parses without returning a payload, for callers that need only the three result slots.
        /// </summary>
        public static string[] CheckResult(string ipres, string splitpara = "#", string splittypeoverride = "2")
        {
            object data = null;
            return CheckResult(ipres, splitpara, splittypeoverride, ref data);
        }

        /// <summary>
        /// Reduces one deserialized UserStatus to three slots: status ("OK" or "NOK"), detail, and
        /// payload kind ("SHOWMENU", "FASTDIAL" or empty). Any payload goes into data and to the
        /// matching callback. Only the first payload present is handled, checked in this order:
        /// menus, messages, call log items, voice mails, chdbid, Extension, AcdGroupinfo.
        /// Afterwards onFastDialExtensionReceived gets response.Extension, and commandfinished gets
        /// the status and detail joined by a space.
        /// </summary>
        public static string[] CheckCommandResponse(UserStatus response, ref object data)
        {
            string commandname = !string.IsNullOrWhiteSpace(response.commandstring) ? response.commandstring : "Unknown";
            string logprefix = "[CheckCommandResponse " + commandname + "] ";
            Logging.WriteLogEntry(logprefix, 0, true);
            string[] result = new string[3];
            result[2] = "";
            // "OK", and any response starting with '*', count as success in the first slot. A '*'
            // response longer than one character is also passed to commanderror with a null
            // object. Example: "*Busy" gives {"OK", "", ...} and commanderror(null, "*Busy").
            if (response.response != null && (response.response.Equals("OK") || response.response.StartsWith("*", StringComparison.CurrentCulture)))
            {
                result[0] = "OK";
                result[1] = "";
                if (response.response.StartsWith("*", StringComparison.CurrentCulture) && response.response.Length > 1 && commanderror != null)
                {
                    commanderror(null, response.response);
                }
            }
            else if (response.response != null)
            {
                // Any other text is a failure, and the detail gets a '*' prefix. Example: "Denied"
                // gives {"NOK", "*Denied", ...}.
                result[0] = "NOK";
                result[1] = "*" + response.response;
                if (commanderror != null)
                {
                    commanderror(null, response.response);
                }
            }
            else
            {
                result[0] = "NOK";
                result[1] = "Invalid respons from MCB";
                if (commanderror != null)
                {
                    commanderror(null, "Invalid respons from MCB");
                }
            }

            // Menus take priority over every other payload. data then holds the menu list, and
            // DoIpEvvorio returns "SHOWMENU". onMenuReceived runs outside any try, so an exception
            // from it reaches the caller of CheckResult.
            if (response.menucommands != null && response.menucommands.menus.Count > 0)
            {
                data = response.menucommands;
                result[2] = "SHOWMENU";
                if (onMenuReceived != null)
                {
                    onMenuReceived(response.menucommands);
                }
            }
            else if (response.messages != null && response.messages.Count > 0)
            {
                Logging.WriteLogEntry(logprefix + "**** Messages **** ", 0, true);
                Logging.WriteLogEntry(logprefix + "**** Received " + response.messages.Count + " messages **** ", 0, true);
                // Loads the message store if it is not yet in memory, so the received messages are
                // merged into the stored list.
                if (CurrentMessages.cre == null)
                {
                    ConfClass.LoadMyMessages();
                }
                // earlier is overwritten for each message, so onMessageReceived gets the value
                // computed for the last message whose check did not throw.
                bool earlier = false;
                foreach (Message message in response.messages)
                {
                    if (message.attachmentid != 0)
                    {
                        message.localfilepath = CurrentMessages.CheckAttachmentPath(message);
                    }
                    try
                    {
                        earlier = CurrentMessages.cre.isEarlier(message);
                        Logging.WriteLogEntry(logprefix + "CheckResult AddSorted Message " + StringExtensions.ToHex(message.chText) + " earlier:" + earlier.ToString(), 0, true);
                        CurrentMessages.cre.AddSorted(message, false);
                    }
                    catch (Exception ex)
                    {
                        Logging.WriteLogEntry(ex, logprefix + "CheckResult Checking Messages", 0, true);
                    }
                }
                // The list is sorted once and saved after all messages are added, before the
                // callback runs. An exception from one message is logged and the remaining
                // messages are still added.
                CurrentMessages.cre.Sorta();
                AppSettings.SaveMessages(CurrentMessages.cre);
                try
                {
                    if (onMessageReceived != null)
                    {
                        onMessageReceived(earlier);
                    }
                }
                catch (Exception ex)
                {
                    if (commanderror != null)
                    {
                        commanderror(null, "onMessageReceived " + ex.Message);
                    }
                }
            }
            else if (response.callogitems != null && response.callogitems.Count > 0)
            {
                Logging.WriteLogEntry(logprefix + "**** Calllog items **** ", 0, true);
                Logging.WriteLogEntry(logprefix + "**** Received " + response.callogitems.Count + " callog items **** ", 0, true);
                TeltaLix.OrderedDictionary<long, CallLogItem> citems = new TeltaLix.OrderedDictionary<long, CallLogItem>();
                foreach (CallLogItem item in response.callogitems)
                {
                    // Items are keyed by datemsepoch. A later item with the same timestamp is
                    // dropped, as is any item ConfClass.ValidCallogItem rejects. The value stored
                    // is what ConfClass.GetUserstatusForCallogitem returns for the item.
                    if (!citems.ContainsKey(item.datemsepoch) && ConfClass.ValidCallogItem(item))
                    {
                        citems.Add(item.datemsepoch, ConfClass.GetUserstatusForCallogitem(item));
                    }
                }
                // Callback exceptions here and in the voice mail branch go to commanderror with
                // the same "onMessageReceived" prefix as the message branch.
                try
                {
                    if (onCallogItemsReceived != null)
                    {
                        onCallogItemsReceived(citems);
                    }
                }
                catch (Exception ex)
                {
                    if (commanderror != null)
                    {
                        commanderror(null, "onMessageReceived " + ex.Message);
                    }
                }
            }
            else if (response.VoiceMailMessages != null && (response.VoiceMailMessages.Count > 0 || (response.commandstring != null && response.commandstring.Equals("deletevoicemail"))))
            {
                // This branch also runs for a "deletevoicemail" reply with an empty list, so
                // subscribers receive the emptied list. Callers are resolved by phone number
                // through StatusDataHandler.colleguesstatus. If that is null, nothing is resolved
                // and the callback is not invoked.
                Logging.WriteLogEntry(logprefix + "**** VoiceMailMessages items **** ", 0, true);
                Logging.WriteLogEntry(logprefix + "**** Received " + response.VoiceMailMessages.Count + " VoiceMailMessages items **** ", 0, true);
                try
                {
                    if (StatusDataHandler.colleguesstatus != null)
                    {
                        foreach (ActiveVoiceMail voicemail in response.VoiceMailMessages)
                        {
                            voicemail.uscaller = StatusDataHandler.colleguesstatus.GetStatusByPhone(voicemail.CallerId);
                        }
                        if (onVoiceMailMessagesReceived != null)
                        {
                            onVoiceMailMessagesReceived(response.VoiceMailMessages);
                        }
                    }
                }
                catch (Exception ex)
                {
                    if (commanderror != null)
                    {
                        commanderror(null, "onMessageReceived " + ex.Message);
                    }
                }
            }
            else if (response.chdbid != null)
            {
                // A chdbid payload is returned only through data; the slots keep their status
                // values.
                data = response.chdbid;
            }
            else if (response.Extension != null && !response.Extension.Trim().Equals(""))
            {
                // Example: Extension "204" with response "OK" gives {"OK", "204", "FASTDIAL"}, and
                // data holds "204". A blank Extension skips this branch.
                data = response.Extension;
                result[1] = response.Extension;
                result[2] = "FASTDIAL";
            }
            else if (response.AcdGroupinfo != null)
            {
                // ACD group info replaces the detail slot with "ACDGROUPINFO" and leaves the third
                // slot empty.
                data = response.AcdGroupinfo;
                result[1] = "ACDGROUPINFO";
                if (onIcdGroupItemsReceived != null)
                {
                    onIcdGroupItemsReceived(response.AcdGroupinfo);
                }
            }

            // Runs for every parsed response after the branch above, even when no extension came
            // back.
            if (onFastDialExtensionReceived != null)
            {
                onFastDialExtensionReceived(response.Extension);
            }
            if (commandfinished != null)
            {
                // Example: {"OK", ""} sends "OK", and {"NOK", "*Denied"} sends "NOK *Denied".
                commandfinished(null, (result[0] + " " + result[1]).Trim());
            }
            return result;
        }

        /// <summary>
        /// Deserializes an ArrayOfUserStatus document after StringExtensions.StripPreXML and
        /// returns its first UserStatus. It returns null when parsing fails or the list is empty,
        /// logging failures together with the raw text. Unlike CheckResult it raises no events.
        /// </summary>
        public static UserStatus SerializeCommandResponse(string ipres)
        {
            ArrayOfUserStatus userstatuses = null;
            UserStatus userstatus = null;
            StringReader reader = null;
            try
            {
                XmlSerializer mySerializer = CachingXmlSerializerFactory.Create(typeof(ArrayOfUserStatus));
                reader = new StringReader(StringExtensions.StripPreXML(ipres));
                // DTD processing is prohibited and XmlResolver is null, so the reader resolves no
                // external references.
                XmlReader xmlreader = XmlReader.Create(reader, new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null });
                userstatuses = (ArrayOfUserStatus)mySerializer.Deserialize(xmlreader);
            }
            catch (Exception ex)
            {
                Logging.WriteLogEntry(ex, "CheckResult", 0, true);
                if (!string.IsNullOrWhiteSpace(ipres))
                {
                    Logging.WriteLogEntry("CheckResult exception: " + ipres, 0, true);
                }
            }
            finally
            {
                if (reader != null)
                {
                    reader.Close();
                    reader.Dispose();
                    reader = null;
                }
            }
            if (userstatuses != null && userstatuses.userstatuses != null && userstatuses.userstatuses.Count > 0)
            {
                userstatus = userstatuses.userstatuses[0];
            }
            return userstatus;
        }

        /// <summary>
        /// Text with no "xml" in it (case-sensitive) is returned as the first slot without parsing
        /// or events, so plain transport results such as "OK" or "*..." pass through. Otherwise the
        /// first UserStatus of the deserialized ArrayOfUserStatus goes to CheckCommandResponse.
        /// ipres must not be null.
        /// </summary>
        public static string[] CheckResult(string ipres, string splitpara, string splittypeoverride, ref object data)
        {
            string[] result = new string[3];
            result[2] = "";
            if (!ipres.Contains("xml"))
            {
                result[0] = ipres;
                result[1] = "";
                return result;
            }
            ArrayOfUserStatus userstatuses = null;
            StringReader reader = null;
            try
            {
                // Parsed the same way as in SerializeCommandResponse: the cached serializer, DTDs
                // prohibited and no XmlResolver.
                XmlSerializer mySerializer = CachingXmlSerializerFactory.Create(typeof(ArrayOfUserStatus));
                reader = new StringReader(StringExtensions.StripPreXML(ipres));
                XmlReader xmlreader = XmlReader.Create(reader, new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null });
                userstatuses = (ArrayOfUserStatus)mySerializer.Deserialize(xmlreader);
            }
            catch (Exception ex)
            {
                Logging.WriteLogEntry(ex, "CheckResult", 0, true);
                if (!string.IsNullOrWhiteSpace(ipres))
                {
                    Logging.WriteLogEntry("CheckResult exception: " + ipres, 0, true);
                }
            }
            finally
            {
                if (reader != null)
                {
                    reader.Close();
                    reader.Dispose();
                    reader = null;
                }
            }
            if (userstatuses != null && userstatuses.userstatuses != null && userstatuses.userstatuses.Count > 0)
            {
                result = CheckCommandResponse(userstatuses.userstatuses[0], ref data);
            }
            else if (commandfinished != null)
            {
                // On a parse failure or an empty list, the first two slots stay null and the
                // returned array is {null, null, ""}. commandfinished receives an empty string,
                // because null parts concatenate as empty text.
                commandfinished(null, (result[0] + " " + result[1]).Trim());
            }
            return result;
        }

        public delegate void AttachmentDownloadProgress(int progressbytes);
        public static event AttachmentDownloadProgress attachmentdownloadprogress;
        /// <summary>
        /// Downloads one attachment over ConfClass.attachmentclient. It sends
        /// "RETRIEVEATTACHMENT,&lt;userid&gt;,&lt;password&gt;,&lt;id&gt;", reads a length and then
        /// that many bytes of a UTF-8 descriptor "&lt;extension&gt;,&lt;type&gt;". It then reads a
        /// second length and collects raw bytes until that many arrive or a read returns 0. On
        /// success attachmentbytes holds the data and true is returned; each failure closes the
        /// client and returns false with errmsg set.
        /// </summary>
        public static bool GetAttachment(ref byte[] attachmentbytes, ref string fileextension, ref int filetype, int attachmentid, ref string errmsg, bool reusesocket = true)
        {
            Logging.WriteLogEntry("GetAttachment", 0, true);
            try
            {
                // An id of 0 is rejected before any connection is made.
                if (attachmentid == 0)
                {
                    errmsg = "Invalid attachmentid 0";
                    Logging.WriteLogEntry("GetAttachment " + errmsg, 0, true);
                    return false;
                }


                bool isfinished = true;
                // Connect errors come back as text starting with '*'. The 9000 ms timeout and the
                // reusesocket flag are passed through.
                string result = ConfClass.attachmentclient.Connect(ConfClass.txtRemoteHost, ConfClass.GetCTPort(), 9000, StringExtensions.GetConfBool("CTUSESSL"), reusesocket);
                if (CheckSocketError(result))
                {
                    errmsg = "Could not connect to Server fetching attachment " + result;
                    ConfClass.attachmentclient.Close(true);
                    return false;
                }
                string lic = ConfClass.GetConfString("MYLICID");                
                // The identifier sent is the current user's userid, which replaces the MYLICID
                // value read above. The password is masked as *** in the log line.
                lic = StatusDataHandler.myuserstatus.userid;
                string password = ConfClass.GetConfString("CTPASSWORD");
                string sendrequestcommand = "RETRIEVEATTACHMENT," + lic + "," + password + "," + attachmentid;
                
                Logging.WriteLogEntry("GetAttachment RETRIEVEATTACHMENT," + lic + ",***," + attachmentid, 0, true);
                result = ConfClass.attachmentclient.Send(sendrequestcommand, true);

                if (CheckSocketError(result))
                {
                    errmsg = "Could not connect to send data fetching attachment";
                    ConfClass.attachmentclient.Close(true);
                    return false;
                }

                int expecteddatalength = ConfClass.attachmentclient.ReceiveInt("Attachment", 4, ref isfinished, 20000, ref errmsg);
                // A zero length or a failed read means the server did not answer the request.
                if (expecteddatalength == 0 || !isfinished)
                {
                    errmsg = "Could not get response from sending attachment";
                    ConfClass.attachmentclient.Close(true);
                    return false;
                }
                Logging.WriteLogEntry("GetAttachment expecteddatalength " + expecteddatalength, 0, true);
                int readedmsg = 0;
                int totalreadmsg = 0;
                byte[] readbytes = ConfClass.attachmentclient.ReceiveBytes("Attachment", expecteddatalength, ref totalreadmsg, ref readedmsg, ref isfinished, 20000, ref errmsg);
                // The descriptor must be at least 2 bytes and must split on ',' into at least two
                // fields. Otherwise the IndexOutOfRangeException reaches the catch and its message
                // becomes errmsg. Example: "jpg,2" gives fileextension "jpg" and filetype 2.
                if (readedmsg > 1)
                {


                    string filedesc = Encoding.UTF8.GetString(readbytes, 0, readedmsg);
                    string[] att = filedesc.Split(',');
                    fileextension = att[0];
                    filetype = MConvert.ConvToInt(att[1]);
                    int ipdatalength = ConfClass.attachmentclient.ReceiveInt("Attachment", 4, ref isfinished, 20000, ref errmsg);
                    // Starts at 10 only so that the loop runs. After that it holds the byte count
                    // of the last read, and a read of 0 ends the loop.
                    int bytestoread = 10;
                    int totalremaining = ipdatalength;

                    List<byte> collectedbytes = new List<byte>();
                    byte[] buffer = null;
                    attachmentbytes = new byte[expecteddatalength];

                    int totalreceived = 0;
                    // The progress event fires once, when exactly half of the data, rounded down,
                    // has been collected. Example: for 1000 bytes it fires at byte 500. For a
                    // 1-byte attachment progresscount is 0, so it never fires.
                    int progresscount = totalremaining / 2;
                    
                    Logging.WriteLogEntry("GetAttachment Start reading", 0, true);
                    while (bytestoread > 0 && totalremaining > 0)
                    {

                        // A new buffer sized to the remaining byte count is allocated for each
                        // read. osid 8 and 6 use the sReceive overload that takes the buffer by
                        // ref.
                        buffer = new byte[totalremaining];
                        if (ConfClass.osid == 8 || ConfClass.osid == 6)
                        {
                            bytestoread = ConfClass.attachmentclient.sReceive(ref buffer);
                        }
                        else
                        {
                            bytestoread = ConfClass.attachmentclient.sReceive(buffer);
                        }
                        for (int i = 0; i < bytestoread; i++)
                        {
                            collectedbytes.Add(buffer[i]);
                            totalreceived++;
                            if (totalreceived == progresscount)
                            {
                                if (attachmentdownloadprogress != null)
                                {
                                    attachmentdownloadprogress(totalreceived);
                                }
                            }
                        }
                        totalremaining = totalremaining - bytestoread;

                    }
                    // Success requires exactly the announced number of bytes. A short transfer
                    // leaves attachmentbytes as the zero-filled array allocated above and returns
                    // false with "Not all data received".
                    if (collectedbytes.Count == ipdatalength)
                    {
                        attachmentbytes = collectedbytes.ToArray();
                        collectedbytes.Clear();
                        collectedbytes = null;
                        
                    }
                    else
                    {
                        isfinished = false;
                        errmsg = "Not all data received";
                    }
                    // The server is sent "exit" before the client closes, whether the transfer was
                    // complete or short.
                    if (ConfClass.attachmentclient != null)
                    {
                        ConfClass.attachmentclient.Send("exit", true);
                        ConfClass.attachmentclient.Close(true);
                    }
                    return isfinished;
                }
                if (ConfClass.attachmentclient != null)
                {
                    ConfClass.attachmentclient.Send("exit", true);
                    ConfClass.attachmentclient.Close(true);
                }
                errmsg = "No attachmentinfo";
                return false;

            }
            catch (Exception ex)
            {
                errmsg = ex.Message;
                if (ConfClass.attachmentclient != null)
                {
                    ConfClass.attachmentclient.Send("exit", true);
                    ConfClass.attachmentclient.Close(true);
                }
                return false;
            }
        }

        /// <summary>
        /// Reports upload progress: attachment type, file name, chat user, a running progress value
        /// and a done flag. SendAttachment passes false for done in every call.
        /// </summary>
        public delegate void AttachmentUploadProgress(int attachmenttype, string filename, string chatuserid, int bytes, bool done);
        public static event AttachmentUploadProgress uploadprogress;
        /// <summary>
        /// Serializes SendAttachment calls. Each call waits on it and resets it, and it is set
        /// again on the exception path and at the normal end. It is created signalled.
        /// </summary>
        public static ManualResetEvent mre_Attachment = new ManualResetEvent(true);
        /// <summary>
        /// Uploads one attachment and returns the server's UserStatus reply in response. It sends
        /// an ATTACHMENT header line, then one '#' byte, then the raw bytes. It then reads back a
        /// length and that many bytes of XML, which is deserialized into response. It returns true
        /// only when that reply parsed. The uploadprogress parameter hides the static event of the
        /// same name, so progress goes to the delegate passed in.
        /// </summary>
        public static bool SendAttachment(byte[] attachmentbytes, string filename, int attachmenttype, long bytesize, string hextext, int groupid, string chatuserid, AttachmentUploadProgress uploadprogress, ref string errmsg, ref UserStatus response, int orientation, int chat = 1, bool reusesocket = true)
        {
            int progress = 0;
            try
            {
                mre_Attachment.WaitOne();
                mre_Attachment.Reset();
                if (uploadprogress != null)
                {
                    // Progress values accumulate: 5 at start, +5 after connecting, +5 after the
                    // header, plus the byte count after the data, +5 per reply chunk and +5 after
                    // parsing. Example: a 1000-byte file with a one-chunk reply reports 5, 10, 15,
                    // 1015, 1020, 1025.
                    progress = progress + 5;
                    uploadprogress(attachmenttype, filename, chatuserid, progress, false);
                }

                string tempres = String.Empty;
                string result = ConfClass.attachmentclient.Connect(ConfClass.txtRemoteHost, ConfClass.GetCTPort(), 9000, StringExtensions.GetConfBool("CTUSESSL"), reusesocket);
                if (CheckSocketError("SendAttachment", result))
                {
                    errmsg = result;
                    ConfClass.attachmentclient.Close(true);
                    return false;
                }
                if (uploadprogress != null)
                {
                    progress = progress + 5;
                    uploadprogress(attachmenttype, filename, chatuserid, progress, false);
                }
                string lic = ConfClass.GetConfString("MYLICID");
                lic = StatusDataHandler.myuserstatus.userid;
                string password = ConfClass.GetConfString("CTPASSWORD");
                int latestmessageid = 0;
                // The newest local message id is sent for every type except MYPICTURE. It stays 0
                // when no message store is loaded.
                if (attachmenttype != AttachmentTypes.MYPICTURE)
                {
                    if (CurrentMessages.cre != null)
                    {
                        latestmessageid = CurrentMessages.cre.GetLatestLocalid();
                    }
                }
                // Fields are joined with ',' in this fixed order, with hextext last.
                string sendrequestcommand = "ATTACHMENT," + lic + "," + password + "," + attachmenttype + "," + bytesize.ToString() + "," + filename + "," + groupid + "," + chatuserid + "," + chat + "," + latestmessageid + "," + orientation + "," + hextext;
                result = ConfClass.attachmentclient.Send(sendrequestcommand, true);


                if (CheckSocketError("SendAttachment", result))
                {
                    errmsg = result;
                    ConfClass.attachmentclient.Close(true);
                    return false;
                }
                if (uploadprogress != null)
                {
                    progress = progress + 5;
                    uploadprogress(attachmenttype, filename, chatuserid, progress, false);
                }

                // A single '#' byte goes out before the data, then all attachment bytes in one
                // SendByte call. If either send fails, the client is closed and false is returned.
                byte[] sendbytes = new byte[1];
                sendbytes[0] = Convert.ToByte('#');
                if (!ConfClass.attachmentclient.SendByte(sendbytes))
                {
                    errmsg = "Could not trigger upload";
                    ConfClass.attachmentclient.Close(true);
                    return false;
                }
                
                if (!ConfClass.attachmentclient.SendByte(attachmentbytes))
                {
                    errmsg = "Could not send attachment data";
                    ConfClass.attachmentclient.Close(true);
                    return false;
                }

                if (uploadprogress != null)
                {
                    progress = progress + attachmentbytes.Length;
                    uploadprogress(attachmenttype, filename, chatuserid, progress, false);
                }
              
                


                bool isfinished = false;
                int totalreadmsg = 0;
                string readstr = string.Empty;

                // Waits 500 ms before reading the length of the server's reply.
                Thread.Sleep(500);
                int expecteddatalength = ConfClass.attachmentclient.ReceiveInt("Attachment", 4, ref isfinished, 20000, ref errmsg);
                if (expecteddatalength == 0 || !isfinished)
                {
                    errmsg = "Could not retrieve response from Sending attachment";
                    ConfClass.attachmentclient.Close(true);
                    return false;
                }

                int bytestoread = -1;
                int totalrecived = 0;
                int totalremaining = expecteddatalength;

                // Collects UTF-8 text until the announced length is reached or a read reports 0
                // bytes, pausing 500 ms before each read. bytestoread starts at -1 so that the
                // first pass runs.
                while (bytestoread != 0 && totalrecived < expecteddatalength)
                {

                    byte[] buffer = new byte[totalremaining];

                    Thread.Sleep(500);
                    buffer = ConfClass.attachmentclient.ReceiveBytes("Attachment", expecteddatalength, ref totalreadmsg, ref bytestoread, ref isfinished, 20000, ref readstr);
                    tempres = tempres + System.Text.Encoding.UTF8.GetString(buffer, 0, bytestoread);
                    buffer = null;
                    if (uploadprogress != null)
                    {
                        progress = progress + 5;
                        uploadprogress(attachmenttype, filename, chatuserid, progress, false);
                    }
                    totalrecived = totalrecived + bytestoread;

                    totalremaining = totalremaining - bytestoread;

                }
                
                // The reply is a single UserStatus document, not an ArrayOfUserStatus as in
                // CheckResult. It is read with DTDs prohibited and no XmlResolver.
                XmlSerializer mySerializer = CachingXmlSerializerFactory.Create(typeof(UserStatus));



                StringReader reader = new StringReader(StringExtensions.StripPreXML(tempres));
                try
                {
                    XmlReader xmlreader = XmlReader.Create(reader, new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null });
                    response = (UserStatus)mySerializer.Deserialize(xmlreader);
                }
                catch (Exception ex)
                {
                    errmsg = ex.Message;
                    response = null;
                }
                // A reply that is not parseable leaves response null. That sets isfinished to
                // false, and the method returns false below.
                if (response == null)
                {
                    isfinished = false;
                }
                if (reader != null)
                {
                    reader.Close();
                    reader.Dispose();
                    reader = null;
                }
                if (uploadprogress != null)
                {
                    progress = progress + 5;
                    uploadprogress(attachmenttype, filename, chatuserid, progress, false);
                }
                // errmsg is overwritten with the raw reply text on success, so callers see
                // what the server sent.
                if (response != null)
                {
                    errmsg = tempres;
                }
                ConfClass.attachmentclient.Send("exit", true);
            }
            catch (Exception ex)
            {
                Logging.WriteLogEntry(ex, "SendAttachment Exception", 0, true);
                errmsg = "SendAttachment " + ex.Message;
                if (ConfClass.attachmentclient != null)
                {
                    ConfClass.attachmentclient.Send("exit", true);
                    ConfClass.attachmentclient.Close(true);

                }
                mre_Attachment.Set();
                return false;
            }
            // On the normal path the client is sent "exit" and closed, and then the upload gate is
            // released.
            if (ConfClass.attachmentclient != null)
            {
                ConfClass.attachmentclient.Send("exit", true);
                ConfClass.attachmentclient.Close(true);
            }
            mre_Attachment.Set();
            return response != null;
        }


        /// <summary>
        /// Returns false for osid 6 and 8 and true for every other value. CommandSocketExecute
        /// passes it as the reuse argument of Connect.
        /// </summary>
        public static bool ReuseSocket
        {

            get
            {
                switch (ConfClass.osid)
                {
                    case 6:
                    case 8: return false;
                    default: return true;
                }

            }
        }

        /// <summary>
        /// Runs one command on ConfClass.commandclient and returns the reply in resp. A caller
        /// waits up to timeout + 1000 ms on mre_ipcmd. On timeout it calls Set, returns false and
        /// sets errmsg to text starting with "*Timed out waiting for". The exchange is: connect,
        /// send text, read an announced length, then read that many bytes; on success the client is
        /// sent "exit", closed, and true is returned. text must be at least 13 characters long,
        /// because characters 3 to 12 are cut out for the log lines.
        /// </summary>
        public static bool CommandSocketExecute(string text, int timeout, ref string errmsg, ref string resp)
        {
            if (!MCBServerTryAgain)
            {
                Logging.WriteLogEntry("DoIpEvvorioBackGround DoIpEvvorioBackGroundWork MCBServerTryAgain == false " + text, 0, true);
                resp = "MCB Server Down";
                errmsg = resp;
                return false;
            }

            if (ConfClass.commandclient == null)
            {
                errmsg = "Not connected";
                resp = errmsg;
                return false;
            }
           
            string errtxt = string.Empty;
            Logging.WriteLogEntry("CommandSocketExecute waiting for my turn " + text.Substring(3, 10) + " ###########", 0, true);
            string res = string.Empty;
            // res receives text from mre_ipcmd, which is used in the timeout message.
            bool gotresetevent = mre_ipcmd.WaitOne(timeout + 1000, ref res);
            if (!gotresetevent)
            {
                errtxt = "*Timed out waiting for " + res;
                Logging.WriteLogEntry("CommandSocketExecute Timed out " + text.Substring(3, 10) + " " + errtxt + " ###########", 0, true);
                Logging.WriteLogEntry("CommandSocketExecute " + errtxt, 0, true);
                mre_ipcmd.Set("Timed out force stopped by " + text.Substring(3, 10));
                errmsg = errtxt;
                return false;

            }
           
            Logging.WriteLogEntry("CommandSocketExecute release running " + text.Substring(3, 10) + " ###########", 0, true);
            // Reset is given the command text, timeout + 2000 ms and the client. Every return
            // below calls Set first.
            mre_ipcmd.Reset(text,timeout + 2000,ConfClass.commandclient);
            int localPort = ConfClass.GetCTPort();
            
            // The 2000 ms short timeout applies when the server is marked down. It is applied
            // after the gate wait, which used the caller's value.
            timeout = GetTimeout(timeout);

            Logging.WriteLogEntry(String.Format("CommandSocketExecute: Connecting to server '{0}' over port {1} (echo) ...",
                                               ConfClass.txtRemoteHost, localPort), 0, true);
            try
            {
                
                Logging.WriteLogEntry("CommandSocketExecute: MConnect",0,true);
                string response = ConfClass.commandclient.Connect(ConfClass.txtRemoteHost, localPort, timeout, StringExtensions.GetConfBool("CTUSESSL"),  ReuseSocket);

                // A connect error closes the client, returns the '*' text in resp, and probes the
                // server with IsMCBOpen, which may mark it down for later calls.
                if (CheckSocketError("Command",response))
                {
                    errmsg = StringRes.strings["interneterror"] + "\nConnect to " + ConfClass.txtRemoteHost + "\n" + response;
                    errmsg = "Problems retrieving data from MCB Server, Please try again";
                    Logging.WriteLogEntry("Command: Could not connect timeout:" + timeout + " for " + text);
                    Logging.WriteLogEntry(errmsg, 0, true);
                    ConfClass.commandclient.Close(true);
                    resp = response;
                    mre_ipcmd.Set(response);
                    response = null;
                    IsMCBOpen();
                    return false;
                }
                
                // A successful connect marks the server up, which re-enables MCBServerTryAgain.
                MCBServerDown = false;
                Logging.WriteLogEntry("CommandSocketExecute: Connect result:" + response, 0, true);

                Logging.WriteLogEntry(String.Format("CommandSocketExecute: Sending '{0}' to server ...", text), 0, true);

                response = ConfClass.commandclient.Send(text, true);
                
                if (CheckSocketError("CommandSocketExecute",response))
                {
                    errmsg = StringRes.strings["interneterror"] + "\nCould not send command \n" + response;
                    errmsg = "Problems retrieving data from MCB Server, Please try again";
                    Logging.WriteLogEntry(errmsg, 0, true);
                    ConfClass.commandclient.Close(true);
                    resp = "NOK";
                    resp = errmsg;
                    mre_ipcmd.Set(response);
                    response = null;
                    
                    return false;
                }
                Logging.WriteLogEntry(response, 0, true);                
                
               
                
                Logging.WriteLogEntry("CommandSocketExecute: Waiting for recieve ...", 0, true);

                bool busy = true;
                int tries = 1;
                int trycounter = 0;
                string cmdrecerr = "";
                int retval;
                string rresult = string.Empty;
                do
                {
                    if (ConfClass.commandclient==null){
                        errmsg = "CommandSocketExecute socket was null";
                        resp = errmsg;
                        response = null;
                        mre_ipcmd.Set(errmsg);
                        return false;

                    }
                    // Uses the same framing as DoIpEvvorioBackGroundWork: a length from
                    // ReceiveInt, then Receive calls whose byte counts in rmsg are summed until
                    // they reach it. With tries at 1 the do-while runs once. Here any non-zero
                    // length is accepted, whereas the background version requires a positive one.
                    retval = ConfClass.commandclient.ReceiveInt("Command", 4, ref busy, 1, ref cmdrecerr);

                    trycounter++;
                    if (busy && retval != 0)
                    {
                        int rtotal =0,rmsg = 0;
                        int rval = retval;

                        Logging.WriteLogEntry("CommandSocketExecute: Bytes to read: "+(retval-rtotal), 0, true);

                        while (rtotal < retval)
                        {
                            rval=retval - rtotal;

                            Logging.WriteLogEntry("CommandSocketExecute:Collecting data [" + rval + "]", 0, true);

                            busy = false;
                            response = ConfClass.commandclient.Receive("Command", retval, ref rmsg, ref busy, 1, ref cmdrecerr, timeout);
                            Logging.WriteLogEntry("CommandSocketExecute .commandclient.Receive result received ok = " + busy.ToString(), 0, true);
                            if (!busy)
                            {
                                Logging.WriteLogEntry("CommandSocketExecute *** SOCKET CMD FALSE (RECEIVE ERROR) ****",0,true);
                                errmsg = "CommandSocketExecute: " + StringRes.strings["internetresperror"] + "\n" + response + "\n" + cmdrecerr;
                                ConfClass.commandclient.Close(true);
                                resp = response;                                
                                rresult = null;
                                mre_ipcmd.Set(response);
                                response = null;
                                return false;
                            }

                            rtotal = rtotal + rmsg;

                            rresult = rresult + response;

                            Logging.WriteLogEntry("CommandSocketExecute:Receive data received [" + rtotal + "] of [" + retval + "]", 0, true);
                        }
                        // NUL characters are stripped, and the assembled text becomes resp.
                        rresult = rresult.Replace("\0", "");
                        Logging.WriteLogEntry(rresult, 0, true);
                        resp = rresult;
                        rresult = null;
                        response = null;
                        
                        // "exit" is sent only if the client still reports a connection. The client
                        // is closed in either case.
                        if (ConfClass.commandclient != null && ConfClass.commandclient.Connected())
                        {
                            ConfClass.commandclient.Send("exit", true);
                        }
                        if (ConfClass.commandclient != null)
                        {
                            ConfClass.commandclient.Close(true);
                        }
                        mre_ipcmd.Set();
                        return true;

                    }

                } while (ConfClass.commandclient.Connected() && trycounter < tries);

                // No length arrived. errmsg gets the error text, and resp gets a diagnostic with
                // the length, the read flag and the socket's message.
                Logging.WriteLogEntry("*** SOCKET CMD ERROR **** ",0,true);
                errmsg = "CommandSocketExecute: " + StringRes.strings["internetresperror"] + "\n" + cmdrecerr;
                Logging.WriteLogEntry(errmsg,0,true);
                if (ConfClass.commandclient != null)
                {                    
                    ConfClass.commandclient.Close(true);
                }                
                resp = errmsg;
                resp= "ReceiveInt expecteddatalength = " + retval + " ok:" + busy.ToString() + " msg: " + cmdrecerr;
                response = null;
                mre_ipcmd.Set(resp);
                return false;
            }
            catch (Exception ex)
            {
                mre_ipcmd.Set(ex.Message);
            }
            return true;
        }

       
        /// <summary>
        /// Sends one command and returns the raw reply or an error string. It uses the status
        /// socket when the user is online there (userstate 3), Server.socketserver exists, and
        /// neither fromserver nor notonstatusthread is set. In that case the return is only "OK" or
        /// the send error. Otherwise CommandSocketExecute opens a command connection and returns
        /// the reply text. errmsg is set on the early error return and by the transport, and
        /// DoIpEvvorio gives it priority over the reply.
        /// </summary>
        public static string DoIpEvvorioRes(string indata, string url, bool popup,
                               int hanvtyp, ref string errmsg, int timeout, bool fromserver=false, bool notonstatusthread = false, bool fromthread = false)
        {
            // Returns at once while the server is marked down, without touching any socket.
            if (!MCBServerTryAgain)
            {
                Logging.WriteLogEntry("DoIpEvvorioBackGround DoIpEvvorioBackGroundWork MCBServerTryAgain == false " + indata, 0, true);
                return "MCB Server Down";
            }


            Logging.WriteLogEntry("DoIpEvvorioRes " + indata, 0, true);
            bool useserversock = !notonstatusthread && !fromserver && Server.socketserver != null && SocketConnectionEngine.userstate == 3;
            
            // Runs before ReachableStatus is tested below.
            if (reachabilitystatus != null)
            {
                reachabilitystatus.Invoke();
            }
            // A missing command client or an unreachable network ends the call with a translated
            // '*' error, without attempting a connection.
            if (ConfClass.commandclient == null || ConfClass.ReachableStatus==0)
            {
                errmsg = "*" + StringExtensions.translate("internetresperror");
                return errmsg;
            }
            
            Logging.WriteLogEntry("DoIpEvvorioRes : SocketConnectionEngine.userstate: " + ConnectionUserState.StateToText(SocketConnectionEngine.userstate), 0, true);
            if (useserversock && SocketConnectionEngine.userstate != 3)
            {
                //Server is up but user is not online
                if (notonstatusthread)
                {
                    errmsg = "*" + StringExtensions.translate("gennotonline");
                    if (indata.Length > 10)
                    {
                        errmsg = errmsg + " >" + indata.Substring(0, 10);
                    }
                
                    return errmsg;
                }
                useserversock = false;
            }

            string response = "";
            try
            {

                // ConfClass.InitializeBytesData runs before the exchange and
                // ConfClass.StoreBytesData after it, in background state only.
                if (ConfClass.inbackgroundstate)
                {
                    ConfClass.InitializeBytesData(ConfClass.osid);
                }
                errmsg = "";
                Logging.WriteLogEntry("*********** DO IPHANV ************",0,true);
                Logging.WriteLogEntry("* " + indata,0,true);
                Logging.WriteLogEntry("**********************************",0,true);
                DeviceData.CheckBatteryStatus();
                DeviceData.StoreSoundVolume();
                
                int localPort = ConfClass.GetCTPort();
                
                      // Builds the request the same way as DoIpEvvorioBackGroundWork: the template
                      // becomes PostItems, joined as key=value pairs after "CMD,<CTUSERNAME>,". A
                      // template without a cmd item throws at the log line, and the catch returns
                      // the exception message.
                      PostSubmitter post = new PostSubmitter();
                      AddFormData(indata, post);
                      StringBuilder baseRequest = new StringBuilder();
                      foreach (string key in post.PostItems.Keys)
                      {
                          
                          EncodeAndAddItem(ref baseRequest, key, post.PostItems[key]);
                      }

                      Logging.WriteLogEntry("cmd in namevaluecoll: "+post.PostItems["cmd"],0,true);

                      string text = "CMD," + ConfClass.GetConfString("CTUSERNAME") + "," + baseRequest;
                      Logging.WriteLogEntry("Sending command: " + text, 0, true);

                      post = null;
                      if (useserversock)
                      {
                          Logging.WriteLogEntry("Sending command user logged in to statussocket send it there to save resources", 0, true);
                          // The status socket gets the line with a trailing newline. Success
                          // returns "OK" with no reply text; DoCommandOnStatusThread waits for the
                          // answer through StatusDataHandler.statuscommanddone.
                          if (!Server.socketserver.SendMessage(text + "\n", ref errmsg, true))
                          {
                              response = errmsg;
                          }
                          else
                          {
                              response = "OK";
                          }
                          
                          
                      }
                      else
                      {
                          Logging.WriteLogEntry("Sending command user not logged in to statussocket create new connection", 0, true);
                          // On failure, response holds the '*' text or diagnostic from
                          // CommandSocketExecute and errmsg holds its error message. On success,
                          // response is the server's reply.
                          if (!CommandSocketExecute(text, timeout, ref errmsg, ref response))
                          {
                              Logging.WriteLogEntry("Sending command " + text + " error: " + response, 0, true);  
                          }
                         

                      }
            }
            catch (Exception ex)
            {
                // An exception becomes the returned text, without a '*' prefix.
                response = ex.Message;
            }
            if (ConfClass.inbackgroundstate)
            {
                ConfClass.StoreBytesData(ConfClass.osid);
            }
            return response;
        }

       
        /// <summary>
        /// Uploads log text and the configuration text with PostSubmitter.Post2 as a GET. The
        /// request carries imei, confdata, logdata, logfilesize, icount and, when
        /// LoggingVersionCallback is set, version details. Calls are serialized with
        /// mre_SendLogdata, and a blank url is replaced by the built-in default. Line breaks in
        /// both texts become "&lt;br&gt;", and logfilesize is the character count after that
        /// replacement.
        /// </summary>
        public static string SendLogdata(string indata, string url, string imei,string who)
        {
            mre_SendLogdata.WaitOne();
            mre_SendLogdata.Reset();
            if (url.Trim().Equals(""))
            {
                url = "http://www.debuglogs.example/helpers/adddebugdata.php";
            }
            if (!url.Trim().Equals(""))
            {
                PostSubmitter post = new PostSubmitter();
                Logging.WriteLogEntry("Kontaktar CT server: " + url, 0, true);
                post.Url = url;
                post.Who = who;
                post.sendtype = 2;
                post.Type = PostSubmitter.PostTypeEnum.Get;
                MVersionInfo mv = null;

                if (LoggingVersionCallback != null)
                {
                    mv = LoggingVersionCallback();
                }
                string strres = ConfClass.ReadConfString();
                strres = strres.Replace("\n", "<br>");
                indata = indata.Replace("\n", "<br>");
                post.PostItems.Add("imei", imei);
                post.PostItems.Add("confdata", strres);
                post.PostItems.Add("logdata", indata);
                post.PostItems.Add("logfilesize", indata.Length.ToString());
                post.PostItems.Add("icount", "1");
                if (mv != null)
                {
                    post.PostItems.Add("bv1", mv.bv1);
                    post.PostItems.Add("bv2", mv.bv2);
                    post.PostItems.Add("manufacturer", mv.manufacturer);
                    post.PostItems.Add("phonemodel", mv.phonemodel);
                    post.PostItems.Add("licenseversion", mv.licenseversion);
                    post.PostItems.Add("runtimeenv", mv.runtimeenv);
                    post.PostItems.Add("sysversion", mv.sysversion);
                }

                string result = post.Post2(who);
                mre_SendLogdata.Set();
                return result;

                
            }
            return "No Url information";
        }

        /// <summary>
        /// Upload gate for SendLogdata, created signalled.
        /// </summary>
        public static ManualResetEvent mre_SendLogdata = new ManualResetEvent(true);

        public delegate MVersionInfo LoggingGetVersionsDelegate();
        /// <summary>
        /// Optional provider of version details for SendLogdata. When it is null, those fields are
        /// left out.
        /// </summary>
        public static LoggingGetVersionsDelegate LoggingVersionCallback;

        /// <summary>
        /// Parses a command template into post.PostItems. '*' starts a field name and ':' ends it;
        /// the characters after it form the value. A '#', the end of the template, or a ';' that is
        /// the last character commits the value. Inside a value, "%name;" appends the configuration
        /// string for name. "{key;" sets the field to StringRes.strings[key] if present, and
        /// "_...;" sets it to the next ConfClass.CURRENTINPUT entry.
        /// </summary>
        public static void AddFormData(string data, PostSubmitter post, bool ignoreformparams = false)
        {

            string paraname = "";
            string param = "";
            string confname = "";

            string postvarname = "";
            string postvarvalue = "";
            bool parameter = false;
            bool parameterconfig = false;
            bool stringres = false;
            bool postvardesc = false;
            bool posttcollected = false;
            // data must not be null; this length is read before the try, so null throws to the
            // caller. Example: "*cmd:getstatus#*user:%CTUSERNAME;" gives cmd=getstatus, then user
            // set to the CTUSERNAME setting, committed because its ';' is the last character.
            int infilelen = data.Length;
            try
            {
                int j = 0;
                char achar;
                for (int i = 0; i < infilelen; i++)
                {
                    achar = data[i];
                    switch (achar)
                    {
                        case '%':
                            parameter = true;
                            continue;
                        // A new '*' commits a value still being collected using Add, not a merge.
                        // A duplicate name then throws, and the catch at the end logs it, keeping
                        // the items added so far.
                        case '*':

                            if (posttcollected)
                            {
                                post.PostItems.Add(postvarname, postvarvalue);
                            }
                            postvarname = "";
                            postvarvalue = "";
                            posttcollected = false;
                            postvardesc = true;
                            continue;
                        case '_':
                            stringres = true;
                            posttcollected = false;
                            continue;
                        case '{':
                            parameterconfig = true;
                            posttcollected = false;
                            continue;
                        // ';' closes whichever bracket is open. A '%' reference is committed here
                        // only when it ends the template; elsewhere the value stays open for more
                        // text. Example: "*v:%A;-%B;" gives v = setting A + "-" + setting B.
                        case ';':
                            if (parameter)
                            {
                                if (posttcollected)
                                {
                                    postvarvalue = postvarvalue + ConfClass.GetConfString(paraname);
                                }
                                if (i >= infilelen - 1)
                                {
                                    if (post.PostItems.ContainsKey(postvarname))
                                    {
                                        UpdatePostvar(post.PostItems, postvarname, postvarvalue, ".");
                                    }
                                    else
                                    {
                                        post.PostItems.Add(postvarname, postvarvalue);
                                    }
                                    posttcollected = false;
                                }
                                parameter = false;
                            }
                            // '{' and '_' items are added with Add immediately, so a name already
                            // present throws and ends parsing through the catch.
                            if (parameterconfig)
                            {
                                if (StringRes.strings!= null && StringRes.strings.ContainsKey(confname))
                                {
                                    post.PostItems.Add(postvarname, StringRes.strings[confname]);
                                }
                                parameterconfig = false;

                            }
                            if (stringres)
                            {
                                // Each '_' field takes the next CURRENTINPUT entry, with j
                                // counting from 0 for each call of this method.
                                string curres = ConfClass.CURRENTINPUT[j];
                                j++;
                                post.PostItems.Add(postvarname, curres);

                                stringres = false;
                            }
                            paraname = "";
                            confname = "";
                            param = "";
                            continue;
                        // '#' commits the current value even if nothing was collected, merging
                        // into an existing item with ".". posttcollected is cleared, so later text
                        // is not appended until the next ':'.
                        case '#':
                            //add postvar
                            if (post.PostItems.ContainsKey(postvarname))
                            {
                                UpdatePostvar(post.PostItems, postvarname, postvarvalue, ".");
                            }
                            else
                            {
                                post.PostItems.Add(postvarname, postvarvalue);
                            }
                            posttcollected = false;
                            continue;
                        // ':' ends the name and starts the value.
                        case ':':
                            postvardesc = false;
                            posttcollected = true;
                            continue;

                        default:
                            if (parameter)
                            {
                                paraname = paraname + data[i];
                            }
                            if (stringres)
                            {
                                param = param + data[i];
                            }
                            if (parameterconfig)
                            {
                                confname = confname + data[i];
                            }
                            if (postvardesc)
                            {
                                postvarname = postvarname + data[i];
                            }
                            // Value characters are taken only after ':' and outside a '%'
                            // reference. The characters % * _ { ; # : therefore cannot appear
                            // literally in names or values.
                            if (!parameter && posttcollected)
                            {
                                postvarvalue = postvarvalue + data[i];
                            }
                            break;

                    }
                }
                // A value still open at the end of the template is committed, merged with "." if
                // the name already exists.
                if (posttcollected)
                {
                    if (post.PostItems.ContainsKey(postvarname))
                    {
                        UpdatePostvar(post.PostItems, postvarname, postvarvalue, ".");
                    }
                    else
                    {
                        post.PostItems.Add(postvarname, postvarvalue);
                    }
                }
            }
            catch (Exception ex)
            {
               Logging.WriteLogEntry(ex, "AddFormData", 0, true);
            }
        }

        /// <summary>
        /// Appends confvalue to the existing item with separator between them, or replaces the item
        /// when its current value is blank. Example: "a" and "b" with "." give "a.b", while "  "
        /// and "b" give "b". The key must already exist, because the indexer read throws otherwise.
        /// The return value is always false.
        /// </summary>
        public static bool UpdatePostvar(Dictionary<string, string> postitem, string postvarname, string confvalue, string separator)
        {
            bool retvalue = false;
            string newvalue = "";
            string curvalue = postitem[postvarname];
            if (curvalue.Trim().Length > 0)
            {
                newvalue = curvalue + separator + confvalue;

            }
            else
            {
                newvalue = confvalue;
            }
            postitem[postvarname] = newvalue;
            return retvalue;
        }
    }

    

}
