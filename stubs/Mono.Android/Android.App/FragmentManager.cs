// Stand-in for Android's android.app.FragmentManager and FragmentTransaction: transactions add, replace, remove, hide
// and detach fragments in the activity's containers when committed (on the UI thread), and a back stack of the
// transactions that asked for it, which Back pops by undoing them.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.OS;
using Android.Runtime;
using Android.Views;

namespace Android.App
{
	[Register ("android/app/FragmentManager", DoNotGenerateAcw = true)]
	public partial class FragmentManager : Java.Lang.Object
	{
		readonly Activity activity;
		readonly List<Fragment> added = new List<Fragment> ();
		readonly List<Fragment> detached = new List<Fragment> ();
		readonly List<FragmentTransaction> backStack = new List<FragmentTransaction> ();
		int state;

		internal FragmentManager (Activity activity) { this.activity = activity; }

		public FragmentTransaction BeginTransaction () => new FragmentTransaction (this);

		public Fragment FindFragmentByTag (string tag) => added.Concat (detached).LastOrDefault (f => tag != null && f.Tag == tag);

		public void PopBackStack () => Looper.PostToMain (() => PopBackStackImmediate ());

		public bool PopBackStackImmediate ()
		{
			if (backStack.Count == 0)
				return false;
			var tx = backStack [backStack.Count - 1];
			backStack.RemoveAt (backStack.Count - 1);
			for (int i = tx.Ops.Count - 1; i >= 0; i--)
				Undo (tx.Ops [i]);
			return true;
		}

		/// <summary>Moves every fragment to the activity's state (the Fragment state constants).</summary>
		internal void MoveTo (int newState)
		{
			state = newState;
			foreach (var f in added.ToList ())
				MoveTo (f, state);
			foreach (var f in detached.ToList ())
				MoveTo (f, Math.Min (state, Fragment.Created));
		}

		void MoveTo (Fragment f, int target)
		{
			while (f.LifeState < target) {
				switch (f.LifeState) {
				case Fragment.Initializing:
					f.Activity = activity;
					f.OnAttach (activity);
					f.OnCreate (null);
					break;
				case Fragment.Created:
					var container = activity.FindViewById (f.ContainerId) as ViewGroup;
					f.View = f.OnCreateView (activity.LayoutInflater, container, null);
					if (f.View != null) {
						container?.AddView (f.View);
						if (f.Hidden)
							f.View.Visibility = ViewStates.Gone;
						f.OnViewCreated (f.View, null);
					}
					f.OnActivityCreated (null);
					break;
				case Fragment.ActivityCreated:
					f.OnStart ();
					break;
				case Fragment.Started:
					f.OnResume ();
					break;
				}
				f.LifeState++;
			}
			while (f.LifeState > target) {
				switch (f.LifeState) {
				case Fragment.Resumed:
					f.OnPause ();
					break;
				case Fragment.Started:
					f.OnStop ();
					break;
				case Fragment.ActivityCreated:
					f.OnDestroyView ();
					if (f.View != null)
						(activity.FindViewById (f.ContainerId) as ViewGroup)?.RemoveView (f.View);
					f.View = null;
					break;
				case Fragment.Created:
					f.OnDestroy ();
					f.OnDetach ();
					f.Activity = null;
					break;
				}
				f.LifeState--;
			}
		}

		void Add (Fragment f)
		{
			f.Detached = false;
			detached.Remove (f);
			if (!added.Contains (f))
				added.Add (f);
			MoveTo (f, state);
		}

		void Remove (Fragment f)
		{
			added.Remove (f);
			detached.Remove (f);
			MoveTo (f, Fragment.Initializing);
		}

		void SetHidden (Fragment f, bool hidden)
		{
			f.Hidden = hidden;
			if (f.View != null)
				f.View.Visibility = hidden ? ViewStates.Gone : ViewStates.Visible;
		}

		internal void Execute (FragmentTransaction tx)
		{
			foreach (var op in tx.Ops) {
				var f = op.Fragment;
				switch (op.Cmd) {
				case 'a':
				case 'r':
					if (op.Cmd == 'r')
						foreach (var old in added.Where (o => o.ContainerId == op.ContainerId && o != f).ToList ()) {
							op.Removed.Add (old);
							Remove (old);
						}
					f.ContainerId = op.ContainerId;
					f.Tag = op.Tag ?? f.Tag;
					Add (f);
					break;
				case 'x':
					if (added.Contains (f) || detached.Contains (f)) {
						op.Removed.Add (f);
						Remove (f);
					}
					break;
				case 'h':
					SetHidden (f, true);
					break;
				case 'd':
					if (added.Remove (f)) {
						f.Detached = true;
						detached.Add (f);
						MoveTo (f, Math.Min (state, Fragment.Created));
					}
					break;
				}
			}
			if (tx.AddedToBackStack)
				backStack.Add (tx);
		}

		void Undo (FragmentTransaction.Op op)
		{
			switch (op.Cmd) {
			case 'a':
			case 'r':
				Remove (op.Fragment);
				foreach (var old in op.Removed)
					Add (old);
				break;
			case 'x':
				foreach (var old in op.Removed)
					Add (old);
				break;
			case 'h':
				SetHidden (op.Fragment, false);
				break;
			case 'd':
				Add (op.Fragment);
				break;
			}
		}
	}

	[Register ("android/app/FragmentTransaction", DoNotGenerateAcw = true)]
	public partial class FragmentTransaction : Java.Lang.Object
	{
		internal sealed class Op
		{
			public char Cmd;
			public Fragment Fragment;
			public int ContainerId;
			public string Tag;
			public readonly List<Fragment> Removed = new List<Fragment> ();
		}

		readonly FragmentManager manager;
		internal readonly List<Op> Ops = new List<Op> ();
		internal bool AddedToBackStack;
		bool committed;

		internal FragmentTransaction (FragmentManager manager) { this.manager = manager; }

		public bool IsEmpty => Ops.Count == 0;

		FragmentTransaction Do (char cmd, Fragment f, int containerId = 0, string tag = null)
		{
			Ops.Add (new Op { Cmd = cmd, Fragment = f, ContainerId = containerId, Tag = tag });
			return this;
		}

		public FragmentTransaction Add (int containerViewId, Fragment fragment) => Do ('a', fragment, containerViewId);

		public FragmentTransaction Add (int containerViewId, Fragment fragment, string tag) => Do ('a', fragment, containerViewId, tag);

		public FragmentTransaction Replace (int containerViewId, Fragment fragment) => Do ('r', fragment, containerViewId);

		public FragmentTransaction Remove (Fragment fragment) => Do ('x', fragment);

		public FragmentTransaction Hide (Fragment fragment) => Do ('h', fragment);

		public FragmentTransaction Detach (Fragment fragment) => Do ('d', fragment);

		public FragmentTransaction AddToBackStack (string name)
		{
			AddedToBackStack = true;
			return this;
		}

		public int Commit ()
		{
			if (committed)
				throw new Java.Lang.IllegalStateException ("commit already called");
			committed = true;
			Looper.PostToMain (() => manager.Execute (this));
			return -1;
		}

		public int CommitAllowingStateLoss () => Commit ();
	}
}
