/*
 * Holds one client connection to a server and sends and receives through it, either over a plain
 * MSocket or over a TcpClient with an MNetworkStream. Connect stores the chosen mode in isssl.
 * Send, SendByte, Receive, ReceiveInt, ReceiveBytes and sReceive route on that flag, while
 * Connected and Close choose by the CTUSESSL configuration value instead. The AutoResetEvent
 * internalMre pairs Connect with Close: Connect takes its signal, Close gives it back, and a
 * Connect that waits longer than its timeout plus 2000 ms forces a Close first. Bytes sent and
 * received are added to the shared counters ConfClass.SentBytes and ConfClass.GetBytes.
 */
using System;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using GartaTec;

namespace Cybebex
{
	// RealTime Status object
	public class RealTimeStatus
	{
		private string name;
		private object _SocketSync = new object();
		private ManualResetEvent _clientDone = new ManualResetEvent(false);
		/// <summary>
		/// The plain-mode connection; Connect and Close either keep it, replace it or set it to
		/// null, depending on reuse.
		/// </summary>
		public MSocket _socket;
		/// <summary>
		/// The SSL-mode connection, made in ConnectSSL and cleared in Close together with
		/// clientStream.
		/// </summary>
		public TcpClient client;
		public MNetworkStream clientStream;
		public bool isssl;

		public RealTimeStatus(string name)
		{
			// The bracketed form with a trailing space is ready to prefix log lines, e.g. "cmd"
			// becomes "[cmd] ".
			this.name = "[" + name + "] ";
		}

		/// <summary>
		/// Reports the state of the TcpClient when CTUSESSL is set and of the MSocket otherwise,
		/// and returns false when that object is null.
		/// </summary>
		public bool Connected()
		{
			if (StringExtensions.GetConfBool("CTUSESSL"))
			{
				if (client != null)
					return client.Connected;
			}
			else
			{
				if (_socket != null)
					return _socket.Connected;
			}

			return false;
		}

		/// <summary>
		/// Receive waits TIMEOUT_MILLISECONDS for status reads and TIMEOUT_MILLISECONDSCMD when
		/// type is RECEIVETYPE_CMD.
		/// </summary>
		public const int TIMEOUT_MILLISECONDS = 10000;
        public const int TIMEOUT_MILLISECONDSCMD = 9000;
        public const int TIMEOUT_MILLISECONDSATTACHMENT = 20000;
        public const int RECEIVETYPE_STATUS = 0;
        public const int RECEIVETYPE_CMD = 1;

		/// <summary>
		/// Starts signalled, so the first Connect passes at once; each Close sets it again for the
		/// next Connect.
		/// </summary>
		AutoResetEvent internalMre = new AutoResetEvent(true);

		public string Connect(string hostName, int portNumber, int timeout, bool _isssl, bool reuse = true)
		{
			Logging.WriteLogEntry("RealTimStatus Connect wait internalMre", 0, true);
			// o is true when the wait timed out, meaning no Close has run since the last Connect.
			// The forced Close below also sets the event.
			var o = !internalMre.WaitOne(timeout + 2000);
			Logging.WriteLogEntry(
			   "RealTimStatus Connect release internalMre timeout: " + o.ToString(), 0, true);
			if (o)
			{
				try
				{
					Close(reuse);
				}
				catch(Exception ex)
				{
					Logging.WriteLogEntry(ex,
					"RealTimStatus Connect release internalMre Close timeout: " + o.ToString(), 0, true);
				}
			}
			// isssl is set before either path, so later sends and reads follow the transport
			// picked here.
			isssl = _isssl;
			if (isssl)
			{
				return ConnectSSL(hostName, portNumber, timeout);
			}

			string rt = string.Empty;

			
			var finalendpoint = SocketConnectionEngine.GetIPEndPointFromHostName(hostName, portNumber, false);
			// With reuse off, a leftover socket is closed and disposed in separate try blocks, so
			// one failing step does not skip the other. It is then dropped, so a new one is built
			// below.
			if (!reuse && _socket != null)
			{
				Logging.WriteLogEntry("RealTimStatus Connect socket not closed???", 0, true);
				try
				{
					_socket.Close();
				}
				catch (Exception ex)
				{
					Logging.WriteLogEntry(ex, "RealTimStatus error closing  socket", 0, true);
				}
				try
				{
					_socket.Dispose();
				}
				catch(Exception ex)
				{
					Logging.WriteLogEntry(ex, "RealTimStatus error disposing  socket", 0, true);
				}
				_socket = null;
			}
			// A fresh IPv4 TCP socket is built, carrying the reuse flag and this link's name, unless
			// an existing one is still connected (.NET connects a disconnected socket only once).
			if (!reuse || _socket == null || !_socket.Connected)
			{
                Logging.WriteLogEntry("RealTimStatus Creating Socket", 0, true);
				_socket = new MSocket(System.Net.Sockets.AddressFamily.InterNetwork, System.Net.Sockets.SocketType.Stream, System.Net.Sockets.ProtocolType.Tcp, reuse, name);

                Logging.WriteLogEntry("RealTimStatus MConnect", 0, true);
			}
		    // The endpoint is resolved from hostName and portNumber, and the port from
		    // ConfClass.GetCTPort() is passed as well. MConnect's status text is returned as is.
		    rt = _socket.MConnect(finalendpoint, ConfClass.GetCTPort(), timeout, false);
			
			return rt;
		}

