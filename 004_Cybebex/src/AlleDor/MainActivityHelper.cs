using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.OS;
using Android.Util;
using Android.Views;
using Android.Content;
using Android.Widget;
using Android.Telephony;
using Android.Content.PM;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Media;
using Cybebex;
using TeltaLix;
using static TeltaLix.MobComm;
using GartaTec;

using Android.Database;

namespace AlleDor
{
	public partial class MainActivityHelper
	{


		public static CybebexServiceV2Binder binder = null;
		public static CybebexServiceV2Connection CybebexServiceConnection;
		public static int serverprocessid = 0;

		public static bool isActive = false;
		public static bool isScreenActive = false;
		public static bool isConfigurationChange = false;
		public static bool ForceRestart = false;
		public static bool ForceRestartTrigger = false;

		public static ActionBar actionbar;
		public static MyActivityLifecycleCallbacks mCallbacks;
		public static FragmentManager SupportFragmentManager;
		public static IMenuItem iMenuMexOnMexOff;
		public static IMenuItem iMenuHideUnHideMessages;
		public static IMenuItem iMenuCollegueSearch;
		public static IMenuItem iMenuPinnedMessages;
		public static IMenuItem iMenuCollegueSort;
		public static IMenuItem iMenuCreateChat;
		public static IMenuItem iListenToSession;

		public static Fragment currentfragment = null;
		public static List<GartaTec.ClientMenu.menu> optionmenus = new List<GartaTec.ClientMenu.menu>();
		public static int optionscount = 0;

		public static HandleMexActionBackDelegate HandleMexActionCallBack;
		public static HandleHideUnHideMessageBackDelegate HandleHideUnHideMessageCallBack;



		public static AlertDialog.Builder alert;
		public static AlertDialog alertdialog;
		public static int connectioniconres = 0;
		public static int currentfragid = 0;
		public static IMenuItem iconmess;
		public static bool firsttime = true;

		public static string currentdialingstate2 = string.Empty;
		public static string tabvarname = string.Empty;
		public static string tabvarpara = string.Empty;

		public static bool _collegueviewActive = false;
		public static bool _mainFunctionActive = false;

		public static bool Liggande;

		public static bool collegueviewActive
		{
			get { return _collegueviewActive; }
			set { _collegueviewActive = value; }
		}

		public static bool mainFunctionActive
		{
			get { return _mainFunctionActive; }
			set { _mainFunctionActive = value; }
		}

		public static void OnStop(Activity activity)
		{
			AndroidHelpers.mainactivity = activity;


			Logging.WriteLogEntry("MainActivity OnStop");
			if (ForceRestartTrigger)
			{
				ForceRestart = true;
				ForceRestartTrigger = false;
			}


			System.AppDomain.CurrentDomain.UnhandledException -= new UnhandledExceptionEventHandler(OnUnHandledException);
			Android.Runtime.AndroidEnvironment.UnhandledExceptionRaiser -= new EventHandler<Android.Runtime.RaiseThrowableEventArgs>(OnUnhandledExceptionRaiser);



			BackgroundServiceHelper.connectedtoserver -= OnConnectedtoserver;
			BackgroundServiceHelper.phonestatechanged -= OnPhoneStateChanged;
			BackgroundServiceHelper.callhandlererror -= OnCallHandlerError;
		}




		public static byte[] ResizeMyPicture(byte[] attachment, string filename)
		{
			Bitmap bitmap = ThumbnailUtils.ExtractThumbnail(BitmapHelpers.LoadBmpPRotation(filename), MobComm.CybebexPictureHeightWidth,
															MobComm.CybebexPictureHeightWidth);

			attachment = BitmapHelpers.ToByteArray(bitmap);
			bitmap.Dispose();

			return attachment;
		}

		public static void StartStopConnection(bool start, string ssid)
		{
			Server.StartStopConnection(start, ssid);
		}



		public static void OnResume(Activity activity)
		{
			Logging.WriteLogEntry("MainActivity OnResume");
			#if DEBUG
			Logging.WriteLogEntry("MainActivity OnResume MemCheck: " + System.GC.GetTotalMemory(false).ToString());
			#endif

			AndroidHelpers.mainactivity = activity;

			{
				if (!firsttime)
				{
					IpEvvorio.IsMCBOpen();
				}
			}
			firsttime = false;


			if (ForceRestart)
			{
				ForceRestart = false;
				OnStart();
			}

			if (!AndroidHelpers.isBound)
			{
				SetLogo();
				StartCybebexService();
			}

			DeviceData.setCallState(activity, StringExtensions.GetConfBool("PBXUSED") ? false : true);


			AndroidHelpers.GUIIsRunning = true;
			isActive = true;



			BackgroundServiceHelper.startstopconnection -= StartStopConnection;
			BackgroundServiceHelper.startstopconnection += StartStopConnection;

			PostSubmitter.debuglogsendresponse -= ShowSendLogResponse;
			PostSubmitter.debuglogsendresponse += ShowSendLogResponse;
			HandleRequest.HandleReqCallBack -= HandleReqCallBack;
			HandleRequest.HandleReqCallBack += HandleReqCallBack;
			Logging.LoggingSendCallback -= SendLogdata;
			Logging.LoggingSendCallback += SendLogdata;
			if (ConfClass.ctisip)
			{
				MyIntentService.pushregerror -= PushRegError;
				MyIntentService.pushregerror += PushRegError;
				ConfClass.HandleInACallButtonCallBack -= ConfClass_HandleInACallButtonCallBack;
				ConfClass.HandleInACallButtonCallBack += ConfClass_HandleInACallButtonCallBack;
				SocketConnectionEngine.IndicateConnectionDown -= ConnectionDown;
				SocketConnectionEngine.IndicateConnectionDown += ConnectionDown;
				SocketConnectionEngine.IndicateConnectionUp -= ConnectionUp;
				SocketConnectionEngine.IndicateConnectionUp += ConnectionUp;
				SocketConnectionEngine.IndicateConnectionLogin -= ConnectionLogin;
				SocketConnectionEngine.IndicateConnectionLogin += ConnectionLogin;
				StatusDataHandler.onErrorReceived -= StatusErrorReceived;
				StatusDataHandler.onErrorReceived += StatusErrorReceived;
				SocketConnectionEngine.StatusError -= StatusErrorReceived;
				SocketConnectionEngine.StatusError += StatusErrorReceived;
				UserStatuses.usernotfound -= UserStatusNotFound;
				UserStatuses.usernotfound += UserStatusNotFound;
			}


			LayoutHelper.viewbackgrounddrawable = new Android.Graphics.Drawables.ColorDrawable(LayoutHelper.GetColor(TeltaLix.MobisColor.appback));

			ConfClass.LoadAppData();

			SetTabBadges();

			GartaTec.StatusDataHandler.onMyUserStatusReceived += MyUserStatusReceived;

			ConfClass.somethingsuprefresh += SetTabBadges;



			string errmsg = "";

			Server.onShowCollegue += Server_onShowCollegue;

			(new Task(() =>
			{
				try
				{
					Server.CheckSocketServerOnResume();
					if (AndroidHelpers.mainactivity != null)
					{
						DirectorySearch.VeriFySwitchBoardUser(AndroidHelpers.mainactivity, ref errmsg, false);
					}
				}
				catch (System.Exception exp)
				{
					Logging.WriteLogEntry(exp, "DirectorySearch.VeriFySwitchBoardUser");
				}
			})).Start();

			ColleguePopup.favouritechanged += FavouritesChanged;


			if (ConfClass.currentdialingstate == 2 && currentdialingstate2 != TelephonyManager.ExtraStateOffhook)
			{
				SetDialingState(1);
				(new Task(() =>
				{
					try
					{
						ConfClass.SendDialStatus(1, 0, "", "Mainactivity onResume", true);
					}
					catch (Exception exp)
					{
						Logging.WriteLogEntry(exp, "ConfClass.SendDialStatus");
					}
				})).Start();
			}
			SetLogo();
			ConfClass.inbackgroundstate = false;

			Logging.WriteLogEntry("MainActivity OnResume Finished");
			#if DEBUG
			Logging.WriteLogEntry("MainActivity OnResume MemCheck: " + System.GC.GetTotalMemory(false).ToString());
			#endif

		}

		public static void Server_onShowCollegue(ServerClientCommand sc)
		{
			UserStatus us = null;
			if (StatusDataHandler.colleguesstatus != null)
			{
				us = StatusDataHandler.colleguesstatus.GetStatusByUserid(sc.scpara2, false, true);
			}


			if (us != null && AndroidHelpers.mainactivity != null)
			{
				MRunOnUiThread.Run(AndroidHelpers.mainactivity, delegate
				{
					ColleguePopup.ShowColleguePopup(AndroidHelpers.mainactivity, us, true, false);

				}, "MainActivtyHelper Server_onShowCollegue", true);
			}

		}


		public static void SetDialingState(int dialingstate)
		{
			Logging.WriteLogEntry("MainActivity SetDialingState");
			ConfClass.currentdialingstate = dialingstate;
			SetLogo();
			Logging.WriteLogEntry("MainActivity SetDialingState Done");
		}

		public static void SetLogo()
		{
			if (!isActive || AndroidHelpers.mainactivity == null)
			{
				return;
			}
			MRunOnUiThread.Run(AndroidHelpers.mainactivity, delegate
			{
				try
				{
					string title = ConfClass.GetConfString("NAME");
					string subtitle = String.Empty;


					switch (SocketConnectionEngine.userstate)
					{
						case (int)ConnectionUserState.UserState.Offline:

							if (ConfClass.ctisip)
							{
								connectioniconres = CybebexRes.getResId("disconnected", AndroidHelpers.mainactivity, CybebexRes.ResourceTypes.drawable);
								subtitle = ConnectionUserState.StateToText(SocketConnectionEngine.userstate);
							}
							else
							{
								connectioniconres = CybebexRes.getResId("user", AndroidHelpers.mainactivity, CybebexRes.ResourceTypes.drawable);
								subtitle = StringExtensions.GetConfString("NAME");
							}
							break;
						case (int)ConnectionUserState.UserState.InComingCall:
							connectioniconres = CybebexRes.getResId("activityanim", AndroidHelpers.mainactivity, CybebexRes.ResourceTypes.drawable);
							subtitle = ConnectionUserState.StateToText(SocketConnectionEngine.userstate);
							break;
						case (int)ConnectionUserState.UserState.OutGoingCall:
							connectioniconres = CybebexRes.getResId("activityanim", AndroidHelpers.mainactivity, CybebexRes.ResourceTypes.drawable);
							subtitle = ConnectionUserState.StateToText(SocketConnectionEngine.userstate);
							break;
						case (int)ConnectionUserState.UserState.Connected:
							string resname = "user";
							if (StatusDataHandler.myuserstatus != null)
							{
								if (StatusDataHandler.myuserstatus.Available != null)
								{
									resname = AvailableTypes.AvailableTypeImages(
										StringExtensions.ToInt(StatusDataHandler.myuserstatus.Available),
										osversion: 5,
										dialmode: ConfClass.currentdialingstate);
								}
							}
							connectioniconres = CybebexRes.getResId(resname, AndroidHelpers.mainactivity, CybebexRes.ResourceTypes.drawable);

							if (StringExtensions.GetConfBool("PRESENCEINACTIONBAR"))
							{
								subtitle = ConfClass.GetSubtitle(StatusDataHandler.myuserstatus, false);
							}
							else
							{
								if (StatusDataHandler.myuserstatus != null && StatusDataHandler.myuserstatus.device != null)
								{
									subtitle = StatusDataHandler.myuserstatus.device;
								}
								else
								{
									subtitle = string.Empty;
								}
							}
							break;
						default:
							connectioniconres = CybebexRes.getResId("disconnected", AndroidHelpers.mainactivity, CybebexRes.ResourceTypes.drawable);
							subtitle = ConnectionUserState.StateToText(SocketConnectionEngine.userstate);
							break;
					}
					int newiconres = connectioniconres;
					{

						if (actionbar != null)
						{
							actionbar.Title = title;
							if (ConfClass.ctisip)
							{
								actionbar.Subtitle = subtitle;
							}
							else
							{
								actionbar.Subtitle = StringExtensions.GetConfString("CLIENT");
							}
							if (newiconres != 0)
							{
								actionbar.SetLogo(newiconres);
							}
						}
					}
				}
				catch (System.Exception exp)
				{
					Logging.WriteLogEntry("MainActivity SetLogo failure: " + exp.Message);
				}
			}, "MainActivity SetLogo", true);

		}

