// MINIMAL-DECL: owned by app
// Stand-in for Android's activity result codes (declaration needed by the dialer until merge).
namespace Android.App
{
	public enum Result { Canceled = 0, FirstUser = 1, Ok = -1 }
}