		/// <summary>
		/// Maps the SocketError name in e to a readable message, logs it at level 3 with this
		/// link's prefix and returns it. A name not listed yields an empty message.
		/// </summary>
		private string printsockresp(ref SocketAsyncEventArgs e)
		{
			string ret = "";
			switch (e.SocketError.ToString())
			{
				case "Success":
					ret = "The System.Net.Sockets.Socket operation succeeded.";
					break;
				case "IOPending":
					ret = "The application has initiated an overlapped operation that cannot be completed immediately.";
					break;
				case "OperationAborted":
					ret = "The overlapped operation was aborted due to the closure of the System.Net.Sockets.Socket.";
					break;
				case "SocketError":
					ret = "An unspecified System.Net.Sockets.Socket error has occurred";
					break;
				case "WouldBlock":
					ret = "An operation on a nonblocking socket cannot be completed immediately.";
					break;
				case "AccessDenied":
					ret = "An attempt was made to access a System.Net.Sockets.Socket in a way that is forbidden by its access permissions.";
					break;
				case "AddressAlreadyInUse":
					ret = "Only one use of an address is normally permitted.";
					break;
				case "AddressFamilyNotSupported":
					ret = "The address family specified is not supported. This error is returned if the IPv6 address family was specified and the IPv6 stack is not installed on the local machine. This error is returned if the IPv4 address family was specified and the IPv4 stack is not installed on the local machine.";
					break;
				case "AddressNotAvailable":
					ret = "The selected IP address is not valid in this context.";
					break;
				case "AlreadyInProgress":
					ret = "The nonblocking System.Net.Sockets.Socket already has an operation in progress.";
					break;
				case "ConnectionAborted":
					ret = "The connection was aborted by the .NET Framework or the underlying socket provider.";
					break;
				case "ConnectionRefused":
					ret = "The remote host is actively refusing a connection.";
					break;
				case "ConnectionReset":
					ret = "The connection was reset by the remote peer.";
					break;
				case "DestinationAddressRequired":
					ret = "A required address was omitted from an operation on a System.Net.Sockets.Socket.";
					break;
				case "Disconnecting":
					ret = "A graceful shutdown is in progress.";
					break;
				case "Fault":
					ret = "An invalid pointer address was detected by the underlying socket provider.";
					break;
				case "HostDown":
					ret = "The operation failed because the remote host is down.";
					break;
				case "HostNotFound":
					ret = "No such host is known. The name is not an official host name or alias.";
					break;
				case "HostUnreachable":
					ret = "There is no network route to the specified host.";
					break;
				case "InProgress":
					ret = "A blocking operation is in progress.";
					break;
				case "Interrupted":
					ret = "A blocking System.Net.Sockets.Socket call was canceled.";
					break;
				case "InvalidArgument":
					ret = "An invalid argument was supplied to a System.Net.Sockets.Socket member.";
					break;
				case "IsConnected":
					ret = "The System.Net.Sockets.Socket is already connected.";
					break;
				case "MessageSize":
					ret = "The datagram is too long.";
					break;
				case "NetworkDown":
					ret = "The network is not available.";
					break;
				case "NetworkReset":
					ret = "The application tried to set an option on a connection that has already timed out.";
					break;
				case "NetworkUnreachable":
					ret = "No route to the remote host exists.";
					break;
				case "NoBufferSpaceAvailable":
					ret = "No free buffer space is available for a System.Net.Sockets.Socket operation.";
					break;
				case "NoData":
					ret = "The requested name or IP address was not found on the name server.";
					break;
				case "NoRecovery":
					ret = "The error is unrecoverable or the requested database cannot be located.";
					break;
				case "NotConnected":
					ret = "The application tried to send or receive data, and the System.Net.Sockets.Socket is not connected.";
					break;
				case "NotInitialized":
					ret = "The underlying socket provider has not been initialized.";
					break;
				case "NotSocket":
					ret = "A System.Net.Sockets.Socket operation was attempted on a non-socket.";
					break;
				case "OperationNotSupported":
					ret = "The address family is not supported by the protocol family.";
					break;
				case "ProcessLimit":
					ret = "Too many processes are using the underlying socket provider.";
					break;
				case "ProtocolFamilyNotSupported":
					ret = "The protocol family is not implemented or has not been configured.";
					break;
				case "ProtocolNotSupported":
					ret = "The protocol is not implemented or has not been configured.";
					break;
				case "ProtocolOption":
					ret = "An unknown, invalid, or unsupported option or level was used with a System.Net.Sockets.Socket.";
					break;
				case "ProtocolType":
					ret = "The protocol type is incorrect for this System.Net.Sockets.Socket.";
					break;
				case "Shutdown":
					ret = "A request to send or receive data was disallowed because the System.Net.Sockets.Socket has already been closed.";
					break;
				case "SocketNotSupported":
					ret = "The support for the specified socket type does not exist in this address family";
					break;
				case "SystemNotReady":
					ret = "The network subsystem is unavailable.";
					break;
				case "TimedOut":
					ret = "The connection attempt timed out, or the connected host has failed to respond.";
					break;
				case "TooManyOpenSockets":
					ret = "There are too many open sockets in the underlying socket provider.";
					break;
				case "TryAgain":
					ret = "The name of the host could not be resolved. Try again later.";
					break;
				case "TypeNotFound":
					ret = "The specified class was not found.";
					break;
				case "VersionNotSupported":
					ret = "The version of the underlying socket provider is out of range.";
					break;
				default:
					ret = "";
					break;
			}
			Logging.WriteLogEntry(name + "** " + ret, 3, true);

			return ret;
		}

