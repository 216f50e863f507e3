/*
 * Static helpers for the Android user interface: they build views in code, apply the light or dark
 * theme, size icons and tabs for the screen density, and manage the overlay card shown for an
 * incoming call. Colours and themes come from ConfClass on each call, chosen by its LIGHTTHEME
 * setting, so most methods need the configuration loaded first. The class shares state through
 * static fields: GetDensity sets DensityType, which GetCalculatedIconSize reads; the res_*line
 * fields must be set before StatusLineFromAvailability is used; lmain holds the one overlay that
 * is on screen. Swipe buttons built by SetupSwipeCell report clicks through onSwipeActionclicked,
 * which SetupSwipeCallBack and RemoveSwipeCallBack manage.
 */
using System;
using System.Linq;
using Android.Content;
using Android.Views;
using Android.Widget;
using System.Collections.Generic;
using Android.Graphics.Drawables;
using System.Runtime.CompilerServices;
using FortySevenDeg.SwipeListView;
using Android.Graphics;
using Android.Views.InputMethods;
using Android.App;
using Android.Text;
using Android.Net;
using Android.Util;
using Android.Media;
using TeltaLix;
using static TeltaLix.MobComm;
using AlleDor;

namespace Cybebex
{
	public static partial class LayoutHelper
	{
		#region LayoutHelpers

		/// <summary>
		/// Codes for screen density buckets, in rising order; GetDensity stores one in DensityType
		/// and GetCalculatedIconSize picks a scale factor from it.
		/// </summary>
		public static class DensityTypes
		{
			/// <summary>
			/// The default value of DensityType until GetDensity runs; with it
			/// GetCalculatedIconSize returns the size unscaled.
			/// </summary>
			public const int Unknown = 0;
			public const int Low = 1;
			public const int Medium = 2;
			public const int High = 3;
			public const int Xhigh = 4;
			public const int Xxhigh = 5;
			public const int Xxxhigh = 6;
		}

		/// <summary>
		/// Badge views for each tab, kept in static fields so code outside the tab bar can reach a
		/// badge and update its count.
		/// </summary>
		public static class TabBarItems
		{
			public static TextView DialPad_badge;
			public static TextView Hanvisning_badge;
			public static TextView Collegues_badge;
			public static TextView MyStatus_badge;
			public static TextView Chat_badge;
			public static TextView Tasks_badge;
			public static TextView Functions_badge;
			public static TextView Sessions_badge;
		}

		#endregion LayoutHelpers

		#region SettingsMenus
		/// <summary>
		/// Signature of swipe button handlers: type gets the CybebexSwipeAction's swipeaction code
		/// and position gets the static swipeposition as it is when the button is clicked.
		/// </summary>
		public delegate void SwipeCallBack(int type, int position);

		public static ColorDrawable viewbackgrounddrawable = null;

		/// <summary>
		/// Handlers for swipe button clicks. SetupSwipeCell's click lambdas check this for null
		/// before they invoke it, so a click with no handler does nothing.
		/// </summary>
		public static LayoutHelper.SwipeCallBack onSwipeActionclicked;

		/// <summary>
		/// Row position passed to the swipe handlers. Click lambdas read this field when the click
		/// happens, not when the button is set up, so it has to be updated before the click.
		/// </summary>
		public static int swipeposition = 0;

		/// <summary>
		/// Root view of the incoming call overlay while it is attached to the window manager; null
		/// when no overlay is on screen.
		/// </summary>
		internal static LinearLayout lmain;

		public static int rowheight;

		public static View loaddata;

		/// <summary>
		/// Density bucket set by GetDensity and read by GetCalculatedIconSize.
		/// </summary>
		public static int DensityType;

		public static int actionbarsize;

		/// <summary>
		/// The res_* fields hold drawable resource ids. StatusLineFromAvailability returns the line
		/// fields without checking them, so they must be assigned first; until then they are 0.
		/// </summary>
		public static int res_user;

		public static int res_whiteline;

		public static int res_redline;

		public static int res_greenline;

		public static int res_blueline;

		public static int res_yellowline;

		#region menuitems

		/// <summary>
		/// Menu group ids. RemoveActionBarItems removes every item whose GroupId equals
		/// ACTIONGROUP.
		/// </summary>
		public static class MenuItemGroups
		{
			public const int HOMEICON = 0;
			public const int MENUGROUP = 1;
			public const int ACTIONGROUP = 2;
			public const int PERSISTANT = 3;
		}

		/// <summary>
		/// Icon kinds for GetIconSize; only ActionBar has a size, and any other value gets 0.
		/// </summary>
		public static class IconTypes
		{
			public const int ActionBar = 1;
		}

		public static class MenuActionItemIds

		{
			public const int MAINICON = 0;
			public const int DEPARTMENT = 2;
			public const int FAVOURITES = 3;
			public const int COLLEGUEMAPS = 4;
			public const int SEARCHCOLLEGUES = 5;
			public const int MYMESSAGES = 6;
			public const int DIRECTORYSOURCE = 7;
			public const int PINNEDMESSAGES = 8;
			public const int CREATECHAT = 9;

			public const int COLLEGUEORDER = 10;
			public const int LOGINALLGROUPS = 11;
			public const int LOGOUTALLGROUPS = 12;

			public const int CALLOGSORT = 13;
			public const int MEXONMEXOFF = 14;
			public const int HIDEUNHIDEMESSAGES = 15;
			public const int ADMINURL = 16;
			public const int TRANSFERCALL = 17;
			public const int LISTENTOSESSION = 18;
		}

		#endregion menuitems

		#endregion SettingsMenus

		/// <summary>
		/// Adds the handler with += on top of any already registered, and overwrites swipeposition
		/// for every handler.
		/// </summary>
		public static void SetupSwipeCallBack(LayoutHelper.SwipeCallBack _onSwipeActionclicked, int _swipeposition)
		{
			swipeposition = _swipeposition;
			onSwipeActionclicked += _onSwipeActionclicked;
		}

		/// <summary>
		/// After the -=, the delegate is set to null, which clears every subscriber and not only
		/// the one passed in.
		/// </summary>
		public static void RemoveSwipeCallBack(LayoutHelper.SwipeCallBack _onSwipeActionclicked)
		{
			onSwipeActionclicked -= _onSwipeActionclicked;
			onSwipeActionclicked = null;
		}

		/// <summary>
		/// Passes its arguments to ServerWebView through static fields before the activity starts,
		/// so they must be set before StartActivity and a second call overwrites them. The icon is
		/// resolved by drawable name.
		/// </summary>
		public static void ShowWebPage(string url, string title, string iconres, byte[] picdata = null, int requestcode = 0, bool incomingcall = false)
		{
			Intent intent = new Intent(AndroidHelpers.mainactivity, typeof(ServerWebView));
			ServerWebView.URL = url;
			ServerWebView.TitleHeader = title;
			ServerWebView.picdata = picdata;
			ServerWebView.IncomingCall = incomingcall;
			ServerWebView.iconres = CybebexRes.getResId(iconres, AndroidHelpers.mainactivity, "drawable");

			// A requestcode of 0 means no result is wanted; any other value is returned to
			// mainactivity's result handler.
			if (requestcode != 0)
			{
				AndroidHelpers.mainactivity.StartActivityForResult(intent, requestcode);
			}
			else
			{
				AndroidHelpers.mainactivity.StartActivity(intent);
			}
		}

		/// <summary>
		/// Returns an AlertDialog builder whose context is themed with the named style, by default
		/// "Popup".
		/// </summary>
		public static Android.App.AlertDialog.Builder CreateAlert(Context context, string stylename = "Popup")
		{
			return new Android.App.AlertDialog.Builder(ContextWrap(context, stylename));
		}

		public static ContextThemeWrapper ContextWrap(Context context, string stylename = "Popup")
		{
			// The style is looked up by name at run time through CybebexRes, so any style name in
			// the app's resources can be passed.
			int themeid = CybebexRes.getResId(stylename, context, "style");
			return new ContextThemeWrapper(context, themeid);
		}

