/*
 * Hosts the app's single screen and forwards each Android lifecycle, tab, menu and intent callback
 * to the static MainActivityHelper, which holds the real screen logic. OnCreate applies a day or
 * night theme, inflates the layout and publishes this activity and its action bar and fragment
 * manager through Init before handing startup to the helper. Init runs again in OnStart so the
 * shared static references point at the live instance after a restart. The current fragment id is
 * saved with the instance state, and the saved bundle is passed back to the helper on creation.
 */
using System;

using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Database;
using Android.Hardware;
using Android.OS;
using Android.Provider;
using Android.Widget;

using Newtonsoft.Json;

using Java.Text;

using Globalization = Java.Util.Locale;

using Android.Runtime;
using Android.Views;
using Android.Views.InputMethods;
using Android.Graphics;
using Android.Support.V4.Content;
using Android;
using Android.Telephony;
using Android.Support.V4.View;

using Cybebex;

using String = System.String;
using Java.Lang.Reflect;
using Xamarin;
using Android.OS.Storage;
using Java.IO;

namespace AlleDor
{
	/// <summary>
	/// With SingleTask, a later launch reuses the running instance and its intent arrives through
	/// OnNewIntent instead of OnCreate.
	/// </summary>
	[Activity(Label = "Cybebex",
		LaunchMode = LaunchMode.SingleTask)]

	public class MainActivity : Activity, ActionBar.ITabListener
	{
		public void OnTabReselected(ActionBar.Tab tab, FragmentTransaction transaction)
		{
		}

		public void OnTabSelected(ActionBar.Tab tab, FragmentTransaction transaction)
		{
			MainActivityHelper.OnTabSelected(tab, transaction);
		}

		public void OnTabUnselected(ActionBar.Tab tab, FragmentTransaction transaction)
		{
			MainActivityHelper.OnTabUnselected(tab, transaction);
		}

		protected override void OnSaveInstanceState(Bundle outState)
		{
			Logging.WriteLogEntry("MainActivity OnSaveInstanceState");
			try
			{
				base.OnSaveInstanceState(outState);
				// The saved fragment id comes back in the savedInstanceState that OnCreate passes
				// to MainActivityHelper.OnCreate.
				outState.PutInt("currentfragid", MainActivityHelper.currentfragid);
			}
			catch (Exception ex)
			{
				Logging.WriteLogEntry(ex, "MainActivity OnSaveInstanceState exception;", 2);
			}
		}

		protected override void OnCreate(Bundle savedInstanceState)
		{
			Logging.WriteLogEntry("MainActivity OnCreate");
			Insights.Initialize("YOUR_INSIGHTS_API_KEY", Application.Context);

			try
			{
				base.OnCreate(savedInstanceState);

				try
				{
					// The theme is chosen before SetContentView because the layout's views take
					// their styling when they are inflated.
					LayoutHelper.SetContextTheme(this, "AppThemeDay", "AppThemeNight");
					try
					{
						var config = ViewConfiguration.Get(this);
						// Clearing this private ViewConfiguration flag through reflection makes
						// the action bar act as if the device had no hardware menu key. A missing
						// field is ignored.
						var menuKeyField = config.Class.GetDeclaredField("sHasPermanentMenuKey");
						if (menuKeyField != null)
						{
							menuKeyField.Accessible = true;
							menuKeyField.SetBoolean(config, false);
						}
					}
					catch (Exception ex)
					{
						//It isn't the end of the world if we didn't find the menu key
					}

					RequestedOrientation = ScreenOrientation.SensorPortrait;

					// The layout id is looked up by name at runtime, not taken from a generated
					// resource constant.
					SetContentView(CybebexRes.getResId("Main", this, CybebexRes.ResourceTypes.layout));

					// Init must run before the helper's OnCreate so the action bar and fragment
					// manager are already set in MainActivityHelper.
					Init();

					MainActivityHelper.settablistenercallback += delegate (ActionBar.Tab tab)
					{
						tab.SetTabListener(this);
					};

					// The landscape flag is derived from the display's current rotation.
					MainActivityHelper.OnCreate(this,
						LayoutHelper.Liggande(WindowManager.DefaultDisplay.Rotation), savedInstanceState, Intent);

				}
				catch (Exception ex)
				{
					Logging.WriteLogEntry(ex, 2);
					// Only failures after the base OnCreate reach the helper's startup error
					// handling. The outer catch just logs.
					MainActivityHelper.HandleStartupError(ex.Message);
				}
			}
			catch (Exception ex)
			{
				Logging.WriteLogEntry(ex, 2);
			}

			// Push registration sits outside both try blocks, so it runs even when startup failed.
			if (ConfClass.ctisip)
			{
				PushNotifications.register(this, DeviceData.IsBlackberry);
			}
		}

		protected override void OnNewIntent(Intent intent)
		{
			base.OnNewIntent(intent);

			MainActivityHelper.OnNewIntent(intent);
		}

		protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
		{
			MainActivityHelper.OnActivityResult(requestCode, resultCode, data, this);
		}

		public void Init()
		{
			AndroidHelpers.mainactivity = this;
			BackgroundServiceHelper.mainactivitytype = typeof(MainActivity);

			if (ActionBar != null)
			{
				MainActivityHelper.actionbar = ActionBar;
				MainActivityHelper.SupportFragmentManager = FragmentManager;
			}
		}

		protected override void OnStart()
		{
			base.OnStart();
			// This repeats Init so the static references point at this instance whenever it
			// becomes visible again.
			Init();

			MainActivityHelper.OnStart();

			Logging.WriteLogEntry("Onstart OK");
		}

		public override void OnBackPressed()
		{
			// Default back handling runs only when the helper returns true, and any exception it
			// throws is discarded.
			if (MainActivityHelper.OnBackPressed())
			{
				try
				{
					base.OnBackPressed();
				}
				catch (Exception ex)
				{
				}
			}
		}

		public override Java.Lang.Object OnRetainNonConfigurationInstance()
		{
			return base.OnRetainNonConfigurationInstance();
		}

		public override void OnConfigurationChanged(Android.Content.Res.Configuration newConfig)
		{
			Logging.WriteLogEntry("MainActivity OnConfigurationChanged ");
			base.OnConfigurationChanged(newConfig);

			MainActivityHelper.OnConfigurationChanged();
		}

		protected override void OnPause()
		{
			MainActivityHelper.OnPause(this);

			base.OnPause();
			Logging.WriteLogEntry("OnPause OK");
		}

		protected override void OnDestroy()
		{
			MainActivityHelper.OnDestroy(this);

			base.OnDestroy();
		}

		public override bool OnCreateOptionsMenu(IMenu menu)
		{
			// Returning true keeps the menu shown. Its items are filled in by the helper in
			// OnPrepareOptionsMenu.
			return true;
		}

		public override bool OnPrepareOptionsMenu(IMenu menu)
		{
			MainActivityHelper.OnPrepareOptionsMenu(ref menu);
			return base.OnPrepareOptionsMenu(menu);
		}

		public override bool OnOptionsItemSelected(IMenuItem item)
		{
			MainActivityHelper.OnOptionsItemSelected(ref item);
			return base.OnOptionsItemSelected(item);
		}

		protected override void OnResume()
		{
			base.OnResume();
			MainActivityHelper.OnResume(this);
		}

		protected override void OnStop()
		{
			base.OnStop();
			MainActivityHelper.OnStop(this);
		}
	}
}