		public bool SendByte(byte[] payload)
		{
			// Counts the payload length first, then sends. On the SSL path, success means
			// SendByteSSL returned exactly its "OK Payload sent" text.
			ConfClass.SentBytes += payload.Length;
			if (isssl)
			{
				return SendByteSSL(payload) == "OK Payload sent";
			}
			
			return _socket.MSendBytes(payload);
		}

		/*
		 *  This function sends data to server
		 *  \n is appended at the end
		 * */

		public const int RESP_SOCKET_ERROR = -1;
		public const int RESP_WOULD_BLOCK = -2;
		public const string Const_TimeOut = "*Operation TimedOut";
		public const string Const_Unknown = "*Unknwown Error";
        public string Send(string data, bool doasync = true)
        {
	        Logging.WriteLogEntry("RealTimeStatus Send", 0, true);
	        // Counts the characters of data before the newline is added; on the SSL path, SendSSL
	        // adds its own newline.
	        ConfClass.SentBytes += data.Length;
	        if (isssl)
	        {
		        return SendSSL(data);
	        }

	        data += "\n";
	        string rt = Const_Unknown;
	        // With no socket the text is not sent and "OK" is returned.
	        if (_socket != null)
	           rt = _socket.MSend(data);
			else
				rt = "OK";
	        return rt;
        }

		/// <summary>
		/// Upper bound and default for read sizes in Receive and ReceiveIntSSL.
		/// </summary>
		const int MAX_BUFFER_SIZE = 10025;
		/*
		 *  This function receives data from server. 
		 * */
		
