// Stand-in for Android's android.text.util package: the app imports it but uses none of its types.
namespace Android.Text.Util
{
	static class NamespaceAnchor { }
}
