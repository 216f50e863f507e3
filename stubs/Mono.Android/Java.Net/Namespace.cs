// Stand-in for the Java.Net namespace: the code imports it but uses no type from it.
namespace Java.Net
{
	static class NamespaceAnchor { }
}
