// The stand-in phone (no Android counterpart): the host's part only. It starts the app from its launcher activity on
// the Android stand-in, runs the commands a person would give (tap, type, tabs, menu, list rows, swipe, a link followed in a web page, back, a call
// answered or ended) and prints the screen as text: the activity in front with its views, dialogs, popup menus,
// overlays, toasts, notifications, a copy to the clipboard, intents that left the app, calls and crashes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Android.App;
using Android.Telephony;
using Android.Views;
using Android.Widget;

namespace Device
{
	public sealed class Phone : IDisposable
	{
		int toastsSeen, leftSeen, crashesSeen, copiesSeen;

		public Phone (string storage)
		{
			Directory.CreateDirectory (storage);
			DeviceHost.StorageDir = Path.GetFullPath (storage);
			DeviceHost.ResourcesDir = Path.Combine (AppContext.BaseDirectory, "Resources");
			DeviceHost.ManifestPath = Path.Combine (AppContext.BaseDirectory, "Properties", "AndroidManifest.xml");
		}

		/// <summary>Starts the app as the launcher does and gives the first screen.</summary>
		public string Start ()
		{
			DeviceHost.Start ();
			return Settle ();
		}

		/// <summary>Runs one command and gives the screen after it.</summary>
		public string Do (string line)
		{
			string[] words = line.Trim ().Split (' ', StringSplitOptions.RemoveEmptyEntries);
			string verb = words.Length > 0 ? words [0] : "screen";
			string rest = words.Length > 1 ? line.Trim ().Substring (verb.Length).Trim () : "";
			string error = Run (verb, rest, words);
			string screen = Settle ();
			return error == null ? screen : "! " + error + "\n" + screen;
		}

		string Settle ()
		{
			DeviceHost.WaitIdle ();
			return Screen ();
		}