		/// <summary>
		/// A null view is ignored.
		/// </summary>
		public static void SetDefaultBackground(View view)
		{
			if (view != null)
			{
				view.SetBackgroundColor(LayoutHelper.GetColor(ColorTypes.ViewBackGround2));
			}
		}

		/// <summary>
		/// Takes the incoming call overlay off the screen. If RemoveView throws, the exception is
		/// swallowed and lmain stays set, so a later call tries again.
		/// </summary>
		public static void RemoveIncomingCallPopup(CybebexServiceV2 Instance)
		{
			IWindowManager wm = Instance.GetSystemService("window").JavaCast<IWindowManager>();
			if (wm != null)
			{
				if (lmain != null)
				{
					try
					{
						wm.RemoveView(lmain);
						lmain = null;
					}
					catch (Exception)
					{
					}
				}
			}
		}

		/// <summary>
		/// Builds the incoming call card in code and adds it to the window manager as an overlay
		/// above other apps. A shown card is removed first, so only one exists at a time. Any
		/// exception is logged and no popup is shown.
		/// </summary>
		public static void IncomingCallPopup2(CybebexServiceV2 Instance, string name, string number, UserStatus us = null, string type = "", string acdfloat = "")
		{
			Logging.WriteLogEntry($"IncomingCallPopup {name} {number}");
			try
			{
				// mcbuser records whether the caller passed a UserStatus. Only then is the user's
				// id put into the Lookup intent; a user found through CallerLookup is used just
				// for the picture and name.
				bool mcbuser = true;
				// The type string is converted with ToInt; the value 1 enables the name fallback
				// further down.
				int itype = type.ToInt();
				if (us == null)
				{
					mcbuser = false;
					us = ConfClass.CallerLookup(number);
				}

				IWindowManager wm = Instance.GetSystemService("window").JavaCast<IWindowManager>();

				// NotFocusable and NotTouchModal let key input and touches outside the card reach
				// the apps behind it.
				WindowManagerLayoutParams localLayoutParams = new WindowManagerLayoutParams
				(
					WindowManagerLayoutParams.MatchParent,
					WindowManagerLayoutParams.MatchParent,
					WindowManagerTypes.PriorityPhone,
					WindowManagerFlags.NotFocusable | WindowManagerFlags.NotTouchModal,
					Format.Transparent
				);

				DisplayMetrics metrics = Instance.Resources.DisplayMetrics;

				// The card size comes from the screen size. For 1080 x 1920 pixels: minus = 72,
				// height = 960 + 72 = 1032, width = 1080 - 144 = 936, and the picture box below is
				// 468 pixels square.
				int minus = metrics.WidthPixels / 15;
				localLayoutParams.Height = metrics.HeightPixels / 2 + minus;

				localLayoutParams.Width = metrics.WidthPixels - minus * 2;
				localLayoutParams.X = 0;
				localLayoutParams.Y = 0;
				// This replaces the Transparent format given in the constructor.
				localLayoutParams.Format = Format.Translucent;

				int newwidth = localLayoutParams.Width / 2;
				// Keeps one overlay at a time: a card still showing is removed before lmain is
				// replaced.
				if (lmain != null)
				{
					RemoveIncomingCallPopup(Instance);
				}
				lmain = new LinearLayout(Instance);
				lmain.LayoutParameters = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);
				lmain.SetBackgroundColor(GetColor(7));

				LinearLayout mainpop = new LinearLayout(Instance);
				LinearLayout.LayoutParams lp2 = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.MatchParent);
				lp2.SetMargins(5, 5, 5, 5);
				mainpop.LayoutParameters = lp2;

				LinearLayout pic = new LinearLayout(Instance);
				LinearLayout.LayoutParams lpic = new LinearLayout.LayoutParams(newwidth, newwidth);
				lpic.Gravity = GravityFlags.CenterHorizontal;
				lpic.SetMargins(0, minus, 0, 0);
				pic.LayoutParameters = lpic;

				ImageView img = new ImageView(Instance);
				// Picture order: the phone book picture, then a remote picture fetched from
				// imagelocation on this thread, then the default "user" drawable when there is no
				// user or neither picture is set.
				if (us != null && us.phonebookpic != null)
				{
					img.SetImageBitmap(BitmapHelpers.FromByteArray(us.phonebookpic));
				}
				else if (us != null && us.imagelocation != null)
				{
					img.SetImageBitmap(BitmapHelpers.FromByteArray(ConfClass.GetRemotePicture(us.imagelocation)));
				}
				else
				{
					img.SetImageResource(CybebexRes.getResId("user", Instance, "drawable"));
				}

				// For type 1 with a known user, a blank name is replaced by the user's name before
				// the text is built.
				if (itype == 1 && us != null)
				{
					if (string.IsNullOrWhiteSpace(name))
					{
						name = us.Name;
					}
				}
				img.LayoutParameters = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.MatchParent);
				img.SetScaleType(ImageView.ScaleType.FitXy);
				pic.AddView(img);

				pic.SetGravity(GravityFlags.CenterHorizontal);
				mainpop.AddView(pic);

