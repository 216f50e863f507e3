// Stand-in for java.lang.Number, Integer and Boolean: boxed values as Java objects.
using Android.Runtime;

namespace Java.Lang
{
	[Register ("java/lang/Number", DoNotGenerateAcw = true)]
	public abstract partial class Number : Object
	{
	}

	[Register ("java/lang/Integer", DoNotGenerateAcw = true)]
	public sealed partial class Integer : Number
	{
		readonly int value;

		public Integer (int value) { this.value = value; }

		public int IntValue () => value;

		public override string ToString () => value.ToString ();

		public override bool Equals (object obj) => obj is Integer i && i.value == value;

		public override int GetHashCode () => value;
	}

	[Register ("java/lang/Boolean", DoNotGenerateAcw = true)]
	public sealed partial class Boolean : Object
	{
		readonly bool value;

		public Boolean (bool value) { this.value = value; }

		/// <summary>The class of the primitive boolean (Boolean.TYPE).</summary>
		public static Class Type => new Class (typeof (bool));

		public override string ToString () => value ? "true" : "false";

		public override bool Equals (object obj) => obj is Boolean b && b.value == value;

		public override int GetHashCode () => value ? 1 : 0;
	}
}