		string Run (string verb, string rest, string[] words)
		{
			switch (verb) {
			case "tap":
			case "longtap":
				return Tap (rest, verb == "longtap");
			case "type": {
				int space = rest.IndexOf (' ');
				string name = space < 0 ? rest : rest.Substring (0, space), text = space < 0 ? "" : rest.Substring (space + 1);
				return OnUi (() => {
					if (Find (name) is SearchView search) {
						search.SetQuery (text, false);
						return null;
					}
					if (!(Find (name) is TextView field))
						return "no field " + name;
					field.RequestFocus ();
					field.Text = text;
					return null;
				});
			}
			case "tab":
				return OnUi (() => {
					var bar = DeviceHost.Current?.ActionBar;
					for (int i = 0; bar != null && i < bar.TabCount; i++)
						if (rest == i.ToString () || string.Equals (TabText (bar.GetTabAt (i)), rest, StringComparison.OrdinalIgnoreCase)) {
							bar.SelectTab (bar.GetTabAt (i));
							return null;
						}
					return "no tab " + rest;
				});
			case "menu": {
				var item = DeviceHost.MenuItems ().FirstOrDefault (i => string.Equals (i.Title, rest, StringComparison.OrdinalIgnoreCase));
				if (item.Item == null)
					return "no menu item " + rest + " (menu: " + string.Join (", ", DeviceHost.MenuItems ().Select (i => i.Title)) + ")";
				DeviceHost.SelectMenuItem (item.Item);
				return null;
			}
			case "row":
			case "swipe":
				return OnUi (() => {
					if (words.Length < 3 || !int.TryParse (words [2], out int position))
						return "usage: " + verb + " LIST POSITION";
					if (!(Find (words [1]) is AdapterView list))
						return "no list " + words [1];
					if (verb == "swipe") {
						if (!(list is FortySevenDeg.SwipeListView.SwipeListView swipeList))
							return words [1] + " does not swipe";
						swipeList.OpenAnimate (position);
						return null;
					}
					list.PerformItemClick (position < list.ChildCount ? list.GetChildAt (position) : null, position, list.Adapter?.GetItemId (position) ?? position);
					return null;
				});
			case "link":
				return OnUi (() => {
					if (!(Roots ().Select (First<Android.Webkit.WebView>).FirstOrDefault (w => w != null) is Android.Webkit.WebView web))
						return "no web page on screen";
					web.Navigate (rest);
					return null;
				});
			case "press":
			case "release":
				return OnUi (() => {
					if (!(Find (rest) is View view))
						return "nothing to " + verb + ": " + rest;
					view.DispatchTouch (new MotionEvent (verb == "press" ? MotionEventActions.Down : MotionEventActions.Up, 0, 0));
					return null;
				});
			case "sensor":
				if (words.Length < 4 || !float.TryParse (words [1], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out float x)
					|| !float.TryParse (words [2], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out float y)
					|| !float.TryParse (words [3], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out float z))
					return "usage: sensor X Y Z (accelerometer, m/s²)";
				return OnUi (() => { Android.Hardware.SensorManager.Feed (x, y, z); return null; });
			case "pull":
				return OnUi (() => {
					if (!(Find (rest) is PullToRefresharp.Android.Widget.ListView list))
						return "no pull-to-refresh list " + rest;
					list.Pull ();
					return null;
				});
			case "back":
				DeviceHost.Back ();
				return null;
			case "wait":
				Thread.Sleep (int.TryParse (rest, out int ms) ? ms : 1000);
				return null;
			case "screen":
				return null;
			case "open":
				// a link opened elsewhere on the phone (a browser, a message): the system sends it as a VIEW intent
				DeviceHost.Run (() => Application.Context.StartActivity (new Android.Content.Intent (Android.Content.Intent.ActionView, Android.Net.Uri.Parse (rest)).AddFlags (Android.Content.ActivityFlags.NewTask)));
				return null;
			case "call":
				switch (words.Length > 1 ? words [1] : "") {
				case "answer": Dialer.Answer (); return null;
				case "end": Dialer.End (); return null;
				case "ring" when words.Length > 2: Dialer.Ring (words [2]); return null;
				case "dial" when words.Length > 2: Dialer.Handle (new Android.Content.Intent (Android.Content.Intent.ActionCall, Android.Net.Uri.Parse ("tel:" + words [2]))); return null;   // from the phone's own dialer
				default: return "usage: call answer | call end | call ring NUMBER | call dial NUMBER";
				}
			case "set": {
				int eq = rest.IndexOf ('=');
				if (eq <= 0)
					return "usage: set key=value";
				DeviceSettings.Set (rest.Substring (0, eq), rest.Substring (eq + 1));
				return null;
			}
			case "home":   // the action bar's home/logo: Android's item android.R.id.home (group 0)
				DeviceHost.SelectMenuItem (new MenuItemImpl (0, 16908332, 0, ""));
				return null;
			case "marker":   // a tap on a map's marker, or on its info window when that shows
				return OnUi (() => {
					foreach (var v in Roots ().SelectMany (Tree)) {
						if (v is Android.Gms.Maps.MapView g && g.Map?.Markers.FirstOrDefault (m => m.Title == rest) is Android.Gms.Maps.Model.Marker gm) {
							if (gm.InfoWindowShown)
								g.Map.ClickInfoWindow (gm);
							else
								g.Map.ClickMarker (gm);
							return null;
						}
						if (v is Mapbox.Maps.MapView b && b.Map.Markers.FirstOrDefault (m => m.Title == rest) is Mapbox.Annotations.Marker bm) {
							if (bm.IsInfoWindowShown)
								b.Map.PerformInfoWindowClick (bm);
							else
								b.Map.PerformMarkerClick (bm);
							return null;
						}
					}
					return "no marker " + rest;
				});
			case "enter":
				return OnUi (() => {
					if (!(Find (rest) is TextView field))
						return "no field " + rest;
					field.OnEditorAction (Android.Views.InputMethods.ImeAction.Done);
					return null;
				});
			default:
				return "unknown command " + verb + " (tap, longtap, press, release, type, tab, menu, row, swipe, link, sensor, pull, back, wait, screen, call, set, quit)";
			}
		}