		public string Receive(string sockname, int bytestoread, ref int bytesread, ref bool ok, int type, ref string err)
		{
		    if (this.isssl)
		    {
		        return ReceiveSSL(sockname, bytestoread, ref bytesread, ref ok, type, ref err);
		    }
			Logging.WriteLogEntry("** " + sockname + " Receive actual data **", 0, true);
			// Read sizes are capped: 0 or anything over 10025 becomes 10025, so a request for
			// 20000 reads at most 10025.
			if (bytestoread == 0 || bytestoread > MAX_BUFFER_SIZE)
			{
				bytestoread = MAX_BUFFER_SIZE;
			}
			int offsetin = 0;
			int bytestranssferredin = 0;
            int tmout = TIMEOUT_MILLISECONDS;
            if(type == RECEIVETYPE_CMD)
                tmout = TIMEOUT_MILLISECONDSCMD;

			// ReceiveBytes fills offsetin and bytestranssferredin, and only that slice of the
			// buffer is decoded as UTF-8.
			byte[] buffer = ReceiveBytes(sockname, bytestoread, ref offsetin, ref bytestranssferredin, ref ok, tmout, ref err);

			string returnstring = Const_Unknown;
			if (buffer != null)
			{
				bytesread = bytestranssferredin;
				returnstring = System.Text.Encoding.UTF8.GetString(buffer, offsetin, bytestranssferredin);
			}
			else
			{
				// On a failed read, the error text from ReceiveBytes is returned in place of data
				// and bytesread keeps its old value.
				returnstring = err;
			}
			buffer = null;
			Logging.WriteLogEntry(name + " 1 ** " + sockname + " Actual data received length: " + bytesread + " **", 3, true);
			return returnstring;
		}
		/// <summary>
		/// Same as the overload above, except that the caller's timeout replaces the type-based one
		/// and the bytes read are added to ConfClass.GetBytes.
		/// </summary>
		public string Receive(string sockname, int bytestoread, ref int bytesread, ref bool ok, int type, ref string err, int timeout)
		{
		    if (isssl)
		    {
		        return ReceiveSSL(sockname, bytestoread, ref bytesread, ref ok, type, ref err,
		            timeout);
		    }
		    Logging.WriteLogEntry("** " + sockname + " Receive actual data **", 0, true);
		    if (bytestoread == 0 || bytestoread > MAX_BUFFER_SIZE)
		    {
		        bytestoread = MAX_BUFFER_SIZE;
		    }
		    int offsetin = 0;
		    int bytestranssferredin = 0;

		    byte[] buffer = ReceiveBytes(sockname, bytestoread, ref offsetin, ref bytestranssferredin, ref ok,
		        timeout, ref err);

		    string returnstring = Const_Unknown;
		    if (buffer != null)
		    {
		        bytesread = bytestranssferredin;
		        returnstring = System.Text.Encoding.UTF8.GetString(buffer, offsetin, bytestranssferredin);
		        ConfClass.GetBytes += bytesread;
		    }
		    else
		    {
		        returnstring = err;
		    }
		    buffer = null;
		    Logging.WriteLogEntry(
		        name + " 2 ** " + sockname + " Actual data received length: " + bytesread + " **", 0, true);
		    return returnstring;
		}

		/*
		 *  This function receives data from server. 
		 *  It is used first to detect the length of actual data (length Receive)
		 * */
		public int ReceiveInt(string sockname, int bytestoread,  ref bool ok, int type, ref string err)
        {
            if (isssl)
            {
                return ReceiveIntSSL(sockname, bytestoread, ref ok, type, ref err);
            }
            // The plain path passes bytestoread straight to MReceiveInt, without the 10025 cap
            // that the SSL path applies.
            int rt = _socket.MReceiveInt(bytestoread, ref ok);

			return rt;

		}
		/*
		 *  This function receives data from server. Second recieve function to receive actual data
		 * */
        public byte[] ReceiveBytes(string sockname, int bytestoread, ref int offsetin, ref int bytestranssferredin, ref bool ok, int TIMEOUT, ref string resp)
        {
            if (isssl)
            {
                return ReceiveBytesSSL(sockname, bytestoread, ref offsetin, ref bytestranssferredin, ref ok, TIMEOUT, ref resp);
            }
            // Returns MSocket's buffer as is; callers read only from offsetin for
            // bytestranssferredin bytes.
            byte[] rt = _socket.MReceiveByte(bytestoread, ref offsetin, ref bytestranssferredin, ref ok, TIMEOUT);
			return rt;
		}

