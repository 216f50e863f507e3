// Stand-in for Android's android.view.ViewGroup (+ LayoutParams, MarginLayoutParams, IViewParent, IViewManager): keeps its children in order.
using System;
using System.Collections.Generic;
using System.Text;
using Android.Content;
using Android.Runtime;

namespace Android.Views
{
	public partial interface IViewParent : IJavaObject
	{
		void RequestLayout ();
	}

	public partial interface IViewManager : IJavaObject
	{
		void AddView (View view, ViewGroup.LayoutParams @params);
		void RemoveView (View view);
	}

	[Register ("android/view/ViewGroup", DoNotGenerateAcw = true)]
	public abstract partial class ViewGroup : View, IViewParent, IViewManager
	{
		readonly List<View> children = new List<View> ();

		public ViewGroup (Context context) : base (context) { }

		protected ViewGroup (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) { }

		public int ChildCount {
			get {
				BeforeLookup ();
				return children.Count;
			}
		}

		public View GetChildAt (int index)
		{
			BeforeLookup ();
			return index >= 0 && index < children.Count ? children [index] : null;
		}

		public void AddView (View child) => AddView (child, -1, null);
		public void AddView (View child, int index) => AddView (child, index, null);
		public virtual void AddView (View child, LayoutParams @params) => AddView (child, -1, @params);

		public void AddView (View child, int index, LayoutParams @params)
		{
			if (child.parent != null)
				throw new InvalidOperationException ("The specified child already has a parent. You must call removeView() on the child's parent first.");
			if (@params != null)
				child.LayoutParameters = @params;
			else if (child.LayoutParameters == null)
				child.LayoutParameters = GenerateDefaultLayoutParams ();
			child.parent = this;
			children.Insert (index < 0 || index > children.Count ? children.Count : index, child);
		}

		public virtual void RemoveView (View view)
		{
			if (children.Remove (view))
				view.parent = null;
		}

		public void RemoveAllViews ()
		{
			foreach (var c in children)
				c.parent = null;
			children.Clear ();
		}

		protected internal virtual LayoutParams GenerateDefaultLayoutParams () => new LayoutParams (LayoutParams.WrapContent, LayoutParams.WrapContent);

		/// <summary>A hook for views whose children come from elsewhere (an adapter) to bring them up to date.</summary>
		internal virtual void BeforeLookup () { }

		public override View FindViewById (int id)
		{
			if (base.FindViewById (id) is View self)
				return self;
			BeforeLookup ();
			foreach (var c in children.ToArray ())
				if (c.FindViewById (id) is View found)
					return found;
			return null;
		}

		public override View FindViewWithTag (Java.Lang.Object tag)
		{
			if (base.FindViewWithTag (tag) is View self)
				return self;
			BeforeLookup ();
			foreach (var c in children.ToArray ())
				if (c.FindViewWithTag (tag) is View found)
					return found;
			return null;
		}

		internal override void DescribeChildren (StringBuilder into, int indent)
		{
			BeforeLookup ();
			foreach (var c in children.ToArray ())
				Describe (c, into, indent);
		}

		[Register ("android/view/ViewGroup$LayoutParams", DoNotGenerateAcw = true)]
		public partial class LayoutParams : Java.Lang.Object
		{
			public const int MatchParent = -1;
			public const int FillParent = -1;
			public const int WrapContent = -2;

			public LayoutParams (int width, int height) { Width = width; Height = height; }
			public LayoutParams (LayoutParams source) : this (source.Width, source.Height) { }

			public int Width { get; set; }
			public int Height { get; set; }
		}

		[Register ("android/view/ViewGroup$MarginLayoutParams", DoNotGenerateAcw = true)]
		public partial class MarginLayoutParams : LayoutParams
		{
			public MarginLayoutParams (int width, int height) : base (width, height) { }
			public MarginLayoutParams (LayoutParams source) : base (source) { }

			public void SetMargins (int left, int top, int right, int bottom) { }
		}
	}
}