				LinearLayout info = new LinearLayout(Instance);
				LinearLayout.LayoutParams lpinfo = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.WrapContent, LinearLayout.LayoutParams.WrapContent);
				lpinfo.SetMargins(0, 10, 0, 10);
				lpinfo.Gravity = GravityFlags.CenterHorizontal;

				info.LayoutParameters = lpinfo;

				TextView text = new TextView(Instance);

				text.Gravity = GravityFlags.Center;

				// The name and number go into the HTML text as they are, so characters such as "<"
				// inside them are read as markup.
				text.TextFormatted = (Html.FromHtml("Incoming call from<br><b>" + name + "</b><br><b>" + number + "</b>"));
				text.SetTextColor(GetColor(ColorTypes.TextColor));
				info.AddView(text);
				mainpop.AddView(info);

				LinearLayout buttons = new LinearLayout(Instance);
				LinearLayout.LayoutParams lpbut = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.WrapContent, LinearLayout.LayoutParams.WrapContent);


				lpbut.Gravity = GravityFlags.CenterHorizontal;
				buttons.LayoutParameters = lpbut;

				Button lookup = new Button(Instance);
				lookup.Text = "Lookup";

				lookup.LayoutParameters = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.WrapContent);
				// Lookup closes the card and opens the app through its own launch intent, passing
				// the caller's name and number as extras; NewTask is set because the call comes
				// from a service context. If the package has no launch intent, only the card is
				// closed.
				lookup.Click += (sender, e) =>
				{
					RemoveIncomingCallPopup(Instance);

					Intent NewIntent = Instance.PackageManager.GetLaunchIntentForPackage(Instance.Application.PackageName);
					if (NewIntent != null)
					{
						NewIntent.AddFlags(ActivityFlags.NewTask);
						NewIntent.PutExtra("incomincallname", name);
						NewIntent.PutExtra("incomincallnumber", number);
						if (mcbuser && us != null && us.userid != null)
						{
							NewIntent.PutExtra("incomincalluserid", us.userid);
						}
						Instance.StartActivity(NewIntent);
					}
				};
				buttons.AddView(lookup);

				buttons.SetGravity(GravityFlags.CenterHorizontal);
				mainpop.AddView(buttons);

				mainpop.SetBackgroundColor(GetColor(ColorTypes.ViewBackGround));
				mainpop.Orientation = Orientation.Vertical;

				// Tapping the card removes the overlay. Unlike RemoveIncomingCallPopup this has no
				// try/catch, and wm and lmain are checked only for null.
				mainpop.Click += (sender, e) =>
				{
					if ((wm != null) && (lmain != null))
					{
						wm.RemoveView((View)lmain);
						lmain = null;
					}
				};

				lmain.AddView(mainpop);

				// The card only appears here, after every child view is built; an exception
				// earlier means nothing is added.
				wm.AddView(lmain, localLayoutParams);


			}
			catch (Exception e)
			{
				Logging.WriteLogEntry(e, "IncomingCallPopup2");
			}
		}

		/// <summary>
		/// Fills a list row's swipe buttons. It reads actions for the item type from the object in
		/// sr, then shows up to four buttons named swipebutton0..3 (or the image buttons
		/// swipeimagebutton0..3) and hides the rest. sr has to be the type that matches the item
		/// type, or the cast throws.
		/// </summary>
		public static void SetupSwipeCell(Context context, View view, int type, object sr = null)
		{
			LinearLayout swipelayer = view.FindViewById<LinearLayout>(CybebexRes.getResId("back", context, CybebexRes.ResourceTypes.id));
			LinearLayout frontlayer = view.FindViewById<LinearLayout>(CybebexRes.getResId("front", context, CybebexRes.ResourceTypes.id));
			frontlayer.SetBackgroundColor(LayoutHelper.GetColor(ColorTypes.ViewBackGround2));

			List<CybebexSwipeAction> swipeActions = null;

			// Types with no case leave swipeActions null, so the loop below hides every button.
			switch (type)
			{
				case CybebexSwipeItemTypes.Conversation:
					swipeActions = MobComm.GetConversationSwipeActions((Conversation)sr);
					break;
				case CybebexSwipeItemTypes.Sessions:
					swipeActions = MobComm.GetSessionsSwipeActions((MSession)sr);
					break;
				case CybebexSwipeItemTypes.StatusRow:
					swipeActions = StatusRowTypes.GetSwipeActions((StatusRow)sr);
					break;
				case CybebexSwipeItemTypes.CollegueRow:
					swipeActions = MobComm.GetCollegueSwipeActions((UserStatus)sr);
					break;
				case CybebexSwipeItemTypes.VoiceMailMessage:
					swipeActions = MobComm.GetVoiceMailMessageSwipeActions((ActiveVoiceMail)sr);
					break;
				case CybebexSwipeItemTypes.PresenceBasedQikRule:
				case CybebexSwipeItemTypes.TriggerBasedQikRule:
				case CybebexSwipeItemTypes.ScheduleBasedQikRule:
					swipeActions = MobComm.GetQikRuleSwipeActions((GartaTec.ClientMenu.menu)sr);
					break;
			}

			// Slot i shows action i. With two actions, slots 0 and 1 are shown and slots 2 and 3
			// hidden.
			for (int i = 0; i < 4; i++)
			{
				int viewid = CybebexRes.getResId("swipebutton" + i, context, CybebexRes.ResourceTypes.id);
				int imgbutviewid = CybebexRes.getResId("swipeimagebutton" + i, context, CybebexRes.ResourceTypes.id);
				Button btn = view.FindViewById<Button>(viewid);
				ImageButton imagebtn = null;
				// An image button is only looked up when its resource id resolves to a positive
				// value; otherwise only the text button is used for that slot.
				if (imgbutviewid > 0)
				{
					imagebtn = view.FindViewById<ImageButton>(imgbutviewid);
				}

				if (swipeActions != null && swipeActions.Count > i)
				{
					// swipeaction is declared inside the loop, so each click lambda captures the
					// action code for its own slot.
					int swipeaction = swipeActions[i].swipeaction;

					// An action that has an icon, in a layout that has the image button, is shown
					// as an image with the text button hidden; otherwise the text button is shown
					// with its translated label.
					if (!String.IsNullOrWhiteSpace(swipeActions[i].icon) && imagebtn != null)
					{
						imagebtn.Visibility = ViewStates.Visible;
						btn.Visibility = ViewStates.Gone;

						// hexcolor is given without "#"; GetHexColor adds it.
						imagebtn.SetBackgroundColor(GetHexColor(swipeActions[i].hexcolor));
						int icon = CybebexRes.getResId(swipeActions[i].icon, context, CybebexRes.ResourceTypes.drawable);
						imagebtn.SetImageResource(icon);
						// Each call adds another Click handler to the same button, so a row view
						// that is set up twice invokes the callback twice per click.
						imagebtn.Click += (sender, e) =>
						{
							if (LayoutHelper.onSwipeActionclicked != null)
							{
								LayoutHelper.onSwipeActionclicked(swipeaction, swipeposition);
							}
						};
					}
					else
					{
						btn.SetBackgroundColor(GetHexColor(swipeActions[i].hexcolor));
						btn.Visibility = ViewStates.Visible;
						if (imagebtn != null)
						{
							imagebtn.Visibility = ViewStates.Gone;
						}
						btn.Text = swipeActions[i].text.translate();
						btn.Click += (sender, e) =>
						{
							if (LayoutHelper.onSwipeActionclicked != null)
							{
								LayoutHelper.onSwipeActionclicked(swipeaction, swipeposition);
							}
						};
					}
				}
				else
				{
					btn.Visibility = ViewStates.Gone;
					if (imagebtn != null)
					{
						imagebtn.Visibility = ViewStates.Gone;
					}
				}
			}
		}

		/// <summary>
		/// Runs the action on the UI thread through mainactivity.
		/// </summary>
		internal static void OnUiThread(Action p)
		{
			MRunOnUiThread.Run(AndroidHelpers.mainactivity, p, "OnUiThread");
		}

		#region GUIElements

		public static void UpdateUserStatus(UserStatus coll3)
		{
		}

		/// <summary>
		/// Returns the drawable id of the row selector for the active theme. Light is used when
		/// AppSettings.Settings is null, because the theme setting cannot be read then.
		/// </summary>
		public static int GetBackgroundSelector(Context context)
		{
			int backgroundselector = 0;
			if (AppSettings.Settings != null)
			{
				if (ConfClass.GetConfBool(ConfClass.LIGHTTHEME))
				{
					backgroundselector = CybebexRes.getResId("background_selector_light", context, CybebexRes.ResourceTypes.drawable);
				}
				else
				{
					backgroundselector = CybebexRes.getResId("background_selector_dark", context, CybebexRes.ResourceTypes.drawable);
				}
			}
			else
			{
				backgroundselector = CybebexRes.getResId("background_selector_light", context, CybebexRes.ResourceTypes.drawable);
			}
			return backgroundselector;
		}

		/// <summary>
		/// Applies the splash theme to the context, chosen by the LIGHTTHEME setting when settings
		/// are loaded, otherwise by AndroidHelpers.GetLighTheme. It must run before the context
		/// inflates any views for the theme to apply.
		/// </summary>
		public static bool SetSplashContextTheme(Context context, string themelight = "Theme.SplashLight", string themedark = "Theme.Splash")
		{
			bool lightTheme = true;

			if (AppSettings.Settings != null)
			{
				if (ConfClass.GetConfBool(ConfClass.LIGHTTHEME))
				{
					lightTheme = true;
					context.SetTheme(CybebexRes.getResId(themelight, context, CybebexRes.ResourceTypes.style));
				}
				else
				{
					lightTheme = false;
					context.SetTheme(CybebexRes.getResId(themedark, context, CybebexRes.ResourceTypes.style));
				}
			}
			else
			{
				if (AndroidHelpers.GetLighTheme())
				{
					context.SetTheme(CybebexRes.getResId(themelight, context, CybebexRes.ResourceTypes.style));
				}
				else
				{
					context.SetTheme(CybebexRes.getResId(themedark, context, CybebexRes.ResourceTypes.style));
				}
			}
			return lightTheme;
		}

		/// <summary>
		/// The view's LayoutParameters must be MarginLayoutParams (or a subclass) or the cast
		/// throws. RequestLayout makes the new margins apply.
		/// </summary>
		public static void setMargins(View v, int l, int t, int r, int b)
		{
			ViewGroup.MarginLayoutParams p = (ViewGroup.MarginLayoutParams)v.LayoutParameters;

			p.SetMargins(l, t, r, b);

			v.RequestLayout();
		}

		/// <summary>
		/// Returns a copy of the inflater bound to a context themed for day or night, so views
		/// inflated through it use that theme. frag.Activity must be available, as the style is
		/// resolved through it.
		/// </summary>
		public static LayoutInflater SetContextTheme(Android.App.Fragment frag, LayoutInflater inflater, string overrideday = "AppThemeDay", string overridenight = "AppThemeNight")
		{
			int theme = 0;
			if (ConfClass.GetConfBool(ConfClass.LIGHTTHEME))
			{
				theme = CybebexRes.getResId(overrideday, frag.Activity, CybebexRes.ResourceTypes.style);
			}
			else
			{
				theme = CybebexRes.getResId(overridenight, frag.Activity, CybebexRes.ResourceTypes.style);
			}

			Context contextThemeWrapper = new ContextThemeWrapper(frag.Activity, theme);
			return inflater.CloneInContext(contextThemeWrapper);
		}

		/// <summary>
		/// Sets the day or night theme on the context itself; like SetSplashContextTheme, it must
		/// run before views are inflated.
		/// </summary>
		public static void SetContextTheme(Context context, string overrideday = "AppThemeDay", string overridenight = "AppThemeNight")
		{
			int theme = 0;
			if (ConfClass.GetConfBool(ConfClass.LIGHTTHEME))
			{
				theme = CybebexRes.getResId(overrideday, context, CybebexRes.ResourceTypes.style);
			}
			else
			{
				theme = CybebexRes.getResId(overridenight, context, CybebexRes.ResourceTypes.style);
			}
			context.SetTheme(theme);
		}

		/// <summary>
		/// Shrinks the button's left compound drawable (index 0) to a square of heightwidth pixels,
		/// moved down by padding, but only when it is taller than heightwidth. Example: bounds top
		/// 0, heightwidth 40, padding 5 gives a rectangle from top 5 to 45 and left to left + 40.
		/// </summary>
		public static void SetButtonDrawablesLeft(ref Button btn, int heightwidth, int padding)
		{
			Android.Graphics.Drawables.Drawable[] drawables = btn.GetCompoundDrawables();

			if ((drawables.Count() > 0) && (drawables[0].Bounds.Height() > heightwidth))
			{
				Android.Graphics.Rect rect = drawables[0].CopyBounds();
				rect.Top = drawables[0].Bounds.Top + padding;
				rect.Left = drawables[0].Bounds.Left;
				rect.Bottom = rect.Top + heightwidth;
				rect.Right = rect.Left + heightwidth;
				drawables[0].Bounds = rect;
				btn.CompoundDrawablePadding = padding;
			}
		}

		/// <summary>
		/// Adds a filter button to searchfilters for each search type enabled by filtertype, and
		/// returns the new buttons through the ref parameters. A parameter whose type is off is
		/// left as it was. On any exception the user sees a message and the error is logged.
		/// </summary>
		public static void SetupSearchView(Context context,
			ref LinearLayout mSearchBar,
			ref LinearLayout searchfilters,
			ref LinearLayout searchwidget,
			ref SearchView mSearchView,
			ref Button favouriteserchbut,
			ref Button dirsearchbut,
			ref Button allsearchbut,
			ref Button icdgroupsearchbut,
			int filtertype = 0)
		{
			try
			{
				LinearLayout.LayoutParams parms;

				Color backcolor = LayoutHelper.GetColor(ColorTypes.TintColor);
				Color frontcolor = LayoutHelper.GetColor(ColorTypes.TextColor3);


				int dppadding = LayoutHelper.FromDp(context, 1);
				// All filter buttons share one LayoutParams with width 0 and weight 0.25, so each
				// takes an equal share of the row's width; four buttons fill it.
				parms = new LinearLayout.LayoutParams(0, LinearLayout.LayoutParams.MatchParent, 0.25f);
				parms.SetMargins(dppadding, 0, dppadding, 0);
				mSearchView.SetQueryHint("gensearch".translate());
				mSearchView.Visibility = ViewStates.Visible;

				var searchtypes = ConfClass.GetSearchFiltersFromContactFilter(filtertype);
				if (searchtypes.Favourites)
				{
					favouriteserchbut = new Button(context);
					favouriteserchbut.LayoutParameters = parms;
					favouriteserchbut.TextSize = 10;
					favouriteserchbut.SetBackgroundColor(backcolor);
					favouriteserchbut.SetTextColor(frontcolor);
					favouriteserchbut.Text = ConfClass.search_favouritegroup.desc;
					favouriteserchbut.SetPadding(1, 1, 1, 1);
					searchfilters.AddView(favouriteserchbut, parms);
				}

				if (searchtypes.Department)
				{
					dirsearchbut = new Button(context);
					dirsearchbut.LayoutParameters = parms;
					dirsearchbut.TextSize = 10;
					dirsearchbut.Text = ConfClass.search_departments.desc;
					dirsearchbut.SetBackgroundColor(backcolor);
					dirsearchbut.SetTextColor(frontcolor);
					dirsearchbut.SetPadding(1, 1, 1, 1);
					searchfilters.AddView(dirsearchbut, parms);
				}


				if (searchtypes.All)
				{
					allsearchbut = new Button(context);
					allsearchbut.LayoutParameters = parms;
					allsearchbut.TextSize = 10;
					allsearchbut.Text = ConfClass.search_all.desc;
					allsearchbut.SetBackgroundColor(backcolor);
					allsearchbut.SetTextColor(frontcolor);
					allsearchbut.SetPadding(1, 1, 1, 1);
					searchfilters.AddView(allsearchbut, parms);
				}

				if (searchtypes.IcdGroups)
				{
					icdgroupsearchbut = new Button(context);
					icdgroupsearchbut.LayoutParameters = parms;
					icdgroupsearchbut.TextSize = 10;
					icdgroupsearchbut.Text = ConfClass.search_icd.desc;
					icdgroupsearchbut.SetBackgroundColor(backcolor);
					icdgroupsearchbut.SetTextColor(frontcolor);
					icdgroupsearchbut.SetPadding(1, 1, 1, 1);
					searchfilters.AddView(icdgroupsearchbut, parms);
				}
			}
			catch (Exception e)
			{
				MessageBox.Show(context, "Problems setting up searchview " + e.Message);
				Logging.WriteLogEntry(e, "SetupSearchView");
			}
		}

		/// <summary>
		/// Sets up the search view as always expanded with a submit button, and shows the search
		/// bar only while issearching is true.
		/// </summary>
		public static void SetupColleguesViews(
			Context context,
			bool issearching,
			LinearLayout mSearchBar,
			SearchView mSearchView,
			SwipeListView listView,
			ListView listHuntGroups,
			LinearLayout mapview)
		{
			mSearchView.SetIconifiedByDefault(false);
			mSearchView.SubmitButtonEnabled = true;

			if (issearching)
			{
				mSearchBar.Visibility = ViewStates.Visible;
			}
			else
			{
				mSearchBar.Visibility = ViewStates.Gone;
			}
		}

		/// <summary>
		/// Marks the chosen filter by disabling its button and making it black, enables the other
		/// buttons with the tint colour, and returns the matching group. A null button is skipped.
		/// Any ongoing colleague search is stopped first and, when startsearch is true, restarted
		/// with an empty query on the new group.
		/// </summary>
		public static CybebexGroup SetSearchFilter(
			SearchFilter currentfilter,
			Button favouriteserchbut,
			Button dirsearchbut,
			Button allsearchbut,
			Button icdgrpsearchbut,
			SearchView mSearchView,
			bool startsearch = true)
		{
			CybebexGroup currentfiltergroup = null;
			Collegues.collegueadapter.StopSearch();
			switch (currentfilter)
			{
				case SearchFilter.All:
					if (favouriteserchbut != null)
					{
						favouriteserchbut.Enabled = true;
						favouriteserchbut.SetBackgroundColor(LayoutHelper.GetColor(ColorTypes.TintColor));
					}

					if (dirsearchbut != null)
					{
						dirsearchbut.Enabled = true;
						dirsearchbut.SetBackgroundColor(LayoutHelper.GetColor(ColorTypes.TintColor));
					}

					if (icdgrpsearchbut != null)
					{
						icdgrpsearchbut.Enabled = true;
						icdgrpsearchbut.SetBackgroundColor(LayoutHelper.GetColor(ColorTypes.TintColor));
					}

					if (allsearchbut != null)
					{
						allsearchbut.SetBackgroundColor(Color.Black);
						allsearchbut.Enabled = false;
					}

					currentfiltergroup = ConfClass.search_all;
					break;
				case SearchFilter.Favourites:
					if (favouriteserchbut != null)
					{
						favouriteserchbut.Enabled = false;
						favouriteserchbut.SetBackgroundColor(Color.Black);
					}

					if (dirsearchbut != null)
					{
						dirsearchbut.Enabled = true;
						dirsearchbut.SetBackgroundColor(LayoutHelper.GetColor(ColorTypes.TintColor));
					}

					if (icdgrpsearchbut != null)
					{
						icdgrpsearchbut.Enabled = true;
						icdgrpsearchbut.SetBackgroundColor(LayoutHelper.GetColor(ColorTypes.TintColor));
					}

					if (allsearchbut != null)
					{
						allsearchbut.Enabled = true;
						allsearchbut.SetBackgroundColor(LayoutHelper.GetColor(ColorTypes.TintColor));
					}

					currentfiltergroup = ConfClass.search_favouritegroup;
					break;
				case SearchFilter.Department:
					if (favouriteserchbut != null)
					{
						favouriteserchbut.Enabled = true;
						favouriteserchbut.SetBackgroundColor(LayoutHelper.GetColor(ColorTypes.TintColor));
					}

					if (dirsearchbut != null)
					{
						dirsearchbut.Enabled = false;
						dirsearchbut.SetBackgroundColor(Color.Black);
					}

					if (icdgrpsearchbut != null)
					{
						icdgrpsearchbut.Enabled = true;
						icdgrpsearchbut.SetBackgroundColor(LayoutHelper.GetColor(ColorTypes.TintColor));
					}

					if (allsearchbut != null)
					{
						allsearchbut.Enabled = true;
						allsearchbut.SetBackgroundColor(LayoutHelper.GetColor(ColorTypes.TintColor));
					}
					currentfiltergroup = ConfClass.search_departments;
					break;
				case SearchFilter.IcdGroupSeatch:
					if (dirsearchbut != null)
					{
						dirsearchbut.Enabled = true;
						dirsearchbut.SetBackgroundColor(LayoutHelper.GetColor(ColorTypes.TintColor));
					}

					if (favouriteserchbut != null)
					{
						favouriteserchbut.Enabled = true;
						favouriteserchbut.SetBackgroundColor(LayoutHelper.GetColor(ColorTypes.TintColor));
					}

					if (icdgrpsearchbut != null)
					{
						icdgrpsearchbut.Enabled = false;
						icdgrpsearchbut.SetBackgroundColor(Color.Black);
					}

					if (allsearchbut != null)
					{
						allsearchbut.Enabled = true;
						allsearchbut.SetBackgroundColor(LayoutHelper.GetColor(ColorTypes.TintColor));
					}

					currentfiltergroup = ConfClass.search_icd;
					break;
				// Any other filter disables all buttons, leaves their colours as they were, and
				// returns null; with startsearch the search is still restarted, with a null group.
				default:
					if (favouriteserchbut != null)
					{
						favouriteserchbut.Enabled = false;
					}
					if (dirsearchbut != null)
					{
						dirsearchbut.Enabled = false;
					}
					if (icdgrpsearchbut != null)
					{
						icdgrpsearchbut.Enabled = false;
					}
					if (allsearchbut != null)
					{
						allsearchbut.Enabled = false;
					}

					break;
			}

			if (startsearch)
			{
				Collegues.collegueadapter.StartSearch("", currentfiltergroup);
			}
			mSearchView.ClearFocus();
			return currentfiltergroup;
		}

		/// <summary>
		/// Converts dp to pixels, truncated toward zero: 10 dp at density 3.0 gives 30 pixels, and
		/// 1 dp at density 1.5 gives 1.
		/// </summary>
		public static int FromDp(Context context, int val)
		{
			return (int)TypedValue.ApplyDimension(ComplexUnitType.Dip, val, context.Resources.DisplayMetrics);
		}

		/// <summary>
		/// Same as FromDp but for sp, so the result also follows the user's font scale.
		/// </summary>
		public static int FromSp(Context context, int val)
		{
			return (int)TypedValue.ApplyDimension(ComplexUnitType.Sp, val, context.Resources.DisplayMetrics);
		}

		/// <summary>
		/// Opens FormInput for a menu item that has a form and does nothing otherwise. The menu,
		/// icon and texts go through FormInput's static fields before the activity starts; the
		/// result comes back to mainactivity with the FormInput request code. The translated
		/// str_resource is used for both title and subtitle.
		/// </summary>
		public static void ExecuteOneMenuItemWithForms(GartaTec.ClientMenu.menu m)
		{
			if (m.action.formitem != null)
			{
				FormInput.menu = m;
				FormInput.iconresource = CybebexRes.getResId(m.img_resource, AndroidHelpers.mainactivity, "drawable");
				FormInput.title = m.str_resource.translate();
				FormInput.subtitle = m.str_resource.translate();

				Intent intent = new Intent(AndroidHelpers.mainactivity, typeof(FormInput));
				AndroidHelpers.mainactivity.StartActivityForResult(intent, GUIRequestCodes.FormInput);
			}
		}

		/// <summary>
		/// Sets the static DensityType from the screen's dpi bucket and logs the bucket name.
		/// context must be an Activity, as it is cast to one. It must run before
		/// GetCalculatedIconSize, which otherwise leaves sizes unscaled.
		/// </summary>
		public static void GetDensity(Context context)
		{
			DisplayMetrics metrics = new DisplayMetrics();
			((Activity)context).WindowManager.DefaultDisplay.GetMetrics(metrics);
			var density = "unknown";
			switch (metrics.DensityDpi)
			{
				case DisplayMetricsDensity.Low:
					density = "ldpi";
					DensityType = DensityTypes.Low;
					break;

				case DisplayMetricsDensity.Medium:
					density = "mdpi";
					DensityType = DensityTypes.Medium;
					break;

				case DisplayMetricsDensity.High:
					density = "hdpi";
					DensityType = DensityTypes.High;
					break;

				case DisplayMetricsDensity.Xhigh:
					density = "xhdpi";
					DensityType = DensityTypes.Xhigh;
					break;

				// D400 is put in the xxhdpi bucket, and the default case does the same for any dpi
				// value not listed.
				case DisplayMetricsDensity.D400:
				case DisplayMetricsDensity.Xxhigh:
					density = "xxhdpi";
					DensityType = DensityTypes.Xxhigh;
					break;

				case DisplayMetricsDensity.Xxxhigh:
					density = "xxxhdpi";
					DensityType = DensityTypes.Xxxhigh;
					break;

				default:
					density = "xxhdpi";
					DensityType = DensityTypes.Xxhigh;
					break;
			}
			Logging.WriteLogEntry(density);
		}

		/// <summary>
		/// Inflates the "infotip" layout with the message wrapped in newlines, applies the info
		/// popup colours, and appends it to v. The tag "InfoError_" + name lets callers find the
		/// view later; two calls with the same name give two views with the same tag. context must
		/// be an Activity.
		/// </summary>
		public static void AddInfoErrorTipView(Context context, String messageBoxText, String name, ref LinearLayout v)
		{
			messageBoxText = "\n" + messageBoxText + "\n";
			View view = ((Activity)context).LayoutInflater.Inflate(CybebexRes.getResId("infotip", context, CybebexRes.ResourceTypes.layout), null);
			TextView infovalue = view.FindViewById<TextView>(CybebexRes.getResId("infotext", context, CybebexRes.ResourceTypes.id));
			infovalue.Text = messageBoxText;

			ImageView infovalueimage = view.FindViewById<ImageView>(CybebexRes.getResId("infoicon", context, CybebexRes.ResourceTypes.id));

			int infoid = CybebexRes.getResId("info", context, "drawable");
			infovalueimage.SetImageResource(infoid);

			LinearLayout infolayer = view.FindViewById<LinearLayout>(CybebexRes.getResId("infolayer", context, CybebexRes.ResourceTypes.id));
			infolayer.SetBackgroundColor(LayoutHelper.GetColor(ColorTypes.InfoPopupBackgroundColor));
			infovalue.SetTextColor(LayoutHelper.GetColor(ColorTypes.InfoPopupTextColor));
			view.Tag = "InfoError_" + name;
			v.AddView(view);
		}

		/// <summary>
		/// Scales a size given at mdpi by the factor for DensityType: 0.5, 1, 1.5, 2, 3 or 4 from
		/// ldpi to xxxhdpi. For example 32 at hdpi gives 48, and 5 at ldpi gives 2.5, which is
		/// truncated to 2.
		/// </summary>
		public static int GetCalculatedIconSize(int sizemdi)
		{
			double size = sizemdi;
			switch (LayoutHelper.DensityType)
			{
				case DensityTypes.Low: // ldpi
					size = sizemdi * 0.5;
					break;
				case DensityTypes.Medium: // mdpi
					size = sizemdi;
					break;
				case DensityTypes.High: // hdpi
					size = sizemdi * 1.5;
					break;
				case DensityTypes.Xhigh: // xhdpi
					size = sizemdi * 2;
					break;
				case DensityTypes.Xxhigh: // xxhdpi 
					size = sizemdi * 3;
					break;
				case DensityTypes.Xxxhigh: // xxxhdpi
					size = sizemdi * 4;
					break;
			}
			return (int)size;
		}

		/// <summary>
		/// ActionBar icons are 32 at mdpi, so 96 pixels once DensityType is xxhdpi.
		/// </summary>
		public static int GetIconSize(int icontype)
		{
			if (icontype == IconTypes.ActionBar)
			{
				return GetCalculatedIconSize(32);
			}
			return 0;
		}

		/// <summary>
		/// Divides by the display density and truncates: 300 pixels at density 3.0 gives 100.
		/// </summary>
		public static int ConvertPixelsToDp(Context context, float pixelValue)
		{
			return (int)(pixelValue / context.Resources.DisplayMetrics.Density);
		}

		/// <summary>
		/// Returns true for the sideways rotations, 90 and 270 degrees; 0 and 180 give false.
		/// </summary>
		public static bool Liggande(SurfaceOrientation surfaceOrientation)
		{
			bool liggande = false;
			if (surfaceOrientation == (SurfaceOrientation.Rotation90) || surfaceOrientation == (SurfaceOrientation.Rotation270))
			{
				liggande = true;
			}
			return liggande;
		}

		/// <summary>
		/// Width of one tab: the margin is taken from the screen's width, or from its height when
		/// liggande is true, then it is split by the item count and itemmargin is subtracted. For
		/// 1080 pixels, 5 items and the defaults: (1080 - 30) / 5 - 1 = 209. antalitems must not be
		/// zero, since integer division by zero throws.
		/// </summary>
		public static int getTabWidth(Context context, int antalitems, bool liggande, int totmargin = 30, int itemmargin = 1)
		{
			DisplayMetrics m = context.Resources.DisplayMetrics;
			int width = 0;
			if (liggande)
			{
				width = (m.HeightPixels - totmargin) / (antalitems) - itemmargin;
			}
			else
			{
				width = (m.WidthPixels - totmargin) / (antalitems) - itemmargin;
			}
			return width;
		}

		/// <summary>
		/// Builds a tab as a frame with the unselected and selected icons stacked, only the
		/// unselected one visible at first, and a badge on top. The icons and badge are returned
		/// through ref parameters so the caller can switch icons and update the count.
		/// </summary>
		public static View GetTabView(Context context, int residselected, int residunselected, int width, String tabid, int countresblack, int countresgreen, ref ImageView iconunsel, ref ImageView iconsel, ref TextView badge)
		{
			var frame = new FrameLayout(context);
			frame.SetBackgroundColor(Color.Transparent);
			var frameParams = new FrameLayout.LayoutParams(width, -1);
			frameParams.Gravity = GravityFlags.Center;
			frame.LayoutParameters = frameParams;

			iconunsel = new ImageView(context);
			iconunsel.LayoutParameters = new ViewGroup.LayoutParams(width, width);
			iconunsel.Tag = tabid + "_IUnSelected";
			iconunsel.SetImageResource(residunselected);
			iconunsel.SetScaleType(ImageView.ScaleType.CenterInside);
			// This replaces the width x width parameters set above, so both icons take the frame's
			// parameters: tab width by full height.
			iconunsel.LayoutParameters = frameParams;
			iconunsel.Visibility = ViewStates.Visible;
			iconunsel.SetBackgroundColor(Color.Transparent);
			frame.AddView(iconunsel);

			iconsel = new ImageView(context);
			iconsel.LayoutParameters = new ViewGroup.LayoutParams(width, width);
			iconsel.Tag = tabid + "_ISelected";
			iconsel.SetImageResource(residselected);
			iconsel.SetScaleType(ImageView.ScaleType.CenterInside);
			iconsel.LayoutParameters = frameParams;
			iconsel.Visibility = ViewStates.Gone;
			iconsel.SetBackgroundColor(Color.Transparent);
			frame.AddView(iconsel);

			// The badge is a square with a side of width / 1.75, rounded to the nearest integer: a
			// 210 pixel tab gets a 120 pixel badge.
			int badgewidth = Convert.ToInt32(width / 1.75);
			badge = new TextView(context);
			badge.Tag = tabid;
			badge.SetTextColor(Color.White);
			var par = new ViewGroup.LayoutParams(badgewidth, badgewidth);
			badge.LayoutParameters = par;
			badge.Gravity = GravityFlags.Center;

			// The count saved under the tab id is loaded and applied; SetBadgeCount writes it
			// back, because savebadgecount defaults to true.
			int badgecount = ConfClass.GetBadgeCount(badge.Tag.ToString());

			SetBadgeCount(ref badge, badgecount, countresblack, countresgreen);

			frame.AddView(badge);
			return frame;
		}

		/// <summary>
		/// Older form of the tab view, built from a LinearLayout with a RelativeLayout inside
		/// instead of a FrameLayout. It fills the same ref parameters and loads the badge count the
		/// same way.
		/// </summary>
		public static View GetTabViewOld(Context context, int residselected, int residunselected, int width, String tabid, int countresblack, int countresgreen, ref ImageView iconunsel, ref ImageView iconsel, ref TextView badge)
		{
			LinearLayout l = new LinearLayout(context);
			l.SetBackgroundColor(Color.Transparent);
			LinearLayout.LayoutParams lp = new LinearLayout.LayoutParams(width, -1);
			lp.Gravity = GravityFlags.Center;
			l.LayoutParameters = lp;

			RelativeLayout rl = new RelativeLayout(context);
			RelativeLayout.LayoutParams lp2 = new RelativeLayout.LayoutParams(-1, -1);
			rl.Layout(0, 0, width, width);
			rl.SetBackgroundColor(Color.Transparent);
			l.AddView(rl);

			iconunsel = new ImageView(context);
			iconunsel.Tag = tabid + "_IUnSelected";
			iconunsel.SetImageResource(residunselected);
			iconunsel.LayoutParameters = lp2;
			iconunsel.Visibility = ViewStates.Visible;
			iconunsel.SetBackgroundColor(Color.Transparent);
			rl.AddView(iconunsel);

			iconsel = new ImageView(context);
			iconsel.Tag = tabid + "_ISelected";
			iconsel.SetImageResource(residselected);
			iconsel.LayoutParameters = lp2;
			iconsel.Visibility = ViewStates.Gone;
			iconsel.SetBackgroundColor(Color.Transparent);
			rl.AddView(iconsel);

			RelativeLayout rlbadge = new RelativeLayout(context);
			rlbadge.SetBackgroundColor(Color.Transparent);
			int badgewidth = Convert.ToInt32(width / 1.5);
			RelativeLayout.LayoutParams lpbadge = new RelativeLayout.LayoutParams(width, width);
			rlbadge.LayoutParameters = new RelativeLayout.LayoutParams(width, width);
			rlbadge.Left = width;

			badge = new TextView(context);
			badge.Tag = tabid;
			badge.SetTextColor(Color.White);
			badge.LayoutParameters = new LinearLayout.LayoutParams(-1, -1);
			badge.Gravity = GravityFlags.Center;

			int badgecount = ConfClass.GetBadgeCount(badge.Tag.ToString());

			SetBadgeCount(ref badge, badgecount, countresblack, countresgreen);

			rlbadge.AddView(badge);
			rl.AddView(rlbadge);
			return l;
		}

		/// <summary>
		/// String form of the badge: blank text hides the badge, and any other text shows it with
		/// the resgreen background. resblack, visiblewhenzero and savebadgecount have no effect
		/// here, and nothing is saved.
		/// </summary>
		public static void SetBadgeCount(ref TextView badge, string text, int resblack, int resgreen, bool visiblewhenzero = false, bool savebadgecount = true)
		{
			if (String.IsNullOrWhiteSpace(text))
			{
				badge.Text = text;
				badge.Visibility = ViewStates.Gone;
			}
			else
			{
				badge.Text = text;
				badge.SetBackgroundColor(Color.Red);
				badge.SetBackgroundResource(resgreen);
				badge.Visibility = ViewStates.Visible;
			}
		}

		/// <summary>
		/// Zero hides the badge over the resblack background, or keeps it visible when
		/// visiblewhenzero is set; any other count shows it over resgreen. SetBackgroundResource
		/// replaces the colour set just before it. The text is always the count, and saving needs
		/// badge.Tag to be set.
		/// </summary>
		public static void SetBadgeCount(ref TextView badge, int count, int resblack, int resgreen, bool visiblewhenzero = false, bool savebadgecount = true)
		{
			if (badge == null)
			{
				return;
			}
			if (count == 0)
			{
				badge.SetBackgroundColor(Color.Black);
				badge.SetBackgroundResource(resblack);
				if (!visiblewhenzero)
				{
					badge.Visibility = ViewStates.Gone;
				}
			}
			else
			{
				badge.SetBackgroundColor(Color.Red);
				badge.SetBackgroundResource(resgreen);
				badge.Visibility = ViewStates.Visible;
			}
			badge.Text = count.ToString();
			if (savebadgecount)
			{
				ConfClass.SaveBadgeCount(badge.Tag.ToString(), count);
			}
		}

		/// <summary>
		/// Button form of the badge count. It always saves the count under the button's Tag, so the
		/// Tag must be set.
		/// </summary>
		public static void SetBadgeCount(ref Button badge, int count, int resblack, int resgreen, bool visiblewhenzero = false)
		{
			if (badge == null)
			{
				return;
			}
			if (count == 0)
			{
				badge.SetBackgroundColor(Color.Black);
				badge.SetBackgroundResource(resblack);
				if (!visiblewhenzero)
				{
					badge.Visibility = ViewStates.Gone;
				}
			}
			else
			{
				badge.SetBackgroundColor(Color.Red);
				badge.SetBackgroundResource(resgreen);
				badge.Visibility = ViewStates.Visible;
			}
			badge.Text = count.ToString();

			ConfClass.SaveBadgeCount(badge.Tag.ToString(), count);
		}

		public static void RemoveActionBarItems(ref IMenu menu)
		{
			// The loop runs from the end, so removing an item does not shift the items still to
			// be checked. Android's IMenu.RemoveItem takes an item id.
			for (int i = menu.Size() - 1; i >= 0; i--)
			{
				if (menu.GetItem(i).GroupId == MenuItemGroups.ACTIONGROUP)
				{
					menu.RemoveItem(menu.GetItem(i).ItemId);
				}
			}
		}

		/// <summary>
		/// Resizes the image and encodes it again as a JPEG at quality 100, so the result is JPEG
		/// whatever the input format was.
		/// </summary>
		public static byte[] ResizeImageFromBytes(Context context, byte[] attachment, int cybebexPictureWidth, int cybebexPictureHeight)
		{
			var resized = BitmapHelpers.ResizeBitmapFromBytes(attachment, cybebexPictureWidth, cybebexPictureHeight);

			var resizedstream = new System.IO.MemoryStream();
			resized.Compress(Bitmap.CompressFormat.Jpeg, 100, resizedstream);

			return resizedstream.ToArray();
		}

		/// <summary>
		/// Crops the bitmap to a centred square whose side is its shorter edge, rotating it as the
		/// file's EXIF orientation says. fileName must point to the file the bytes came from, as
		/// the tag is read from there.
		/// </summary>
		public static byte[] CropImage(Context context, byte[] bytes, string fileName)
		{
			Bitmap bitmap = BitmapHelpers.FromByteArray(bytes);
			Matrix matrix = new Matrix();
			var ei = new ExifInterface(fileName);
			Bitmap cropped;

			var orientation = ei.GetAttribute(ExifInterface.TagOrientation);

			switch (orientation)
			{
				// EXIF orientation "6" turns 90 degrees, "3" turns 180 and "8" turns 270. Every
				// other value, including a missing tag, is not rotated.
				case "6":
					matrix.PreRotate(90);
					break;

				case "3":
					matrix.PreRotate(180);
					break;

				case "8":
					matrix.PreRotate(270);
					break;

				default:
					break;
			}

			// For a 4000 x 3000 landscape image the square starts at x = 2000 - 1500 = 500 with a
			// side of 3000. A portrait image is cropped the same way along its height.
			if (bitmap.Width >= bitmap.Height)
			{
				cropped = Bitmap.CreateBitmap(
					 bitmap,
					 bitmap.Width / 2 - bitmap.Height / 2,
					 0,
					 bitmap.Height,
					 bitmap.Height,
					 matrix,
					 false);
			}
			else
			{

				cropped = Bitmap.CreateBitmap(
					 bitmap,
					 0,
					 bitmap.Height / 2 - bitmap.Width / 2,
					 bitmap.Width,
					 bitmap.Width,
					 matrix,
					 false);
			}

			// The matrix is disposed once CreateBitmap has used it.
			matrix.Dispose();
			matrix = null;

			return BitmapHelpers.ToByteArray(cropped);
		}

		/// <summary>
		/// Returns a new BitmapDrawable scaled by scaleFactor and rounded; a 48 x 48 image at 1.5
		/// becomes 72 x 72. A null image is returned as is, and if scaling fails the original image
		/// is returned.
		/// </summary>
		public static Android.Graphics.Drawables.Drawable scaleImage(Context context, Android.Graphics.Drawables.Drawable image, float scaleFactor)
		{
			if (image == null)
			{
				return image;
			}
			var bitmap = ((Android.Graphics.Drawables.BitmapDrawable)image).Bitmap;
			try
			{
				var width = Math.Round((double)(image.IntrinsicWidth * scaleFactor));
				var height = Math.Round((double)(image.IntrinsicHeight * scaleFactor));

				// The bitmap is scaled to the width and height worked out above. A drawable that
				// is not a BitmapDrawable throws at the cast before the try, so that exception is
				// not caught here.
				var bitmapResized = Bitmap.CreateScaledBitmap(bitmap, (int)width, (int)height, false);
				image = new BitmapDrawable(context.Resources, bitmapResized);
			}
			catch (Exception ex)
			{
				Logging.WriteLogEntry(ex, "scaleImage");
			}
			return image;
		}

		/// <summary>
		/// Looks up a contact thumbnail, first by contact id and then by email, and returns true
		/// once one is found. A lookup that finds a contact without a thumbnail can set bitmap to
		/// null even when false is returned.
		/// </summary>
		public static bool GetPhoneBookPicture(string email, string id, ref Android.Graphics.Bitmap bitmap)
		{
			Xamarin.Contacts.Contact localcontact = null;
			if (id != null)
			{
				localcontact = DirectorySearch.book.Load(id);
				if (localcontact != null)
				{
					bitmap = localcontact.GetThumbnail();

					if (bitmap != null)
					{
						return true;
					}
				}
			}

			if (email != null)
			{
				localcontact = DirectorySearch.GetLocalContactByEmail(email);
				if (localcontact != null)
				{
					bitmap = localcontact.GetThumbnail();
					if (bitmap != null)
					{
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Request codes passed to StartActivityForResult; ExecuteOneMenuItemWithForms uses
		/// FormInput.
		/// </summary>
		public static class GUIRequestCodes
		{
			public const int ContactPicker = 1001;
			public const int EditMessageGroup = 1002;
			public const int PhoneNumberPicker = 1003;
			public const int DialPadContactPicker = 1004;
			public const int DialAndroid = 1005;
			public const int DialBlackberry = 1006;
			public const int StartChat = 1007;
			public const int DownloadConfig = 1008;
			public const int FormInput = 1009;
		}

		/// <summary>
		/// Returns the status colour for the availability when AvailabilityReasons says the device
		/// box should be coloured, and transparent otherwise.
		/// </summary>
		public static Android.Graphics.Color AvailaBilityColorDeviceBox(int deviceboxid, int availabilityreason, int availability)
		{
			if (TeltaLix.AvailabilityReasons.DeviceBoxShouldHaveAvailabilityColor(deviceboxid, availabilityreason, availability))
			{
				return AndroidHelpers.StatusColorFromAvailability(availability);
			}
			else
			{
				return Color.Transparent;
			}
		}

		/// <summary>
		/// Same as AvailaBilityColorDeviceBox, but uses the status row rule.
		/// </summary>
		public static Android.Graphics.Color AvailaBilityColorStatusRow(int deviceboxid, int availabilityreason, int availability)
		{
			if (TeltaLix.AvailabilityReasons.StatusRowShouldHaveAvailabilityColor(deviceboxid, availabilityreason, availability))
			{
				return AndroidHelpers.StatusColorFromAvailability(availability);
			}
			else
			{
				return Color.Transparent;
			}
		}

		/// <summary>
		/// Maps an availability value to one of the line drawables set in the res_* fields; any
		/// value not listed gets the white line.
		/// </summary>
		public static int StatusLineFromAvailability(int availability)
		{
			var resourceid = res_whiteline;
			switch (availability)
			{
				case (int)TeltaLix.Availability.CybebexUserAvailable:
					resourceid = res_whiteline;
					break;
				case (int)TeltaLix.Availability.Disabled:
					resourceid = res_redline;
					break;
				case (int)TeltaLix.Availability.Available:
					resourceid = res_greenline;
					break;
				case (int)TeltaLix.Availability.NotAvailable:
					resourceid = res_blueline;
					break;
				case (int)TeltaLix.Availability.Meeting:
					resourceid = res_yellowline;
					break;
			}
			return resourceid;
		}

		/// <summary>
		/// color is hex digits without "#"; for example "FF0000" gives opaque red. Text that is not
		/// valid throws from ParseColor.
		/// </summary>
		public static Android.Graphics.Color GetHexColor(string color)
		{
			return Color.ParseColor("#" + color);
		}
		/// <summary>
		/// Looks up the colour for the theme element ct in the current theme. The word "clear"
		/// gives transparent; any other value is parsed as hex digits after an added "#".
		/// </summary>
		public static Android.Graphics.Color GetColor(int ct)
		{
			var color = ConfClass.GetHexColor(ConfClass.GetConfBool(ConfClass.LIGHTTHEME), ct);
			if (color.Equals("clear"))
			{
				return Color.Transparent;
			}
			else
			{
				return Color.ParseColor("#" + color);
			}

		}

		/// <summary>
		/// Returns the same theme string as GetColor's lookup, without parsing it.
		/// </summary>
		public static string GetDrawable(int ct)
		{
			return ConfClass.GetHexColor(ConfClass.GetConfBool(ConfClass.LIGHTTHEME), ct);
		}

		/// <summary>
		/// Colour name for an availability value, following the same mapping as
		/// StatusLineFromAvailability; any value not listed gives "white".
		/// </summary>
		public static string GoogleColorNameFromAvailability(int availability)
		{
			string color = "white";
			switch (availability)
			{
				case (int)TeltaLix.Availability.CybebexUserAvailable:
					color = "white";
					break;
				case (int)TeltaLix.Availability.Disabled:
					color = "red";
					break;
				case (int)TeltaLix.Availability.Available:
					color = "green";
					break;
				case (int)TeltaLix.Availability.NotAvailable:
					color = "blue";
					break;
				case (int)TeltaLix.Availability.Meeting:
					color = "yellow";
					break;
			}
			return color;
		}

		/// <summary>
		/// Raises the paint's text size one step at a time from 0 until the measured text is at
		/// least maxWidth wide. Because of the post-increment, the result is one above the last
		/// size set: if size 12 is the first to reach maxWidth, 13 is returned. The loop only ends
		/// once the text reaches that width.
		/// </summary>
		public static int determineMaxTextSize(string str, float maxWidth, Android.Graphics.Paint paint)
		{
			int textsize = 0;
			do
			{
				paint.TextSize = textsize++;
			} while (paint.MeasureText(str) < maxWidth);

			return textsize;
		}

		/// <summary>
		/// Uses a transparent divider 10 dp high, so the divider shows as a gap between rows.
		/// </summary>
		public static void SetListViewDivider(Context context, ListView listView)
		{
			listView.Divider = new ColorDrawable(Color.Transparent);
			listView.DividerHeight = FromDp(context, 10);
		}

		/// <summary>
		/// Builds a spinner listing the groups in the comma-separated CTVIEWGROUPS setting and
		/// selects the current CTVIEWGROUP. The currentindex passed in is always replaced by this
		/// lookup.
		/// </summary>
		public static Spinner CreateDepartmentLayout(int width, Context context, int currentindex, bool firstselect)
		{
			Spinner spinnerDynamic = new Spinner(context);
			LinearLayout.LayoutParams parms;

			parms = new LinearLayout.LayoutParams(width, -1);

			// this centers the spinner
			parms.Gravity = GravityFlags.Center;
			spinnerDynamic.LayoutParameters = parms;

			string csvct = ConfClass.GetConfString("CTVIEWGROUPS");

			// For "A,B,C" with CTVIEWGROUP "B" the index becomes 1. A value not in the list
			// selects index 0.
			string[] ctgroupsarray = csvct.Split(new char[] { ',' });
			string dirval = ConfClass.GetConfString("CTVIEWGROUP");
			currentindex = 0;
			bool found = false;
			foreach (string group in ctgroupsarray)
			{
				if (group.Equals(dirval))
				{
					found = true;
					break;
				}
				currentindex++;
			}
			if (!found)
			{
				currentindex = 0;
			}

			DepartmentAdapter<string> dataAdapter = new DepartmentAdapter<string>(context, CybebexRes.getResId("SelectDialogSingleChoice", context, CybebexRes.ResourceTypes.layout),
				(ctgroupsarray).ToList());
			dataAdapter.SetDropDownViewResource(CybebexRes.getResId("SimpleSpinnerDropDownItem", context, CybebexRes.ResourceTypes.layout));
			spinnerDynamic.Adapter = dataAdapter;

			// A fixed view id, so the spinner can be found again with FindViewById.
			spinnerDynamic.Id = 223456789;
			spinnerDynamic.SetSelection(currentindex);
			// The lambda captures currentindex and firstselect, so changes to them carry over to
			// later events. When firstselect is true, the first event only clears the flag.
			spinnerDynamic.ItemSelected += (sender, e) =>
			{
				if (!firstselect)
				{
					// Only a change to another group is acted on: the new group is saved, and if a
					// socket server exists it is restarted. On success the colleague progress bar
					// is shown; on failure the error text is shown in a message box.
					if (e.Position != currentindex)
					{
						ConfClass.SetConfvarGen("CTVIEWGROUP", ctgroupsarray[e.Position], false);
						if (Server.socketserver != null)
						{
							string errs = "";
							if (Server.socketserver.Restart(ref errs))
							{
								if (Collegues.collegueprogressbar != null)
								{
									Collegues.collegueprogressbar.Visibility = ViewStates.Visible;
									Collegues.collegueprogressbar.Activated = true;
								}
							}
							else
							{
								MessageBox.Show(context, errs);
							}
						}
						currentindex = e.Position;
					}
				}
				else
				{
					firstselect = false;
				}
			};
			return spinnerDynamic;
		}

		#endregion
	}
}
