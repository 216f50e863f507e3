// Stand-in for Mono.Android's Android.Runtime.AndroidEnvironment: raises the unhandled-exception event for a
// failure on the UI thread; an unhandled one is kept by the device (DeviceHost.Crashes).
using System;

namespace Android.Runtime
{
	public static partial class AndroidEnvironment
	{
		public static event EventHandler<RaiseThrowableEventArgs> UnhandledExceptionRaiser;

		internal static void Raise (Exception e)
		{
			var args = new RaiseThrowableEventArgs (e);
			try {
				UnhandledExceptionRaiser?.Invoke (null, args);
			} catch (Exception) {
			}
			if (!args.Handled)
				Android.App.DeviceHost.Crash (e);
		}
	}

	public partial class RaiseThrowableEventArgs : EventArgs
	{
		public RaiseThrowableEventArgs (Exception exception) { Exception = exception; }

		public Exception Exception { get; }

		public bool Handled { get; set; }
	}

	[AttributeUsage (AttributeTargets.Parameter | AttributeTargets.ReturnValue | AttributeTargets.Property | AttributeTargets.Field)]
	public sealed partial class GeneratedEnumAttribute : Attribute
	{
	}
}
