// MINIMAL-DECL: owned by app
// Stand-in for Android's android.os.Bundle (declaration needed by the device services until merge).
namespace Android.OS
{
	public partial class Bundle : Java.Lang.Object, IParcelable { }
}
