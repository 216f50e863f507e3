// Stand-in for the Twilio Client library's bound classes that 005's interfaces name (no Java library behind them).
using System;
using Android.Runtime;

namespace TwilioClient.Android
{
	[Register ("com/twilio/client/Device", DoNotGenerateAcw=true)]
	public partial class Device : global::Java.Lang.Object
	{
		protected Device (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
	}

	[Register ("com/twilio/client/PresenceEvent", DoNotGenerateAcw=true)]
	public partial class PresenceEvent : global::Java.Lang.Object
	{
		protected PresenceEvent (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
	}

	[Register ("com/twilio/client/Connection$State", DoNotGenerateAcw=true)]
	public sealed partial class ConnectionState : global::Java.Lang.Enum
	{
		internal ConnectionState (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
	}

	/// <summary>Java's calls into a managed IDeviceListener arrive here (the handlers that IDeviceListener's [Register] names).</summary>
	[Register ("com/twilio/client/DeviceListener", DoNotGenerateAcw=true)]
	internal partial class IDeviceListenerInvoker : global::Java.Lang.Object
	{
		public IDeviceListenerInvoker (IntPtr handle, JniHandleOwnership transfer) : base (handle, transfer) {}

		static IDeviceListener Listener (IntPtr native__this) => GetObject<IDeviceListener> (native__this, JniHandleOwnership.DoNotTransfer);
		static Device DeviceOf (IntPtr native_device) => GetObject<Device> (native_device, JniHandleOwnership.DoNotTransfer);

		static Delegate GetOnPresenceChanged_Lcom_twilio_client_Device_Lcom_twilio_client_PresenceEvent_Handler () =>
			JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, IntPtr>) ((env, t, d, e) =>
				Listener (t).OnPresenceChanged (DeviceOf (d), GetObject<PresenceEvent> (e, JniHandleOwnership.DoNotTransfer))));

		static Delegate GetOnStartListening_Lcom_twilio_client_Device_Handler () =>
			JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) ((env, t, d) => Listener (t).OnStartListening (DeviceOf (d))));

		static Delegate GetOnStopListening_Lcom_twilio_client_Device_Handler () =>
			JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) ((env, t, d) => Listener (t).OnStopListening (DeviceOf (d))));

		static Delegate GetOnStopListeningWithError_Lcom_twilio_client_Device_ILjava_lang_String_Handler () =>
			JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, int, IntPtr>) ((env, t, d, code, message) =>
				Listener (t).OnStopListeningWithError (DeviceOf (d), code, JNIEnv.GetString (message, JniHandleOwnership.DoNotTransfer))));

		static Delegate GetReceivePresenceEvents_Lcom_twilio_client_Device_Handler () =>
			JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, bool>) ((env, t, d) => Listener (t).ReceivePresenceEvents (DeviceOf (d))));
	}
}
