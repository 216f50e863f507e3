// SocketConnectionEngine: the app's client side of the status connection, and MCBConnectionFactory. Used by
// Server.cs, ipEvvorio.cs, RealTimeStatus.cs, StatusDataHandler.cs, MainActivityHelper.cs,
// BackgroundServiceHelper.cs, Status.cs, AndroidHelpers.cs ...
//
// Wire (one TCP connection to txtRemoteHost : GetCTPort()):
//   client -> server  lines ending in "\n":
//     LOGIN,<CTUSERNAME>,<CTPASSWORD>,<IMEI>,<osid>,<nopicturesatlogin>,<serializertype>,<licenseversion>,<bv1>,<bv2>,<manufacturer>,<model>,<sysversion>
//       (the first line, sent by Server.ConnectionEstablished; fields by position like ATTACHMENT and AUDIOSTREAM)
//     CMD,<CTUSERNAME>,<k=v&...>   (IpEvvorio while logged in)   PING   exit
//   server -> client  frames: 4-byte little-endian length + UTF-8 XML fragment (as on the command port), each one
//     handed to StatusDataHandler.DeserializeStatusData. The first presence list after the login (ArrayOfUserStatus
//     complete="1") marks the user logged in; a refused login gets <UserStatus><response>*text</response>
//     <statusthreadpause>-1</statusthreadpause></UserStatus> (StatusDataHandler shows the text and stops the engine).
using System;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using GartaTec;
using TeltaLix;

namespace Cybebex
{
    /// <summary>No IMCBConnection implementation is in the code; Server only asks for one when useimcb is set, which no caller does.</summary>
    public static class MCBConnectionFactory
    {
        public static IMCBConnection Init()
        {
            return null;
        }
    }

    public class SocketConnectionEngine
    {
        public delegate void ConnectionDown(string message);
        public delegate void ConnectionUp(string message);
        public delegate bool AirPlaneModeDelegate();

        public static int userstate = UserStates.Offline;
        public static bool collinitiated;
        public static event ConnectionDown IndicateConnectionDown;
        public static event ConnectionUp IndicateConnectionUp;
        public static event ConnectionLogin IndicateConnectionLogin;
        public static event StatusErrorHandler StatusError;
        public static event AirPlaneModeDelegate airplainmodeon;
        public static event ConnectionGetVersionsDelegate connectionVersionCallback;

        const int RETRYMS = 5000;
        static SocketConnectionEngine current;

        public TeltaLix.MobComm.ProcessState state;
        readonly MIPEndPoint endpoint;
        readonly ConnectectionEstablished established;
        readonly ConnectionError connectionerror;
        readonly object sendsync = new object();
        readonly AutoResetEvent wakeup = new AutoResetEvent(false);
        RealTimeStatus link;
        Thread reader;
        volatile bool running;
        volatile int pausems;

        public SocketConnectionEngine(MIPEndPoint endpoint, ConnectectionEstablished established, ConnectionError error, bool start, StatusConnectionType connectiontype)
        {
            this.endpoint = endpoint;
            this.established = established;
            connectionerror = error;
            current = this;
            if (start)
            {
                string err = string.Empty;
                ReConnect(ref err);
            }
        }

        public bool IsConnected
        {
            get { RealTimeStatus l = link; return l != null && l.Connected(); }
        }

        /// <summary>Starts the reading thread unless it runs; it connects, logs in and reconnects after a drop until stopped.</summary>
        public void ReConnect(ref string errmsg)
        {
            running = true;
            if (reader != null && reader.IsAlive)
            {
                wakeup.Set();
                return;
            }
            reader = new Thread(Run) { IsBackground = true, Name = "StatusConnection" };
            reader.Start();
        }

        public bool Restart(ref string errmsg)
        {
            Close(true, "Restart");
            ReConnect(ref errmsg);
            return true;
        }

        public void TestConnection()
        {
            string err = string.Empty;
            if (IsConnected)
                Ping();
            else
                ReConnect(ref err);
        }

        public void Ping()
        {
            string err = string.Empty;
            if (!SendMessage("PING", ref err, false))
                Close(true, "Ping failed " + err);
        }

        public void Pause(int milliseconds)
        {
            pausems = milliseconds;
        }

        /// <summary>Closes the link; with reconnect the reading thread connects again, otherwise the engine stays offline.</summary>
        public void Close(bool reconnect, string reason)
        {
            Logging.WriteLogEntry("SocketConnectionEngine Close " + reason, 0, true);
            if (!reconnect)
                running = false;
            RealTimeStatus l = link;
            if (l != null)
                l.Close(false);
            wakeup.Set();
        }

        public void ForceStop(bool fromserver)
        {
            Close(false, "ForceStop");
        }

        /// <summary>Stops the engine; logout sends "exit" first, wait waits up to timeout ms for the reading thread.</summary>
        public bool Stop(ref string errmsg, int timeout, bool logout, bool wait)
        {
            if (logout)
            {
                string err = string.Empty;
                SendMessage("exit", ref err, false);
            }
            Close(false, "Stop");
            Thread t = reader;
            if (wait && t != null && t != Thread.CurrentThread && !t.Join(timeout))
            {
                errmsg = "Status connection did not stop within " + timeout + " ms";
                return false;
            }
            return true;
        }

        public void Dispose()
        {
            Close(false, "Dispose");
            if (current == this)
                current = null;
        }

        /// <summary>Writes one line (a trailing "\n" is added when missing) on the status connection.</summary>
        public bool SendMessage(string message, ref string errmsg, bool log)
        {
            RealTimeStatus l = link;
            if (l == null || !l.Connected())
            {
                errmsg = "*Status connection not connected";
                return false;
            }
            try
            {
                lock (sendsync)
                    l.Send(message.TrimEnd('\n'));
                return true;
            }
            catch (Exception ex)
            {
                errmsg = "*" + ex.Message;
                return false;
            }
        }

