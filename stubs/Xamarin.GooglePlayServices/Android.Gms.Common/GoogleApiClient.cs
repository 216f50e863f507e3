// Stand-in for Google Play services' GoogleApiClient: connects at once (on the UI loop) and tells its
// connection callbacks; a disconnect ends the location requests made through it.
using System.Collections.Generic;
using Android.Content;
using Android.OS;
using Android.Runtime;

namespace Android.Gms.Common.Apis
{
	[Register ("com/google/android/gms/common/api/GoogleApiClient", DoNotGenerateAcw = true)]
	public partial class GoogleApiClient : Java.Lang.Object
	{
		readonly List<IConnectionCallbacks> callbacks;

		GoogleApiClient (Context context, List<IConnectionCallbacks> callbacks)
		{
			Context = context;
			this.callbacks = callbacks;
		}

		internal Context Context { get; }

		public bool IsConnected { get; private set; }

		public bool IsConnecting { get; private set; }

		public void Connect ()
		{
			if (IsConnected || IsConnecting)
				return;
			IsConnecting = true;
			new Handler (Looper.MainLooper).Post (() => {
				if (!IsConnecting)
					return;
				IsConnecting = false;
				IsConnected = true;
				foreach (var c in callbacks)
					c.OnConnected (null);
			});
		}

		/// <summary>Told on Disconnect: Play services stops delivering the client's location requests.</summary>
		internal event System.Action Disconnected;

		public void Disconnect ()
		{
			IsConnected = IsConnecting = false;
			Disconnected?.Invoke ();
			Disconnected = null;
		}

		[Register ("com/google/android/gms/common/api/GoogleApiClient$ConnectionCallbacks", DoNotGenerateAcw = true)]
		public partial interface IConnectionCallbacks : IJavaObject
		{
			void OnConnected (Bundle connectionHint);
			void OnConnectionSuspended (int cause);
		}

		[Register ("com/google/android/gms/common/api/GoogleApiClient$OnConnectionFailedListener", DoNotGenerateAcw = true)]
		public partial interface IOnConnectionFailedListener : IJavaObject
		{
			void OnConnectionFailed (ConnectionResult result);
		}

		[Register ("com/google/android/gms/common/api/GoogleApiClient$Builder", DoNotGenerateAcw = true)]
		public sealed partial class Builder : Java.Lang.Object
		{
			readonly Context context;
			readonly List<IConnectionCallbacks> callbacks = new List<IConnectionCallbacks> ();

			public Builder (Context context) { this.context = context; }

			public Builder AddApi (Api api) => this;

			public Builder AddConnectionCallbacks (IConnectionCallbacks listener)
			{
				callbacks.Add (listener);
				return this;
			}

			public Builder AddOnConnectionFailedListener (IOnConnectionFailedListener listener) => this;

			public GoogleApiClient Build () => new GoogleApiClient (context, callbacks);
		}
	}
}
