/*
 * Shows a navigable, swipeable menu tree in a fragment and runs the action of the tapped entry.
 * All fragment instances share static state: the list view, its adapter, the current menu
 * collection, the level counter and a stack of parent menus. Code that swaps the current
 * collection takes the shared lock first, and SetMenuLevel then rebuilds the adapter from it.
 * Tapping an entry either descends into its submenu, opens another activity, or sends a request
 * and then climbs back. Quick-rule menus delivered by the onMenuReceived callback replace the
 * current list and switch the fragment into quick-rule mode until the level drops to zero.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Media;
using Android.OS;
using Android.Provider;
using Android.Text;
using Android.Telephony;
using Android.Util;
using Android.Views;
using Android.Widget;
using FortySevenDeg.SwipeListView;
using TeltaLix;
using static TeltaLix.MobComm;
using GartaTec;
using static GartaTec.ClientMenu;
using menu = GartaTec.ClientMenu.menu;
using Cybebex;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;

namespace AlleDor
{
    [Activity (Label="EvvorioMenu")]			
public class EvvorioMenu : Fragment 
{
	/// <summary>
	/// Values start at 300, so the later members are 301 and 302.
	/// </summary>
	public enum Menu { PersistantMenuActions = 300, ShowPinnedMessage, ShowContactPickerCreatConversations }
		
		/// <summary>
		/// Static, so the list, adapter and context belong to the most recently created view, not
		/// to any single instance.
		/// </summary>
		public static SwipeListView listView;
		public static MenuAdapter hanvmenuadapter;
		private EditText editInvisibleFocusHolder;
		public static  ObservableCollection<menu> currentqikmenudata; 

		public delegate void OnCreateViewDelegate ();
		public static OnCreateViewDelegate oncreatehanvmenu;
		public static Context context;

		public static EvvorioMenu _Instance;
		public bool RefreshPresetRules;

		private SwipeListViewOnChangeSwipeModeHandler swmodehandler;

		public static EvvorioMenu Instance
		{
			get { return _Instance; }   
			set {_Instance = value;}   
		}
		/// <summary>
		/// Starts as the root menu. SetMenuLevel restores the root whenever this is null.
		/// </summary>
		public static ObservableCollection<menu> currentmenudata = LoadMenu.totmenu.menu;
		/// <summary>
		/// Lock taken by the code paths that swap currentmenudata or walk the parent stack.
		/// </summary>
		public static object currentmenydatasync = new object();


		public static bool inqikrulemode = false;
		public static string qikrulesubmenu=string.Empty;
		/// <summary>
		/// Parsed from the "motherstatustostart" fragment argument by SetMotherStatus.
		/// </summary>
		public static int motherstatus=0;
		public EvvorioMenu():base()
		{
		}

		/// <summary>
		/// Depth of the shown menu, where 0 is the root. Entering a submenu raises it and
		/// GoBackInMenu lowers it.
		/// </summary>
		public static int menulevel =0;
		public static int menuindex =0;
		/// <summary>
		/// Holds the menu that was current before each submenu was entered, so GoBackInMenu can pop
		/// back to it.
		/// </summary>
		private static System.Collections.Generic.Stack<ObservableCollection<menu>> parentmenus = new System.Collections.Generic.Stack<ObservableCollection<menu>>();
		public EvvorioMenu(int _parentfunc = 0):base()
		{
			this.parentfunc = _parentfunc;
		}

		/// <summary>
		/// Static flag that OnResume checks to re-read the mother status and rebuild the list once,
		/// then clear.
		/// </summary>
		public static bool doSetMenuLevel = false;
		/// <summary>
		/// Row index to scroll to on the next SetMenuLevel call. A value of -1 means there is none.
		/// </summary>
		private int presetrow= -1;
		/// <summary>
		/// Tab that this fragment hands focus back to on pause. OnResume takes the tab root back
		/// from it.
		/// </summary>
		public int parentfunc=0;


		private Android.Views.View view;
		public override Android.Views.View OnCreateView (Android.Views.LayoutInflater inflater, Android.Views.ViewGroup container, Android.OS.Bundle savedInstanceState)
		{			
			LoadMenu.SetDialFromDesktopPhoneVisibility(ConfClass.HasDesktopPhone());

			// Each handler is removed before it is added, so a recreated view does not subscribe
			// twice.
			MainActivityHelper.HandleMexActionCallBack -= new MainActivityHelper.HandleMexActionBackDelegate(this.RefreshMex);
			MainActivityHelper.HandleMexActionCallBack += new MainActivityHelper.HandleMexActionBackDelegate(this.RefreshMex);

			IpEvvorio.onMenuReceived -= new IpEvvorio.MenuCallBack (this.MenuReceived);
			IpEvvorio.onMenuReceived +=  new IpEvvorio.MenuCallBack(this.MenuReceived);
			base.OnCreateView (inflater, container, savedInstanceState);
			this.view = inflater.Inflate(CybebexRes.getResId("EvvorioMenu", inflater.Context, CybebexRes.ResourceTypes.layout), container, false);


			// Instance is set before the list is built, so static callers such as GoBackInMenu
			// rebuild this fragment.
			Instance = this;

			context = view.Context;

			this.editInvisibleFocusHolder =  view.FindViewById<EditText>(CybebexRes.getResId("editInvisibleFocusHolder", context, CybebexRes.ResourceTypes.id));

			this.SetupListView();

			// The mother status must be applied before SetMenuLevel, because it may replace the
			// current menu and level.
			this.SetMotherStatus();

			this.SetMenuLevel();

			listView.ItemClick -= new EventHandler<AdapterView.ItemClickEventArgs>(this.OnListItemDownloadDemoClick);
			listView.ItemClick += new EventHandler<AdapterView.ItemClickEventArgs>(this.OnListItemDownloadDemoClick);
			return this.view;
		}


		public void RefreshMex()
		{
			hanvmenuadapter.NotifyDataSetChanged();
		}

		/// <summary>
		/// Rebuilds the adapter from a filtered snapshot of currentmenudata. A null current menu
		/// resets to the root with an empty parent stack. Mex entries are dropped unless Mex is in
		/// use, and invisible entries are always dropped.
		/// </summary>
		public void SetMenuLevel()
		{
			lock(currentmenydatasync)
			{
			if(currentmenudata == null)
			{
				currentmenudata = LoadMenu.totmenu.menu;
				menulevel = 0;
				parentmenus.Clear();
			}
			if(currentmenudata!= null)
			{
				if (!ConfClass.MexUsed)
				{
					currentmenudata = LoadMenu.RemoveMex(currentmenudata);
				}
				currentmenudata = LoadMenu.RemoveInvisible(currentmenudata);
			}

			// The adapter receives an array copy, so later swaps of currentmenudata only show
			// after another rebuild.
			hanvmenuadapter = new MenuAdapter(AndroidHelpers.mainactivity, currentmenudata.ToArray());
			listView.Adapter = hanvmenuadapter;

				if(this.presetrow != -1)
				{
					// The pending row is consumed here and then cleared, so it scrolls only once.
					listView.SetSelection(presetrow);
					this.presetrow=-1;
				}
			}
		}



		public static void GoBackInMenu()
		{

			try
			{
			lock(currentmenydatasync)
			{
			// When the level drops to zero or below, the root menu is restored and quick-rule mode
			// ends. Otherwise the menu that was shown before the last submenu was opened is
			// restored.
			menulevel--;
			if (menulevel <= 0)
			{
				inqikrulemode = false;
				currentmenudata = LoadMenu.totmenu.menu;
				qikrulesubmenu=string.Empty;
				parentmenus.Clear();
			}
			else
			{
				ObservableCollection<menu> parent = parentmenus.Count > 0 ? parentmenus.Pop() : null;
				if(inqikrulemode)
				{
					currentmenudata = currentqikmenudata;
				}
				else
					currentmenudata = parent ?? LoadMenu.totmenu.menu;
			}
			if( Instance != null)
				Instance.SetMenuLevel();
			}
			}
			catch(Exception e)
			{
				Logging.WriteLogEntry(e,"EvvorioMenu.GoBackInMenu");
			}
		}



		/// <summary>
		/// Handles a button on an opened swipe row. A close button only closes the row; any other
		/// button runs a quick swipe action on the entry first. Either way the list is redrawn and
		/// the preset rules are refreshed afterwards.
		/// </summary>
		private void SwipeActionClicked(int type,int position)
		{
			bool ret = true;
			string errmsg=string.Empty;
			menu mmm =null;
			lock(currentmenydatasync)
			{
				// The entry is read under the lock, but position is not range-checked here.
				mmm= currentmenudata[position];
			}

			if(type == (int)LayoutHelper.SwipeActionResult.close)
			{
				this.CloseAndRemoveSwipe (position);
			}
			else
			{
				if(!ConfClass.HandleQikSwipe(ref mmm, type,out errmsg))
				{
					ret=false;
				}
				else
				{
					RefreshPresetRules = true;
				}
				this.CloseAndRemoveSwipe (position);
			}

			// The error text from HandleQikSwipe is shown on the UI thread only when the swipe
			// action failed.
			if(!ret)
			{
				((Activity)context).RunOnUiThread (() => 
				                              {				
					MessageBox.Show(context,errmsg);
				});
			}
			listView.RefreshDrawableState ();
			hanvmenuadapter.NotifyDataSetChanged ();

			this.doRefreshPresetRules();
			
		}



		void HandleFrontViewClicked (object sender, SwipeListViewClickedEventArgs e)
		{
			this.HandleListClick (e.Position);
		}


		/// <summary>
		/// When noquestionsasked is true, the confirmation question is skipped. The Yes branch of
		/// the dialog re-enters with this flag set.
		/// </summary>
		private void HandleListClick(int position,bool noquestionsasked = false)
		{
			// Only the upper bound is checked. A tap past the end of a list that has just been
			// swapped is ignored.
			if(position >= currentmenudata.Count)
				return;
			menu mm = currentmenudata[position];

			


			//test for toggle replaceaction
			mm = LoadMenu.CheckToggleReplace(mm);

			bool isqikrulemenu = LoadMenu.isQikRuleMenu (mm);


			if ((mm.menu1 != null) && (mm.menu1.Count > 0))
			{
				if(mm.menu1[0].action!= null)
				{
					// A submenu whose first action sets a hunt group state opens the HuntGroups
					// activity instead of being entered.
					if(mm.menu1[0].action.motherstat.Equals(((int)Cybebex.MessageHandling.mobtcpmessage.mothertatuscommand.SetHuntgroupState).ToString()) ||
					   mm.menu1[0].action.motherstat.Equals(((int)Cybebex.MessageHandling.mobtcpmessage.mothertatuscommand.SetHuntgroupStateAdmin).ToString()))
					{
						Intent pu = new Intent(context, typeof(HuntGroups));
						HuntGroups.us = StatusDataHandler.myuserstatus;
						StartActivity(pu);
						return;
					}
				}
				if(inqikrulemode)
				{
					// The submenu name is remembered so MenuReceived can narrow a fresh quick-rule
					// menu back to the same submenu.
					qikrulesubmenu = mm.name;
				}
		
				lock(currentmenydatasync)
				{
					// The current menu is pushed before the swap, so GoBackInMenu can restore it.
					parentmenus.Push(currentmenudata);
					currentmenudata = mm.menu1;
				}
				menulevel++;
				menuindex = position;
				SetMenuLevel();
				return;
			}
			if(mm.action== null)
			{
				Cybebex.MessageBox.Toasta(context, "Invalid menu No submenus and no action");
				return;
			}

			if(mm.action.formitem != null) // form data send
			{
				// The form activity reads the menu, icon and titles from static fields, so these
				// must be set before it starts.
				FormInput.menu = mm;
				FormInput.iconresource = CybebexRes.getResId(mm.img_resource, context,"drawable");
				FormInput.title = mm.str_resource.translate();
				if(menulevel > 0)
					FormInput.subtitle = LoadMenu.totmenu.menu[menulevel-1].str_resource.translate();
				else
					FormInput.subtitle = "diversion".translate();
				var intent = new Intent(context, typeof(FormInput));
				AndroidHelpers.mainactivity.StartActivityForResult(intent,(int)ActivityRequests.FillAndSendForm);
				
				// After the form is launched, a nested menu climbs one level back, while the root
				// menu is only redrawn.
				if(menulevel >0)
					GoBackInMenu();
				else
				hanvmenuadapter.NotifyDataSetChanged ();
				return; 
			}

		
			bool showMessage=false;
			ConfClass.ClearFormItemInputs();

			if(isqikrulemenu)
			{								
				// The level is raised before the confirmation question. If a question is asked,
				// the raise is undone and the Yes branch raises it again. For example, level 1
				// becomes 2, drops back to 1, and becomes 2 again on Yes.
				menulevel++;
			}

			string ynquestion = string.Empty;
			if(!noquestionsasked && ConfClass.ReQuiresSettingChanges(mm,out ynquestion))
			{
			Cybebex.MessageBox.YesNo(AndroidHelpers.mainactivity, AndroidHelpers.mainactivity.LayoutInflater, (sender, e) =>
						{
						this.HandleListClick(position,true);
						 },
						( sender, e) =>
						{
							// Didn't want to do it, do nothing
							return;
						},ynquestion,
					                         mm.img_resource);
				if(isqikrulemenu)
					menulevel--;
				return;
			}
			// The entry is marked active while its request runs. The adapter redraw shows that
			// state.
			mm.Active = true;
			hanvmenuadapter.NotifyDataSetChanged ();

			bool iswebview = Cybebex.HandleRequest.isWebViewAction(mm);
			if(iswebview == false)
			{
				// The quick-rule presets are loaded into the current menu before non-webview
				// requests.
				this.SetQikData(ConfClass.Presmenu);
				this.doHandleRequest(ref mm,iswebview);
			}
			else
			{
				this.doHandleRequest(ref mm,iswebview);
				mm.Active = false;
			}

			if(!isqikrulemenu && !showMessage)
			{
				// A nested ordinary entry with StaticId 0 and a Menutype other than "3" returns to
				// its parent after running. Other entries stay and are redrawn.
				if (menulevel > 0 && mm.StaticId == 0 && mm.Menutype.Equals("3") == false)
				{ 
					GoBackInMenu();
				}
				else
				{
					hanvmenuadapter.NotifyDataSetChanged ();
				}
			}
			// Applied by the next SetMenuLevel call, so the list scrolls back to the tapped row.
			this.presetrow = position;
		}

		/// <summary>
		/// Sends the entry's request. Any reply other than "OK" is shown as a message, and then the
		/// code still falls through to the common clean-up. Quick-rule entries only lose their
		/// active mark. Preset-rule entries either refresh the rules right away or, for webviews,
		/// defer the refresh to OnResume. Everything else clears the active flag, rebuilds the menu
		/// from LoadMenu and redraws it on the UI thread.
		/// </summary>
		public void doHandleRequest(ref menu menu,bool iswebview)
		{
				bool notonstatusthread=false;



				string resp = Cybebex.HandleRequest.HandleReq(ref menu,false,false,false,notonstatusthread);

				if(!resp.Equals("OK"))
				{
					((Activity)context).RunOnUiThread (() => 
					                               {
						Cybebex.MessageBox.Show(context, resp);
					}
					);	
					
				}
				else
				{
					Console.WriteLine(menu.name);
					if(LoadMenu.isQikRuleMenu(menu))
					{
						menu.Active = false;
						return;
					}

					if(menu.presetrule == 1)
					{
						if(iswebview)
						{
							// The refresh waits for OnResume, after the webview activity returns.
							RefreshPresetRules = true;
						}
						else
						{
							menu.Active = false;
							this.doRefreshPresetRules();
							return;
						}
					}
				}
				menu.Active = false;
				lock(currentmenydatasync)
				{
				currentmenudata = LoadMenu.SettMenuActiveInactive(menu,false,null);
				}
					((Activity)context).RunOnUiThread (() => 
					{
						SetMenuLevel();
						hanvmenuadapter.NotifyDataSetChanged ();
					});
		}

		/// <summary>
		/// Only rows of Menutype "3" react. They close open swipe rows and move focus to the hidden
		/// edit field.
		/// </summary>
		void BackViewClicked (object sender, SwipeListViewClickedEventArgs e)
		{
			if(!this.InRangeCurrentMenuData(e.Position))
				return;

			if(currentmenudata[e.Position].Menutype != null && currentmenudata[e.Position].Menutype.Equals("3"))
			{
				Logging.WriteLogEntry("Backviewclicked");

				listView.CloseOpenedItems ();
				this.editInvisibleFocusHolder.InputType = InputTypes.Null;
				this.editInvisibleFocusHolder.RequestFocus();
			}
		}

		/// <summary>
		/// For swipe rows of Menutype "3", this detaches the swipe callback, animates the row
		/// closed and sets the status-row event again. ItemOpenStarted had reset that event.
		/// </summary>
		private void CloseAndRemoveSwipe(int position)
		{
			if(!this.InRangeCurrentMenuData(position))
				return;

			if(currentmenudata[position].Menutype != null && currentmenudata[position].Menutype.Equals("3"))
			{			
				LayoutHelper.RemoveSwipeCallBack(new LayoutHelper.SwipeCallBack(this.SwipeActionClicked));
		listView.CloseAnimate (position);
		listView.SetItemChecked (position, false);
				ConfClass.mre_UpdateStatusRow.Set();
			}
		}

		/// <summary>
		/// Checks only the upper bound against the current count.
		/// </summary>
		private bool InRangeCurrentMenuData(int position)
		{
			if(position  >= currentmenudata.Count)
				return false;

			return true;
		}

		/// <summary>
		/// Opening a swipe row of Menutype "3" first closes any other open row. It then rebinds the
		/// swipe callback to this position and resets the status-row event while the row stays
		/// open.
		/// </summary>
		void ItemOpenStarted (object sender, SwipeListViewOpenStartedEventArgs e)
		{

			Logging.WriteLogEntry("ItemOpenStarted");

			if(!this.InRangeCurrentMenuData(e.Position))
				return;
			if(currentmenudata[e.Position].Menutype != null && currentmenudata[e.Position].Menutype.Equals("3"))
			{			
		listView.CloseOpenedItems ();
				LayoutHelper.RemoveSwipeCallBack(new LayoutHelper.SwipeCallBack(this.SwipeActionClicked));
				LayoutHelper.SetupSwipeCallBack(new LayoutHelper.SwipeCallBack(this.SwipeActionClicked),e.Position);
				ConfClass.mre_UpdateStatusRow.Reset();
			}
		}

		/// <summary>
		/// Undoes ItemOpenStarted for rows of Menutype "3": it detaches the callback and sets the
		/// status-row event.
		/// </summary>
		void ItemCloseStarted (object sender, SwipeListViewCloseStartedEventArgs e)
		{
			if(!this.InRangeCurrentMenuData(e.Position))
				return;

			if(currentmenudata[e.Position].Menutype != null && currentmenudata[e.Position].Menutype.Equals("3"))
			{		
				Logging.WriteLogEntry("Closed");
				LayoutHelper.RemoveSwipeCallBack(new LayoutHelper.SwipeCallBack(this.SwipeActionClicked));
				ConfClass.mre_UpdateStatusRow.Set();
			}
		}

		private void SetupListView()
		{
			listView = view.FindViewById<SwipeListView>(CybebexRes.getResId("listhanv", context, CybebexRes.ResourceTypes.id));
			listView.Visibility =  ViewStates.Visible;
			
			// Opened rows stop 160 dp from the right edge, which leaves room for the back view's
			// buttons.
			listView.SetOffsetRight (LayoutHelper.FromDp(context,160));
			listView.SetOffsetLeft (0);

			listView.FrontViewClicked -= new EventHandler<SwipeListViewClickedEventArgs>(HandleFrontViewClicked);
			listView.BackViewClicked -= new EventHandler<SwipeListViewClickedEventArgs>(BackViewClicked);
			listView.ItemOpenStarted -= new EventHandler<SwipeListViewOpenStartedEventArgs>(ItemOpenStarted);
			listView.ItemCloseStarted -= new EventHandler<SwipeListViewCloseStartedEventArgs>(ItemCloseStarted);

			listView.FrontViewClicked += new EventHandler<SwipeListViewClickedEventArgs>(HandleFrontViewClicked);
			listView.BackViewClicked += new EventHandler<SwipeListViewClickedEventArgs>( BackViewClicked);
			listView.ItemOpenStarted += new EventHandler<SwipeListViewOpenStartedEventArgs>(ItemOpenStarted);
			listView.ItemCloseStarted += new EventHandler<SwipeListViewCloseStartedEventArgs>(ItemCloseStarted);
 
			 listView.ChoiceMode = ChoiceMode.Single;
			listView.Clickable = true;
			listView.Focusable = true;
			listView.FocusableInTouchMode = true;
			listView.SetBackgroundColor(LayoutHelper.GetColor((int)LayoutHelper.LayoutTypes.listviews));
			// Only rows whose preset rule is Active can be swiped, and only to the right. The
			// swipe mode for every other row is None.
			SwipeListViewOnChangeSwipeModeHandler sw = (int position) =>
			{		

				if(hanvmenuadapter.items[position].presetrule == (int)ConfigData.PresetRules.Active)
					return (int)SwipeListViewSwipeMode.Right;
				
				return (int)SwipeListViewSwipeMode.None;
			};
			listView.ChangeSwipeModeEvent = sw;

		}


		/// <summary>
		/// A null list or null array leaves the current menu untouched. Otherwise the current menu
		/// becomes a copy with quick-rule headers, which is also kept as currentqikmenudata for
		/// GoBackInMenu.
		/// </summary>
		private void SetQikData(ArrayOfMenus menus)
		{
			if(menus!= null && menus.menus!=null)
			{
				currentmenudata = new  ObservableCollection<menu>(menus.menus);
				currentmenudata = ClientMenu.AddQikRuleHeaders(currentmenudata);
				currentqikmenudata = currentmenudata;
			}

		}



		private void MenuReceived(ArrayOfMenus menus)
		{
			// Because && binds tighter than ||, a null delivery still rebuilds the list once a
			// quick-rule menu exists.
			if(menus!= null && menus.menus!=null || currentqikmenudata != null)
			{
				lock(currentmenydatasync)
				{
				this.SetQikData(menus);

					// If a quick-rule submenu was chosen earlier, the view narrows to it by name.
					// Otherwise the quick-rule list counts as level 1.
					if(qikrulesubmenu != string.Empty && currentmenudata != null)
					{
						ObservableCollection<menu> lm = ClientMenu.GetMenuByName(currentmenudata,qikrulesubmenu);
						if(lm != null)
							currentmenudata = lm;
					}
					else
					{
						menulevel = 1;
					}
				inqikrulemode = true;
				}

				if(menus!= null && menus.menus!=null)
				{

				// The preset-rule settings check and the service start or stop run on a worker
				// thread, so the UI is not blocked.
				MThreadPool.QueueUserWorkItem(()=>
		                              {
							ConfClass.CheckSettingsForPresetRules(menus.menus.ToList());
							if(AndroidHelpers.binder != null && AndroidHelpers.isBound)
								BackgroundServiceHelper.CheckServicesStartStop(false,true,false);

			                              }
			                              ,"CheckSettingsForPresetRules",50000);
				}

				((Activity)context).RunOnUiThread (() => 
		                                   {
					SetMenuLevel();
					hanvmenuadapter.NotifyDataSetChanged ();
				});
			}
		}


		protected void OnListItemDownloadDemoClick(object sender, AdapterView.ItemClickEventArgs e)
		{
			HandleListClick(e.Position);
		}



		/// <summary>
		/// Sends the command found under the names "menutest" and "menutest2", if LoadMenu returns
		/// one.
		/// </summary>
		public void doRefreshPresetRules()
		{
			menu menu = LoadMenu.GetMenuitemCommandByName("menutest","menutest2");

			if(menu != null)
				Cybebex.HandleRequest.HandleReq(ref menu,false,false,false,false);
		}


		/// <summary>
		/// Releases the tab root and passes the current fragment id back to parentfunc, unless that
		/// is Undefined. OnResume does the reverse.
		/// </summary>
		public override  void OnPause()
		{
			MainActivityHelper.mainFunctionActive = false;
			MainFunctions.SetTabrootStatus((int)MainActivityHelper.MainFunctions.EvvorioMenu,false);

			if(parentfunc != (int)MainActivityHelper.MainFunctions.Undefined)
			{
				MainFunctions.SetTabrootStatus(parentfunc,true);
				MainActivityHelper.currentfragid = parentfunc;
			}

			MainActivityHelper.CheckPersistansMenus((int)MainActivityHelper.MainFunctions.EvvorioMenu,false);
			base.OnPause();
		}

		public void SetMotherStatus()
		{
			if(this.Arguments !=null)
			{
				string motherstatustostart = this.Arguments.GetString("motherstatustostart");
				if(!string.IsNullOrWhiteSpace(motherstatustostart))
				{
					// GetMenuListByMotherStat also sets menulevel through its ref argument.
					motherstatus =  motherstatustostart.ToInt();
					lock(currentmenydatasync)
					{
					currentmenudata  =  LoadMenu.GetMenuListByMotherStat(motherstatus,ref menulevel);
					}
				}
			}
		}
		public override  void OnResume()
		{
			base.OnResume ();
			LoadMenu.SetDialFromDesktopPhoneVisibility(ConfClass.HasDesktopPhone());

			MainFunctions.SetTabrootStatus((int)MainActivityHelper.MainFunctions.EvvorioMenu,true);

			if(parentfunc != (int)MainActivityHelper.MainFunctions.Undefined)
			{
				MainFunctions.SetTabrootStatus(parentfunc,false);
				MainActivityHelper.currentfragid = (int)MainActivityHelper.MainFunctions.EvvorioMenu;
			}

			// Runs the preset-rule refresh that was deferred by a webview request or a successful
			// swipe action.
			if(this.RefreshPresetRules)
			{
				this.RefreshPresetRules = false;
				this.doRefreshPresetRules();
			}


			if(doSetMenuLevel)
			{
				this.SetMotherStatus();

				doSetMenuLevel = false;
				SetMenuLevel ();
			}
			hanvmenuadapter.NotifyDataSetChanged ();


			Cybebex.Dtmf.context = context;
			editInvisibleFocusHolder.InputType = InputTypes.Null;
			this.editInvisibleFocusHolder.RequestFocus();

			MainActivityHelper.CheckPersistansMenus((int)MainActivityHelper.MainFunctions.EvvorioMenu,true);
		}


			/// <summary>
			/// Only the dial and conference-dial results are handled, and only by logging.
			/// </summary>
			public override void OnActivityResult (int requestCode, Result resultCode, Intent data)
			{
				base.OnActivityResult (requestCode, resultCode, data);
		
				switch(requestCode)
				{
				case (int)ActivityRequests.Dial:
				case (int)ActivityRequests.ConfrenceDial:
					Logging.WriteLogEntry("Dial intent ended");
					break;
				}
			}
	}
}
