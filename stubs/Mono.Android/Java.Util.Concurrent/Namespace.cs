// Stand-in for the Java.Util.Concurrent namespace: the code imports it but uses no type from it.
namespace Java.Util.Concurrent
{
	static class NamespaceAnchor { }
}
