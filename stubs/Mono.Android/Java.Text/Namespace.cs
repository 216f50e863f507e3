// Stand-in for the Java.Text namespace: the code imports it but uses no type from it.
namespace Java.Text
{
	static class NamespaceAnchor { }
}