        void Run()
        {
            bool retry = false;
            while (running)
            {
                if (retry)
                {
                    SetState(UserStates.Reconnecting);
                    wakeup.WaitOne(RETRYMS);
                    if (!running)
                        break;
                }
                retry = true;
                string reason = Session();
                if (current == this)
                {
                    if (IndicateConnectionDown != null)
                        IndicateConnectionDown(reason);
                    if (connectionerror != null)
                        connectionerror(running, reason);
                }
            }
            SetState(UserStates.Offline);
        }

        /// <summary>One connection: connect, hand over for the login, read frames until the link ends; returns why it ended.</summary>
        string Session()
        {
            SetState(UserStates.Connecting);
            if (airplainmodeon != null && airplainmodeon())
                return "No network";
            RealTimeStatus l = new RealTimeStatus("status");
            string result = l.Connect(endpoint.Address.ToString(), endpoint.Port, RealTimeStatus.TIMEOUT_MILLISECONDS, StringExtensions.GetConfBool("CTUSESSL"), false);
            if (!l.Connected())
            {
                l.Close(false);
                ReportError("Status connection failed " + result);
                return result;
            }
            link = l;
            if (IndicateConnectionUp != null)
                IndicateConnectionUp("Connected");
            // Server.StartSocketServer assigns Server.socketserver after this constructor returns, and
            // ConnectionEstablished sends the login through that field.
            SpinWait.SpinUntil(() => Server.socketserver == this || !running, 2000);
            if (established != null)
                established(null);
            string reason = "Connection closed";
            bool loggedin = false;
            try
            {
                while (running)
                {
                    string frame = ReadFrame(l);
                    if (frame == null)
                        break;
                    if (!loggedin && frame.Contains("<ArrayOfUserStatus"))
                    {
                        loggedin = true;
                        SetState(UserStates.Connected);
                        if (IndicateConnectionLogin != null)
                            IndicateConnectionLogin("Logged in");
                    }
                    StatusDataHandler.DeserializeStatusData(frame);
                    int pause = pausems;
                    if (pause > 0)
                    {
                        pausems = 0;
                        wakeup.WaitOne(pause);
                    }
                }
            }
            catch (Exception ex)
            {
                reason = ex.Message;
            }
            link = null;
            l.Close(false);
            return reason;
        }

        /// <summary>A 4-byte little-endian length and that many bytes of UTF-8; null when the link ends.</summary>
        static string ReadFrame(RealTimeStatus l)
        {
            bool ok = false;
            string err = string.Empty;
            int size = l.ReceiveInt("status", 4, ref ok, RealTimeStatus.RECEIVETYPE_STATUS, ref err);
            if (size <= 0)
                return null;
            byte[] data = new byte[size];
            int got = 0;
            while (got < size)
            {
                int offset = 0, n = 0;
                byte[] chunk = l.ReceiveBytes("status", Math.Min(size - got, 10025), ref offset, ref n, ref ok, RealTimeStatus.TIMEOUT_MILLISECONDS, ref err);
                if (chunk == null || n <= 0)
                    return null;
                Array.Copy(chunk, offset, data, got, n);
                got += n;
            }
            ConfClass.GetBytes += size;
            return Encoding.UTF8.GetString(data).Replace("\0", "");
        }

        void SetState(int s)
        {
            if (current == this)
                userstate = s;
        }

        static void ReportError(string message)
        {
            Logging.WriteLogEntry("SocketConnectionEngine " + message, 0, true);
            if (StatusError != null)
                StatusError(message);
        }

        public static MIPEndPoint GetIPEndPointFromHostName(string hostname, int port, bool ipv6)
        {
            IPAddress address;
            if (!IPAddress.TryParse(hostname, out address))
            {
                address = null;
                foreach (IPAddress a in Dns.GetHostAddresses(hostname))
                    if (a.AddressFamily == (ipv6 ? AddressFamily.InterNetworkV6 : AddressFamily.InterNetwork))
                    {
                        address = a;
                        break;
                    }
            }
            return new MIPEndPoint(new MIPAdress(address.GetAddressBytes()), port);
        }

        /// <summary>The TLS stream used when CTUSESSL is set.</summary>
        public static MNetworkStream CreateStream(TcpClient client)
        {
            SslStream ssl = new SslStream(client.GetStream());
            ssl.AuthenticateAsClient(ConfClass.txtRemoteHost);
            return new MNetworkStream(ssl);
        }

        public static string GetLoginCommand(int nopicturesatlogin, int serializertype)
        {
            MVersionInfo v = connectionVersionCallback != null ? connectionVersionCallback() : new MVersionInfo();
            return "LOGIN," + StringExtensions.GetConfString("CTUSERNAME") + "," + StringExtensions.GetConfString("CTPASSWORD") + ","
                + DeviceData.IMEI() + "," + ConfClass.osid + "," + nopicturesatlogin + "," + serializertype + ","
                + v.licenseversion + "," + v.bv1 + "," + v.bv2 + "," + v.manufacturer + "," + v.phonemodel + "," + v.sysversion + "\n";
        }

        public static string GetConnectionText()
        {
            SocketConnectionEngine e = current;
            string text = ConnectionUserState.StateToText(userstate);
            if (e != null)
                text += " " + e.endpoint.Address + ":" + e.endpoint.Port;
            return text;
        }

        /// <summary>Ends reading on the current status connection (settings or configuration change).</summary>
        public static void TerminateStatusResponseHandling(string reason, bool reconnect, bool closesocket)
        {
            SocketConnectionEngine e = current;
            if (e != null)
                e.Close(reconnect, reason);
        }
    }
}
