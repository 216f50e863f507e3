/*
 * Binds a flat array of menu entries to an Android list, choosing a row look from each entry's
 * Menutype string. Entries of type "1" become short section headers. Every other entry becomes a
 * full row, and type "3" rows also get swipe actions through LayoutHelper. Row heights are derived
 * from LayoutHelper.rowheight, and colours come from LayoutHelper.GetColor. SettMenuActiveInactive
 * changes an entry's Active flag, and GetView reads that flag to pick the row icon the next time
 * the row is built.
 */
using System;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Graphics;
using Cybebex;
using TeltaLix;
using GartaTec;

namespace AlleDor
{
	/// <summary>
	/// Also implements ICybebexDataSoource; OnResume and OnPause satisfy that contract with empty
	/// bodies.
	/// </summary>
	public class MenuAdapter : BaseAdapter<ClientMenu.menu>,ICybebexDataSoource
	{
		/// <summary>
		/// May be null, in which case Count reports 0; the indexer, GetItemViewType and GetView
		/// index it directly and expect a non-null array.
		/// </summary>
		public ClientMenu.menu[] items;
		/// <summary>
		/// Returned by GetItemViewType, with TYPE_SECTION_ITEM, to tell header entries from normal
		/// entries.
		/// </summary>
		const int TYPE_SECTION_HEADER = 0;
		const int TYPE_SECTION_ITEM = 1;
		Activity context;

		public void OnResume() {
		}

		public void OnPause() {
		}

		public MenuAdapter(Activity context, ClientMenu.menu[] items) : base()
		{
			this.context = context;
			this.items = items;
		}
		public override long GetItemId(int position)
		{
			// The id is simply the position, so ids change if the array is reordered.
			return position;

		}
		public override ClientMenu.menu this[int position]
		{
			get { return items[position]; }
		}

		public override int Count
		{
			get
			{ 
				if (items == null) {
					return 0;
				}
				return items.Count<ClientMenu.menu>();
				
			}
		}

		/// <summary>
		/// Searches top-level entries, their menu1 children and grandchildren, matching by name,
		/// and sets Active on the first hit only before returning true. Deeper levels are not
		/// searched. Equals is called on each visited entry's name, so those names must be
		/// non-null.
		/// </summary>
		public bool SettMenuActiveInactive(ClientMenu.menu menuin,bool active)
		{
			if (items != null && items.Count<ClientMenu.menu>() > 0) {
				foreach (ClientMenu.menu c in items) {
					if (c.name.Equals (menuin.name)) {
						c.Active = active;
						return true;
					}
					if (c.menu1 != null && c.menu1.Count>0) {
						foreach (ClientMenu.menu e in c.menu1) {
							if (e.name.Equals(menuin.name)){
								e.Active =  active;
								return true;
							}
							if (e.menu1 != null && e.menu1.Count>0) {
								foreach (ClientMenu.menu i in e.menu1) {
									if (i.name.Equals(menuin.name)){
										i.Active =  active;
										return true;
									}

								}
							}
						}
					}
				}
				return false;
			}
			// Also reached when items is null or empty.
			return false;
		}

		public override int GetItemViewType (int position) {
			ClientMenu.menu item = items [position];

			// Only the exact string "1" marks a header; null, blank or any other value counts as a
			// normal item.
			if (!String.IsNullOrWhiteSpace (item.Menutype)) {
				if (item.Menutype.Equals ("1")) {
					return TYPE_SECTION_HEADER;
				}
			}
			return TYPE_SECTION_ITEM;
		}

