using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Net.Sockets;
using System.IO;
using Cybebex;
using System.Threading;

namespace GartaTec
{
    /// <summary>
    /// One TCP audio session. A background thread connects, sends a comma-separated handshake line,
    /// then reads length-prefixed payloads and reconnects until Run is false.
    /// </summary>
    public class MAudioStream : IDisposable
    {
        public bool Run = true;

        public bool RunInner = true;

        public const int SampleRate = 22050;

        public const int BitsPerSample = 16;

        public static int BufferSize = 4096;

        public static int NoHeader = 1;

        public static int totalSampleCount = 100000;

        public static int isFloatingPoint = 0;

        public static int ChannelCount = 1;

        public static int Meters = 1000;

        internal static int FramesPerPacket = 1;
        /// <summary>
        /// 16 bits / 8 gives 2 bytes per sample.
        /// </summary>
        internal static int BytesPerPackage = BitsPerSample / 8;
        internal static int BytesPerFrame = BitsPerSample / 8;




        /// <summary>
        /// 2 * 60 * 1000 = 120000 ms, i.e. two minutes.
        /// </summary>
        public int streamreadtimeout = 2 * 60 * 1000;
        int sendcount = 0;
        int receivecount = 0;
       
        public int SessionId = 0;

        Cybebex.MIPEndPoint ipendpoint;

        public AudioStreamOnlineCallBack audioonline;

        AudioStreamCallback callback;

        BinaryWriter writer;
        BinaryReader reader;


        UTF8Encoding encoder = new UTF8Encoding();

        int bytebuffer;

        public int port = 7777;

        bool isRunning = false;

        bool SendAudioToMyself = false;

        int MaudioEncoding = 2;

        int mEncodingType = 0;

        System.Threading.ManualResetEvent mre_AudioSession = new System.Threading.ManualResetEvent(true);

        /// <summary>
        /// Command frame is 18 bytes: a 4-char command, the userid padded to 10 chars, then a
        /// 4-byte int zero. Returns false when not connected or the session id is below 1. A send
        /// error closes the connection.
        /// </summary>
        public bool SendCommand(int sessionid, string cmdstring = TeltaLix.MobComm.AudioStreamCommand.STAR, string userid = "")
        {
            bool valid = true;
            if (writer != null)
            {
                try
                {
                    // A command shorter than 4 chars throws here, and that is handled by the catch
                    // below.
                    cmdstring = cmdstring.Substring(0, 4);
                    if (sessionid < 1)
                    {
                        Logging.WriteLogEntry("SendAudioBuffer not invalid sessionid");
                        return false;
                    }
                    userid = userid.PadRight(10);
                    List<byte> bl = new List<byte>();
                    bl.AddRange(Encoding.ASCII.GetBytes(cmdstring));
                    bl.AddRange(Encoding.ASCII.GetBytes(userid));
                    // An int gives 4 bytes, so the frame is 4 + 10 + 4 = 18 bytes.
                    bl.AddRange(BitConverter.GetBytes(0));

                    writer.Write(bl.ToArray(), 0, 18);
                    writer.Flush();
                    ConfClass.SentBytes += bl.ToArray().Length;
                    sendcount++;
                    Logging.WriteLogEntry("SendAudioBuffer data Sent: " + bl.ToArray().Length + " " + sendcount);
                }
                catch (Exception ex)
                {
                    Logging.WriteLogEntry(ex, "MAudioStream SendAudioBuffer Exception");
                    CloseReaders();
                    ResetReading();
                }
            }
            else
            {
                valid = false;
            }
            return valid;
        }



        /// <summary>
        /// Data frame is "DATA", 10 spaces and the payload length as a 4-byte int, followed by the
        /// payload. Buffers that are null or shorter than 2 bytes are rejected. SentBytes counts
        /// only the payload here.
        /// </summary>
        public bool SendAudioBuffer(int sessionid, byte[] buffer)
        {
            bool valid = true;
            if (writer != null)
            {
                try
                {
                    if (sessionid < 0 || buffer == null || buffer.Length < 2)
                    {
                        Logging.WriteLogEntry("SendAudioBuffer not valid input");
                        return false;
                    }
                    List<byte> bl = new List<byte>();
                    bl.AddRange(Encoding.ASCII.GetBytes("DATA"));
                    string idstring = string.Empty;
                    idstring = idstring.PadRight(10);
                    bl.AddRange(Encoding.ASCII.GetBytes(idstring));
                    bl.AddRange(BitConverter.GetBytes(buffer.Length));

                    writer.Write(bl.ToArray(), 0, 18);
                    writer.Write(buffer, 0, buffer.Length);
                    writer.Flush();
                    ConfClass.SentBytes += buffer.Length;
                    sendcount++;
                    Logging.WriteLogEntry("SendAudioBuffer data Sent: " + buffer.Length + " " + sendcount);
                }
                catch (Exception ex)
                {
                    Logging.WriteLogEntry(ex, "MAudioStream SendAudioBuffer Exception");
                    CloseReaders();
                    ResetReading();
                }
            }
            else
            {
                valid = false;
            }
            return valid;
        }


