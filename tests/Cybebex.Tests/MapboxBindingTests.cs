using System;
using System.Collections.Generic;
using Android.Content;
using Android.Runtime;
using Android.Views;
using Mapbox.Annotations;
using Mapbox.Maps;
using Xunit;

namespace Cybebex.Tests
{
	public class MapboxBindingTests
	{
		class PinAdapter : MapboxMap.MarkerViewAdapter
		{
			public readonly List<string> Calls = new List<string> ();
			public readonly View Pin = MadeByJava<View> ("android/view/View");

			public PinAdapter () : base ((Context) null) { }

			public override View GetView (MarkerView marker, View convertView, ViewGroup parent)
			{
				Calls.Add ("getView");
				return Pin;
			}

			public override bool OnSelect (MarkerView marker, View convertView, bool reselectionFromRecycling)
			{
				Calls.Add (convertView == Pin ? "onSelect pin" : "onSelect");
				return true;
			}
		}

		/// <summary>An object that "Java" made, wrapped by the runtime.</summary>
		static T MadeByJava<T> (string javaClass) where T : class, IJavaObject =>
			Java.Lang.Object.GetObject<T> (JNIEnv.StartCreateInstance (javaClass, "()V"), JniHandleOwnership.TransferLocalRef);

		[Fact]
		public void AClickOnAMarkerViewReachesMarkerViewClickAndUnhandledSelectsItThroughItsAdapter ()
		{
			var manager = new MarkerViewManager (null, null);
			var adapter = new PinAdapter ();
			var marker = MadeByJava<MarkerView> ("com/mapbox/mapboxsdk/annotations/MarkerView");
			manager.AddMarkerViewAdapter (adapter);
			MapboxMap.MarkerViewClickEventArgs clicked = null;
			manager.MarkerViewClick += (sender, e) => {
				clicked = e;
				e.Handled = false;
			};

			manager.OnClickMarkerView (marker);

			Assert.Same (marker, clicked.Marker);
			Assert.Same (adapter.Pin, clicked.View);
			Assert.Equal (new [] { "getView", "onSelect pin" }, adapter.Calls);
			Assert.Same (adapter.Pin, manager.GetView (marker));
			Assert.True (marker.Selected);
		}
	}
}
