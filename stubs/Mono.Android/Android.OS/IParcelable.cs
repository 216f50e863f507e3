// Stand-in for Android's android.os.Parcelable: an object that can be written to a Parcel.
using Android.Runtime;

namespace Android.OS
{
	[Register ("android/os/Parcelable", "", "")]
	public partial interface IParcelable : IJavaObject
	{
	}
}
