/*
 * Runs push-to-talk audio for the active session. Microphone buffers are sent through
 * SessionPTTHelper, and incoming buffers are played on a 22050 Hz mono 16-bit AudioTrack.
 * OnViewDidLoad must run first, because it creates the microphone and sets bufferSize, which the
 * AudioTrack uses; SetActive runs it lazily. StartRecording begins recording, and SendRecording
 * stops it a second later on a worker thread. The static flags Initated, Running and recording
 * hold the state these calls share.
 */
using System;
using Cybebex;
using System.IO;
using System.Net.Sockets;
using System.Text;
using Android.Media;
using Android.Content;
using System.Threading;


namespace Cybebex
{
	static public class PTTHelper
	{
		/// <summary>
		/// Taken from the microphone in OnViewDidLoad and reused as the AudioTrack buffer size, so
		/// it stays zero until that method runs.
		/// </summary>
		static public int bufferSize;
		static public bool recording;
        public static int xPtttype = 1;

        static GartaTec.SessionPTTHelper.StartStop startstop;

		static IAudioStream microphonestream;
		static bool sendToMySelf = false;

		public static bool Initated;
		public static bool Running;
		public static bool Online;
        private static int NoHeader = 0;

		static AudioTrack player;
		static int audioEnc = 1;
		static int audioEncType = 0;

		/// <summary>
		/// Reads the PTTTYPE setting, creates the microphone and subscribes to its broadcast so
		/// each captured buffer goes to the active session.
		/// </summary>
		static internal void OnViewDidLoad(GartaTec.SessionPTTHelper.StartStop _startstop)
		{
            xPtttype = StringExtensions.GetConfInt("PTTTYPE");

            microphonestream = new Microphone ();

			microphonestream.OnBroadcast+= Microphonestream_OnBroadcast;
			bufferSize = 	microphonestream.BufferSize;

			Initated = true;
		}
		/// <summary>
		/// Returns true only when this call had to initialize or start playback. playAudio runs
		/// regardless but does nothing once Running is set. With active false nothing happens and
		/// false is returned.
		/// </summary>
		static public bool SetActive(bool active)
		{
			bool result = false;

			if (active) {
				if (!Initated) {
					OnViewDidLoad (null);
					result = true;
				}
				if (!Running) {
					ViewWillAppear ();
					result = true;
				}
				playAudio ();
			}

			return result;
		}

        private static void Microphonestream_OnBroadcast(object sender, EventArgs<byte[]> e)
        {
            GartaTec.SessionPTTHelper.SendAudioBuffer(GartaTec.SessionHelper.activeSession.SessionId, e.Value);
        }
        static internal void ViewWillAppear()
		{
            playAudio();
        }
        static void playAudio()
        {
            // A second call while Running is set, or while SessionPTTHelper is already playing,
            // opens no further session.
            if (!Running && !GartaTec.SessionPTTHelper.playing)
            {
                Logging.WriteLogEntry("Audio streaming started");

                GartaTec.SessionPTTHelper.InitiateSessionPPT(GartaTec.SessionHelper.activeSession.SessionId,
                    GartaTec.MAudioStream.BufferSize,
                        (byte[] buffer, int count, bool discontinuity, bool lastPacket) =>
                        {
                            // Only buffers longer than one byte are played, and only once the
                            // player exists; the result is true when Write returns a nonzero
                            // value.
                            if (buffer != null && buffer.Length > 0)
                            {
                                if (player != null)
                                {
                                    if (buffer.Length > 1)
                                    {
                                        return (player.Write(buffer, 0, count) != 0);
                                    }
                                }
                            }

                            return false;

                        },
                        (start) =>
                        {
                            // Start creates and plays the AudioTrack; stop disposes it and clears
                            // Running so that playAudio can start again.
                            if (start)
                            {
                                player = new AudioTrack(Android.Media.Stream.Music, 22050, ChannelOut.Mono, Android.Media.Encoding.Pcm16bit, bufferSize, AudioTrackMode.Stream);

                                player.SetVolume(1.0f);

                                player.Play();

                                Running = true;
                            }
                            else
                            {
                                if (player != null)
                                {
                                    player.Dispose();
                                    player = null;
                                }
                                Running = false;
                            }
                            return true;
                        },
                        audioEnc,
                        audioEncType,
                        true,
                        sendToMySelf,
                        false,
                        GartaTec.MAudioStream.totalSampleCount,
                        GartaTec.MAudioStream.isFloatingPoint,
                        GartaTec.MAudioStream.ChannelCount,
                        22050,
                        16,
                        NoHeader,
                        StringExtensions.GetConfInt("PTTMETERS"));
            }
            // Running is set here even before the start callback fires, so repeated calls skip
            // initiation.
            Running = true;
        }
		static public void ChangeSession(int SessionId)
		{
            GartaTec.SessionPTTHelper.ChangeSession (SessionId);
		}

		static public void StartRecording()
		{
			if (!recording) {
				GartaTec.SessionPTTHelper.StartRecording (GartaTec.SessionHelper.activeSession.SessionId, GartaTec.SessionHelper.activeUserid);

				if (sendToMySelf) {
					microphonestream.SetHeader ();
				}

				microphonestream.Start (22050);

				recording = true;
			}
		}
        /// <summary>
        /// Returns at once, and the stop happens a second later on a worker thread, so audio
        /// captured during that second is still broadcast.
        /// </summary>
        static public void SendRecording()
        {
            MThreadPool.QueueUserWorkItem(() =>
            {
                Thread.Sleep(1000);
                SendRecording2();
            }, "SendRecording SendRecording2", 50000);

        }
        static public void SendRecording2()
        {
            if (recording)
            {
                try
                {
                    // If an exception is thrown before recording is cleared, it is logged and
                    // recording stays true.
                    if (microphonestream != null)
                    {
                        microphonestream.Stop();
                    }
                    recording = false;

                    GartaTec.SessionPTTHelper.StopRecording(GartaTec.SessionHelper.activeSession.SessionId);

                }
                catch (Exception exe)
                {
                    Logging.WriteLogEntry(exe, "SendRecording2");
                }
            }
        }
		static internal void ViewWillDisappear()
		{			
		}
	}

}