		/// <summary>A tap on a dialog button, a popup menu item, a notification, or a view by id name, text or image (img:NAME as the screen shows it).</summary>
		string Tap (string target, bool longTap)
		{
			if (target.StartsWith ("notification ") && int.TryParse (target.Substring (13), out int id)) {
				DeviceHost.TapNotification (id);
				return null;
			}
			var dialog = Showing ().LastOrDefault ();
			if (dialog is AlertDialog alert && !longTap) {
				var button = alert.Buttons.FirstOrDefault (b => string.Equals (b.Value.Text, target, StringComparison.OrdinalIgnoreCase));
				if (button.Value.Text != null) {
					DeviceHost.PressDialogButton (alert, button.Key);
					return null;
				}
			}
			return OnUi (() => {
				var popup = PopupMenu.Showing;
				var item = (popup?.Menu as MenuBuilder)?.Items.Cast<MenuItemImpl> ().FirstOrDefault (i => string.Equals (i.Title, target, StringComparison.OrdinalIgnoreCase));
				if (item != null) {
					popup.PerformItemClick (item);
					return null;
				}
				var view = Find (target);
				if (view == null)
					return "nothing to tap: " + target;
				if (longTap)
					view.PerformLongClick ();
				else if (!view.PerformClick ())
					ClickRow (view);
				return null;
			});
		}

		/// <summary>A tap that no view handles goes on to the list row holding it, as on Android (the list's item click).</summary>
		static void ClickRow (View view)
		{
			for (View row = view; row?.Parent is View parent; row = parent)
				if (parent is AdapterView list) {
					int position = Enumerable.Range (0, list.ChildCount).FirstOrDefault (i => list.GetChildAt (i) == row, -1);
					if (position >= 0)
						list.PerformItemClick (row, position, list.Adapter?.GetItemId (position) ?? position);
					return;
				}
		}

		/// <summary>The views on screen, the top first: dialog, overlays, then the activity in front.</summary>
		static IEnumerable<View> Roots ()
		{
			var dialog = Showing ().LastOrDefault ();
			if (dialog?.ContentView != null)
				yield return dialog.ContentView;
			if (dialog != null)
				yield break;
			foreach (var w in WindowManagerImpl.Windows.AsEnumerable ().Reverse ().ToList ())
				yield return w;
			if (DeviceHost.Current?.ContentView is View content)
				yield return content;
		}

		/// <summary>The dialogs on screen: those of the activity in front (another activity's stay behind it).</summary>
		static IEnumerable<Dialog> Showing () => DeviceHost.Dialogs.Where (d => d.IsShowing && (d.Owner == null || d.Owner == DeviceHost.Current));

		static IEnumerable<View> Tree (View v) =>
			new[] { v }.Concat (v is ViewGroup g ? Enumerable.Range (0, g.ChildCount).SelectMany (i => Tree (g.GetChildAt (i))) : Enumerable.Empty<View> ());

		static View Find (string target)
		{
			foreach (var root in Roots ())
				if (View.FindByIdName (root, target) is View byId)
					return byId;
			foreach (var root in Roots ())
				if (FindByText (root, target) is View byText)
					return byText;
			return null;
		}

		/// <summary>The first visible view of the type, depth first.</summary>
		static T First<T> (View v) where T : View
		{
			if (v == null || v.Visibility != ViewStates.Visible || v is T)
				return v as T;
			for (int i = 0; v is ViewGroup g && i < g.ChildCount; i++)
				if (First<T> (g.GetChildAt (i)) is T found)
					return found;
			return null;
		}

		static View FindByText (View v, string text)
		{
			if (v == null || v.Visibility != ViewStates.Visible)
				return null;
			if (v is TextView t && string.Equals (t.Text?.Trim (), text, StringComparison.OrdinalIgnoreCase)
				|| v is SearchView s && string.Equals (s.QueryHint, text, StringComparison.OrdinalIgnoreCase))
				return v;
			if (v is ImageView img && img.ImageResource != 0 && string.Equals ("img:" + Android.Content.Res.ResourceTable.NameOf (img.ImageResource), text, StringComparison.OrdinalIgnoreCase))
				return v;
			if (v is ViewGroup g)
				for (int i = 0; i < g.ChildCount; i++)
					if (FindByText (g.GetChildAt (i), text) is View found)
						return found;
			return null;
		}

		/// <summary>A tab shows its texts, or else the names of its icons.</summary>
		static string TabText (ActionBar.Tab tab)
		{
			var sb = new StringBuilder ();
			View.Describe (tab.CustomView, sb, 0);
			var texts = Regex.Matches (sb.ToString (), "\"([^\"]+)\"").Select (m => m.Groups [1].Value).ToList ();
			if (texts.Count == 0)
				texts = Regex.Matches (sb.ToString (), @"img:(\S+)").Select (m => m.Groups [1].Value).ToList ();
			return string.Join (" ", texts);
		}

