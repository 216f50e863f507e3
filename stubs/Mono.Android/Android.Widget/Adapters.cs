// Stand-in for Android's adapters (android.widget.Adapter, ListAdapter, SpinnerAdapter, BaseAdapter, ArrayAdapter) and Xamarin's BaseAdapter<T>/ArrayAdapter<T>: data-set changes reach the lists that show them.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Content.Res;
using Android.Runtime;
using Android.Views;

namespace Android.Widget
{
	public partial interface IAdapter : IJavaObject
	{
		int Count { get; }
		int ViewTypeCount { get; }
		Java.Lang.Object GetItem (int position);
		long GetItemId (int position);
		int GetItemViewType (int position);
		View GetView (int position, View convertView, ViewGroup parent);
	}

	public partial interface IListAdapter : IAdapter
	{
	}

	public partial interface ISpinnerAdapter : IAdapter
	{
		View GetDropDownView (int position, View convertView, ViewGroup parent);
	}

	[Register ("android/widget/BaseAdapter", DoNotGenerateAcw = true)]
	public abstract partial class BaseAdapter : Java.Lang.Object, IListAdapter, ISpinnerAdapter
	{
		protected BaseAdapter () { }

		protected BaseAdapter (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) { }

		/// <summary>The lists showing this adapter listen here (Android's DataSetObserver).</summary>
		internal event Action Changed;

		public abstract int Count { get; }
		public abstract Java.Lang.Object GetItem (int position);
		public abstract long GetItemId (int position);
		public abstract View GetView (int position, View convertView, ViewGroup parent);

		public virtual View GetDropDownView (int position, View convertView, ViewGroup parent) => GetView (position, convertView, parent);
		public virtual int GetItemViewType (int position) => 0;
		public virtual int ViewTypeCount => 1;

		public virtual void NotifyDataSetChanged () => Changed?.Invoke ();
	}

	public abstract partial class BaseAdapter<T> : BaseAdapter
	{
		protected BaseAdapter () { }

		protected BaseAdapter (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) { }

		public abstract T this [int position] { get; }

		public override Java.Lang.Object GetItem (int position) => this [position] as Java.Lang.Object;
	}

	/// <summary>Rows are the layout resource with the item's text in its TextView (a plain TextView when the layout is not in the app).</summary>
	[Register ("android/widget/ArrayAdapter", DoNotGenerateAcw = true)]
	public abstract partial class ArrayAdapter : BaseAdapter
	{
		readonly int resource, fieldId;
		int dropDownResource;

		internal ArrayAdapter (Context context, int resource, int textViewResourceId)
		{
			Context = context;
			this.resource = dropDownResource = resource;
			fieldId = textViewResourceId;
		}

		protected ArrayAdapter (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) { }

		public Context Context { get; }

		internal abstract object ItemAt (int position);

		public override long GetItemId (int position) => position;

		public override Java.Lang.Object GetItem (int position) => ItemAt (position) as Java.Lang.Object;

		public override View GetView (int position, View convertView, ViewGroup parent) => RowView (position, convertView, parent, resource);

		public override View GetDropDownView (int position, View convertView, ViewGroup parent) => RowView (position, convertView, parent, dropDownResource);

		public void SetDropDownViewResource (int resource) => dropDownResource = resource;

		View RowView (int position, View convertView, ViewGroup parent, int layout)
		{
			View view = convertView ?? (ResourceTable.LayoutFile (layout) != null
				? LayoutInflater.From (Context).Inflate (layout, parent, false)
				: new TextView (Context));
			var text = fieldId == 0 ? view as TextView : view.FindViewById<TextView> (fieldId);
			if (text == null)
				throw new InvalidOperationException ("ArrayAdapter requires the resource ID to be a TextView");
			text.Text = ItemAt (position)?.ToString ();
			return view;
		}
	}

	/// <summary>Keeps its own copy of the items given, as Xamarin's adapter copies them into a Java list.</summary>
	public partial class ArrayAdapter<T> : ArrayAdapter
	{
		readonly List<T> items;

		public ArrayAdapter (Context context, int textViewResourceId) : this (context, textViewResourceId, 0, new List<T> ()) { }
		public ArrayAdapter (Context context, int textViewResourceId, IList<T> objects) : this (context, textViewResourceId, 0, objects) { }
		public ArrayAdapter (Context context, int resource, int textViewResourceId, IList<T> objects) : base (context, resource, textViewResourceId)
		{
			items = objects == null ? new List<T> () : new List<T> (objects);
		}

		protected ArrayAdapter (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) { }

		public override int Count => items.Count;

		internal override object ItemAt (int position) => items [position];

		public new T GetItem (int position) => items [position];

		public void Add (T @object)
		{
			items.Add (@object);
			NotifyDataSetChanged ();
		}
	}
}
