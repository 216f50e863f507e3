// Stand-in for the Twilio Client library's bound classes and invokers that 005's interfaces name (no Java library behind them).
using System;
using System.Collections.Generic;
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

	/// <summary>Java's calls into a managed IConnectionListener arrive here, the connection handed on as an IConnection.</summary>
	[Register ("com/twilio/client/ConnectionListener", DoNotGenerateAcw=true)]
	internal partial class IConnectionListenerInvoker : global::Java.Lang.Object
	{
		public IConnectionListenerInvoker (IntPtr handle, JniHandleOwnership transfer) : base (handle, transfer) {}

		static IConnectionListener Listener (IntPtr native__this) => GetObject<IConnectionListener> (native__this, JniHandleOwnership.DoNotTransfer);
		static IConnection ConnectionOf (IntPtr native_connection) => GetObject<IConnection> (native_connection, JniHandleOwnership.DoNotTransfer);

		static Delegate GetOnConnected_Lcom_twilio_client_Connection_Handler () =>
			JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) ((env, t, c) => Listener (t).OnConnected (ConnectionOf (c))));

		static Delegate GetOnConnecting_Lcom_twilio_client_Connection_Handler () =>
			JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) ((env, t, c) => Listener (t).OnConnecting (ConnectionOf (c))));

		static Delegate GetOnDisconnected_Lcom_twilio_client_Connection_Handler () =>
			JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) ((env, t, c) => Listener (t).OnDisconnected (ConnectionOf (c))));

		static Delegate GetOnDisconnectedWithError_Lcom_twilio_client_Connection_ILjava_lang_String_Handler () =>
			JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, int, IntPtr>) ((env, t, c, code, message) =>
				Listener (t).OnDisconnectedWithError (ConnectionOf (c), code, JNIEnv.GetString (message, JniHandleOwnership.DoNotTransfer))));
	}

	/// <summary>The managed face of a Java com.twilio.client.Connection: each member calls the Java object through JNIEnv.</summary>
	[Register ("com/twilio/client/Connection", DoNotGenerateAcw=true)]
	internal partial class IConnectionInvoker : global::Java.Lang.Object, IConnection
	{
		IntPtr class_ref;

		public IConnectionInvoker (IntPtr handle, JniHandleOwnership transfer) : base (handle, transfer)
		{
			IntPtr c = JNIEnv.GetObjectClass (Handle);
			class_ref = JNIEnv.NewGlobalRef (c);
			JNIEnv.DeleteLocalRef (c);
		}

		protected override void Dispose (bool disposing)
		{
			if (class_ref != IntPtr.Zero)
				JNIEnv.DeleteGlobalRef (class_ref);
			class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}

		IntPtr Method (string name, string signature) => JNIEnv.GetMethodID (class_ref, name, signature);

		void Call (string name, string signature = "()V", params JValue[] args) => JNIEnv.CallVoidMethod (Handle, Method (name, signature), args);

		public bool Muted {
			get => JNIEnv.CallBooleanMethod (Handle, Method ("isMuted", "()Z"));
			set => Call ("setMuted", "(Z)V", new JValue (value));
		}

		public bool IsIncoming => JNIEnv.CallBooleanMethod (Handle, Method ("isIncoming", "()Z"));

		public IDictionary<string, string> Parameters =>
			JavaDictionary<string, string>.FromJniHandle (JNIEnv.CallObjectMethod (Handle, Method ("getParameters", "()Ljava/util/Map;")), JniHandleOwnership.TransferLocalRef);

		public ConnectionState State =>
			GetObject<ConnectionState> (JNIEnv.CallObjectMethod (Handle, Method ("getState", "()Lcom/twilio/client/Connection$State;")), JniHandleOwnership.TransferLocalRef);

		public void Accept () => Call ("accept");
		public void Disconnect () => Call ("disconnect");
		public void Ignore () => Call ("ignore");
		public void Reject () => Call ("reject");

		public void SendDigits (string digits)
		{
			IntPtr native_digits = JNIEnv.NewString (digits);
			Call ("sendDigits", "(Ljava/lang/String;)V", new JValue (native_digits));
			JNIEnv.DeleteLocalRef (native_digits);
		}

		public void SetConnectionListener (IConnectionListener connectionListener) =>
			Call ("setConnectionListener", "(Lcom/twilio/client/ConnectionListener;)V", new JValue (connectionListener));
	}
}
