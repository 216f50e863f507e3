// Stand-in for Android's android.util.AttributeSet: the attributes a layout gives a view (the inflater passes none).
using Android.Runtime;

namespace Android.Util
{
	public interface IAttributeSet : IJavaObject
	{
	}
}