		public void CloseIfNotClosed()
		{
			// If either handle is still set, a previous command left the link open; it is logged
			// and closed before the next use.
			if (client != null || _socket != null)
			{
				Logging.WriteLogEntry("***********  CLOSING COMMANDSOCKET BEFORE EXECUTE THIS SHOULD NOT HAPPEN ************", 0, true);
				Close();
			}
		}
        /// <summary>
        /// Chooses the transport by CTUSESSL, not by isssl. With reuse, the MSocket is shut down in
        /// both directions and disconnected with Disconnect(true) but kept, so Connect can use it
        /// again. Without reuse, it is disconnected, closed and set to null, so Connect builds a
        /// new one.
        /// </summary>
        public void Close(bool reuse = true)
        {
            try
            {
	            Logging.WriteLogEntry("***********  CLOSING COMMANDSOCKET  ************", 0, true);
	            if (StringExtensions.GetConfBool("CTUSESSL"))
	            {
		            if (client != null)
		            {
			            try
			            {
				            // The TcpClient and its stream are dropped together, so SendByteSSL
				            // creates a fresh stream on the next connection.
				            client.Close();
				            client = null;
				            clientStream = null;
			            }
			            catch (Exception ex)
			            {
				            
			            }
		            }
	            }
	            else
	            {
		            if (_socket != null)
		            {
			            if (reuse)
			            {
				            if (_socket.Connected)
				            {
					            _socket.Shutdown(SocketShutdown.Both);
					            _socket.Disconnect(true);
					            if (_socket.Connected)
					            {
						            Console.WriteLine("We're still connnected");
					            }
					            else
						            Console.WriteLine("We're disconnected");
				            }
					        }
			            else
			            {
				            try
				            {
					            _socket.MDisconnect(false, false);
				            }
				            catch (Exception ex)
				            {
					            Logging.WriteLogEntry(ex, "RealTimeStatus Disconnect", 0, true);
				            }
				            try
				            {
					            _socket.Close();
				            }
				            catch (Exception ex)
				            {
					            Logging.WriteLogEntry(ex, "RealTimeStatus Close", 0, true);
				            }
				            if (_socket != null && _socket.Connected)
				            {
					            Logging.WriteLogEntry("RealTimeStatus Close Still connected", 0, true);
				            }
				            _socket = null;
			            }
			        }
	            }

	            
            }
            catch (Exception ex)
            {
				Logging.WriteLogEntry(ex, "RealTimeStatus Close Exception", 0, true);
            }
			// Runs after every path, including a caught exception, and releases the next Connect
			// waiting on internalMre.
			internalMre.Set();
        }

		#region SSL
		public string ConnectSSL(string hostName, int portNumber)
		{
			return ConnectSSL(hostName, portNumber, TIMEOUT_MILLISECONDS);

		}
		public string ConnectSSL(string hostName, int portNumber, int timeout)
		{
			string resp = "Socket Connected" + hostName + ":" + ConfClass.GetCTPort();
			try
			{
				// The endpoint port comes from ConfClass.GetCTPort(). On failure, the exception
				// message is returned instead of the "Socket Connected" text, so callers tell the
				// cases apart by the string.
				var finalendpoint = SocketConnectionEngine.GetIPEndPointFromHostName(hostName, ConfClass.GetCTPort(), false);
				client = new TcpClient();
				
				client.Connect(finalendpoint);
			}
			catch (Exception ex)
			{
				resp = ex.Message;
			}
			return resp;
		}

		public string SendByteSSL(byte[] payload)
		{

			String resp = "OK Payload sent";

			// The stream is created on the first send and reused until Close clears it. A null
			// result from CreateStream is reported as text, and nothing is written.
			if (clientStream == null)
			{
				clientStream = SocketConnectionEngine.CreateStream(client);
			}
			if (clientStream == null)
			{
				return "Could not create connection";
			}
			try
			{
				clientStream.Write(payload, 0, payload.Length);

			}
			catch (Exception ex)
			{
				resp = ex.Message;
				Logging.WriteLogEntry("SendByteSSL exception: " + resp, 0, true);
			}
			return resp;
		}

		/// <summary>
		/// Appends the newline terminator, as Send does on the plain path, and sends the UTF-8
		/// bytes.
		/// </summary>
		public string SendSSL(string data)
		{
			data += "\n";
			return SendByteSSL(Encoding.UTF8.GetBytes(data));
		}

