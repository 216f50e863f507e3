// Stand-in for the phone's dialer as the app area hands it a call intent.
// MINIMAL-DECL: owned by device (this whole file)
using Android.Content;

namespace Android.Telephony
{
	internal static partial class Dialer
	{
		internal static bool Handle (Intent intent) => false;
	}
}