		static string OnUi (Func<string> action) => DeviceHost.Run (action);

		/// <summary>What the phone shows now, as text.</summary>
		public string Screen () => DeviceHost.Run (() => {
			var sb = new StringBuilder ();
			var activity = DeviceHost.Current;
			sb.Append ("[activity] ").AppendLine (activity?.GetType ().Name ?? "(none: home screen)");
			var bar = activity?.ActionBar;
			if (bar != null && bar.TabCount > 0)
				sb.Append ("[tabs] ").AppendLine (string.Join (" | ", Enumerable.Range (0, bar.TabCount)
					.Select (i => (bar.GetTabAt (i) == bar.SelectedTab ? "*" : "") + i + " " + TabText (bar.GetTabAt (i)))));
			if (!string.IsNullOrEmpty (bar?.Title))
				sb.Append ("[title] ").Append (bar.Title).AppendLine (string.IsNullOrEmpty (bar.Subtitle) ? "" : " | " + bar.Subtitle);
			View.Describe (activity?.ContentView, sb, 1);
			foreach (var w in WindowManagerImpl.Windows.ToList ()) {
				sb.AppendLine ("[overlay]");
				View.Describe (w, sb, 1);
			}
			foreach (var d in Showing ()) {
				sb.Append ("[dialog] ").AppendLine (d.Title);
				if (d is AlertDialog a && !string.IsNullOrEmpty (a.Message))
					sb.Append ("  ").AppendLine (a.Message);
				View.Describe (d.ContentView, sb, 1);
				if (d is AlertDialog b && b.Buttons.Count > 0)
					sb.Append ("  buttons: ").AppendLine (string.Join (" ", b.Buttons.Values.Select (x => "[" + x.Text + "]")));
			}
			if ((PopupMenu.Showing?.Menu as MenuBuilder)?.Items is var items && items != null)
				sb.Append ("[popup menu] ").AppendLine (string.Join (" | ", items.Cast<MenuItemImpl> ().Where (i => i.IsVisible).Select (i => i.Title)));
			lock (Toast.Shown) {
				foreach (var t in Toast.Shown.Skip (toastsSeen))
					sb.Append ("[toast] ").AppendLine (t);
				toastsSeen = Toast.Shown.Count;
			}
			if (Android.Content.ClipboardManager.Copies > copiesSeen)
				sb.Append ("[clipboard] ").AppendLine (Android.Content.ClipboardManager.Copied?.Replace ("\n", "\\n"));
			copiesSeen = Android.Content.ClipboardManager.Copies;
			foreach (var n in DeviceHost.Notifications)
				sb.Append ("[notification ").Append (n.Id).Append ("] ").Append (n.Title).Append (": ").AppendLine (n.Text);
			var left = DeviceHost.ExternalIntents;
			foreach (var l in left.Skip (leftSeen)) {
				sb.Append ("[left app] ").Append (l.Intent.Action).Append (' ').Append (l.Intent.Data?.ToString ());
				// a chooser: what it offers, with the file it attaches
				if (l.Intent.GetParcelableExtra (Android.Content.Intent.ExtraIntent) is Android.Content.Intent target)
					sb.Append (target.Action).Append (' ').Append (target.Data?.ToString ()).Append (target.GetParcelableExtra (Android.Content.Intent.ExtraStream) is Java.Lang.Object file ? " " + file : "");
				sb.AppendLine ();
			}
			leftSeen = left.Count;
			if (Dialer.Current is Dialer.Call call)
				sb.Append ("[call] ").Append (call.Incoming ? "from " : "to ").Append (call.Number).Append (' ').AppendLine (Dialer.State.ToString ());
			if (Android.Media.AudioTrack.Played > 0)
				sb.Append ("[speaker] ").Append (Android.Media.AudioTrack.Played).AppendLine (" bytes played");
			var crashes = DeviceHost.Crashes;
			foreach (var c in crashes.Skip (crashesSeen))
				sb.Append ("[crash] ").AppendLine (c.GetType ().Name + ": " + c.Message);
			crashesSeen = crashes.Count;
			return sb.ToString ();
		});

		public void Dispose () => DeviceHost.Kill ();
	}
}
