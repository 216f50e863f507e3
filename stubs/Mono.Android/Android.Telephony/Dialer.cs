// Stand-in for the phone's dialer and radio: calls placed through ACTION_CALL tel: intents and calls rung in by the
// host, with the call state that TelephonyManager reports and the broadcasts a phone sends (ordered
// NEW_OUTGOING_CALL, PHONE_STATE). The host or a test answers and ends them; an ended call goes to the call log.
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;

namespace Android.Telephony
{
	internal static class Dialer
	{
		internal sealed class Call
		{
			public string Number;
			public bool Incoming;
			public DateTime Start = DateTime.UtcNow;
			public DateTime? Answered, Ended;
		}

		static readonly object gate = new object ();

		/// <summary>Every call made or taken, oldest first.</summary>
		internal static readonly List<Call> Calls = new List<Call> ();

		internal static Call Current { get; private set; }

		internal static CallState State { get; private set; }

		/// <summary>Takes an ACTION_CALL intent to a tel: uri (from StartActivity); false for any other intent.</summary>
		internal static bool Handle (Intent intent)
		{
			if (intent?.Action != Intent.ActionCall || intent.Data?.Scheme != "tel")
				return false;
			string number = intent.Data.SchemeSpecificPart;
			// As a phone does: the apps may change or cancel the number (BroadcastReceiver.SetResult) before it is dialed.
			var outgoing = new Intent (Intent.ActionNewOutgoingCall).PutExtra (Intent.ExtraPhoneNumber, number);
			Android.OS.Looper.PostToMain (() => Application.Context?.SendOrderedBroadcast (outgoing, null, new DialWhatIsLeft (), null,
				Result.Ok, number, null));
			return true;
		}

		sealed class DialWhatIsLeft : BroadcastReceiver
		{
			public override void OnReceive (Context context, Intent intent)
			{
				if (!string.IsNullOrEmpty (ResultData))
					Dial (ResultData);
			}
		}

		internal static void Dial (string number)
		{
			lock (gate) {
				if (Current != null)
					End ();
				Calls.Add (Current = new Call { Number = number });
				Set (CallState.Offhook, number);
			}
		}

		/// <summary>An incoming call rings; false when the line is busy.</summary>
		internal static bool Ring (string number)
		{
			lock (gate) {
				if (Current != null)
					return false;
				Calls.Add (Current = new Call { Number = number, Incoming = true });
				Set (CallState.Ringing, number);
				return true;
			}
		}

		/// <summary>Answers the ringing call, or marks the called party as answering an outgoing one.</summary>
		internal static void Answer ()
		{
			lock (gate) {
				if (Current == null || Current.Answered != null)
					return;
				Current.Answered = DateTime.UtcNow;
				if (Current.Incoming)
					Set (CallState.Offhook, Current.Number);
			}
		}

		/// <summary>Hangs up (or rejects) the current call and writes it to the call log.</summary>
		internal static void End ()
		{
			lock (gate) {
				var call = Current;
				if (call == null)
					return;
				call.Ended = DateTime.UtcNow;
				Current = null;
				int type = !call.Incoming ? Android.Provider.CallLog.Calls.OutgoingType
					: call.Answered != null ? Android.Provider.CallLog.Calls.IncomingType : Android.Provider.CallLog.Calls.MissedType;
				long duration = call.Answered == null ? 0 : (long) (call.Ended.Value - call.Answered.Value).TotalSeconds;
				// As a phone does, the log keeps the network part of the number, without the post-dial digits after ',' or ';'.
				string number = call.Number.Split (',', ';') [0];
				Android.Provider.Providers.CallLog.Add (number, type, new DateTimeOffset (call.Start).ToUnixTimeMilliseconds (), duration,
					Android.Provider.Providers.Contacts.NameOf (number));
				Set (CallState.Idle, call.Number);
			}
		}

		static void Set (CallState state, string number)
		{
			State = state;
			Android.Media.AudioManager.Instance.Mode = state == CallState.Offhook ? Android.Media.Mode.InCall
				: state == CallState.Ringing ? Android.Media.Mode.Ringtone : Android.Media.Mode.Normal;
			string extra = state == CallState.Offhook ? TelephonyManager.ExtraStateOffhook
				: state == CallState.Ringing ? TelephonyManager.ExtraStateRinging : TelephonyManager.ExtraStateIdle;
			DeviceSettings.Broadcast (new Intent (TelephonyManager.ActionPhoneStateChanged)
				.PutExtra (TelephonyManager.ExtraState, extra).PutExtra (TelephonyManager.ExtraIncomingNumber, number));
		}
	}
}
