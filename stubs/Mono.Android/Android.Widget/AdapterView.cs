// Stand-in for Android's android.widget.AdapterView, AbsListView, ListView, AbsSpinner and Spinner: the rows are the adapter's views (asked again when its data changes); item clicks and selections raise the events.
using System;
using System.Collections.Generic;
using System.Text;
using Android.Content;
using Android.Runtime;
using Android.Views;

namespace Android.Widget
{
	public enum ChoiceMode { None = 0, Single = 1, Multiple = 2 }

	[Register ("android/widget/AdapterView", DoNotGenerateAcw = true)]
	public abstract partial class AdapterView : ViewGroup
	{
		IAdapter adapter;
		bool rowsDirty, refreshPosted;

		protected AdapterView (Context context) : base (context) { }

		protected AdapterView (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) { }

		internal IAdapter RawAdapter {
			get => adapter;
			set {
				if (adapter is BaseAdapter old)
					old.Changed -= RowsChanged;
				adapter = value;
				if (adapter is BaseAdapter now)
					now.Changed += RowsChanged;
				RowsChanged ();
			}
		}

		public IAdapter Adapter {
			get => RawAdapter;
			set => RawAdapter = value;
		}

		internal int Count => adapter?.Count ?? 0;

		/// <summary>The adapter's data changed: the rows are asked for again on the UI loop (or at the next lookup).</summary>
		void RowsChanged ()
		{
			rowsDirty = true;
			if (refreshPosted)
				return;
			refreshPosted = true;
			Android.OS.Looper.PostToMain (() => {
				refreshPosted = false;
				BeforeLookup ();
			});
		}

		internal override void BeforeLookup ()
		{
			if (!rowsDirty)
				return;
			rowsDirty = false;
			RemoveAllViews ();
			int count = adapter?.Count ?? 0;
			for (int i = 0; i < count; i++) {
				var row = RowView (i);
				if (row == null)
					continue;
				(row.Parent as ViewGroup)?.RemoveView (row);
				AddView (row);
			}
			RowsRefreshed ();
		}

		internal virtual View RowView (int position) => adapter.GetView (position, null, this);

		internal virtual void RowsRefreshed () { }

		internal override void DescribeChildren (StringBuilder into, int indent)
		{
			BeforeLookup ();
			for (int i = 0; i < ChildCount; i++) {
				into.Append (' ', indent * 2).Append ("row ").Append (i).Append (RowMark (i)).AppendLine (":");
				Describe (GetChildAt (i), into, indent + 1);
			}
		}

		internal virtual string RowMark (int position) => "";

		// item events

		public event EventHandler<ItemClickEventArgs> ItemClick;
		public event EventHandler<ItemSelectedEventArgs> ItemSelected;

		public virtual bool PerformItemClick (View view, int position, long id)
		{
			if (ItemClick == null)
				return false;
			ItemClick (this, new ItemClickEventArgs (this, view, position, id));
			return true;
		}

		internal void RaiseItemSelected (int position)
		{
			if (position >= 0)
				ItemSelected?.Invoke (this, new ItemSelectedEventArgs (this, GetChildAt (position), position, adapter.GetItemId (position)));
		}

		public partial interface IOnItemSelectedListener : IJavaObject
		{
			void OnItemSelected (AdapterView parent, View view, int position, long id);
			void OnNothingSelected (AdapterView parent);
		}

		public partial class ItemClickEventArgs : EventArgs
		{
			public ItemClickEventArgs (AdapterView parent, View view, int position, long id) { Parent = parent; View = view; Position = position; Id = id; }
			public AdapterView Parent { get; }
			public View View { get; }
			public int Position { get; }
			public long Id { get; }
		}

		public partial class ItemSelectedEventArgs : EventArgs
		{
			public ItemSelectedEventArgs (AdapterView parent, View view, int position, long id) { Parent = parent; View = view; Position = position; Id = id; }
			public AdapterView Parent { get; }
			public View View { get; }
			public int Position { get; }
			public long Id { get; }
		}
	}

	[Register ("android/widget/AdapterView", DoNotGenerateAcw = true)]
	public abstract partial class AdapterView<T> : AdapterView where T : class, IAdapter
	{
		protected AdapterView (Context context) : base (context) { }

		protected AdapterView (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) { }

		public new virtual T Adapter {
			get => (T) RawAdapter;
			set => RawAdapter = value;
		}
	}

