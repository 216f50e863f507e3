/*
 * Places and cancels phone calls through Dtmf, and Supported is always true. Speaker mode switches
 * audio to the speaker before dialing, and the number is passed both as the target and as the
 * display number.
 */
using TeltaLix;
using Android.Telephony;
using Android;
using Android.Runtime;
using Android.Content;

namespace Cybebex
{
	public class MCall: IMCall
	{
		public MCall()
		{

		}

		public bool Supported
		{
			get
			{
                return true;
                
			}
		}


		#region IMCall

		public bool CancelActiveCall()
		{
			return Dtmf.CancelCall ();
		}

		public bool MakeCall(string number, string displayname, bool speaker)
		{
			if (speaker) {
				DeviceData.SetAudioToSpeaker ();
			}
			return Dtmf.doPhoneCall (number, "", false, displayname, number, null);
		}

		#endregion
	}



}