		public static void GetStatusUpdates()
		{

			Logging.WriteLogEntry("MainActivity GetStatusUpdates");
		}

		public static void OnUnHandledException(object sender, UnhandledExceptionEventArgs e)
		{
			try
			{
				Logging.WriteLogEntry((System.Exception)e.ExceptionObject, Logging.Severity.Warning);
			}
			catch (Exception exp)
			{
				Logging.WriteLogEntry(e.ExceptionObject.ToString() + " " + exp.Message, Logging.Severity.Warning);
			}
		}

		public static void OnUnhandledExceptionRaiser(object sender, Android.Runtime.RaiseThrowableEventArgs e)
		{
			Logging.WriteLogEntry(e.Exception, "UnhandledExceptionRaiser", Logging.Severity.Warning, true);
		}

		static public void OnConnectedtoserver(string message)
		{
			connectioniconres = CybebexRes.getResId("whiteMex", AndroidHelpers.mainactivity, "drawable");
			SetLogo();
		}

		public static void OnStart()
		{
			Logging.WriteLogEntry("MainActivity OnStart");

			AndroidHelpers.Init(AndroidHelpers.mainactivity, CybebexRes.getResId("user", AndroidHelpers.mainactivity, "drawable"), CybebexRes.getResId("appicon36", AndroidHelpers.mainactivity, "drawable"));

			try
			{


				ConfClass.osid = 5;
				ConfClass.isblackberry = DeviceData.IsBlackberry;

				AndroidHelpers.SetMexType();



				AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(OnUnHandledException);
				Android.Runtime.AndroidEnvironment.UnhandledExceptionRaiser += new EventHandler<Android.Runtime.RaiseThrowableEventArgs>(OnUnhandledExceptionRaiser);




				Logging.LoggingSendCallback -= SendLogdata;
				Logging.LoggingSendCallback += SendLogdata;

				HandleRequest.HandleClearMenu += ClearMenu;


				if (ConfClass.ctisip)
				{
					MyIntentService.pushregerror += PushRegError;
					ConfClass.HandleInACallButtonCallBack += ConfClass_HandleInACallButtonCallBack;


					SocketConnectionEngine.IndicateConnectionDown += ConnectionDown;
					SocketConnectionEngine.IndicateConnectionUp += ConnectionUp;
					SocketConnectionEngine.IndicateConnectionLogin += ConnectionLogin;

					StatusDataHandler.onErrorReceived -= StatusErrorReceived;
					StatusDataHandler.onErrorReceived += StatusErrorReceived;
					SocketConnectionEngine.StatusError -= StatusErrorReceived;
					SocketConnectionEngine.StatusError += StatusErrorReceived;


					IpEvvorio.commanderror -= BackgroundJobError;
					IpEvvorio.commanderror += BackgroundJobError;
					StatusDataHandler.commandfinished -= CommandFinished;
					StatusDataHandler.commandfinished += CommandFinished;
					UserStatuses.usernotfound -= UserStatusNotFound;
					UserStatuses.usernotfound += UserStatusNotFound;
					Server.onForceUpdateConfig -= onForceUpdateConfig;
					Server.onForceUpdateConfig += onForceUpdateConfig;

					BackgroundServiceHelper.connectedtoserver += OnConnectedtoserver;

				}
				else
				{
					BackgroundServiceHelper.connectedtoserver -= OnConnectedtoserver;
					BackgroundServiceHelper.connectedtoserver += OnConnectedtoserver;
				}

				PostSubmitter.debuglogsendresponse -= ShowSendLogResponse;
				PostSubmitter.debuglogsendresponse += ShowSendLogResponse;


				HandleRequest.HandleReqCallBack += HandleReqCallBack;

				DirectorySearch.context = AndroidHelpers.mainactivity;

				BackgroundServiceHelper.phonestatechanged -= OnPhoneStateChanged;
				BackgroundServiceHelper.phonestatechanged += OnPhoneStateChanged;
				BackgroundServiceHelper.callhandlererror += OnCallHandlerError;
			}
			catch (System.Exception exp)
			{
				Logging.WriteLogEntry(exp, "MainActivity OnStart Exception: " + exp.Message, Logging.Severity.Warning);
			}
		}

		public static void OnPhoneStateChanged(int dialingstate, int dialingdirection, string number, string state)
		{
			ConfClass.currentdialingstate = dialingstate;
			currentdialingstate2 = state;
			SetDialingState(ConfClass.currentdialingstate);
		}

		public static void OnCallHandlerError(string errormessage)
		{
			if (isActive)
			{
				MessageBox.Show(AndroidHelpers.mainactivity, errormessage);
			}
		}

		public static void SetTabBadges()
		{
			Logging.WriteLogEntry("MainActivity SetTabBadges");

			MRunOnUiThread.Run( AndroidHelpers.mainactivity, delegate
			{
				try
				{
					if (StatusDataHandler.myuserstatus != null)
					{
						if (ConfClass.SomeThingsUp(StatusDataHandler.myuserstatus))
						{
							LayoutHelper.SetBadgeCount(ref LayoutHelper.TabBarItems.MyStatus_badge,
								Char.ConvertFromUtf32(9733),
								CybebexRes.getResId("counterback", AndroidHelpers.mainactivity, "drawable"),
								CybebexRes.getResId("counterbackgreen", AndroidHelpers.mainactivity, "drawable"));
						}
						else
						{
							LayoutHelper.SetBadgeCount(ref LayoutHelper.TabBarItems.MyStatus_badge,
								string.Empty,
								CybebexRes.getResId("counterback", AndroidHelpers.mainactivity, "drawable"),
								CybebexRes.getResId("counterbackgreen", AndroidHelpers.mainactivity, "drawable"));
						}
						LayoutHelper.SetBadgeCount(ref LayoutHelper.TabBarItems.Chat_badge,
							StringExtensions.ToInt(StatusDataHandler.myuserstatus.messageswaiting),
							CybebexRes.getResId("counterback", AndroidHelpers.mainactivity, "drawable"),
							CybebexRes.getResId("counterbackgreen", AndroidHelpers.mainactivity, "drawable"));

						if (LayoutHelper.TabBarItems.Sessions_badge != null)
						{
							LayoutHelper.SetBadgeCount(ref LayoutHelper.TabBarItems.Sessions_badge,
							StatusDataHandler.myuserstatus.ActiveSessionInvitations,
							CybebexRes.getResId("counterback", AndroidHelpers.mainactivity, "drawable"),
							CybebexRes.getResId("counterbackgreen", AndroidHelpers.mainactivity, "drawable"));
						}



					}
				}
				catch (System.Exception exp)
				{
					Logging.WriteLogEntry("MainActivity SetTabBadges  failure: " + exp.Message);
				}
			}, "MainActivity SetTabBadges", true);
		}





		public static void OnActivityResult(int requestCode, Android.App.Result resultCode, Android.Content.Intent data, Activity activity)
		{
			string errmsg = "";

			if (requestCode == (int)EditMenu.Menu.updateconfigfinish)
			{
				AskForUpdateConfig();
				return;
			}

			if (resultCode == Result.Ok)
			{

				switch (requestCode)
				{
					case (int)DialPad.Menu.backtophonebook:
					case (int)DialPad.Menu.backtophonebookfrac:

						ConfClass.currentmenu = null;
						ConfClass.SendDialStatus(1, 0, "", "OnActivityResult");
						ConfClass.SwitchBoardContactChanged = !DirectorySearch.RevertPhoneBookContact(AndroidHelpers.mainactivity, ref errmsg);
						SetDialingState(1);
						break;

					case (int)Collegues.collegueresultcodes.share:
						string position = data.GetStringExtra("collegueposition");
						string multiple = data.GetStringExtra("collegusemultiple");

						if (position != null)
						{
							int p = StringExtensions.ToInt(data.GetStringExtra("collegueposition"));
							StartChat(Collegues.contactpickeradapter.GetItemAtPosition(p), activity);
						}
						else if (multiple != null)
						{
							if (ContactPicker.usersselected != null && ContactPicker.usersselected.Count > 0)
							{
								StartChat(ContactPicker.usersselected, activity);
							}
						}
						break;

					case (int)SendMenu.Menu.ContactPicker:
						//we are back from the Contactpicker
						string phonenumber = data.GetStringExtra("phonenumber");
						string userid = data.GetStringExtra("userid");
						string selindex = data.GetStringExtra("selindex");
						string multiple1 = data.GetStringExtra("multiple");
						string name = data.GetStringExtra("name");
						UserStatus us = StatusDataHandler.colleguesstatus.GetStatusByUserid(userid, true, true);

						Dtmf.Dial(phonenumber, name, true, us, false);
	
						break;

					case (int)Menu.returnfromimpersonate:
						string menuname = data.GetStringExtra("menuname");
						string menuresponse = data.GetStringExtra("menuresponse");
						LoadMenu.SettMenuActiveInactive(menuname, false, null);
						if (EvvorioMenu.Instance != null)
						{
							EvvorioMenu.Instance.SetMenuLevel();
						}
						break;

					default:

						AttachmentHelper.CheckAttachmentResult(requestCode, data, activity);
						break;
				}
			}
		}

			public static void StartChat(TeltaLix.MobComm.UserStatus chatuser, Activity activity)
		{
			StartChat(new TeltaLix.OrderedDictionary<string, UserStatus> { { chatuser.userid, chatuser } }, activity);
			chatuser = null;

		}

		public static void StartChat(TeltaLix.OrderedDictionary<string, UserStatus> chatusers, Activity activity)
		{

			if (chatusers.Count == 1)
			{
				Intent i = new Intent(activity, typeof(Chat));
				KeyValuePair<string, UserStatus> chatuserkvp = chatusers.ElementAt(0);
				Chat.us = chatuserkvp.Value;
				activity.StartActivity(i);
			}
			else
			{
				int outchatgroup = 0;
				MessageGroup mg = ConfClass.GetMessageGroupByUsers(chatusers);
				if (mg == null)
				{
					string errmsg = "";
					string groupname = ConfClass.GetGroupNameFromUsers(chatusers);
					if (ConfClass.CreateMessageGroup(chatusers, groupname, ref outchatgroup, ref errmsg))
					{
						MessageBox.Show(activity, groupname + " Created");
					}
					else
					{
						MessageBox.Show(activity, errmsg);
						return;
					}
				}
				else
				{
					outchatgroup = mg.groupid;
				}
	
				Intent i = new Intent(activity, typeof(Chat));
				Chat.chatgroup = outchatgroup;
				activity.StartActivity(i);
			}
		}


		public static void ReLoadGui()
		{
			Logging.WriteLogEntry("MainActivity ReLoadGui");
			if (ConfClass.MexUsed)
			{
				EvvorioMenu.doSetMenuLevel = true;
				EvvorioMenu.currentmenudata = LoadMenu.totmenu.menu;
			}
			ConfClass.mainfunctions = null;
			AndroidHelpers.mainactivity.Finish();
			AndroidHelpers.mainactivity.StartActivity(AndroidHelpers.mainactivity.Intent);
		}

		public static void AttachmentError(string message)
		{
			Logging.WriteLogEntry("AttachmentError " + message);
		}

		public static void SendMyPhotoCallBack(string message)
		{
			if (AndroidHelpers.mainactivity != null)
			{
				MRunOnUiThread.Run(AndroidHelpers.mainactivity, delegate
				{
					MessageBox.Show(AndroidHelpers.mainactivity, "Picture Uploaded, Please wait for it to refresh");
				}, "MainActivity SendMyPhotoCallBack", true);
			}
		}

