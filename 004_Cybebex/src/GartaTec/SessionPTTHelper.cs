using System;
using System.Collections.Generic;
using System.Linq;
using Cybebex;
using System.IO;

namespace GartaTec
{
    /// <summary>
    /// Static state for a single audio stream at a time. startGeneration, guarded by masLock, lets
    /// a stop or restart cancel a stream that is still being built.
    /// </summary>
    public static class SessionPTTHelper
    {
        public static bool playing = false;

        public static bool Online = false;

        public static bool sendtomyself = false;

        public static int bufferSize = 0;

         public static MAudioStream mas = null;


        public delegate bool BytesReceived(byte[] buffer, int count, bool discontinuity, bool lastPacket);

        static BytesReceived bytesreceived;

        public static void SendAudioBuffer(int sessionid, byte[] buffer)
        {
            if (mas != null)
            {
                // Silence made of all zero bytes is not sent.
                if (buffer.Any(b => b != 0))
                    mas.SendAudioBuffer(sessionid, buffer);
                else
                    Logging.WriteLogEntry("SendAudioBuffer only zero bytes");
            }
        }

        public static void StartRecording(int sessionid, string userid = "")
        {
           
            if (mas != null)
            {
                mas.SendCommand(sessionid, TeltaLix.MobComm.AudioStreamCommand.STAR, userid);
            }
            // Recorded even when no stream exists.
            LocalPttSessions.SyncPTT(sessionid, userid);
        }

        public static void ChangeMeters(int meters)
        {

            if (mas != null)
            {
                // Uses the stored session id. The meter value goes in the 10-char userid slot as
                // text.
                mas.SendCommand(sessionid, TeltaLix.MobComm.AudioStreamCommand.MTRS, meters.ToString());
            }
        }

        public static void ChangeSession(int sessionid)
        {

            if (mas != null)
            {
                // The new id is sent as text in the userid slot. The stored sessionid field is not
                // changed here.
                mas.SendCommand(sessionid, TeltaLix.MobComm.AudioStreamCommand.TLKS, sessionid.ToString());
            }
        }

        public static void StopRecording(int sessionid)
        {
            if (mas != null)
            {
                // Blocks the caller for one second before STOP.
                System.Threading.Thread.Sleep(1000);
                mas.SendCommand(sessionid, TeltaLix.MobComm.AudioStreamCommand.STOP, "");
            }
        }

        public static void StopSessionPTT(int sessionid)
        {
            Logging.WriteLogEntry("Stop player.Dispose");
            if (playing)
            {
                playing = false;
                try
                {
                    lock (masLock)
                    {
                        // A stream still being built in StartSessionPTT sees that the generation
                        // has changed and disposes itself.
                        startGeneration++;
                        if (mas != null)
                        {
                            // Dispose calls the stream callback with null. playing is already
                            // false and the generation has moved on, so that call does not
                            // re-enter the stop.
                            mas.Dispose();
                            mas = null;
                        }
                    }

                    // Saved to the Personal folder under a fixed name, replacing the previous
                    // file.
                    if (mp3received != null && (mp3received.Count > 0))
                    {
                        WriteToFile(mp3received.ToArray(), "mp3received.mp3");
                        mp3received.Clear();
                    }
                    mp3received = null;
                    if (wavreceived != null && (wavreceived.Count > 0))
                    {
                        WriteToFile(wavreceived.ToArray(), "wavreceived.wav");
                    }
                    wavreceived = null;
                    Logging.WriteLogEntry("Stop player.Dispose");
                    if (startstop != null)
                        startstop(false);
                }
                catch (Exception ex)
                {
                    Logging.WriteLogEntry(ex, "Stop player.Dispose");
                }
            }
        }

