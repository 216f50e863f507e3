// Stand-in for Android's android.widget.SearchView: keeps the query and tells its listener of changes and submits.
using System;
using System.Text;
using Android.Content;
using Android.Runtime;

namespace Android.Widget
{
	[Register ("android/widget/SearchView", DoNotGenerateAcw = true)]
	public partial class SearchView : LinearLayout
	{
		IOnQueryTextListener listener;
		string hint;

		public SearchView (Context context) : base (context) { }

		protected SearchView (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) { }

		internal string Query { get; private set; } = "";
		internal string QueryHint => hint;
		public bool SubmitButtonEnabled { get; set; }

		public void SetOnQueryTextListener (IOnQueryTextListener listener) => this.listener = listener;
		public void SetIconifiedByDefault (bool iconified) { }
		public void SetQueryHint (string hint) => this.hint = hint;

		/// <summary>Typing into the search field (and submitting it): the listener hears of both.</summary>
		public void SetQuery (string query, bool submit)
		{
			Query = query ?? "";
			listener?.OnQueryTextChange (Query);
			if (submit)
				listener?.OnQueryTextSubmit (Query);
		}

		internal override void DescribeState (StringBuilder into)
		{
			into.Append (" \"").Append (Query).Append ('"');
			if (Query.Length == 0 && !string.IsNullOrEmpty (hint))
				into.Append (" hint:\"").Append (hint).Append ('"');
		}

		public partial interface IOnQueryTextListener : IJavaObject
		{
			bool OnQueryTextChange (string newText);
			bool OnQueryTextSubmit (string query);
		}
	}
}