		static public void SetTabBarItems()
		{
			if (actionbar != null && actionbar.TabCount > 0)
			{
				actionbar.RemoveAllTabs();
			}
			if (ConfClass.mainfunctions == null)
			{
				ConfClass.mainfunctions = ConfClass.CreateMainFunctions();
			}

			int tots = ConfClass.mainfunctions.AntTabItems();
			int w = LayoutHelper.getTabWidth(AndroidHelpers.mainactivity, tots, Liggande, 30, 1);
	
			foreach (TeltaLix.MainFunction mf in ConfClass.mainfunctions)
			{
				if (mf.location == (int)MainFunction.Menu.tabbar)
				{
					Logging.WriteLogEntry("Add Tab item" + mf.strresource.translate());
					{
						System.Action<ActionBar.TabSelectedEventArgs> tabaction = null;
						tabaction = delegate(ActionBar.TabSelectedEventArgs e)
						{
							SetTabPage(e.Ft, mf.id);

						};
	
						switch (mf.id)
						{
							case ConfClass.mainfunctionid_collegueesdetail:
							case ConfClass.mainfunctionid_chat:
							case ConfClass.mainfunctionid_chatfrac:

							break;

							case ConfClass.mainfunctionid_dialpad:
								AddTab(mf.strresource.translate(), w, CybebexRes.getResId(mf.iconresource_selected, AndroidHelpers.mainactivity, "drawable"), CybebexRes.getResId(mf.iconresource_unselected, AndroidHelpers.mainactivity, "drawable"), ref LayoutHelper.TabBarItems.DialPad_badge, mf.id.ToString(), tabaction);

							break;
							case ConfClass.mainfunctionid_hanvisning:
								AddTab(mf.strresource.translate(), w, CybebexRes.getResId(mf.iconresource_selected, AndroidHelpers.mainactivity, "drawable"), CybebexRes.getResId(mf.iconresource_unselected, AndroidHelpers.mainactivity, "drawable"), ref LayoutHelper.TabBarItems.Hanvisning_badge, mf.id.ToString(), tabaction);

							break;
							case ConfClass.mainfunctionid_functions:
								AddTab(mf.strresource.translate(), w, CybebexRes.getResId(mf.iconresource_selected, AndroidHelpers.mainactivity, "drawable"), CybebexRes.getResId(mf.iconresource_unselected, AndroidHelpers.mainactivity, "drawable"), ref LayoutHelper.TabBarItems.Functions_badge, mf.id.ToString(), tabaction);
							break;

							case ConfClass.mainfunctionid_collegues:
								AddTab(mf.strresource.translate(), w, CybebexRes.getResId(mf.iconresource_selected, AndroidHelpers.mainactivity, "drawable"), CybebexRes.getResId(mf.iconresource_unselected, AndroidHelpers.mainactivity, "drawable"), ref LayoutHelper.TabBarItems.Collegues_badge, mf.id.ToString(), tabaction);

							break;
							case ConfClass.mainfunctionid_status:
								AddTab(mf.strresource.translate(), w, CybebexRes.getResId(mf.iconresource_selected, AndroidHelpers.mainactivity, "drawable"), CybebexRes.getResId(mf.iconresource_unselected, AndroidHelpers.mainactivity, "drawable"), ref LayoutHelper.TabBarItems.MyStatus_badge, mf.id.ToString(), tabaction);
							break;
							case ConfClass.mainfunctionid_overviewchat:
								AddTab(mf.strresource.translate(), w, CybebexRes.getResId(mf.iconresource_selected, AndroidHelpers.mainactivity, "drawable"), CybebexRes.getResId(mf.iconresource_unselected, AndroidHelpers.mainactivity, "drawable"), ref LayoutHelper.TabBarItems.Chat_badge, mf.id.ToString(), tabaction);
						break;

							case ConfClass.mainfunctionid_sessions:
								AddTab(mf.strresource.translate(), w, CybebexRes.getResId(mf.iconresource_selected, AndroidHelpers.mainactivity, "drawable"), CybebexRes.getResId(mf.iconresource_unselected, AndroidHelpers.mainactivity, "drawable"), ref LayoutHelper.TabBarItems.Sessions_badge, mf.id.ToString(), tabaction);
								break;


						}


					}
				}
			}
		}

		public static void doLookup(string number, string name, string userid)
		{
			string t = string.Empty;
			bool donelookup = false;
			if (!String.IsNullOrWhiteSpace(userid))
			{
				UserStatus us = null;
				if (StatusDataHandler.colleguesstatus != null)
				{
					us = StatusDataHandler.colleguesstatus.GetStatusByUserid(userid, false, true);
					if (us != null)
					{
						if (AndroidHelpers.mainactivity != null)
						{
							MRunOnUiThread.Run(AndroidHelpers.mainactivity, delegate
							{
								ColleguePopup.ShowColleguePopup(AndroidHelpers.mainactivity, us, true, false);
							}, "MainActivity doLookup", true);
						}
					}
				}
				return;
			}
	
			if (!String.IsNullOrWhiteSpace(number))
			{
				t += number;
				donelookup = true;
			}
			if (!String.IsNullOrWhiteSpace(name))
			{
				t += name;
				donelookup = true;
			}
			if (donelookup)
			{
				string url = StringExtensions.GetConfString("INCOMINGCALLERURL").Replace("_phonenumber", number) + "&theme=" + ConfClass.LightThemeForWeb();
				string shownumber = name;
				if (String.IsNullOrWhiteSpace(name) && !String.IsNullOrWhiteSpace(number))
				{
					shownumber = number;
				}
				LayoutHelper.ShowWebPage(url, "lookupnumber".translate() + " " + shownumber, "info");
			}
		}



		public static void OnCreate(Context context, bool liggande, Bundle savedInstanceState, Intent intent)
		{
			Liggande = liggande;
	
			AndroidHelpers.playBeep(Android.App.Application.Context, true);
			int mapprovider = StringExtensions.GetConfInt("MAPPROVIDER");
			switch (mapprovider)
			{
				case 0:
					break;
				case 1:
					MapboxHelper.SetAccessToken(context);
					break;
			}

			//http://stackoverflow.com/questions/14853983/may-not-show-action-bar-overflow-menu-for-devices-with-menu-button
			try
			{
				ViewConfiguration config = ViewConfiguration.Get(context);
				Java.Lang.Reflect.Field menuKeyField = config.Class.GetDeclaredField("sHasPermanentMenuKey");
				if (menuKeyField != null)
				{
					menuKeyField.Accessible = true;
					menuKeyField.SetBoolean(config, false);
				}
			}
			catch (Exception ex)
			{
				// Ignore
			}






			ConfClass.mypictureresizecallback -= ResizeMyPicture;
			ConfClass.mypictureresizecallback += ResizeMyPicture;

			Collegues.collegueadapter = new ColleguesAdapter(AndroidHelpers.mainactivity, 0);
			Collegues.contactpickeradapter = new ColleguesAdapter(AndroidHelpers.mainactivity, 2);


			if (ConfClass.mainfunctions == null)
			{
				ConfClass.mainfunctions = ConfClass.CreateMainFunctions();
			}
			{
				ConfClass.DTMFTONESENABLEDORG = Dtmf.GetDisableDtmfTones(context);
				Dtmf.SetDisableDtmfTones(context, 0);

				ConfClass.attachmenterrorcallback += AttachmentError;

				ConfClass.sendmyphotocallback -= SendMyPhotoCallBack;
				ConfClass.sendmyphotocallback += SendMyPhotoCallBack;

				//ActionBar
				actionbar = ((Activity)context).ActionBar;
				actionbar.NavigationMode = ActionBarNavigationMode.Tabs;

				actionbar.SetDisplayShowTitleEnabled(true);
				actionbar.SetHomeButtonEnabled(true);
				actionbar.Title = ConfClass.GetConfString("CLIENT");


				ConfClass.onRedrawGuiCallBack -= ReLoadGui;
				ConfClass.onRedrawGuiCallBack += ReLoadGui;

				if (savedInstanceState != null)
				{
					currentfragid = savedInstanceState.GetInt("currentfragid");


					if (currentfragid != default(int))
					{
						Logging.WriteLogEntry(AndroidHelpers.mainactivity.GetType().FullName + " Recovered instance state" + currentfragid);
						SetTabPage(SupportFragmentManager.BeginTransaction(), currentfragid);
					}
				}

				SetTabBarItems();

				doLookup(intent.GetStringExtra("incomincallnumber"), intent.GetStringExtra("incomincallname"), intent.GetStringExtra("incomincalluserid"));

				string startup = intent.GetStringExtra("startup");
				if (!String.IsNullOrEmpty(startup))
				{
					HandleStartupCommand(startup, intent.GetStringExtra("scpara1"), intent.GetStringExtra("scpara2"), intent.GetStringExtra("scuserid"));
				}
				string startupcommand = intent.GetStringExtra("startupcommand");
				if (!String.IsNullOrEmpty(startupcommand))
				{
					string[] scommandsplit = startupcommand.Split(new char[] { ':' });
					string scpara1 = string.Empty;
					string scpara2 = string.Empty;
					string scommand = scommandsplit[0];
					if (scommandsplit.Length > 1)
					{
						scpara1 = scommandsplit[1];
					}
					if (scommandsplit.Length > 2)
					{
						scpara2 = scommandsplit[2];
					}
					HandleStartupCommand(scommand, scpara1, scpara2, StatusDataHandler.myuserstatus != null ? StatusDataHandler.myuserstatus.userid : string.Empty);
				}


				if (mCallbacks == null)
				{
					MyActivityLifecycleCallbacks.appstopped = 1;
					mCallbacks = new MyActivityLifecycleCallbacks();
					((Activity)context).Application.RegisterActivityLifecycleCallbacks(mCallbacks);
				}
				HandleRequest.HandleWebViewCallBack -= HandleWebViewCallBack;
				HandleRequest.HandleWebViewCallBack += HandleWebViewCallBack;
				ConfClass.HandleWebViewCallBack2 -= HandleWebViewCallBack2;
				ConfClass.HandleWebViewCallBack2 += HandleWebViewCallBack2;
				ConfClass.HandleOkToEditQikCallBack -= HandleOkToExecute;
				ConfClass.HandleOkToEditQikCallBack += HandleOkToExecute;
		}
	}

		public static bool ExecuteStartCommand(string[] scommandsplit, Context context = null)
		{
			string scpara1 = string.Empty;
			string scpara2 = string.Empty;
			string phonenumber = string.Empty;
			string sscpara3 = string.Empty;

			string scommand = scommandsplit[0];
			if (scommandsplit.Length > 1)
			{
				scpara1 = scommandsplit[1];
			}
			if (scommandsplit.Length > 2)
			{
				scpara2 = scommandsplit[2];
			}
			if (scommandsplit.Length > 3)
			{
				phonenumber = scommandsplit[3];
			}
			if (scommandsplit.Length > 4)
			{
				sscpara3 = scommandsplit[4];
			}
			HandleStartupCommand(scommand, scpara1, scpara2, StatusDataHandler.myuserstatus != null ? StatusDataHandler.myuserstatus.userid : string.Empty, context);

			return true;
		}

		public static GartaTec.ClientMenu.menu OptionMenuByName(string name)
		{
			foreach (GartaTec.ClientMenu.menu m in optionmenus)
			{
				string t = m.str_resource.translate();
				Logging.WriteLogEntry(t, 0);
				if ((t.Equals(name)) || ((!String.IsNullOrWhiteSpace(m.name)) && m.name.Equals(name)))
				{
					return m;
				}
			}
			return null;
		}


