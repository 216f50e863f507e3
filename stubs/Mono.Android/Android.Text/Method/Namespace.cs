// Stand-in for Android's android.text.method package: the app imports it but uses none of its types.
namespace Android.Text.Method
{
	static class NamespaceAnchor { }
}
