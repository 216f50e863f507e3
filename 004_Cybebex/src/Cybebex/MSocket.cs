/*
 * Socket subclass with string and integer helpers over blocking Send and Receive, connect and
 * disconnect with timeouts, and option setup at construction. Results come back through return
 * strings or ref flags: the connect methods return an empty string on success and a message
 * starting with "*" on failure. The _clientDone event is shared by MConnectOld, which resets and
 * waits on it, and Dispose, which sets it so that wait can end.
 */
using System;
using System.Net.Sockets;
using System.Net;
using System.Threading;
using System.Text;

namespace Cybebex
{
	public class MSocket : Socket
	{
		ManualResetEvent _clientDone;


		public MSocket(AddressFamily af, SocketType st, ProtocolType pt, bool reuse = false, string name ="") : base (af, st, pt)
		{
            _clientDone = new ManualResetEvent(false);

            // Linger disabled: Close returns at once and unsent data is handled by the system in
            // the background.
            LingerState = new LingerOption(false, 0);

            // Each option has its own try so a device that rejects one still gets the others; with
            // reuse false, none is set and Receive can block without limit.
            if (reuse)
            {
                //This option does not exist on some devices
                try
                {
                    SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.DontLinger, false);
                }
                catch (Exception ex)
                {
                    Logging.WriteLogEntry(ex ,"MSocket SocketOptionName.DontLinger");
                }
                
                try
                {
                    SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
                }
                catch (Exception ex)
                {
                    Logging.WriteLogEntry(ex, "MSocket SocketOptionName.ReuseAddress");
                }
                
                try
                {
                    // A blocking Receive then fails with a SocketException after 5000 ms without
                    // data.
                    SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReceiveTimeout, 5000);
                }
                catch (Exception ex)
                {
                    Logging.WriteLogEntry(ex, "MSocket SocketOptionName.ReceiveTimeout");
                }
            }
		}
     
		protected override void Dispose (bool disposing)
		{
            // Setting the event before disposing it releases a thread still waiting in
            // MConnectOld; errors are ignored so base disposal always runs.
            try { if (_clientDone != null) { _clientDone.Set(); _clientDone.Dispose(); } }
            catch (Exception) { }

            base.Dispose (disposing);
		}

        public void MDisconnect(bool reuse, bool doasync = false)
        {
            // reuse goes to Disconnect or BeginDisconnect; every failure is logged and swallowed,
            // so callers get no error signal.
            try
            {
                if (doasync)
                {
                    ManualResetEvent _clientdisconnect = new ManualResetEvent(false);

                    object state = new object();
                    this.BeginDisconnect(reuse, ar =>
                        {
                            try
                            {
                                this.EndDisconnect(ar);
                            }
                            catch (System.ObjectDisposedException ex)
                            { Logging.WriteLogEntry(ex, "MSocket MDisconnect"); }
                            catch (Exception ex)
                            { Logging.WriteLogEntry(ex, "MSocket MDisconnect"); }

                            if (_clientdisconnect != null)
                            {
                                // If the callback arrives after the 3000 ms wait below and the
                                // event is already disposed, Set throws and the empty catch
                                // absorbs it.
                                try { _clientdisconnect.Set(); }
                                catch (Exception) { }
                            }
                        }, state);

                    _clientdisconnect.WaitOne(3000);
                    _clientdisconnect.Dispose();
                }
                else
                {
                    this.Disconnect(reuse);
                }
            }
            catch (Exception ex)
            { Logging.WriteLogEntry(ex, "MSocket MDisconnect"); }
        }

		/// <summary>
		/// Send's byte count is ignored; failures surface as exceptions, never as false.
		/// </summary>
		public bool MSendBytes(byte[] payload)
		{
            this.Send(payload);

			return true;
		}

		public string MSend(string data)
		{
			// Text goes out as UTF-8 with no length prefix or terminator; "OK" comes back whenever
			// Send does not throw.
			this.Send (Encoding.UTF8.GetBytes (data));

			return "OK";
		}

		/// <summary>
		/// Only the first bytesread bytes of the buffer are decoded.
		/// </summary>
		public string MReceive(byte[] buffer, ref int bytesread, ref bool ok)
		{
			string result = string.Empty;

			// A return of 0 means the peer closed; that still yields an empty string with ok set
			// true.
			bytesread = this.Receive (buffer);

			if (buffer != null) 
			{
				result = System.Text.Encoding.UTF8.GetString (buffer, 0, bytesread);
				ok = true;
			}
			else 
			{
				ok = false;
				result = "*No data available";
			}
			
			return result;
		}

        public int sMReceive(byte[] buffer)
        {
			return  this.Receive (buffer);
		}

		public byte[] MReceiveByte(int bytestoread, ref int offsetin, ref int bytestranssferredin, ref bool ok, int TIMEOUT)
		{
			byte[] buffer = new byte[bytestoread];

			// One Receive, so fewer than bytestoread bytes may arrive; ok is only ever set true
			// here, so the caller must start it false.
			bytestranssferredin = this.Receive (buffer);

            offsetin = 0;

            if (bytestranssferredin > 0)
				ok = true;

			return buffer;
		}

		/// <summary>
		/// Receives until four bytes have arrived, then converts them; if the peer closes first or
		/// bytestoread is below 4, ok is set false.
		/// </summary>
		public int MReceiveInt(int bytestoread, ref bool ok)
		{
			int result = 0;
			byte[] buffer = new byte[bytestoread];

			int received = this.Receive(buffer);
			// Example: with bytestoread 4 and a first Receive of 1 byte, the loop asks for Min(4,
			// 4) - 1 = 3 more at offset 1; with bytestoread 8 and 6 bytes first, the loop is
			// skipped.
			while (received > 0 && received < 4 && received < buffer.Length)
			{
				int more = this.Receive(buffer, received, Math.Min(4, buffer.Length) - received, SocketFlags.None);
				if (more <= 0)
					break;
				received += more;
			}

			if (buffer != null && received >= 4)
			{
				// BitConverter reads the first four bytes in the platform's byte order, so the
				// sender must use the same order.
				result = System.BitConverter.ToInt32(buffer, 0);
				ok = true;
			}
			else 
			{
				ok = false;
			}

			return result;
		}
		     
		public string MConnect(EndPoint ipadressin, int port, int timeout, bool doasync = false)
		{
            IPEndPoint ipadress = (IPEndPoint)ipadressin;
            string result = string.Empty;

            try
            {
                // The connect is waited on for at most timeout ms; a timeout yields the "*MSocket
                // Connect timed out" message, while EndConnect errors end in the catch below.
                if (doasync)
                {
                    IAsyncResult r = null;
                    r = BeginConnect(ipadressin, null, null);

                    if (r.AsyncWaitHandle.WaitOne(timeout, true))
                    {
                        EndConnect(r);
                    }
                    else
                    {
                        result = "*MSocket Connect timed out " + timeout + "ms";
                        {
                            Logging.WriteLogEntry("MConnect WaitOne timed out");
                            Logging.WriteLogEntry(result);
                        }
                    }
                }
                else
                {
                    Connect(ipadressin);
                }
            }
            catch (Exception e)
            {
                result = "*" + e.Message;
            }

			return result;
		}

        public string MConnectOld(EndPoint ipadressin, int port, int timeout)
        {
            Logging.WriteLogEntry("MConnect");
            IPEndPoint ipadress = (IPEndPoint)ipadressin;

            string result = string.Empty;

            // Reset so a Set left from an earlier call cannot end the wait below early.
            _clientDone.Reset();

            object state = new object();
            Logging.WriteLogEntry("MConnect BeginConnect " + ipadress.Address + " " + port);
            // Connects to the endpoint's address combined with the separate port argument, not the
            // endpoint's own port.
            BeginConnect(ipadress.Address, port, ar =>
            {
                try
                {
                    Logging.WriteLogEntry("MConnect EndConnect " + ar.IsCompleted.ToString());
                    EndConnect(ar);
                }
                catch (System.ObjectDisposedException ex)
                {
                    Logging.WriteLogEntry(ex, "AndroidHelpers MConnect");
                    // Written on the callback thread; it changes the return value only if the
                    // callback finishes before the wait below ends.
                    result = "*Connection Closed";
                }
                catch (Exception ex )
                {
                    Logging.WriteLogEntry(ex, "AndroidHelpers MConnect");
                    result = "*Connection Closed";
                }

                if (_clientDone != null)
                {
                    try { _clientDone.Set(); }
                    catch (Exception )
                    {
                    }
                }
            }, state);

            Logging.WriteLogEntry("MConnect WaitOne ");
            // On timeout the result becomes the timeout message even though the connect may still
            // complete later.
            if (_clientDone.WaitOne(timeout) == false)
            {
                result = "*RealTimStatus Connect timed out " + timeout + "ms";
                {
                    Logging.WriteLogEntry("MConnect WaitOne timed out");
                    Logging.WriteLogEntry(result);
                }
            }

            Logging.WriteLogEntry("MConnect result: " + result);
            return result;
        }

        internal int sMReceive2(ref byte[] buffer)
        {
            return -1; 
        }
	}
}
