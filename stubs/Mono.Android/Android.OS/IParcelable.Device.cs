// MINIMAL-DECL: owned by app
// Stand-in for Android's android.os.Parcelable (declaration needed by the device services until merge).
namespace Android.OS
{
	public partial interface IParcelable : Android.Runtime.IJavaObject { }
}