		public static void OnOptionsItemSelected(ref IMenuItem item)
		{
			switch (item.GroupId)
			{
				case 0:
						if (ConfClass.ctisip)
						{
							ShowConnectionDetails();
						}
						break;
					case 1:



						GartaTec.ClientMenu.menu m = OptionMenuByName(item.TitleFormatted.ToString());
						if (m != null && m.name != null)
						{
							if (m.name.Equals("Edit"))
							{
								Intent i = new Intent(AndroidHelpers.mainactivity, typeof(EditMenu));
								EditMenu.editmenus = m.menu1;
								EditMenu.iconresource = CybebexRes.getResId(m.img_resource, AndroidHelpers.mainactivity, "drawable");
								EditMenu.title = m.str_resource.translate();
								EditMenu.subtitle = m.infotext.translate();
								AndroidHelpers.mainactivity.StartActivity(i);
							}
							else if (m.name.Equals("Support"))
							{
								Intent i = new Intent(AndroidHelpers.mainactivity, typeof(About));
								AndroidHelpers.mainactivity.StartActivity(i);
							}
							else if (m.name.Equals("About"))
							{
								Intent i = new Intent(AndroidHelpers.mainactivity, SplashActivityHelper.splashactivityType);
								i.PutExtra("justshow", "1");
								AndroidHelpers.mainactivity.StartActivity(i);
							}
							else if (m.name.Equals("chat"))
							{
								Intent i = new Intent(AndroidHelpers.mainactivity, typeof(Chat));
								Chat.us = null;
								AndroidHelpers.mainactivity.StartActivity(i);
							}
							else if (m.name.Equals("updateconfig"))
							{
								AskForUpdateConfig();
							}
							else if (m.name.Equals("Admin"))
							{
								if (ConfClass.currentpwdebug.Equals(ConfClass.DEBUGPW))
								{
									Intent i = new Intent(AndroidHelpers.mainactivity, typeof(DebugMenu));
									AndroidHelpers.mainactivity.StartActivity(i);
								}
								else
								{
									Intent i = new Intent(AndroidHelpers.mainactivity, typeof(DebugLogin));
									AndroidHelpers.mainactivity.StartActivity(i);
								}
							}
							else if (m.name.Equals("orientationmovementtest"))
							{
								Intent i = new Intent(AndroidHelpers.mainactivity, typeof(OrientationMovementTest));
								AndroidHelpers.mainactivity.StartActivity(i);
							}
								else if (m.name.Equals("register"))
							{
								Intent i = new Intent(AndroidHelpers.mainactivity, typeof(RegisterClient));
								AndroidHelpers.mainactivity.StartActivity(i);
							}
							else if (m.name.Equals("unloadprogram"))
							{
								StopCybebexService();
								AndroidHelpers.mainactivity.Finish();
							}
							else if (m.name.Equals("triggerdownload"))
							{
								LayoutHelper.ShowWebPage(ConfClass.GetTriggerConfigUrl(DeviceData.IMEI(AndroidHelpers.mainactivity)), "Trigger different configuration", "appicon", null, (int)EditMenu.Menu.updateconfigfinish);
							}
							else if (m.name.Equals("Impersonate"))
							{
								Intent i = new Intent(AndroidHelpers.mainactivity, typeof(Impersonate));
								AndroidHelpers.mainactivity.StartActivity(i);
							}
							else if (m.name.Equals("unregisterdevice"))
							{
								string errmsg = string.Empty;
								string usertext = StringExtensions.translate("unregisterdevicedesc");

								MessageBox.YesNo(AndroidHelpers.mainactivity, AndroidHelpers.mainactivity.LayoutInflater,
									delegate
									{
										if (!ConfClass.UnRegisterDevice(ref errmsg))
										{
											MessageBox.Show(AndroidHelpers.mainactivity, errmsg);
										}
										else
										{
											ConfClass.SetInstalled(false, (int)MobComm.ClientOSid.Android);
											ConfClass.mainfunctions = null;
											try
											{
												Intent i = new Intent(AndroidHelpers.mainactivity, SplashActivityHelper.splashactivityType);
												AndroidHelpers.mainactivity.StartActivity(i);
												AndroidHelpers.mainactivity.Finish();
											}
											catch (Exception exp)
											{

											}
										}
									}, null, "unregisterdevice".translate(), "mobiledevice");
							}
							else
							{
								if (isActive)
								{
									MessageBox.Show(AndroidHelpers.mainactivity, StringExtensions.translate(m.str_resource));
								}
								HandleRequest.HandleReq(ref m, false, false, false, false);
							}
						}
						break;
					case (int)EvvorioMenu.Menu.PersistantMenuActions:

				switch (item.ItemId)
				{
					case (int)EvvorioMenu.Menu.ShowPinnedMessage:
						Intent pinnedmeassages = new Intent(AndroidHelpers.mainactivity, typeof(PinnedMessages));
						AndroidHelpers.mainactivity.StartActivity(pinnedmeassages);
						break;
					case (int)EvvorioMenu.Menu.ShowContactPickerCreatConversations:
						Intent contactpickercreateconversation = new Intent(AndroidHelpers.mainactivity, typeof(ContactPicker));
						ContactPicker.title = "gencreateconversation".translate();
						ContactPicker.subtitle = "genaddcontactschat".translate();
						ContactPicker.iconresid = CybebexRes.getResId("bubble_lightgrey", AndroidHelpers.mainactivity, CybebexRes.ResourceTypes.drawable);
						ContactPicker.multipleselection = false;
						ContactPicker.ContactFilterType = 2;

						AndroidHelpers.mainactivity.StartActivityForResult(contactpickercreateconversation, (int)Collegues.collegueresultcodes.share);
						break;

					case (int)Sessions.Menu.ToggleSessionListen:
						SessionPTTHelper.ToggleSessionPTT();
						SetSessionListenIcon(AndroidHelpers.mainactivity);
						break;
				}
						break;

					case (int)Collegues.Menu.ActionMenus:
						switch (item.ItemId)
						{
							case (int)Collegues.Menu.GroupSearch:


								Collegues.currentsearchgroup._groupType = (int)Sorting.SortTypes.Favourites;
								if (Collegues.mSearchBar.Visibility == ViewStates.Gone)
								{
									Collegues.insearchmode = true;
									Collegues.mSearchBar.Visibility = ViewStates.Visible;
									Collegues.collegueadapter.StartSearch("", ConfClass.search_favouritegroup);
								}
								else
								{
									Collegues.insearchmode = false;

									Collegues.mSearchBar.Visibility = ViewStates.Gone;
									Collegues.collegueadapter.StopSearch();
								}
								ChangeSortType(AndroidHelpers.mainactivity, false);
								if (Collegues.Instance != null)
								{
									Collegues.Instance.setupSearchView(false);
								}

								break;

							case (int)Collegues.Menu.MapWhoView:
								Fragment fcm = new ColleguesMap();
								fcm.RetainInstance = true;

								FragmentTransaction ftcm = SupportFragmentManager.BeginTransaction();
								ftcm.Remove(fcm);
								ftcm.Replace(CybebexRes.getResId("fragmentContainer", AndroidHelpers.mainactivity, CybebexRes.ResourceTypes.id), fcm);
												ftcm.AddToBackStack(null);

								ftcm.CommitAllowingStateLoss();
								break;
							case (int)Collegues.Menu.FavouriteManager:
								Intent i6 = new Intent(AndroidHelpers.mainactivity, typeof(ServerWebView));
								ServerWebView.MData = ConfClass.GetConfString("CTCOLLEGFAVPARA");
								ServerWebView.TitleText = StringExtensions.translate("gendefaultfavorites");
								ServerWebView.iconres = CybebexRes.getResId("WhiteStar48", AndroidHelpers.mainactivity, "drawable");
								AndroidHelpers.mainactivity.StartActivity(i6);
								break;
							case (int)Collegues.Menu.SortCollegueList:
								ChangeSortType(AndroidHelpers.mainactivity);
								break;
							case (int)Collegues.Menu.NewChat:
								MessageBox.Show(AndroidHelpers.mainactivity, "Message overview");
								break;


						case (int)Collegues.Menu.ToggleMex:

							if (StringExtensions.GetConfBool("MEX"))
							{
								ConfClass.SetConfvarGen("MEX", "0");
							}
							else
							{
								ConfClass.SetConfvarGen("MEX", "1");
							}
							SetMexIcon(AndroidHelpers.mainactivity);
							if (HandleMexActionCallBack != null)
							{
								HandleMexActionCallBack();
							}

							break;
					case (int)Collegues.Menu.MessagesHideUnhide:
						ConfClass.hidehiddenmessages = !ConfClass.hidehiddenmessages;
						SetHideUnHodeIcon(AndroidHelpers.mainactivity);
						if (HandleHideUnHideMessageCallBack != null)
						{
							HandleHideUnHideMessageCallBack();
						}
						break;
						}
						break;
			}
		}

		public static void ChangeSortType(Context context, bool next = true)
		{
			if (next)
			{
				ConfClass.ChangeSortType();

				if (Collegues.currentsearchgroup._groupType == (int)Sorting.SortTypes.Favourites)
				{
					ConfClass.SaveFavouriteSort(ConfClass.currentsortstate);
				}
			}

			if (ConfClass.CurrentSortType == (int)Sorting.SortTypes.Location)
			{
				Collegues.Instance.UpdateMapStatus(true);
			}
			else
			{
				Collegues.Instance.UpdateMapStatus(false);



				StatusDataHandler.colleguesstatus.Sort();

				Collegues.collegueadapter.RefreshItems();
				Collegues.collegueadapter.NotifyDataSetChanged();
			}
			SetCollegueOrderIcon(context);
		}



		static void doCancelAlarm(object sender, EventArgs e)
		{
			if (StatusDataHandler.myuserstatus.Available.Equals(((int)MobComm.AvailableTypeEnums.Emergency).ToString()))
			{
				ConfClass.SendEmergencyDirect((int)MobComm.EmerState.Cleared, 10,
				delegate(UserStatus userstatus)
				{
					if (userstatus != null)
					{
						if (userstatus.response != null)
						{
							if (!userstatus.response.Equals("OK"))
							{
								MessageBox.Toasta(AndroidHelpers.mainactivity, userstatus.response, ToastLength.Short);
							}
						}
					}
				});
			}
			alertdialog.Dismiss();
		}


		public static void ShowConnectionDetails()
		{
			Logging.WriteLogEntry("MainActivity ShowConnectionDetails");
			View dialog = AndroidHelpers.mainactivity.LayoutInflater.Inflate(Cybebex.CybebexRes.getResId("ConnectionStatus", AndroidHelpers.mainactivity, Cybebex.CybebexRes.ResourceTypes.layout), null);
			Button b = dialog.FindViewById<Button>(CybebexRes.getResId("restartbutton", AndroidHelpers.mainactivity, CybebexRes.ResourceTypes.id));
			Button emergencyreset = dialog.FindViewById<Button>(CybebexRes.getResId("resetemergency", AndroidHelpers.mainactivity, CybebexRes.ResourceTypes.id));

			ImageView connectionicon = dialog.FindViewById<ImageView>(CybebexRes.getResId("onlineofflineicon", AndroidHelpers.mainactivity, CybebexRes.ResourceTypes.id));

			TextView connectiontext = dialog.FindViewById<TextView>(CybebexRes.getResId("connectiontext", AndroidHelpers.mainactivity, CybebexRes.ResourceTypes.id));
			TextView connectiontext2 = dialog.FindViewById<TextView>(CybebexRes.getResId("connectiontext2", AndroidHelpers.mainactivity, CybebexRes.ResourceTypes.id));
			TextView qheader = dialog.FindViewById<TextView>(CybebexRes.getResId("qheader", AndroidHelpers.mainactivity, CybebexRes.ResourceTypes.id));

			b.Text = "genconnect".translate();


			connectionicon.SetImageResource(connectioniconres);
			string t = "";

			if (emergencyreset != null)
			{
				emergencyreset.Visibility = ViewStates.Gone;
				if (StatusDataHandler.myuserstatus.Available.Equals(6.ToString()))
				{
					emergencyreset.Visibility = ViewStates.Visible;
					emergencyreset.Text = "gendisablealarm".translate();
					emergencyreset.Click -= doCancelAlarm;
					emergencyreset.Click += doCancelAlarm;
				}
				else
				{
					emergencyreset.Visibility = ViewStates.Gone;
				}
			}

			connectiontext2.Text = CybebexReachability.ToString(ConfClass.ReachableStatus);

			
			t = SocketConnectionEngine.GetConnectionText();

			if ((!ConfClass.ctisip) || (!DeviceData.HasNetWorkConnection()))
			{
				b.Visibility = ViewStates.Gone;
			}
			connectiontext.Text = t;

			if (DeviceData.HasNetWorkConnection())
			{
				if (Server.socketserver == null || SocketConnectionEngine.userstate == (int)ConnectionUserState.UserState.Offline)
				{
					b.Visibility = ViewStates.Visible;
				}
				else
				{
					b.Visibility = ViewStates.Gone;
				}
			}
			else
			{
				b.Visibility = ViewStates.Gone;
			}
			b.Click += delegate
			{
				Server.CheckSocketServerOnResume();

				alertdialog.Dismiss();

			};
	

			alert = LayoutHelper.CreateAlert(AndroidHelpers.mainactivity, "Popup");
			alert.SetView(null);
			alert.SetView(dialog);
			alertdialog = null;
			alertdialog = alert.Create();
			alertdialog.Show();

		}

