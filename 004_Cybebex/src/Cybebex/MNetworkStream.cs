/*
 * Wraps a Stream with a fixed 3-second read timeout, null-tolerant Close, Write and Flush, and two
 * read helpers. An AutoResetEvent is taken around construction and Write so writers go one at a
 * time; Close sets it so a writer blocked on it can proceed.
 */
using System;
using System.Net.Sockets;
using System.IO;
using System.Threading;

namespace Cybebex
{
    public class MNetworkStream
    {
        private Stream ns;
        private int timeout = 3000;
        /// <summary>
        /// Starts signaled so the first WaitOne passes at once; WaitOne gives up after timeout ms
        /// and the code continues either way, so this orders callers but does not strictly exclude
        /// them.
        /// </summary>
        private AutoResetEvent nssync = new AutoResetEvent(true);

        public MNetworkStream(Stream _ns)
        {
            nssync.WaitOne(timeout);

            ns = _ns;

            if (ns != null)
                ns.ReadTimeout = 3000;

            nssync.Set();
        }

        public int ReadTimeout
        {
            get { return ns.ReadTimeout; }
            set
            {
                ns.ReadTimeout = value;
            }
        }

        public void Close()
        {
            try
            {
                if (ns != null)
                {
                    ns.Close();
                    ns.Dispose();
                    // Clearing ns turns later Write and Flush calls into no-ops; ReadTimeout and
                    // the non-out MRead must not be used after Close.
                    ns = null;
                }
            }
            catch (Exception ex)
            { Logging.WriteLogEntry(ex, "MNetworkStream close"); }

            nssync.Set();
        }

        public void Write(byte[] messageSizeBuffer, int offset, int size)
        {
            nssync.WaitOne(timeout);

            if (ns != null)
                ns.Write(messageSizeBuffer, offset, size);

            nssync.Set();
        }

        public void Flush()
        {
            if (ns != null)
                ns.Flush();
        }

        public int MRead(out byte[] messageSizeBuffer, int offset, int size)
        {
            int read = 0;
            
            messageSizeBuffer = new byte[size];

            // Any exception, including a read timeout, is logged and returns 0, the same value as
            // end of stream; Read may also return fewer bytes than size, e.g. 2 of a requested 4.
            try
            {
                Logging.WriteLogEntry("MRead messageSizeBuffer init size: " + size);
                read = ns.Read(messageSizeBuffer, offset, size);
            }
            catch (Exception ex)
            { Logging.WriteLogEntry("MRead Exception: " + ex.Message); }

            return read;
        }

        public int MRead(byte[] messageSizeBuffer, int offset, int size)
        {
            int read = ns.Read(messageSizeBuffer, offset, size);

            return read;
        }
    }
}
