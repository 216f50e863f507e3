// Stand-in for Android's android.view.animation package: the app imports it but uses none of its types.
namespace Android.Views.Animations
{
	static class NamespaceAnchor { }
}