		public static void AskForUpdateConfig()
		{
			Logging.WriteLogEntry("AskForUpdateConfig");

			string usertext = StringExtensions.translate("genupds2");

			string checkboxstring = StringExtensions.translate("genupds3");
			string q2 = StringExtensions.translate("updconfig");
	
			bool doaskcheck = true;

			View question = AndroidHelpers.mainactivity.LayoutInflater.Inflate(Cybebex.CybebexRes.getResId("question", LayoutHelper.ContextWrap(AndroidHelpers.mainactivity, "Popup"), CybebexRes.ResourceTypes.layout), null);
			Button ok = question.FindViewById<Button>(CybebexRes.getResId("qbutton1", AndroidHelpers.mainactivity, CybebexRes.ResourceTypes.id));
			Button cancel = question.FindViewById<Button>(CybebexRes.getResId("qbutton2", AndroidHelpers.mainactivity, CybebexRes.ResourceTypes.id));
			CheckBox check = question.FindViewById<CheckBox>(CybebexRes.getResId("qcheckbox", AndroidHelpers.mainactivity, CybebexRes.ResourceTypes.id));
			TextView text = question.FindViewById<TextView>(CybebexRes.getResId("qtext", AndroidHelpers.mainactivity, CybebexRes.ResourceTypes.id));
			TextView qheader = question.FindViewById<TextView>(CybebexRes.getResId("qheader", AndroidHelpers.mainactivity, CybebexRes.ResourceTypes.id));
			text.Text = usertext;
			qheader.Text = q2;
			if (checkboxstring.Equals(""))
			{
				check.Visibility = ViewStates.Gone;
			}
			else
			{
				check.Text = checkboxstring;
				check.Checked = doaskcheck;
			}
			cancel.Text = "No";
			cancel.Click += delegate
			{
				alertdialog.Dismiss();
			};
			ok.Text = "Yes";
			ok.Click += delegate
			{
				DoUpdateConfig(check.Checked);
				alertdialog.Dismiss();
			};

			alert = new AlertDialog.Builder(LayoutHelper.ContextWrap(AndroidHelpers.mainactivity, "Popup"));
			alert.SetView(null);
			alert.SetView(question);
			alertdialog = null;
			alertdialog = alert.Create();
			alertdialog.Show();
		}

        public static void DoUpdateConfig(bool overwritesettings)
		{
			Logging.WriteLogEntry("MainActivity DoUpdateConfig");
			if (overwritesettings)
			{
				ConfClass.OVERWRITESETTINGS = overwritesettings;
			}

			string usermessage = "";
			if (ConfClass.UpdateConfiguration(ref usermessage, (int)MobComm.ClientOSid.Android, CloseSocketCallBack))
			{
				Logging.WriteLogEntry("MainActivity DoUpdateConfig ConfClass.mainfunctions = null");
				ConfClass.mainfunctions = null;
				Logging.WriteLogEntry("MainActivity DoUpdateConfig StartSplash");
				Intent splashscreen = new Intent(AndroidHelpers.mainactivity, SplashActivityHelper.splashactivityType);
				AndroidHelpers.mainactivity.StartActivityForResult(splashscreen, (int)EditMenu.Menu.updateconfigfinish);
				Logging.WriteLogEntry("MainActivity Finish this activity");

				AndroidHelpers.mainactivity.Finish();
			}
			else
			{
				MessageBox.Show(AndroidHelpers.mainactivity, usermessage);
			}
		}

		public static void ChangeTab(int mainfunctionid, string varname="", string varpara="")
		{
			bool found= false;
			for (int i = 0; i < actionbar.TabCount; i++)
			{
				ActionBar.Tab tab = actionbar.GetTabAt(i);
				if (tab != null)
				{
					int funcid = StringExtensions.ToInt(tab.Tag.ToString());
					if (mainfunctionid == funcid)
					{
						tabvarname = varname;
						tabvarpara = varpara;
						actionbar.SelectTab(tab);
						found = true;
						break;
					}
				}
			}
			if (!found)
			{
				//And sor to functions beacuse its decpendtant on the funtion itself
				for (int i = 0; i < actionbar.TabCount; i++)
				{
					ActionBar.Tab tab = actionbar.GetTabAt(i);
					if (tab != null)
					{
						int funcid = StringExtensions.ToInt(tab.Tag.ToString());
						if (funcid == (int)MainFunction.MainFunctionID.Functions)
						{
							tabvarname = varname;
							tabvarpara = varpara;
							Functions.quickstartfuncid = mainfunctionid;
							actionbar.SelectTab(tab);
							break;
						}
					}
				}
			}
		}


		public static void CloseSocketCallBack()
		{
			Logging.WriteLogEntry("MainActivity CloseSocketCallBack");
			SocketConnectionEngine.TerminateStatusResponseHandling("CloseSocketCallBack", false, true);
		}

		public static Android.Views.View AddTab(string tabText, int width, int iconsel, int iconunsel, ref TextView badge, string badgeid, System.Action<ActionBar.TabSelectedEventArgs> tabaction)
		{
			Logging.WriteLogEntry("MainActivity AddTab");
			ActionBar.Tab tab = actionbar.NewTab();
			tab.SetTag(badgeid);
			ImageView rightgray = null;
			ImageView rightgreen = null;

			View v = LayoutHelper.GetTabView(AndroidHelpers.mainactivity, iconsel, iconunsel, width, badgeid,
				CybebexRes.getResId("counterback", AndroidHelpers.mainactivity, "drawable"),
				CybebexRes.getResId("counterbackgreen", AndroidHelpers.mainactivity, "drawable"),
				ref rightgray,
				ref rightgreen,
				ref badge);

			// setting custom view to tab
			tab.SetCustomView(v);



			bool aselected = false;
			if ((currentfragid==Cybebex.StringExtensions.ToInt(badgeid))||
				(currentfragid == default(int)))
			{
				 aselected = true;
			}

			if (settablistenercallback != null)
			{
				settablistenercallback(tab);
			}

			actionbar.AddTab(tab, aselected);

			return v;
		}


		public static void CheckPersistansMenus(int id, bool selected)
		{
			switch (id)
			{
				case ConfClass.mainfunctionid_overviewchat:
					if (iMenuPinnedMessages != null)
					{
						if (selected)
						{
							iMenuPinnedMessages.SetVisible(true);
						}
						else
						{
							iMenuPinnedMessages.SetVisible(false);
						}
					}
					if (iMenuCreateChat != null)
					{
						if (selected)
						{
							iMenuCreateChat.SetVisible(true);
						}
						else
						{
							iMenuCreateChat.SetVisible(false);
						}
					}
					if (iMenuHideUnHideMessages != null)
					{
						if (selected)
						{
							SetHideUnHodeIcon(AndroidHelpers.mainactivity);
							iMenuHideUnHideMessages.SetVisible(true);
						}
						else
						{
							iMenuHideUnHideMessages.SetVisible(false);
						}
					}
					break;
						case ConfClass.mainfunctionid_hanvisning:

							if (iMenuMexOnMexOff != null)
							{
								if (selected && ConfClass.MexUsed)
								{
									SetMexIcon(AndroidHelpers.mainactivity);
									iMenuMexOnMexOff.SetVisible(true);
								}
								else
								{
									iMenuMexOnMexOff.SetVisible(false);
								}
							}
							break;
						case ConfClass.mainfunctionid_collegues:
							if (iMenuCollegueSearch != null)
							{
								if (selected)
								{
									iMenuCollegueSearch.SetVisible(true);
								}
								else
								{
									iMenuCollegueSearch.SetVisible(false);
								}
							}
							if (iMenuCollegueSort != null)
							{
								if (selected)
								{
									iMenuCollegueSort.SetVisible(true);
								}
								else
								{
									iMenuCollegueSort.SetVisible(false);
								}
							}
							break;

						case 13:

							if (iListenToSession != null)
							{
								int w = LayoutHelper.GetIconSize();

								if (selected)
								{
									iListenToSession.SetVisible(true);
									SetSessionListenIcon(AndroidHelpers.mainactivity);
								}
								else
								{
									iListenToSession.SetVisible(false);
								}
							}

							break;
				}
		}

		public static void HandleStartupCommand(string cmd, string para1="", string para2="", string userid="", Android.Content.Context context=null)
		{
			if (cmd != null)
			{
				switch (cmd)
				{
					case "incomingcall":
						LayoutHelper.ShowWebPage(
							StringExtensions.GetConfString("INCOMINGCALLERURL").Replace("_phonenumber", para2) + "&theme=" + ConfClass.LightThemeForWeb(), para1, "info", null, 0, true);
						break;

					case "voicemail":
						MRunOnUiThread.Run(AndroidHelpers.mainactivity, delegate
						{
							if (StringExtensions.GetConfBool("VOICEMAILFILESSUPPORTED"))
							{
								Intent i = new Intent(context ?? AndroidHelpers.mainactivity, typeof(IVRVoicemail));
								IVRVoicemail.us = StatusDataHandler.myuserstatus;
								AndroidHelpers.mainactivity.StartActivity(i);
							}
							else
							{
								GartaTec.ClientMenu.menu m = LoadMenu.GetMenuByMotherStat((int)MenuMother.GotoVoiceMail, false, 0, 0);
								if (m != null)
								{
									HandleRequest.HandleReq(ref m, false, false, false, false);
								}
							}


						}, "MainActivity HandleStartupCommand voicemail", true);

						break;

					case "chat":

							UserStatus us = null;
							if (StatusDataHandler.colleguesstatus !=null &&
								!String.IsNullOrWhiteSpace(para1))
							{
								us = StatusDataHandler.colleguesstatus.GetStatusByUserid(para1, true, true);
							}
							MRunOnUiThread.Run(AndroidHelpers.mainactivity, 
							delegate
							{
								if (us != null)
								{
									StartChat(us, AndroidHelpers.mainactivity);
								}
								else
								{
									MessageBox.Show(AndroidHelpers.mainactivity, "Invalid user");
								}
							}, "MainActivity HandleStartupCommand chat", true);

						break;
					case "call":
						ColleguePopup.Dial(para1, AndroidHelpers.mainactivity);
						break;


					case "register":

						Intent newintent = new Intent(AndroidHelpers.mainactivity, typeof(RegisterClient));
						newintent.PutExtra("regcode", para1);
						newintent.PutExtra("regpw", para2);
						AndroidHelpers.mainactivity.StartActivity(newintent);

						break;

					case "status":
						UserStatus collegue = null;
						if (StatusDataHandler.colleguesstatus != null)
						{
							collegue = StatusDataHandler.colleguesstatus.GetStatusByUserid(para1, true, true);
						}
						MRunOnUiThread.Run(AndroidHelpers.mainactivity, 
						delegate
						{
							try
							{
								if (collegue != null)
								{
									if (context == null)
									{
										context = AndroidHelpers.mainactivity;
									}
									if (collegue.MyStatus)
									{
										ChangeTab(ConfClass.mainfunctionid_status, "", "");
									}
									else
									{
										ChangeTab(ConfClass.mainfunctionid_collegues, "", "");

										ColleguePopup.ShowColleguePopup(context, collegue, true, StringExtensions.ToBool(para2));
									}
								}
								else
								{
									MessageBox.Show(AndroidHelpers.mainactivity, "Invalid user");
								}
							}
							catch (Exception exp)
							{
								Logging.WriteLogEntry(exp, "ClientStartupCommands.status");
							}
						}, "MainActivity ClientStartupCommands.status", true);
						break;


					case "updateconfig":
						if (para1.Equals("1"))
						{
							ConfClass.OVERWRITESETTINGS = true;
							DoUpdateConfig(ConfClass.OVERWRITESETTINGS);
						}
						else
						{
							AskForUpdateConfig();
						}
						break;
				}
			}
		}