        /// <summary>
        /// Reads in chunks of BufferSize, at least 1 byte each. If the stream ends early the loop
        /// stops, so the result can be shorter than size. A size of 0 gives an empty array.
        /// </summary>
        byte[] ReadPayload(BinaryReader source, int size)
        {
            if (size < 0)
                throw new InvalidDataException("Invalid payload size " + size);
            int chunkSize = Math.Max(BufferSize, 1);
            using (MemoryStream ms = new MemoryStream())
            {
                int remaining = size;
                while (remaining > 0)
                {
                    byte[] part = source.ReadBytes(Math.Min(remaining, chunkSize));
                    if (part.Length == 0)
                        break;
                    ms.Write(part, 0, part.Length);
                    remaining -= part.Length;
                }
                return ms.ToArray();
            }
        }

        void SetOnlineOffline(bool online)
        {
            if (audioonline != null)
                audioonline(online);
        }


        void ResetReading()
        {
        }

        void CloseIfRunning()
        {
            CloseReaders();
        }


        /// <summary>
        /// The event is reset here and set again by CloseReaders, so a StartUp call waits until the
        /// previous connection has been closed.
        /// </summary>
        void StartUp()
        {
            if (isRunning)
            {
                Logging.WriteLogEntry("Should not happen");
                return;
            }
            mre_AudioSession.WaitOne();
            mre_AudioSession.Reset();


            Thread t = new Thread(() =>
            {
                // Set on the new thread, not before it is started.
                isRunning = true;

                SetOnlineOffline(false);
                while (Run)
                {

                    // Resolved on every pass, so a changed host or port takes effect on the next
                    // reconnect.
                    ipendpoint = SocketConnectionEngine.GetIPEndPointFromHostName(ConfClass.txtRemoteHost,StringExtensions.GetConfInt("CTAUDIOPORT"),false);
                    SetOnlineOffline(false);

                    using (TcpClient client = new TcpClient())
                    {
                        try
                        {
                            client.Connect(ipendpoint);
                            writer = new BinaryWriter(client.GetStream());
                            reader = new BinaryReader(client.GetStream());

                            byte[] buffer = new byte[4];
                            if (writer != null && reader != null)
                            {
                                SetOnlineOffline(true);

                                string pwd = ConfClass.GetConfString("CTPASSWORD");

                                // Field order forms the handshake. Every field is followed by a
                                // comma, including the last, and the line ends with a newline.
                                string str = "AUDIOSTREAM" + "," + StatusDataHandler.myuserstatus.userid + "," + pwd + "," + SessionId + "," + bytebuffer + ",";
                                str += (SendAudioToMyself == true ? "1" : "0") + ",";

                                str += MaudioEncoding.ToString() + ",";


                                str += mEncodingType.ToString() + ",";

                                str += ConfClass.osid.ToString() + ",";

                                str += totalSampleCount.ToString() + ",";
                                // These send the constants 16 and 22050. The constructor does not
                                // store its _SampleRate and _BitsPerSample arguments.
                                str += BitsPerSample + ",";
                                str += SampleRate + ",";
                                str += isFloatingPoint + ",";
                                str += ChannelCount + ",";
                                str += NoHeader.ToString() + ",";


                                str += Meters.ToString() + ",";

                                str += "\n";



                                byte[] data = encoder.GetBytes(str);
                                // Writing a byte array writes only the raw bytes, with no length
                                // prefix.
                                writer.Write(data);
                                writer.Flush();

                                RunInner = true;
                                do
                                {
                                    try
                                    {
                                        // A 4-byte length prefix in machine byte order. If the
                                        // stream ends, fewer than 4 bytes come back and ToInt32
                                        // throws, which ends the inner loop.
                                        buffer = reader.ReadBytes(4);
                                        ConfClass.GetBytes += buffer.Length;
                                        int sz = BitConverter.ToInt32(buffer, 0);

                                        Logging.WriteLogEntry("[MAudioStream] Receiving " + sz + " bytes");
                                        byte[] dataret = ReadPayload(reader, sz);

                                        // A one-byte zero payload marks the end of the session. It
                                        // is still passed to the callback.
                                        if (sz == 1 && dataret[0] == 0)
                                        {
                                            RunInner = false;
                                        }
                                        // The callback runs on this connection thread.
                                        callback(dataret);
                                        receivecount++;
                                        Logging.WriteLogEntry("MAudioStream Recived " + receivecount);
                                    }
                                    catch (IOException iex)
                                    {
                                        Logging.WriteLogEntry(iex, "MAudioStream IOException");
                                        Thread.Sleep(1000);
                                        RunInner = false;
                                    }
                                    catch (Exception ex)
                                    {
                                        Thread.Sleep(3000);
                                        Logging.WriteLogEntry(ex, "MAudioStream Exception");
                                        RunInner = false;
                                    }



                                } while (client.Connected && RunInner == true);
                                SetOnlineOffline(false);
                                CloseReaders();
                            }
                        }
                        catch (IOException iex)
                        {
                            Logging.WriteLogEntry(iex, "MAudioStream IOException");
                            Thread.Sleep(2000);
                            RunInner = false;
                        }
                        catch (Exception ex)
                        {
                            Logging.WriteLogEntry(ex, "MAudioStream Exception");
                            Thread.Sleep(5000);
                            RunInner = false;
                        }
                    }
                    // Pause before reconnecting, also after a session ends normally.
                    Thread.Sleep(3000);
                }
                // Null tells the consumer the stream has ended. Dispose also sends null, so the
                // consumer can get null twice.
                callback(null);
                isRunning = false;
            });
            t.Start();
        }