		public string ReceiveSSL(string sockname, int bytestoread, ref int receivedDataLength, ref bool ok, int type, ref string err)
		{
			// Passes TIMEOUT_MILLISECONDSCMD whatever type is.
			return ReceiveSSL(sockname, bytestoread, ref receivedDataLength, ref ok, type, ref err, TIMEOUT_MILLISECONDSCMD);
		}
		public string ReceiveSSL(string sockname, int bytestoread, ref int receivedDataLength, ref bool ok, int type, ref string err, int timeout)
		{
			Logging.WriteLogEntry("** " + sockname + " Receive actual data **", 0, true);

			string returnstring = string.Empty;
			receivedDataLength = 0;

			// With bytestoread 0 nothing is read, "" is returned and ok is left unchanged.
			if (bytestoread != 0)
			{
				byte[] buffer = new byte[bytestoread];

				// Reads repeat until at least bytestoread bytes have arrived or the stream ends. Each chunk is
				// decoded on its own, and NUL padding and white space are trimmed from the growing
				// text.
				while (receivedDataLength < bytestoread)
				{
					buffer = new byte[bytestoread];

					Console.WriteLine("**ExecuteCmd RECEIVE DATA ****");
					int received = 0;
				    received = clientStream.MRead(buffer, 0, buffer.Length);
					if (received <= 0)
						break;

					receivedDataLength += received;

					returnstring += Encoding.UTF8.GetString(buffer, 0, received);
					
					returnstring = returnstring.Trim('\0').Trim();
					ConfClass.GetBytes += receivedDataLength;
				}

				// ok is true only when the full count arrived. For example, 6 of 10 bytes before
				// the stream ends gives false, but the text that was read is still returned.
				ok = receivedDataLength >= bytestoread;



			}
			Logging.WriteLogEntry(name + "** " + sockname + " Actual data received length: " + receivedDataLength + " **", 3, true);
			return returnstring;
		}

		public int ReceiveIntSSL(string sockname, int bytestoread, ref bool ok, int type, ref string err)
		{
			ok = true;

			Logging.WriteLogEntry(name + "** " + sockname + " Get Length to receive **", 0, true);
			if (bytestoread == 0 || bytestoread > MAX_BUFFER_SIZE)
			{
				bytestoread = MAX_BUFFER_SIZE;
			}
			byte[] buffer = new byte[bytestoread];
			string returnstring = string.Empty;

			// The first four bytes carry the length as an Int32. The first read may bring fewer,
			// so the loop reads only the missing part of those four: after 1 byte, it asks for 3
			// more at offset 1.
			int received = clientStream.MRead(buffer, 0, buffer.Length);
			while (received > 0 && received < 4 && received < buffer.Length)
			{
				int more = clientStream.MRead(buffer, received, Math.Min(4, buffer.Length) - received);
				if (more <= 0)
					break;
				received += more;
			}
			ok = received >= 4;
			// BitConverter uses the machine's byte order, so on a little-endian system the bytes
			// 0x10, 0, 0, 0 give 16. With fewer than four bytes, 0 is returned and ok is false.
			return ok ? BitConverter.ToInt32(buffer, 0) : 0;
		}
		public byte[] ReceiveBytesSSL(string sockname, int bytestoread, ref int offsetin, ref int bytestranssferredin, ref bool ok, int TIMEOUT, ref string resp)
		{
			// Sets the stream's ReadTimeout to 3600, then does a single read. buffer stays null
			// when bytestoread is 0, and ok is set true after any completed read, whatever its
			// count.
			clientStream.ReadTimeout = 3600;
			Logging.WriteLogEntry(name + "** Start Receive " + sockname + " **", 3, true);
			byte[] buffer = null;
			bytestranssferredin = 0;
			
			if (bytestoread != 0)
			{
				buffer = new byte[bytestoread];
				
				buffer = new byte[bytestoread];
				Console.WriteLine("**ExecuteCmd RECEIVE DATA ****");
				bytestranssferredin =  clientStream.MRead(buffer, offsetin, buffer.Length);
				ConfClass.GetBytes += bytestranssferredin;
				ok = true;
			}
			return buffer;
		}

        /// <summary>
        /// Reads once into the whole buffer and returns the count that MRead reports.
        /// </summary>
        public int sReceiveSSL(byte[] buffer)
        {
            return clientStream.MRead(buffer, 0, buffer.Length);
        }

        /// <summary>
        /// The ref overload lets sMReceive2 hand back a different array. Both overloads return 0
        /// when there is no plain socket.
        /// </summary>
        public int sReceive(ref byte[] buffer)
        {
            if (isssl)
            {
                return sReceiveSSL(buffer);
            }
            if (_socket != null)
                return _socket.sMReceive2(ref buffer);
            else
                return 0;
        }
        public int sReceive(byte[] buffer)
        {
            if (isssl)
            {
                return sReceiveSSL(buffer);
            }
            if (_socket != null)
                return _socket.sMReceive(buffer);
            else
                return 0;
        }
		#endregion
    }
}