		public static void OnNewIntent(Intent intent)
		{
			string startup = intent.GetStringExtra("startup");
			doLookup(intent.GetStringExtra("incomincallnumber"), intent.GetStringExtra("incomincallname"), intent.GetStringExtra("incomincalluserid"));
			if (!String.IsNullOrEmpty(startup))
			{
				HandleStartupCommand(startup, intent.GetStringExtra("scpara1"), intent.GetStringExtra("scpara2"), intent.GetStringExtra("scuserid"));
			}
			string startupcommand = intent.GetStringExtra("startupcommand");
			if (!String.IsNullOrEmpty(startupcommand))
			{
				string[] scommandsplit = startupcommand.Split(new char[] { ':' });
				string scpara1 = string.Empty;
				string scpara2 = string.Empty;
				string scommand = scommandsplit[0];
				if (scommandsplit.Length > 1)
				{
					scpara1 = scommandsplit[1];
				}
				if (scommandsplit.Length > 2)
				{
					scpara2 = scommandsplit[2];
				}
				HandleStartupCommand(scommand, scpara1, scpara2, StatusDataHandler.myuserstatus != null ? StatusDataHandler.myuserstatus.userid : string.Empty);
			}
			Logging.WriteLogEntry(startup);
		}



		public static void doOnTabSelected(ActionBar.Tab tab, Android.App.FragmentTransaction transaction, string varname="", string varpara="")
		{
			int fid = StringExtensions.ToInt(tab.Tag.ToString());
			SetTabPage(transaction, fid, varname, varpara);

			if (ConfClass.mainfunctions == null)
			{
				ConfClass.mainfunctions = ConfClass.CreateMainFunctions();
			}
			MainFunction f = ConfClass.mainfunctions.GetFunctionById(fid);

			{
				Java.Lang.Object iunselected = fid + "_IUnSelected";
				Java.Lang.Object iselected = fid + "_ISelected";

				tab.CustomView.FindViewWithTag(iunselected).Visibility = ViewStates.Gone;
				tab.CustomView.FindViewWithTag(iselected).Visibility = ViewStates.Visible;

			}
			CheckPersistansMenus(fid, true);
		}

		public static void OnTabSelected(ActionBar.Tab tab, Android.App.FragmentTransaction transaction)
		{
			doOnTabSelected(tab, transaction, tabvarname, tabvarpara);
			
			tabvarname = string.Empty;
			tabvarpara = string.Empty;
		}

		public static void OnTabUnselected(ActionBar.Tab tab, Android.App.FragmentTransaction transaction)
		{
			string tag = tab.Tag.ToString();
			int fid = StringExtensions.ToInt(tab.Tag.ToString());

			{
				Java.Lang.Object iunselected = fid + "_IUnSelected";
				Java.Lang.Object iselected = fid + "_ISelected";

				ImageView iunsel = (ImageView)tab.CustomView.FindViewWithTag(iunselected);
				ImageView isel = (ImageView)tab.CustomView.FindViewWithTag(iselected);
				if (iunsel != null)
				{
					iunsel.Visibility  = ViewStates.Visible;
				}
				if (isel != null)
				{
					isel.Visibility  = ViewStates.Gone;
                }

				Android.App.Fragment f = SupportFragmentManager.FindFragmentByTag(tag);
				if (f!=null)
				{
					transaction.Hide(f);
				}
				else
				{
					CheckPersistansMenus(fid, false);  
				}

			}


		}

		public static void SetTabPage(Android.App.FragmentTransaction f, int index, string varname="", string varpara="")
		{
			Logging.WriteLogEntry("MainActivity SetTabPage");

			if (f == null)
			{
				Logging.WriteLogEntry("MainActivity SetTabPage FragmentTransaction is null");
				return;
			}

			try
			{


				Android.App.Fragment frag = null;
				currentfragid = index;
				switch (index)
				{
					case ConfClass.mainfunctionid_dialpad:
						frag = new DialPad();
						Logging.WriteLogEntry("Selecting fragment DialPad");
						Server.CheckSocketServerOnResume();
						break;
					case ConfClass.mainfunctionid_hanvisning:
						frag = new EvvorioMenu();
						Logging.WriteLogEntry("Selecting fragment EvvorioMenu");
						Server.CheckSocketServerOnResume();
						break;
					case ConfClass.mainfunctionid_functions:
						frag = new Functions();
						Logging.WriteLogEntry("Selecting fragment Functions");
						Server.CheckSocketServerOnResume();
						break;
					case ConfClass.mainfunctionid_collegues:
						frag = new Collegues();
						Logging.WriteLogEntry("Selecting fragment Collegues");
						Server.CheckSocketServerOnResume();
						break;
					case ConfClass.mainfunctionid_status:
						frag = new Status(StatusDataHandler.myuserstatus, true);
						Logging.WriteLogEntry("Selecting fragment Status");
						Server.CheckSocketServerOnResume();
						break;
					case ConfClass.mainfunctionid_overviewchat:
						frag = new MessagesOverview();
						Logging.WriteLogEntry("Selecting fragment MessagesOverview");
						Server.CheckSocketServerOnResume();
						break;
					case ConfClass.mainfunctionid_sessions:
						frag = new Sessions();
						Logging.WriteLogEntry("Selecting fragment Sessions");
						Server.CheckSocketServerOnResume();
						break;


					case ConfClass.mainfunctionid_chat:
						break;
					case ConfClass.mainfunctionid_collegueesdetail:
						break;
				}




				if (frag != null)
				{

					frag.RetainInstance = true;
					if (!String.IsNullOrWhiteSpace(varname))
					{
						Bundle b = new Bundle();
						b.PutString(varname, varpara);
						frag.Arguments = b;
					}

					if (currentfragment != null)
					{
						f.Detach(currentfragment);
						f.Remove(currentfragment);
					}

					int mainacitivtycontainer = CybebexRes.getResId("fragmentContainer", AndroidHelpers.mainactivity, CybebexRes.ResourceTypes.id);
					if (mainacitivtycontainer != default(int))
					{
						f.Replace(mainacitivtycontainer, frag);
						currentfragment = frag;
					}
					else
					{
						Logging.WriteLogEntry("containterviewid: " + mainacitivtycontainer);
					}
				}
				else
				{
					Logging.WriteLogEntry("No fragment to select id: " + index);
				}
			}
			catch (System.Exception exp)
			{
				Logging.WriteLogEntry(exp, "MainActivity SetTabPage exception", Logging.Severity.Warning);
			}
		}

		public static void MyUserStatusReceived(UserStatus us)
		{
			Logging.WriteLogEntry("MainActivity MyUserStatusReceived");
			if (EvvorioMenu.hanvmenuadapter!=null)
			{
				MRunOnUiThread.Run(AndroidHelpers.mainactivity,delegate
				{
				try
					{
						if (EvvorioMenu.hanvmenuadapter!=null)
						{
							EvvorioMenu.hanvmenuadapter.NotifyDataSetChanged();
						}
					}
				catch (System.Exception exp)
				{
					Logging.WriteLogEntry("MainActivity MyUserStatusReceived NotifyDataSetChanged failure: " + exp.Message);
				}
				},"MainActivity MyUserStatusReceived NotifyDataSetChanged", true);
			}
			SetLogo();
			SetTabBadges();
		}


		public static void onForceUpdateConfig(ServerClientCommand sc)
		{
			Logging.WriteLogEntry("Update config");
			if (!sc.scpara1.Equals("1"))
			{
				MRunOnUiThread.Run(AndroidHelpers.mainactivity,delegate
				{
					try
					{
						AskForUpdateConfig();
					}
					catch (System.Exception exp)
					{
						Logging.WriteLogEntry("MainActivity AskForUpdateConfig failure: " + exp.Message);
					}
				}, "MainActivity AskForUpdateConfig", true);
			}
			else
			{
				ConfClass.OVERWRITESETTINGS = true;
				DoUpdateConfig(ConfClass.OVERWRITESETTINGS);
			}
		}

		public static void StatusErrorReceived(string message)
		{
			Logging.WriteLogEntry("MainActivity StatusErrorReceived " + message);
			if (!string.IsNullOrWhiteSpace(message))
			{
				if (message.StartsWith("*"))
				{
					MessageBox.Toasta(Android.App.Application.Context, message.Substring(1), ToastLength.Short);
				}
			}
		}
		public static void ShowSendLogResponse(bool ok, string msg)
		{
			Logging.WriteLogEntry("MainActivity ShowSendLogResponse " + msg);
			MRunOnUiThread.Run(AndroidHelpers.mainactivity,delegate
			{
				MessageBox.Show(AndroidHelpers.mainactivity, msg);
			}, "MainActivity ShowSendLogResponse", true);
		}

		public static void CommandFinished(string msg)
		{
			if (!String.IsNullOrWhiteSpace(msg))
			{
				if (msg.StartsWith("*"))
				{
					if (msg.Length > 1)
					{
						MRunOnUiThread.Run(AndroidHelpers.mainactivity, delegate
						{
							MessageBox.Toasta(AndroidHelpers.mainactivity, msg.Substring(1), ToastLength.Short);
						}, "MainActivity CommandFinished", true);
					}
				}
			}
		}


		public static void BackgroundJobError(IpEvvorio.IpEvvorioObject ipjob, string errmsg)
		{
			Logging.WriteLogEntry("MainActivity BackgroundJobError " + errmsg);
			if (errmsg!=null)
			{
				if (errmsg.StartsWith("*", StringComparison.CurrentCulture))
				{
					if (errmsg != null)
					{

						MRunOnUiThread.Run(AndroidHelpers.mainactivity, delegate
						{
							if (errmsg.Length > 1)
							{
								if (errmsg.StartsWith("*"))
								{
									errmsg = errmsg.Substring(1);
								}
							}
							else
							{
								if ((ipjob != null) && (ipjob.indata != null))
								{
									errmsg = errmsg + "\n" + ipjob.indata;
								}
							}
							MessageBox.Toasta(AndroidHelpers.mainactivity, errmsg, ToastLength.Short);

						}, "MainActivity BackgroundJobError", true);
					}
				}
			}
		}