        /// <summary>
        /// totalSampleCount, isFloatingPoint, ChannelCount, NoHeader and Meters are static, so
        /// every new instance overwrites them for all instances. The connection thread starts
        /// before the constructor returns.
        /// </summary>
        public MAudioStream(int sessionId, AudioStreamCallback _callback, int _bytebuffer = 65535, bool _SendAudioToMyself = false, int _MaudioEncoding = 2, int _MEncodingType = 1,
            int _totalSampleCount = 100000, int _isFloatingPoint = 0, int _channelCount = 1, int _SampleRate = 44100 , 
            int _BitsPerSample = 16, int _NoHeader = 0, int _Meters = 1000)
        {
            callback = _callback;
            bytebuffer = _bytebuffer;
            SessionId = sessionId;
            SendAudioToMyself = _SendAudioToMyself;
            MaudioEncoding = _MaudioEncoding;
            mEncodingType = _MEncodingType;

            totalSampleCount = _totalSampleCount;
            isFloatingPoint = _isFloatingPoint;
            ChannelCount = _channelCount;

            NoHeader = _NoHeader;

            Meters = _Meters;

            // On a new instance there is nothing to dispose, so this only sets the event, which
            // already starts signalled.
            CloseReaders();
            StartUp();
        }
         
        
        /// <summary>
        /// Dispose errors are only logged. Both fields are nulled so the send methods return false
        /// until the next connect. Setting the event lets a waiting StartUp go on.
        /// </summary>
        void CloseReaders()
        {
            if (reader != null)
            {
                try
                {
                    reader.Dispose();
                }
                catch (Exception ex)
                {
                    Logging.WriteLogEntry(ex, "CloseReaders reader");
                }
                reader = null;
            }
            if (writer != null)
            {
                try
                {
                    writer.Dispose();
                }
                catch (Exception ex)
                {
                    Logging.WriteLogEntry(ex, "CloseReaders writer");
                }
                writer = null;
            }
            mre_AudioSession.Set();
        }


        /// <summary>
        /// Clearing Run stops reconnecting. Closing the reader and writer closes the network
        /// stream, which ends a pending read on the connection thread.
        /// </summary>
        public void Dispose()
        {
            Run = false;
            CloseReaders();
            if (audioonline != null)
                audioonline(false);
            if (callback != null)
                callback(null);
        }
    

    }
}
