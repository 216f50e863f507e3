/*
 * Wraps an AutoResetEvent so that a waited-on operation can be named, timed and aborted. A caller
 * first calls Reset with a label, a timeout and optionally a RealTimeStatus socket; Reset stores a
 * short name, restarts the stopwatch and starts a one-shot timer. The event is then signaled, and
 * the timer disposed, by Set() on completion, by Set(cause) on abort, which also closes the
 * socket, or by doTimeOut when the timer fires, which closes the socket too. Each step is logged
 * with the name or the elapsed time.
 */
using System;
using System.Linq;
using System.Threading;
using System.Diagnostics;

namespace TeltaLix
{
    public class MAutoResetEvent
    {
        private AutoResetEvent are;
        private string whoisrunning = string.Empty;
        /// <summary>
        /// Holds the socket passed to the latest Reset. CloseSocket closes it on abort or timeout,
        /// and null means there is nothing to close.
        /// </summary>
        private Cybebex.RealTimeStatus socket;

        Stopwatch stopwatch;
        /// <summary>
        /// One lock shared by the stopwatch, socket and timer fields, because doTimeOut runs on a
        /// thread-pool thread while callers run on others.
        /// </summary>
        private object stopwatchsync = new object();

        Timer timer;

        public MAutoResetEvent(bool t)
        {
            are = new AutoResetEvent(t);
            stopwatch = new System.Diagnostics.Stopwatch();
        }

        public bool Set()
        {
            lock (stopwatchsync)
            {
                stopwatch.Stop();
                Cybebex.Logging.WriteLogEntry("MAutoResetEvent " + whoisrunning + "finished after " + stopwatch.Elapsed, 0, true);
            }

            disposeTimer();

            return are.Set();
        }
        public bool Set(string cause)
        {
            lock (stopwatchsync)
            {
                stopwatch.Stop();
                Cybebex.Logging.WriteLogEntry("MAutoResetEvent " + whoisrunning + " aborted after " + stopwatch.Elapsed + " because of " + cause, 0, true);
            }
   
            CloseSocket();
            disposeTimer();

            return are.Set();
        }

        public bool Reset(string _whoisrunning, int timeout = 10000, Cybebex.RealTimeStatus _socket = null)
        {
            Cybebex.Logging.WriteLogEntry("MAutoResetEvent " + _whoisrunning + " Reset", 0, true);

            // Shortens the label to a command name: the text after "*cmd:" up to "#", or after
            // "cmd=" up to "&". Example: "a?cmd=ping&b=1" gives "ping", and "x*cmd:login#y" gives
            // "login". With neither marker the split finds nothing, so the whole label is kept; a
            // blank label becomes "?".
            if (!string.IsNullOrWhiteSpace(_whoisrunning))
            {
                String[] suc;
                string splitstr = "*cmd:";
                string splitend = "#";

                if (_whoisrunning.Contains("*cmd:"))
                {
                    splitstr = "*cmd:";
                    splitend = "#";
                }
                else if (_whoisrunning.Contains("cmd="))
                {
                    splitstr = "cmd=";
                    splitend = "&";
                }

                suc = _whoisrunning.Split(new string[] { splitstr }, StringSplitOptions.None);
                if (suc.Count() > 1)
                {
                    String[] s1 = suc[1].Split(new string[] { splitend }, StringSplitOptions.None);
                    whoisrunning = s1[0];
                }
                else
                {
                    whoisrunning = _whoisrunning;
                }

            }
            else
            {
                whoisrunning = "?";
            }

            lock (stopwatchsync)
            {
                stopwatch.Reset();
                stopwatch.Start();

                Cybebex.Logging.WriteLogEntry("MAutoResetEvent " + whoisrunning + " Started", 0, true);

                socket = _socket;

                // A period of -1 makes the timer fire once, timeout milliseconds after Reset
                // (10000 by default).
                timer = new System.Threading.Timer(new TimerCallback(doTimeOut), null, timeout, -1);
            }
            return are.Reset();
        }

        void doTimeOut(object state)
        {
            Cybebex.Logging.WriteLogEntry("MAutoResetEvent " + whoisrunning + " doTimeOut", 0, true);

            CloseSocket();
            disposeTimer();
            are.Set();
        }

        void disposeTimer()
        {
            Cybebex.Logging.WriteLogEntry("MAutoResetEvent " + whoisrunning + " disposeTimer", 0, true);

            lock (stopwatchsync)
            {
                if (timer != null)
                {
                    timer.Dispose();
                }
            }
        }

        public void CloseSocket()
        {
            Cybebex.Logging.WriteLogEntry("MAutoResetEvent " + whoisrunning + " CloseSocket", 0, true);

            lock (stopwatchsync)
            {
                try
                {
                    if (socket != null)
                    {
                        socket.Close(true);
                    }
                }
                catch (Exception ex)
                {
                    Cybebex.Logging.WriteLogEntry(ex, ("MAutoResetEvent " + whoisrunning + " CloseSocket"), 0, true);
                }
            }
        }


        public bool WaitOne()
        {
            return are.WaitOne();
        }

        /// <summary>
        /// Copies the stored name out through the ref argument before waiting. waittimedout is true
        /// when the event was signaled and false when millisecondsTimeout ran out. Only the false
        /// case closes the socket and disposes the timer here.
        /// </summary>
        public bool WaitOne(int millisecondsTimeout, ref string _whoisrunning)
        {
            Cybebex.Logging.WriteLogEntry("MAutoResetEvent " + whoisrunning + " WaitOne", 0, true);

            _whoisrunning = whoisrunning;

            bool waittimedout = are.WaitOne(millisecondsTimeout);
            if (!waittimedout)
            {
                Cybebex.Logging.WriteLogEntry("MAutoResetEvent Timed out for " + whoisrunning, 0, true);
                CloseSocket();
                disposeTimer();
            }

            return waittimedout;
        }
    }
}