		public static void OnPrepareOptionsMenu(ref IMenu menu)
		{
			Logging.WriteLogEntry("MainActivity OnPrepareOptionsMenu");

			if (menu.Size() < 1)
			{
				optionscount = 0;


				if (LoadMenu.totmenu != null && LoadMenu.totmenu.options != null && LoadMenu.totmenu.menu != null)
				{
					foreach (GartaTec.ClientMenu.menu m in LoadMenu.totmenu.options.menu)
					{

						if (!LoadMenu.OptionExcluded(m.name))
						{
							string title = String.Empty;
							if (m != null)
							{
								if (m.str_resource != null)
								{
									title = m.str_resource.translate();
								}
							}
							menu.Add(1, optionscount, optionscount, title);
							optionmenus.Add(m);
							optionscount++;
						}
					}
				}

				string title1 = "unloadprogram".translate();
				menu.Add(1, optionscount, optionscount, title1);
				GartaTec.ClientMenu.menu m1 = new GartaTec.ClientMenu.menu();
				m1.name = "unloadprogram";
				m1.str_resource = "unloadprogram";
				optionmenus.Add(m1);
				optionscount++;

				string title2 = "unregisterdevice".translate();
				menu.Add(1, optionscount, optionscount, title2);
				GartaTec.ClientMenu.menu m2 = new GartaTec.ClientMenu.menu();
				m2.name = "unregisterdevice";
				m2.str_resource = "unregisterdevice";
				optionmenus.Add(m2);
				optionscount++;

				if (ConfClass.isadmin)
				{
					string title3 = "triggerdownload".translate();
					menu.Add(1, optionscount, optionscount, title3);
					GartaTec.ClientMenu.menu m3 = new GartaTec.ClientMenu.menu();
					m3.name = "triggerdownload";
					m3.str_resource = "triggerdownload";
					optionmenus.Add(m3);
					optionscount++;

					string title4 = "Impersonate".translate();
					menu.Add(1, optionscount, optionscount, title4);
					GartaTec.ClientMenu.menu m4 = new GartaTec.ClientMenu.menu();
					m4.name = "Impersonate";
					m4.str_resource = "Impersonate";
					optionmenus.Add(m4);
					optionscount++;


					string title5 = "orientationmovementtest".translate();
					menu.Add(1, optionscount, optionscount, title5);
					GartaTec.ClientMenu.menu m5 = new GartaTec.ClientMenu.menu();
					m5.name = "orientationmovementtest";
					m5.str_resource = "orientationmovementtest";
					optionmenus.Add(m5);
					optionscount++;
				}
				AddPersistantActionMenus(AndroidHelpers.mainactivity, ref menu);

				if (ConfClass.mainfunctions != null && ConfClass.mainfunctions.Count > 1)
				{
					CheckPersistansMenus(ConfClass.mainfunctions[0].id, true);
				}
			}
		}


		public static void AddPersistantActionMenus(Android.Content.Context context, ref IMenu menu)
		{
			int IconSize = LayoutHelper.GetIconSize();

			iMenuCreateChat = menu.Add((int)EvvorioMenu.Menu.PersistantMenuActions, (int)EvvorioMenu.Menu.ShowContactPickerCreatConversations,
				(int)EvvorioMenu.Menu.ShowContactPickerCreatConversations, "Create conversation");
			iMenuCreateChat.SetShowAsAction(ShowAsAction.IfRoom);
			iMenuCreateChat.SetIcon(17301555);
			iMenuCreateChat.SetVisible(false);

			iMenuPinnedMessages = menu.Add((int)EvvorioMenu.Menu.PersistantMenuActions, (int)EvvorioMenu.Menu.ShowPinnedMessage,
				(int)EvvorioMenu.Menu.ShowPinnedMessage, "Pinned messages");
			iMenuPinnedMessages.SetShowAsAction(ShowAsAction.IfRoom);
			iMenuPinnedMessages.SetIcon(AndroidHelpers.resize(context, CybebexRes.GetImageView("pin", context), IconSize, IconSize));
			iMenuPinnedMessages.SetVisible(false);


			iListenToSession = menu.Add((int)EvvorioMenu.Menu.PersistantMenuActions, (int)Sessions.Menu.ToggleSessionListen,
				(int)EvvorioMenu.Menu.ShowPinnedMessage, "Pinned messages");
			iListenToSession.SetShowAsAction(ShowAsAction.IfRoom);
			iListenToSession.SetIcon(AndroidHelpers.resize(context, CybebexRes.GetImageView("profnormal", context), IconSize, IconSize));
			iListenToSession.SetVisible(false);



			LayoutHelper.RemoveActionBarItems(ref menu);
			iMenuCollegueSearch = menu.Add((int)Collegues.Menu.ActionMenus, (int)Collegues.Menu.GroupSearch, (int)Collegues.Menu.GroupSearch, global::Android.Resource.String.SearchGo);
			iMenuCollegueSearch.SetShowAsAction(ShowAsAction.IfRoom);
			iMenuCollegueSearch.SetIcon(17301583);
			iMenuCollegueSearch.SetVisible(false);

			iMenuCollegueSort = menu.Add((int)Collegues.Menu.ActionMenus, (int)Collegues.Menu.SortCollegueList, (int)Collegues.Menu.SortCollegueList, "Collegues Sort");
			iMenuCollegueSort.SetShowAsAction(ShowAsAction.IfRoom);

			SetCollegueOrderIcon(context);
			iMenuCollegueSort.SetVisible(false);

			iMenuMexOnMexOff = menu.Add((int)Collegues.Menu.ActionMenus, (int)Collegues.Menu.ToggleMex, (int)Collegues.Menu.ToggleMex, "Mex on/off");
			iMenuMexOnMexOff.SetShowAsAction(ShowAsAction.IfRoom);

			SetMexIcon(context);

			iMenuMexOnMexOff.SetVisible(false);

			iMenuHideUnHideMessages = menu.Add((int)Collegues.Menu.ActionMenus, (int)Collegues.Menu.MessagesHideUnhide, (int)Collegues.Menu.MessagesHideUnhide, "Hide/Unhide messages");
			iMenuHideUnHideMessages.SetShowAsAction(ShowAsAction.IfRoom);
			SetHideUnHodeIcon(context);
			iMenuHideUnHideMessages.SetVisible(false);
		}

		public static void SetCollegueOrderIcon(Context context)
		{
			try { 
			string icon = ConfClass.GetCurrentOrder().getIcon(ConfClass.osid);
			int IconSize = LayoutHelper.GetIconSize();
			iMenuCollegueSort.SetIcon(AndroidHelpers.resize(context, CybebexRes.GetImageView(icon, context), IconSize, IconSize));
		}
			catch (System.Exception exp)
			{
				Logging.WriteLogEntry(exp, "SetCollegueOrderIcon");
			}
		}

		public static void SetHideUnHodeIcon(Context context)
		{
			string icon = MobComm.GetMessageHiddenIcon(ConfClass.osid);
			iMenuHideUnHideMessages.SetVisible(true);

			int IconSize = LayoutHelper.GetIconSize();
			iMenuHideUnHideMessages.SetIcon(AndroidHelpers.resize(context, CybebexRes.GetImageView(icon, context), IconSize, IconSize));

			if (ConfClass.hidehiddenmessages)
			{
				iMenuHideUnHideMessages.SetTitle("showhiddenmessages".translate());

			}
			else
			{
				iMenuHideUnHideMessages.SetTitle("hidehiddenmessages".translate());
			}
		}

		public static void SetSessionListenIcon(Context context)

		{
			int IconSize = LayoutHelper.GetIconSize();

			if (SessionPTTHelper.playing)
			{
				iListenToSession.SetIcon(AndroidHelpers.resize(context, CybebexRes.GetImageView("profnormal", context), IconSize, IconSize));
			}
			else
			{
				iListenToSession.SetIcon(AndroidHelpers.resize(context, CybebexRes.GetImageView("profsilent", context), IconSize, IconSize));
			}
		}
		public static void SetMexIcon(Context context)

		{
			if (ConfClass.MexUsed)
			{
				string icon = ConfClass.GetMexOnMexOffIcon();
				iMenuMexOnMexOff.SetVisible(true);
				int IconSize = LayoutHelper.GetIconSize();
				iMenuMexOnMexOff.SetIcon(AndroidHelpers.resize(context, CybebexRes.GetImageView(icon, context), IconSize, IconSize));
			}
			else
			{
				iMenuMexOnMexOff.SetVisible(false);
			}
		}

		public static void CloseServerConnection()
		{
			try
			{
				if (AndroidHelpers.binder != null)
				{
					BackgroundServiceHelper.CheckServicesStartStop(false, false, false);
				}
				if (CybebexServiceConnection != null)
				{
					AndroidHelpers.mainactivity.ApplicationContext.UnbindService(CybebexServiceConnection);
				}
			}
			catch (Java.Lang.IllegalArgumentException exp)
			{
				Logging.WriteLogEntry(exp.Message);
			}
			catch (Java.Lang.RuntimeException exp)
			{
				Logging.WriteLogEntry(exp.Message);
			}
			catch (System.Exception exp)
			{
				Logging.WriteLogEntry(exp.Message);
			}
		}

		public static void OnDestroy(Activity activity)
		{
			Logging.WriteLogEntry("MainActivity OnDestroy");
#if DEBUG
			Logging.WriteLogEntry("MainActivity OnDestroy MemCheck: " + System.GC.GetTotalMemory(true).ToString());
#endif

			ConfClass.onRedrawGuiCallBack -= ReLoadGui;
			PostSubmitter.debuglogsendresponse -= ShowSendLogResponse;
			HandleRequest.HandleWebViewCallBack -= HandleWebViewCallBack;
			ConfClass.HandleWebViewCallBack2 -= HandleWebViewCallBack2;

			if (StringExtensions.GetConfBool("MEX"))
			{
				Dtmf.SetDisableDtmfTones(activity, 0);
			}
			else
			{
				Dtmf.SetDisableDtmfTones(activity, ConfClass.DTMFTONESENABLEDORG);
			}

			isActive = false;
		}

		public static void OnPause(Activity activity)
		{
			Logging.WriteLogEntry("MainActivity OnPause");
			AndroidHelpers.mainactivity = activity;

			BackgroundServiceHelper.startstopconnection -= StartStopConnection;
			AndroidHelpers.GUIIsRunning = false;


			PostSubmitter.debuglogsendresponse -= ShowSendLogResponse;
			Server.onShowCollegue -= Server_onShowCollegue;
			HandleRequest.HandleReqCallBack -= HandleReqCallBack;
			Logging.LoggingSendCallback -= SendLogdata;
			MyIntentService.pushregerror -= PushRegError;
			ConfClass.HandleInACallButtonCallBack -= ConfClass_HandleInACallButtonCallBack;
			SocketConnectionEngine.IndicateConnectionDown -= ConnectionDown;
			SocketConnectionEngine.IndicateConnectionUp -= ConnectionUp;
			SocketConnectionEngine.IndicateConnectionLogin -= ConnectionLogin;
			StatusDataHandler.onErrorReceived -= StatusErrorReceived;
			SocketConnectionEngine.StatusError -= StatusErrorReceived;

			PostSubmitter.debuglogsendresponse -= ShowSendLogResponse;
			ConfClass.somethingsuprefresh -= SetTabBadges;
			StatusDataHandler.onMyUserStatusReceived -= MyUserStatusReceived;


			ColleguePopup.favouritechanged -= FavouritesChanged;
			UserStatuses.usernotfound -= UserStatusNotFound;
			ConfClass.SaveAppData();
		}


		public static void UserStatusNotFound(string userid)
		{
			MThreadPool.QueueUserWorkItem(delegate
			{
				string errmsg = "";

				if (!ConfClass.AddToFavourites(userid, ref errmsg))
				{
					MRunOnUiThread.Run(AndroidHelpers.mainactivity, delegate
					{
						MessageBox.Toasta(AndroidHelpers.mainactivity, errmsg, ToastLength.Short);
					}, "MainActivity UserStatusNotFound",true);
				}
			}, "AddUserToFavourites", 50000);
		}

		public static void OnConfigurationChanged()
		{
			ConfClass.SaveAppData();


		}

		public static void HandleReqCallBack(string errmsg)
		{
			Logging.WriteLogEntry("MainActivity HandleReqCallBack");
			if (AndroidHelpers.mainactivity != null)
			{
				if (AndroidHelpers.mainactivity.HasWindowFocus)
				{
					MRunOnUiThread.Run(AndroidHelpers.mainactivity, delegate
					{
						MessageBox.Show(AndroidHelpers.mainactivity, errmsg);
					}, "MainActivity HandleReqCallBack", true);
				}
			}
		}
		public static void PushRegError(string message)
		{
			Logging.WriteLogEntry("MainActivity PushRegError " + message);
			MRunOnUiThread.Run(AndroidHelpers.mainactivity, delegate
			{
				MessageBox.Show(AndroidHelpers.mainactivity, message, "Push notification error");
			}, "MainActivity PushRegError", true);
		}
		public static void ClearMenu(int motherstatus)
		{
			Logging.WriteLogEntry("MainActivity ClearMenu");
			if (LoadMenu.totmenu != null)
			{
				LoadMenu.ClearMenuByMotherStatus(motherstatus);
			}
		}

