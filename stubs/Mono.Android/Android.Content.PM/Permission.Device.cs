// MINIMAL-DECL: owned by app
// Stand-in for Android's permission check results (declaration needed by the support library stand-in until merge).
namespace Android.Content.PM
{
	public enum Permission { Denied = -1, Granted = 0 }
}