		public override View GetView (int position, View convertView, ViewGroup parent)
		{
			var item = items [position];
			View view = convertView;
			// Only Menutype "3" uses the MenuRow layout and swipe setup; other non-header entries
			// use MenuRowOrg.
			bool hasSub = (!String.IsNullOrWhiteSpace (item.Menutype) && item.Menutype.Equals ("3"));

			if (!String.IsNullOrWhiteSpace (item.Menutype) && item.Menutype.Equals ("1")) {
				// A new view is inflated on every call, so the passed convertView is replaced
				// rather than reused.
				view = context.LayoutInflater.Inflate (CybebexRes.getResId ("SectionHeader", context, CybebexRes.ResourceTypes.layout), null);
				// Headers are half a normal row tall, for example 50 when rowheight is 100.
				view.LayoutParameters = new AbsListView.LayoutParams (AbsListView.LayoutParams.MatchParent, LayoutHelper.rowheight / 2);
				TextView header = view.FindViewById<TextView> (CybebexRes.getResId ("Text1", context, CybebexRes.ResourceTypes.id));
				header.Text = item.str_resource.translate ();
				header.SetBackgroundColor (LayoutHelper.GetColor (27));
				// Attaching a handler makes the header text clickable, so a tap on it only writes
				// a log entry.
				header.Click += delegate {
					Logging.WriteLogEntry ("Click override",0,true);
				};
					
			} else {
				if (!hasSub) {
					view = context.LayoutInflater.Inflate (CybebexRes.getResId ("MenuRowOrg", context, CybebexRes.ResourceTypes.layout), null);
				} else {
					view = context.LayoutInflater.Inflate (CybebexRes.getResId ("MenuRow", context, CybebexRes.ResourceTypes.layout), null);					
				}

				// The message counter in the row layout is always hidden here.
				view.FindViewById<TextView> (CybebexRes.getResId ("totalmessages", context, CybebexRes.ResourceTypes.id)).Visibility = ViewStates.Gone;
				ImageView img = view.FindViewById<ImageView> (CybebexRes.getResId ("Image", context, CybebexRes.ResourceTypes.id));
				TextView text = view.FindViewById<TextView> (CybebexRes.getResId ("Text1", context, CybebexRes.ResourceTypes.id));
				TextView desc = view.FindViewById<TextView> (CybebexRes.getResId ("Text2", context, CybebexRes.ResourceTypes.id));
				ImageView menutag = view.FindViewById<ImageView> (CybebexRes.getResId ("menutag", context, CybebexRes.ResourceTypes.id));
				ImageView fordItem = view.FindViewById<ImageView> (CybebexRes.getResId ("hasformitem", context, CybebexRes.ResourceTypes.id));
				LinearLayout swipeLayer = view.FindViewById<LinearLayout> (CybebexRes.getResId ("front", context, CybebexRes.ResourceTypes.id));
				LinearLayout sideLayouer = view.FindViewById<LinearLayout> (CybebexRes.getResId ("back", context, CybebexRes.ResourceTypes.id));

				if (hasSub) {
					// With rowheight 100 the front and back layers are 120 tall; they are enlarged
					// again below if the info text shows.
					swipeLayer.LayoutParameters = new FrameLayout.LayoutParams (FrameLayout.LayoutParams.MatchParent, (int)(LayoutHelper.rowheight * 1.2));
					sideLayouer.LayoutParameters = new FrameLayout.LayoutParams (FrameLayout.LayoutParams.MatchParent, (int)(LayoutHelper.rowheight * 1.2));
					swipeLayer.SetBackgroundColor (LayoutHelper.GetColor (2));
				}
				view.LayoutParameters = new AbsListView.LayoutParams (AbsListView.LayoutParams.MatchParent, (int)(LayoutHelper.rowheight * 1.2));
				img.Visibility = ViewStates.Visible;
				menutag.Visibility = ViewStates.Visible;
				desc.Visibility = ViewStates.Visible;
				menutag.Visibility = ViewStates.Visible;
				view.SetBackgroundColor (LayoutHelper.GetColor (2));
				// Read for every row; preset-rule entries may override it further down.
				bool hideInfoText = "HIDEINFOTEXTMENU".GetConfBool ();
				#region submenu indication
				if (item.HasSubMenuOrFormItem ()) {
					fordItem.Visibility = ViewStates.Visible;
				} else {
					fordItem.Visibility = ViewStates.Gone;
				}
				#endregion
				#region Animation on post
				int imgres = 0;
				// Active entries show the activityanim drawable instead of the icon chosen by
				// LoadMenu.CheckImageResource.
				if (item.Active) {
					imgres = CybebexRes.getResId ("activityanim", context, CybebexRes.ResourceTypes.drawable);
				} else {
					imgres = CybebexRes.getResId (LoadMenu.CheckImageResource (item), context, "drawable");
				}
				
				img.SetImageResource (imgres);
				#endregion
				if (hasSub) {
					// For presetrule 1, swipe mode 3 applies when Static and timeid are 0 and
					// companyrule is false, mode 5 when timeid is nonzero, and mode 4 when Static
					// is nonzero. Static 0 with companyrule true sets up no swipe.
					if (item.presetrule == 1) {
						if (item.Static == 0 && (item.timeid == 0 && item.companyrule == false)) {
							LayoutHelper.SetupSwipeCell (context, view, 3, item);
						} else if (item.Static == 0 && (item.timeid != 0 && item.companyrule == false)) {
							LayoutHelper.SetupSwipeCell (context, view, 5, item);
						} else if (item.Static != 0) {
							LayoutHelper.SetupSwipeCell (context, view, 4, item);
						} 
					} else {
						// Any other presetrule value uses swipe mode 0.
						LayoutHelper.SetupSwipeCell (context, view, 0, item);
					}
				}
				#region check for infotext and cast to right size
				text.SetLines (1);
				text.Text = item.str_resource.translate ().Trim ();
				desc.Text = item.infotext.translate ();

				if (item.presetrule == 1) {
					// Timed or static preset entries always show their info text. activated 1
					// draws them opaque; any other value draws them dimmed to half alpha.
					if ((item.timeid != 0 || item.Static != 0)) {
						hideInfoText = false;
						String inText = item.infotext.translate ();
						desc.Text = inText;
						if (item.activated == 1) {
							text.SetTextColor (LayoutHelper.GetColor (0));
							text.Alpha = 1.0f;
							img.Alpha = 1.0f;
							desc.Alpha = 1.0f;
						} else {
							text.SetTextColor (LayoutHelper.GetColor (7));
							text.Alpha = 0.5f;
							img.Alpha = 0.5f;
							desc.Alpha = 0.5f;
						}
					}
				}
				// With no description the title may use two lines; otherwise the row grows to 1.5
				// rows, for example 150 when rowheight is 100.
				if (hideInfoText) {
					desc.Visibility = ViewStates.Gone;
					text.SetLines (2);
				} else {
					//set this for all grid
					view.LayoutParameters = new AbsListView.LayoutParams (AbsListView.LayoutParams.MatchParent, (int)(LayoutHelper.rowheight * 1.5));
					if (hasSub) {
						swipeLayer.LayoutParameters = new FrameLayout.LayoutParams (FrameLayout.LayoutParams.MatchParent, (int)(LayoutHelper.rowheight * 1.5));
						sideLayouer.LayoutParameters = new FrameLayout.LayoutParams (FrameLayout.LayoutParams.MatchParent, (int)(LayoutHelper.rowheight * 1.5));
					}
				}
				#endregion
				#region Menu tag
				
				string resultmenutag = string.Empty;
				if (menutag != null) {
					// GetMenuTagImage reports whether a tag applies and writes the drawable name
					// into resultmenutag through ref.
					if (MobComm.GetMenuTagImage (item, ref resultmenutag, ConfClass.osid)) {
						menutag.SetImageResource (CybebexRes.getResId (resultmenutag, context, "drawable"));
						menutag.Visibility = ViewStates.Visible;
					} else {
						menutag.Visibility = ViewStates.Gone;
					}
				} 
				#endregion
				// Set after the tag lookup, so the tag ends up hidden whatever the lookup
				// returned.
				menutag.Visibility = ViewStates.Gone;
			}
			return view;
		}
	}
}