		public static void SendLogdata(string logdata, bool severeinthread, string who)
		{
			Logging.WriteLogEntry("MainActivity SendLogdata");

			try
			{
				IpEvvorio.SendLogdata(logdata, ConfClass.GetConfString("EXTURL"), Cybebex.DeviceData.IMEI(AndroidHelpers.mainactivity), who);
			}
			catch (Java.Lang.RuntimeException exp)
			{
				Logging.WriteLogEntry("SendLogdata Java.Lang.RuntimeException: " + exp.Message);
			}
			catch (Exception exp)
			{
				Logging.WriteLogEntry("SendLogdata exception: " + exp.Message);
			}
		}

		public static bool isMyServiceRunning()
		{
			Logging.WriteLogEntry("MainActivity isMyServiceRunning");
			ActivityManager manager = (ActivityManager)((Context)AndroidHelpers.mainactivity).GetSystemService("activity");

			foreach (ActivityManager.RunningServiceInfo service in manager.GetRunningServices(1000))
			{
				if (service.Service.ClassName.StartsWith("com.cybebex.socket"))
				{
					ForceRestartTrigger = true;
					if (AndroidHelpers.mainactivity != null)
					{
						try
						{
							Android.OS.Process.KillProcess(service.Pid);

						}
						catch (Exception exp)
						{
							Logging.WriteLogEntry("Exception trying to kill old Cybebex app " + exp.Message);
						}

						MRunOnUiThread.Run(AndroidHelpers.mainactivity,
						delegate
						{
							System.Action<bool> shutdowngui = ShutdownCallBack;
							MessageBox.Show(AndroidHelpers.mainactivity, shutdowngui, "Old Cybebex client running Please force stop Cybebex before using nextG", "Startup error", MessageBoxButton.OK);
						 }, "MainActivity isMyServiceRunning", true);
					}
				}

				if (service.Service.ClassName.Equals("com.cybebex.nextg.server")||
					service.Service.ClassName.Equals("com.cybebex.nextg.huntserver"))
				{
					serverprocessid = service.Pid;
					return true;
				}
			}
			return false;
		}

		public static void ShutdownCallBack(bool ok)
		{
			AndroidHelpers.mainactivity.Finish();
		}

		public static void StopCybebexService()
		{
			Logging.WriteLogEntry("MainActivity StopCybebexService");

			try
			{
				if (AndroidHelpers.binder != null)
				{
					BackgroundServiceHelper.CheckServicesStartStop(false, false, false);
				}
				AndroidHelpers.mainactivity.ApplicationContext.StopService(new Intent(AndroidHelpers.mainactivity, typeof(CybebexServiceV2)));
				if (CybebexServiceConnection != null)
				{
					AndroidHelpers.mainactivity.ApplicationContext.UnbindService(CybebexServiceConnection);
				}
				System.Threading.Thread.Sleep(500);

				if (isMyServiceRunning())
				{
					Android.OS.Process.KillProcess(serverprocessid);
				}
				System.Threading.Thread.Sleep(500);
			}
			catch (System.Exception exp)
			{
				Logging.WriteLogEntry(exp, "StopCybebexService");
			}


		}

		public static void StartCybebexService()
		{
			Logging.WriteLogEntry("MainActivity StartCybebexService");

			try
			{
				if (CybebexServiceConnection != null)
				{
					CybebexServiceConnection.Dispose();
				}
				CybebexServiceConnection = new CybebexServiceV2Connection(AndroidHelpers.mainactivity);

				try
				{
					// Initializes and starts the service

					Android.App.Application.Context.StartService(new Android.Content.Intent(Android.App.Application.Context, typeof(CybebexServiceV2)));

					Intent serviceToStart = new Intent(Android.App.Application.Context, typeof(CybebexServiceV2));
					Android.App.Application.Context.BindService(serviceToStart, CybebexServiceConnection, Bind.AutoCreate);
					if (AndroidHelpers.binder != null)
					{
						BackgroundServiceHelper.CheckServicesStartStop(false, true, false);
					}
				}
				catch (System.Exception exp)
				{
					Logging.WriteLogEntry(exp, "StartCybebexService");
				}
			}
			catch (System.Exception exp)
			{
				Logging.WriteLogEntry(exp, "StartCybebexService");
			}
		}

		public static void HandleOkToExecute(string q1, string q2, System.Action a)
		{
				MessageBox.YesNo(AndroidHelpers.mainactivity, AndroidHelpers.mainactivity.LayoutInflater,
				delegate
				{
					a();
				},
				delegate
				{
					//don't do nothing
				}, q2, "qik_rule_admin");


		}

		public static void HandleWebViewCallBack2(string url, 
			string title, string iconname)
		{
			Logging.WriteLogEntry("MainActivity HandleWebViewCallBack 2 " + url);
			Intent i = new Intent(AndroidHelpers.mainactivity, typeof(ServerWebView));
			ServerWebView.TitleText = title;
			ServerWebView.URL = url;
			ServerWebView.iconres = CybebexRes.getResId(iconname, AndroidHelpers.mainactivity, "drawable");
			AndroidHelpers.mainactivity.StartActivity(i);

		}

		public static void HandleWebViewCallBack(GartaTec.ClientMenu.menu m)
		{
			Logging.WriteLogEntry("MainActivity HandleWebViewCallBack");
			Intent i = new Intent(AndroidHelpers.mainactivity, typeof(ServerWebView));
			ServerWebView.MData = m.action.data;
			ServerWebView.TitleText = m.str_resource.translate();
			ServerWebView.iconres = CybebexRes.getResId(m.img_resource, AndroidHelpers.mainactivity, "drawable");
			AndroidHelpers.mainactivity	.StartActivity(i);
		}

		public static bool OnBackPressed()
		{
			Logging.WriteLogEntry("MainActivity OnBackPressed");

			bool exit = true;
			if (currentfragid == (int)MainFunction.MainFunctionID.Sessions)
			{
				Sessions.ShouldDisposeFragment = true;
			}

			if (currentfragid == (int)MainFunction.MainFunctionID.Hanvisning && EvvorioMenu.menulevel > 0)
			{
				try
				{
					EvvorioMenu.GoBackInMenu();
					exit = false;

				}
				catch (Exception exp)
				{
					Logging.WriteLogEntry(exp, "OnBackPressed EvvorioMenu.GoBackInMenu");
					exit = true;
				}
			}
			else if ((currentfragid == (int)MainFunction.MainFunctionID.Collegues) && (collegueviewActive))
			{
				exit = true;
			}
			else if (mainFunctionActive)
			{
				exit = true;
			}
			else
			{

				exit = false;
				if (AndroidHelpers.mainactivity == null)
				{
					exit = true;
				}
				else
				{
					MessageBox.YesNo(AndroidHelpers.mainactivity, AndroidHelpers.mainactivity.LayoutInflater, delegate
					{
						AndroidHelpers.mainactivity.Finish();
					}, delegate
					{
						//don't do nothing
					}, StringExtensions.translate("exitdefaultexittheprogramyesorno"), "exit2_64_r");
				}
			}
			return exit;
		}

		static void ConfClass_HandleInACallButtonCallBack(int button)
		{
			switch (button)
			{
				case (int)MobComm.InCallButtons.Info:
					GartaTec.ClientMenu.menu m = LoadMenu.GetMenuByMotherStat((int)MobComm.SubMenuMothers.CallInfo,
						false, 0, 0);
					if (m != null && m.action != null && m.action.formitem != null && m.action.formitem.Length > 0)
					{
						LayoutHelper.ExecuteOneMenuItemWithForms(m);
					}
					break;

				case (int)MobComm.InCallButtons.shownextG:
					DeviceData.routeAudioToSpeaker();
					break;

				case (int)MobComm.InCallButtons.Mute:
					break;
			}
		}

		public static void ConnectionDown(string message)
		{
			Logging.WriteLogEntry("MainActivity ConnectionDown " + message);

			if (AndroidHelpers.mainactivity != null)
			{
				MRunOnUiThread.Run(AndroidHelpers.mainactivity, delegate
				{
#if DEBUG
					Logging.WriteLogEntry("MainActivity ConnectionDown MemCheck: " + System.GC.GetTotalMemory(false).ToString());
#endif
					try
					{

						SetLogo();
					}
					catch (System.Exception exp)
					{
					}
					if (Collegues.collegueprogressbar != null)
					{
						Collegues.collegueprogressbar.Visibility = ViewStates.Invisible;
						Collegues.collegueprogressbar.Activated = false;
					}
				}, "MainActivity ConnectionDown",true);
			}
		}
		public static void ConnectionUp(string message)
		{
			Logging.WriteLogEntry("MainActivity ConnectionUp " + message);

			MRunOnUiThread.Run(AndroidHelpers.mainactivity, delegate
			{
#if DEBUG
				Logging.WriteLogEntry("MainActivity ConnectionUp MemCheck: " + System.GC.GetTotalMemory(false).ToString());
#endif
				try
				{
					SetLogo();
				}
				catch (System.Exception exp)
				{


				}

				if (Collegues.collegueprogressbar != null)
				{
					Collegues.collegueprogressbar.Visibility = ViewStates.Invisible;
					Collegues.collegueprogressbar.Activated = false;
				}
			}, "MainActivity ConnectionUp", true);
		}
		public static void ConnectionLogin(string message)
		{
			Logging.WriteLogEntry("MainActivity ConnectionLogin " + message);

			MRunOnUiThread.Run(AndroidHelpers.mainactivity, // make sure you run on UI thread when updating dataset / bindings
			delegate
			{
				try
				{
					SetLogo();
				}
				catch (System.Exception exp)
				{

				}

				if (Collegues.collegueprogressbar != null)
				{
					Collegues.collegueprogressbar.Visibility = ViewStates.Visible;
					Collegues.collegueprogressbar.Activated = true;
				}
			},"MainActivity ConnectionLogin", true);
		}

		public static bool StopSocketServer(ref string errmsg)
		{
			bool returnval = false;
			try
			{
				Server.CheckSocketServerRunningWorker.CancelAsync();
				Server.checkservermre.Set();

					if (Server.socketserver != null)
					{
						returnval = Server.socketserver.Stop(ref errmsg,
							2000,
							true, 
							true);
						Server.socketserver.Dispose();
						Server.socketserver = null;
					}
					else
					{
						errmsg = "Socket server not available";
					}

			}
			catch (Exception exp)
			{
				returnval = false;
				errmsg = exp.Message;
				Logging.WriteLogEntry("Backgroundservice StopSocketServer Exception: " + errmsg);
			}

			return returnval;
		}

		public static void HandleStartupError(string errmsg)
		{
			Logging.WriteLogEntry("MainActivity HandleStartupError " + errmsg);
			MRunOnUiThread.Run(AndroidHelpers.mainactivity, delegate
			{
				MessageBox.Show(AndroidHelpers.mainactivity, errmsg, "Config error");
				AndroidHelpers.mainactivity.Finish();
			}, "MainActivity HandleStartupError",true);

		}

		public static void FavouritesChanged(bool remove)
		{
			Collegues.collegueadapter.NotifyDataSetChanged();
		}

		public static SetListenerCallBack settablistenercallback;

		public delegate void HandleMexActionBackDelegate();

		public delegate void HandleHideUnHideMessageBackDelegate();
		public delegate void SetListenerCallBack(ActionBar.Tab tab);

		public static bool HanvinSubMenu = false;
		public static bool PbxFuncSubMenu = false;
		public static bool CollegueSubMenu = false;

	}
}