	[Register ("android/widget/AbsListView", DoNotGenerateAcw = true)]
	public abstract partial class AbsListView : AdapterView<IListAdapter>
	{
		readonly HashSet<int> checkedPositions = new HashSet<int> ();

		protected AbsListView (Context context) : base (context) { }

		protected AbsListView (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) { }

		public ChoiceMode ChoiceMode { get; set; }

		internal bool IsItemChecked (int position) => checkedPositions.Contains (position);

		public void SetItemChecked (int position, bool value)
		{
			if (ChoiceMode == ChoiceMode.None)
				return;
			if (value && ChoiceMode == ChoiceMode.Single)
				checkedPositions.Clear ();
			if (value)
				checkedPositions.Add (position);
			else
				checkedPositions.Remove (position);
		}

		public void ClearChoices () => checkedPositions.Clear ();

		public void SetSelection (int position) { }

		public void SmoothScrollToPosition (int position) { }

		public event EventHandler<ScrollEventArgs> Scroll;

		/// <summary>Each new set of rows is a layout, after which Android reports the scroll position.</summary>
		internal override void RowsRefreshed () => Scroll?.Invoke (this, new ScrollEventArgs ());

		public override bool PerformItemClick (View view, int position, long id)
		{
			if (ChoiceMode == ChoiceMode.Single)
				SetItemChecked (position, true);
			else if (ChoiceMode == ChoiceMode.Multiple)
				SetItemChecked (position, !IsItemChecked (position));
			return base.PerformItemClick (view, position, id);
		}

		internal override string RowMark (int position) => IsItemChecked (position) ? " (checked)" : "";

		protected internal override ViewGroup.LayoutParams GenerateDefaultLayoutParams () => new LayoutParams (LayoutParams.MatchParent, LayoutParams.WrapContent);

		public partial class ScrollEventArgs : EventArgs
		{
		}

		[Register ("android/widget/AbsListView$LayoutParams", DoNotGenerateAcw = true)]
		public new partial class LayoutParams : ViewGroup.LayoutParams
		{
			public LayoutParams (int width, int height) : base (width, height) { }
			public LayoutParams (ViewGroup.LayoutParams source) : base (source) { }
		}
	}

	[Register ("android/widget/ListView", DoNotGenerateAcw = true)]
	public partial class ListView : AbsListView
	{
		public ListView (Context context) : base (context) { }

		protected ListView (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) { }

		public bool ItemsCanFocus { get; set; }
		public Android.Graphics.Drawables.Drawable Divider { get; set; }
		public int DividerHeight { get; set; }
	}

	/// <summary>Spinners select one row; a new adapter or a selection change raises ItemSelected on the UI loop, as after a layout.</summary>
	[Register ("android/widget/AbsSpinner", DoNotGenerateAcw = true)]
	public abstract partial class AbsSpinner : AdapterView<ISpinnerAdapter>
	{
		int selected = -1, reported = -1;

		protected AbsSpinner (Context context) : base (context) { }

		protected AbsSpinner (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) { }

		/// <summary>A new adapter selects its first row anew, reported even when the position is the same.</summary>
		public override ISpinnerAdapter Adapter {
			get => base.Adapter;
			set { selected = reported = -1; base.Adapter = value; }
		}

		public void SetSelection (int position)
		{
			selected = position;
			Android.OS.Looper.PostToMain (ReportSelection);
		}

		void ReportSelection ()
		{
			BeforeLookup ();
			if (selected >= Count)
				selected = Count - 1;
			if (selected < 0 && Count > 0)
				selected = 0;
			if (selected == reported)
				return;
			reported = selected;
			RaiseItemSelected (selected);
		}

		internal override void RowsRefreshed () => ReportSelection ();

		internal override View RowView (int position) => ((ISpinnerAdapter) RawAdapter).GetDropDownView (position, null, this);

		internal override string RowMark (int position) => position == selected ? " (selected)" : "";

		/// <summary>Picking a row from the drop-down selects it.</summary>
		public override bool PerformItemClick (View view, int position, long id)
		{
			SetSelection (position);
			return true;
		}
	}

	[Register ("android/widget/Spinner", DoNotGenerateAcw = true)]
	public partial class Spinner : AbsSpinner
	{
		public Spinner (Context context) : base (context) { }

		protected Spinner (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) { }
	}
}
