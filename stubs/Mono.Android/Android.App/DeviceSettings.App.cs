// Stand-in for the phone's own state as the app area asks it (system services, sticky broadcasts).
// MINIMAL-DECL: owned by device (this whole file; the device area's DeviceSettings.cs wins at merge)
using Android.Content;

namespace Android.App
{
	internal static partial class DeviceSettings
	{
		internal static Intent StickyIntent (string action) => null;

		internal static Java.Lang.Object SystemService (string name) => null;
	}
}
