// Stand-in for java.util.ArrayList: a Java list made from a managed collection.
using System.Collections;
using System.Collections.Generic;
using Android.Runtime;

namespace Java.Util
{
	[Register ("java/util/ArrayList", DoNotGenerateAcw = true)]
	public partial class ArrayList : Java.Lang.Object, IEnumerable
	{
		readonly List<object> items = new List<object> ();

		public ArrayList (ICollection c)
		{
			foreach (var item in c)
				items.Add (item);
		}

		public IEnumerator GetEnumerator () => items.GetEnumerator ();
	}
}
