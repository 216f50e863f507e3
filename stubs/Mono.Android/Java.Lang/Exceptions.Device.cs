// MINIMAL-DECL: owned by app
// Stand-in for java.lang exceptions (declarations needed by the device stand-ins until merge).
namespace Java.Lang
{
	public partial class Throwable : System.Exception
	{
		public Throwable () { }
		public Throwable (string message) : base (message) { }
	}
	public partial class Exception : Throwable
	{
		public Exception () { }
		public Exception (string message) : base (message) { }
	}
	public partial class RuntimeException : Exception
	{
		public RuntimeException () { }
		public RuntimeException (string message) : base (message) { }
	}
	public partial class IllegalArgumentException : RuntimeException
	{
		public IllegalArgumentException (string message) : base (message) { }
	}
	public partial class IllegalStateException : RuntimeException
	{
		public IllegalStateException (string message) : base (message) { }
	}
}