        static void WriteToFile(byte[] data, string filename)
        {
            File.WriteAllBytes(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), filename), data);
        }

        /// <summary>
        /// Returns the new state. playing is set at once, but the stream is built on a pool thread.
        /// </summary>
        public static bool ToggleSessionPTT()
        {

            if (playing)
            {
                StopSessionPTT(sessionid);
            }
            else
            {
                StartSessionPTT();
            }
            return playing;
        }


        public delegate bool StartStop(bool start);

        public static StartStop startstop;

        public static StartStop audioonline;

        static bool savedatalocally = false;

        static int sessionid = 0;

        static readonly object masLock = new object();

        static int startGeneration = 0;


        static List<byte> mp3received;
        static List<byte> wavreceived;

        internal static void Restart()
        {
            StopSessionPTT(sessionid);
            // Blocks the caller for two seconds between stop and start.
            System.Threading.Thread.Sleep(2000);
            StartSessionPTT();
        }

        static bool StartSessionPTT()
        {
            if (!playing)
            {
                playing = true;
                int generation;
                lock (masLock)
                {
                    generation = ++startGeneration;
                }
                if (startstop != null)
                    startstop(true);
                // Capture lists exist only when saving is on and the encoding is MP3 or WAV.
                if (savedatalocally)
                {
                    if (mAudioEncoding == (int)TeltaLix.MobComm.AudioEncoding.MP3)
                    {
                        mp3received = new List<byte>();
                    }
                    else if (mAudioEncoding == (int)TeltaLix.MobComm.AudioEncoding.WAV)
                    {
                        wavreceived = new List<byte>();
                    }
                     
                }
                MThreadPool.QueueUserWorkItem(new Action(() =>
                    {
                        Logging.WriteLogEntry("Audio streaming started", 0, true);
                        // The constructor starts the connection thread, so callbacks can arrive
                        // before mas is assigned.
                        var stream = new MAudioStream(sessionid, new AudioStreamCallback((byte[] data) =>
                            {
                                bool dataplayed = false;
                                // bytesreceived is called without a null check, so
                                // InitiateSessionPPT must have set it first.
                                if (data != null)
                                    dataplayed = bytesreceived(data, data.Length, false, false);
                                if (dataplayed && mp3received != null && mAudioEncoding == (int)TeltaLix.MobComm.AudioEncoding.MP3)
                                {
                                    mp3received.AddRange(data);
                                }
                                else if (dataplayed && wavreceived != null && mAudioEncoding == (int)TeltaLix.MobComm.AudioEncoding.WAV)
                                {
                                    wavreceived.AddRange(data);
                                }
                                // A null or empty payload ends the session only if no newer start
                                // or stop has happened since this stream began.
                                if((data ==null || data.Length ==0) && generation == startGeneration)
                                {
                                    StopSessionPTT(sessionid);
                                }

                            }), bufferSize, sendtomyself, mAudioEncoding, encodingType,totalSampleCount, isFloatingPoint, channelCount, 
                            SampleRate, BitsPerSample,NoHeader,Meters );

                        lock (masLock)
                        {
                            // A stop or a newer start happened during construction, so this stream
                            // is dropped.
                            if (generation != startGeneration)
                            {
                                stream.Dispose();
                                return;
                            }
                            mas = stream;
                        }




                        // Attached after the connection thread has started, so only notifications
                        // raised after this point update Online.
                        stream.audioonline += new AudioStreamOnlineCallBack((bool online) =>
                        {
                            Online = online;
                            if (SessionPTTHelper.audioonline != null)
                                SessionPTTHelper.audioonline(online);

                        });


                       

                    }), "playAudio");
                return true;
            }
            return false;
        }

        static int mAudioEncoding = 0;
        static int encodingType = 0;
        static int SampleRate;
        static int BitsPerSample;
        static int totalSampleCount;
        static int isFloatingPoint;
        static int channelCount;
        static int NoHeader;
        static int Meters;

        /// <summary>
        /// Stores the settings used by the next StartSessionPTT; a stream that is already running
        /// keeps its own. startdirect has no effect while playing.
        /// </summary>
        public static void InitiateSessionPPT(int _sessionid,int _bufferSize, BytesReceived _bytesreceived, StartStop _startstop, int _mAudioEncoding = 1,int _encodingType = 0,
            bool startdirect = false, bool _sendtomyself = false, bool _savedatalocally =false,
            int _totalSampleCount = 100000, int _isFloatingPoint = 0, int _channelCount = 1,int _SampleRate = 44100,
            int _BitsPerSample = MAudioStream.BitsPerSample, int _NoHeader = 0, int _Meters = 1000)
        {
            sendtomyself = _sendtomyself;
            bufferSize = _bufferSize;
            bytesreceived = _bytesreceived;
            sessionid = _sessionid;
            mAudioEncoding = _mAudioEncoding;
            encodingType = _encodingType;
            startstop = _startstop;
            savedatalocally = _savedatalocally;

            SampleRate = _SampleRate;
            // The default is MAudioStream.BitsPerSample, which is 16.
            BitsPerSample = _BitsPerSample;
            totalSampleCount = _totalSampleCount;
            isFloatingPoint = _isFloatingPoint;
            channelCount = _channelCount;

            NoHeader = _NoHeader;
            Meters =  _Meters;

                if (startdirect)
                    StartSessionPTT();
        }


        static LatestPTTStores _LocalPttSessions = null;
        public static LatestPTTStores LocalPttSessions
        {
            // Created on first use. The setter can swap in another store.
            get {
                if (_LocalPttSessions == null)
                {
                    _LocalPttSessions = new LatestPTTStores();
                }
                return _LocalPttSessions; }
            set { _LocalPttSessions = value; }
        }
        

    }
}
