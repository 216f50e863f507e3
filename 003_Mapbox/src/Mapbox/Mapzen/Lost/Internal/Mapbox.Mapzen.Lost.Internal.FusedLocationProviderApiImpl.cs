/*
 * Exposes a Java location provider object to managed code over JNI in both directions. Outward
 * calls (LastLocation, Shutdown) look up a Java method ID once, cache it in a static field, and
 * invoke it on the wrapped instance's Handle. Each of those calls picks a virtual or nonvirtual
 * JNI call by comparing the runtime type with ThresholdType. Inward calls from Java arrive at
 * static n_ methods, reached through delegates that the matching Get...Handler methods build
 * lazily and keep in cb_ fields. Each n_ method turns raw JNI handles into managed wrappers and
 * forwards to the instance method of the same name. All of these static caches are shared by every
 * instance and start as null or IntPtr.Zero.
 */
using System;
using Android.Runtime;

namespace Mapbox.Mapzen.Lost.Internal
{
	// Metadata.xml XPath class reference: path="/api/package[@name='com.mapzen.android.lost.internal']/class[@name='FusedLocationProviderApiImpl']"
	[global::Android.Runtime.Register ("com/mapzen/android/lost/internal/FusedLocationProviderApiImpl", DoNotGenerateAcw=true)]
	public partial class FusedLocationProviderApiImpl : global::Java.Lang.Object, global::Mapbox.Mapzen.Lost.Api.IFusedLocationProviderApi, LocationEngine.ICallback {
		/// <summary>
		/// Cached handle for the Java class. It stays zero until class_ref first runs, and is
		/// shared by all instances and by every method-ID lookup below.
		/// </summary>
		internal static new IntPtr java_class_handle;
		/// <summary>
		/// JNIEnv.FindClass takes the handle by ref, so the first read resolves the class by its
		/// JNI name and stores the result in java_class_handle. Later reads return the stored
		/// handle without another lookup. A wrong name here would make every method-ID lookup in
		/// this class fail.
		/// </summary>
		internal static new IntPtr class_ref {
			get {
				return JNIEnv.FindClass ("com/mapzen/android/lost/internal/FusedLocationProviderApiImpl", ref java_class_handle);
			}
		}

		/// <summary>
		/// The Java class that the nonvirtual call paths dispatch against, paired with
		/// ThresholdType to detect managed subclasses.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		/// <summary>
		/// Compared with the runtime type in LastLocation and Shutdown. Equal means the object is
		/// exactly this binding, so a normal virtual Java call is used; any other type is a managed
		/// subclass.
		/// </summary>
		protected override global::System.Type ThresholdType {
			get { return typeof (FusedLocationProviderApiImpl); }
		}

		/// <summary>
		/// Used by the runtime to wrap a Java object that already exists. transfer says whether
		/// this wrapper takes over the given JNI reference or leaves it with the caller; no state
		/// is kept beyond the base class.
		/// </summary>
		protected FusedLocationProviderApiImpl (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.mapzen.android.lost.internal']/class[@name='FusedLocationProviderApiImpl']/constructor[@name='FusedLocationProviderApiImpl' and count(parameter)=1 and parameter[1][@type='android.content.Context']]"
		static IntPtr id_ctor_Landroid_content_Context_;

		/// <summary>
		/// Cached delegate for Java's getLastLocation callback into managed code, null until
		/// GetGetLastLocationHandler first runs.
		/// </summary>
		private static Delegate cb_getLastLocation;
#pragma warning disable 0169
		/// <summary>
		/// Named in the Register attribute on LastLocation. It builds the delegate over
		/// n_GetLastLocation once through JNINativeWrapper.CreateDelegate and reuses it afterwards.
		/// Two threads racing on the first call may each build one, but both wrap the same method,
		/// so whichever store lands last is equivalent.
		/// </summary>
		static Delegate GetGetLastLocationHandler ()
		{
			if (cb_getLastLocation == null)
				cb_getLastLocation = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetLastLocation);
			return cb_getLastLocation;
		}

		/// <summary>
		/// Entry point from Java: native__this is the Java object, borrowed from the caller for the
		/// duration of the call.
		/// </summary>
		static IntPtr n_GetLastLocation (IntPtr jnienv, IntPtr native__this)
		{
			// DoNotTransfer because the JNI reference belongs to the Java caller. Taking ownership
			// would let the wrapper release a reference this code does not own.
			global::Mapbox.Mapzen.Lost.Internal.FusedLocationProviderApiImpl __this = global::Java.Lang.Object.GetObject<global::Mapbox.Mapzen.Lost.Internal.FusedLocationProviderApiImpl> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Reads the managed property, which a subclass may override, and hands Java a new
			// local reference to the result. A null Location becomes a zero handle, which Java
			// sees as null.
			return JNIEnv.ToLocalJniHandle (__this.LastLocation);
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached jmethodID for getLastLocation; IntPtr.Zero means it has not been looked up yet.
		/// </summary>
		static IntPtr id_getLastLocation;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.mapzen.android.lost.internal']/class[@name='FusedLocationProviderApiImpl']/method[@name='getLastLocation' and count(parameter)=0]"
		public virtual unsafe global::Android.Locations.Location LastLocation
		{
			// Ties the getter to the Java method name and its JNI signature (no arguments, returns
			// android.location.Location), and names the handler that supplies the callback
			// delegate.
			[Register ("getLastLocation", "()Landroid/location/Location;", "GetGetLastLocationHandler")]
			get {

				// The first access resolves the method ID against class_ref and stores it; later
				// accesses skip the lookup.
				if (id_getLastLocation == IntPtr.Zero)
					id_getLastLocation = JNIEnv.GetMethodID (class_ref, "getLastLocation", "()Landroid/location/Location;");
				try {

					// For the exact type, a virtual call lets Java dispatch choose the
					// implementation. For a managed subclass whose override calls
					// base.LastLocation, a virtual call would come back through n_GetLastLocation
					// into that same override and recurse. The nonvirtual call pinned to
					// ThresholdClass avoids this, though its method ID is looked up on every call
					// rather than cached. TransferLocalRef gives the returned wrapper ownership of
					// the local reference produced by the call.
					if (((object) this).GetType () == ThresholdType)
						return global::Java.Lang.Object.GetObject<global::Android.Locations.Location> (JNIEnv.CallObjectMethod  (Handle, id_getLastLocation), JniHandleOwnership.TransferLocalRef);
					else
						return global::Java.Lang.Object.GetObject<global::Android.Locations.Location> (JNIEnv.CallNonvirtualObjectMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getLastLocation", "()Landroid/location/Location;")), JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
		}

		/// <summary>
		/// The same lazy-delegate scheme, here for removeLocationUpdates taking a PendingIntent.
		/// Java invokes the delegate with the JNI environment, the object and the intent handle.
		/// </summary>
		private static Delegate cb_removeLocationUpdates_Landroid_app_PendingIntent_;
#pragma warning disable 0169
		static Delegate GetRemoveLocationUpdates_Landroid_app_PendingIntent_Handler ()
		{
			if (cb_removeLocationUpdates_Landroid_app_PendingIntent_ == null)
				cb_removeLocationUpdates_Landroid_app_PendingIntent_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_RemoveLocationUpdates_Landroid_app_PendingIntent_);
			return cb_removeLocationUpdates_Landroid_app_PendingIntent_;
		}

		/// <summary>
		/// Wraps the borrowed intent handle and forwards it to the PendingIntent overload of
		/// RemoveLocationUpdates.
		/// </summary>
		static void n_RemoveLocationUpdates_Landroid_app_PendingIntent_ (IntPtr jnienv, IntPtr native__this, IntPtr native__callbackIntent)
		{
			global::Mapbox.Mapzen.Lost.Internal.FusedLocationProviderApiImpl __this = global::Java.Lang.Object.GetObject<global::Mapbox.Mapzen.Lost.Internal.FusedLocationProviderApiImpl> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Android.App.PendingIntent p_callbackIntent = global::Java.Lang.Object.GetObject<global::Android.App.PendingIntent> (native__callbackIntent, JniHandleOwnership.DoNotTransfer);
			__this.RemoveLocationUpdates (p_callbackIntent);
		}
#pragma warning restore 0169

		/// <summary>
		/// Method-ID cache for the PendingIntent overload, zero until looked up.
		/// </summary>
		static IntPtr id_removeLocationUpdates_Landroid_app_PendingIntent_;

		private static Delegate cb_removeLocationUpdates_Lcom_mapzen_android_lost_api_LocationListener_;
#pragma warning disable 0169
		static Delegate GetRemoveLocationUpdates_Lcom_mapzen_android_lost_api_LocationListener_Handler ()
		{
			if (cb_removeLocationUpdates_Lcom_mapzen_android_lost_api_LocationListener_ == null)
				cb_removeLocationUpdates_Lcom_mapzen_android_lost_api_LocationListener_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_RemoveLocationUpdates_Lcom_mapzen_android_lost_api_LocationListener_);
			return cb_removeLocationUpdates_Lcom_mapzen_android_lost_api_LocationListener_;
		}

		/// <summary>
		/// Forwards to the listener overload. C# chooses which RemoveLocationUpdates runs from the
		/// static argument type, ILocationListener here versus PendingIntent above, so the two
		/// paths never cross.
		/// </summary>
		static void n_RemoveLocationUpdates_Lcom_mapzen_android_lost_api_LocationListener_ (IntPtr jnienv, IntPtr native__this, IntPtr native__listener)
		{
			global::Mapbox.Mapzen.Lost.Internal.FusedLocationProviderApiImpl __this = global::Java.Lang.Object.GetObject<global::Mapbox.Mapzen.Lost.Internal.FusedLocationProviderApiImpl> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// DoNotTransfer again: the listener handle stays owned by the Java caller.
			global::Mapbox.Mapzen.Lost.Api.ILocationListener p_listener = global::Java.Lang.Object.GetObject<global::Mapbox.Mapzen.Lost.Api.ILocationListener> (native__listener, JniHandleOwnership.DoNotTransfer);
			__this.RemoveLocationUpdates (p_listener);
		}
#pragma warning restore 0169

		static IntPtr id_removeLocationUpdates_Lcom_mapzen_android_lost_api_LocationListener_;

		/// <summary>
		/// Delegate cache for reportLocation, whose two arguments are the LocationEngine and the
		/// Location; both arrive as borrowed handles.
		/// </summary>
		private static Delegate cb_reportLocation_Lcom_mapzen_android_lost_internal_LocationEngine_Landroid_location_Location_;
#pragma warning disable 0169
		static Delegate GetReportLocation_Lcom_mapzen_android_lost_internal_LocationEngine_Landroid_location_Location_Handler ()
		{
			if (cb_reportLocation_Lcom_mapzen_android_lost_internal_LocationEngine_Landroid_location_Location_ == null)
				cb_reportLocation_Lcom_mapzen_android_lost_internal_LocationEngine_Landroid_location_Location_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, IntPtr>) n_ReportLocation_Lcom_mapzen_android_lost_internal_LocationEngine_Landroid_location_Location_);
			return cb_reportLocation_Lcom_mapzen_android_lost_internal_LocationEngine_Landroid_location_Location_;
		}

		/// <summary>
		/// The engine and location handles are each wrapped, then passed to ReportLocation in the
		/// same order as the Java parameters, engine first.
		/// </summary>
		static void n_ReportLocation_Lcom_mapzen_android_lost_internal_LocationEngine_Landroid_location_Location_ (IntPtr jnienv, IntPtr native__this, IntPtr native__engine, IntPtr native__location)
		{
			global::Mapbox.Mapzen.Lost.Internal.FusedLocationProviderApiImpl __this = global::Java.Lang.Object.GetObject<global::Mapbox.Mapzen.Lost.Internal.FusedLocationProviderApiImpl> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			LocationEngine p_engine = global::Java.Lang.Object.GetObject<LocationEngine> (native__engine, JniHandleOwnership.DoNotTransfer);
			global::Android.Locations.Location p_location = global::Java.Lang.Object.GetObject<global::Android.Locations.Location> (native__location, JniHandleOwnership.DoNotTransfer);
			__this.ReportLocation (p_engine, p_location);
		}
#pragma warning restore 0169

		static IntPtr id_reportLocation_Lcom_mapzen_android_lost_internal_LocationEngine_Landroid_location_Location_;

		/// <summary>
		/// The three requestLocationUpdates variants share the request argument but have different
		/// JNI signatures. Each therefore needs its own cb_ delegate field and id_ method-ID field.
		/// </summary>
		private static Delegate cb_requestLocationUpdates_Lcom_mapzen_android_lost_api_LocationRequest_Landroid_app_PendingIntent_;
#pragma warning disable 0169
		static Delegate GetRequestLocationUpdates_Lcom_mapzen_android_lost_api_LocationRequest_Landroid_app_PendingIntent_Handler ()
		{
			if (cb_requestLocationUpdates_Lcom_mapzen_android_lost_api_LocationRequest_Landroid_app_PendingIntent_ == null)
				cb_requestLocationUpdates_Lcom_mapzen_android_lost_api_LocationRequest_Landroid_app_PendingIntent_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, IntPtr>) n_RequestLocationUpdates_Lcom_mapzen_android_lost_api_LocationRequest_Landroid_app_PendingIntent_);
			return cb_requestLocationUpdates_Lcom_mapzen_android_lost_api_LocationRequest_Landroid_app_PendingIntent_;
		}

		/// <summary>
		/// The request and the intent are wrapped separately, both without taking ownership, before
		/// forwarding to the PendingIntent overload of RequestLocationUpdates.
		/// </summary>
		static void n_RequestLocationUpdates_Lcom_mapzen_android_lost_api_LocationRequest_Landroid_app_PendingIntent_ (IntPtr jnienv, IntPtr native__this, IntPtr native__request, IntPtr native__callbackIntent)
		{
			global::Mapbox.Mapzen.Lost.Internal.FusedLocationProviderApiImpl __this = global::Java.Lang.Object.GetObject<global::Mapbox.Mapzen.Lost.Internal.FusedLocationProviderApiImpl> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Mapbox.Mapzen.Lost.Api.LocationRequest p_request = global::Java.Lang.Object.GetObject<global::Mapbox.Mapzen.Lost.Api.LocationRequest> (native__request, JniHandleOwnership.DoNotTransfer);
			global::Android.App.PendingIntent p_callbackIntent = global::Java.Lang.Object.GetObject<global::Android.App.PendingIntent> (native__callbackIntent, JniHandleOwnership.DoNotTransfer);
			__this.RequestLocationUpdates (p_request, p_callbackIntent);
		}
#pragma warning restore 0169

		static IntPtr id_requestLocationUpdates_Lcom_mapzen_android_lost_api_LocationRequest_Landroid_app_PendingIntent_;

		private static Delegate cb_requestLocationUpdates_Lcom_mapzen_android_lost_api_LocationRequest_Lcom_mapzen_android_lost_api_LocationListener_;
#pragma warning disable 0169
		static Delegate GetRequestLocationUpdates_Lcom_mapzen_android_lost_api_LocationRequest_Lcom_mapzen_android_lost_api_LocationListener_Handler ()
		{
			if (cb_requestLocationUpdates_Lcom_mapzen_android_lost_api_LocationRequest_Lcom_mapzen_android_lost_api_LocationListener_ == null)
				cb_requestLocationUpdates_Lcom_mapzen_android_lost_api_LocationRequest_Lcom_mapzen_android_lost_api_LocationListener_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, IntPtr>) n_RequestLocationUpdates_Lcom_mapzen_android_lost_api_LocationRequest_Lcom_mapzen_android_lost_api_LocationListener_);
			return cb_requestLocationUpdates_Lcom_mapzen_android_lost_api_LocationRequest_Lcom_mapzen_android_lost_api_LocationListener_;
		}

		/// <summary>
		/// Listener variant: the same steps as the intent variant, with the second handle wrapped
		/// as ILocationListener so that the listener overload is chosen.
		/// </summary>
		static void n_RequestLocationUpdates_Lcom_mapzen_android_lost_api_LocationRequest_Lcom_mapzen_android_lost_api_LocationListener_ (IntPtr jnienv, IntPtr native__this, IntPtr native__request, IntPtr native__listener)
		{
			global::Mapbox.Mapzen.Lost.Internal.FusedLocationProviderApiImpl __this = global::Java.Lang.Object.GetObject<global::Mapbox.Mapzen.Lost.Internal.FusedLocationProviderApiImpl> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Mapbox.Mapzen.Lost.Api.LocationRequest p_request = global::Java.Lang.Object.GetObject<global::Mapbox.Mapzen.Lost.Api.LocationRequest> (native__request, JniHandleOwnership.DoNotTransfer);
			global::Mapbox.Mapzen.Lost.Api.ILocationListener p_listener = global::Java.Lang.Object.GetObject<global::Mapbox.Mapzen.Lost.Api.ILocationListener> (native__listener, JniHandleOwnership.DoNotTransfer);
			__this.RequestLocationUpdates (p_request, p_listener);
		}
#pragma warning restore 0169

		static IntPtr id_requestLocationUpdates_Lcom_mapzen_android_lost_api_LocationRequest_Lcom_mapzen_android_lost_api_LocationListener_;

		private static Delegate cb_requestLocationUpdates_Lcom_mapzen_android_lost_api_LocationRequest_Lcom_mapzen_android_lost_api_LocationListener_Landroid_os_Looper_;
#pragma warning disable 0169
		static Delegate GetRequestLocationUpdates_Lcom_mapzen_android_lost_api_LocationRequest_Lcom_mapzen_android_lost_api_LocationListener_Landroid_os_Looper_Handler ()
		{
			if (cb_requestLocationUpdates_Lcom_mapzen_android_lost_api_LocationRequest_Lcom_mapzen_android_lost_api_LocationListener_Landroid_os_Looper_ == null)
				cb_requestLocationUpdates_Lcom_mapzen_android_lost_api_LocationRequest_Lcom_mapzen_android_lost_api_LocationListener_Landroid_os_Looper_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, IntPtr, IntPtr>) n_RequestLocationUpdates_Lcom_mapzen_android_lost_api_LocationRequest_Lcom_mapzen_android_lost_api_LocationListener_Landroid_os_Looper_);
			return cb_requestLocationUpdates_Lcom_mapzen_android_lost_api_LocationRequest_Lcom_mapzen_android_lost_api_LocationListener_Landroid_os_Looper_;
		}

		/// <summary>
		/// Four-handle variant: the Looper is wrapped like the other objects and passed last,
		/// matching the Java signature order.
		/// </summary>
		static void n_RequestLocationUpdates_Lcom_mapzen_android_lost_api_LocationRequest_Lcom_mapzen_android_lost_api_LocationListener_Landroid_os_Looper_ (IntPtr jnienv, IntPtr native__this, IntPtr native__request, IntPtr native__listener, IntPtr native__looper)
		{
			global::Mapbox.Mapzen.Lost.Internal.FusedLocationProviderApiImpl __this = global::Java.Lang.Object.GetObject<global::Mapbox.Mapzen.Lost.Internal.FusedLocationProviderApiImpl> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Mapbox.Mapzen.Lost.Api.LocationRequest p_request = global::Java.Lang.Object.GetObject<global::Mapbox.Mapzen.Lost.Api.LocationRequest> (native__request, JniHandleOwnership.DoNotTransfer);
			global::Mapbox.Mapzen.Lost.Api.ILocationListener p_listener = global::Java.Lang.Object.GetObject<global::Mapbox.Mapzen.Lost.Api.ILocationListener> (native__listener, JniHandleOwnership.DoNotTransfer);
			global::Android.OS.Looper p_looper = global::Java.Lang.Object.GetObject<global::Android.OS.Looper> (native__looper, JniHandleOwnership.DoNotTransfer);
			__this.RequestLocationUpdates (p_request, p_listener, p_looper);
		}
#pragma warning restore 0169

		static IntPtr id_requestLocationUpdates_Lcom_mapzen_android_lost_api_LocationRequest_Lcom_mapzen_android_lost_api_LocationListener_Landroid_os_Looper_;

		private static Delegate cb_setMockLocation_Landroid_location_Location_;
#pragma warning disable 0169
		static Delegate GetSetMockLocation_Landroid_location_Location_Handler ()
		{
			if (cb_setMockLocation_Landroid_location_Location_ == null)
				cb_setMockLocation_Landroid_location_Location_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetMockLocation_Landroid_location_Location_);
			return cb_setMockLocation_Landroid_location_Location_;
		}

		/// <summary>
		/// Forwards the mock location as received; nothing is checked on the managed side before
		/// SetMockLocation runs.
		/// </summary>
		static void n_SetMockLocation_Landroid_location_Location_ (IntPtr jnienv, IntPtr native__this, IntPtr native__mockLocation)
		{
			global::Mapbox.Mapzen.Lost.Internal.FusedLocationProviderApiImpl __this = global::Java.Lang.Object.GetObject<global::Mapbox.Mapzen.Lost.Internal.FusedLocationProviderApiImpl> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Android.Locations.Location p_mockLocation = global::Java.Lang.Object.GetObject<global::Android.Locations.Location> (native__mockLocation, JniHandleOwnership.DoNotTransfer);
			__this.SetMockLocation (p_mockLocation);
		}
#pragma warning restore 0169

		static IntPtr id_setMockLocation_Landroid_location_Location_;

		private static Delegate cb_setMockMode_Z;
#pragma warning disable 0169
		static Delegate GetSetMockMode_ZHandler ()
		{
			if (cb_setMockMode_Z == null)
				cb_setMockMode_Z = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, bool>) n_SetMockMode_Z);
			return cb_setMockMode_Z;
		}

		/// <summary>
		/// The JNI boolean arrives as a plain bool and needs no wrapping, unlike the object
		/// arguments of the other callbacks.
		/// </summary>
		static void n_SetMockMode_Z (IntPtr jnienv, IntPtr native__this, bool isMockMode)
		{
			global::Mapbox.Mapzen.Lost.Internal.FusedLocationProviderApiImpl __this = global::Java.Lang.Object.GetObject<global::Mapbox.Mapzen.Lost.Internal.FusedLocationProviderApiImpl> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.SetMockMode (isMockMode);
		}
#pragma warning restore 0169

		static IntPtr id_setMockMode_Z;

		private static Delegate cb_setMockTrace_Ljava_io_File_;
#pragma warning disable 0169
		static Delegate GetSetMockTrace_Ljava_io_File_Handler ()
		{
			if (cb_setMockTrace_Ljava_io_File_ == null)
				cb_setMockTrace_Ljava_io_File_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetMockTrace_Ljava_io_File_);
			return cb_setMockTrace_Ljava_io_File_;
		}

		/// <summary>
		/// The file handle is wrapped as Java.IO.File without taking ownership and passed straight
		/// to SetMockTrace.
		/// </summary>
		static void n_SetMockTrace_Ljava_io_File_ (IntPtr jnienv, IntPtr native__this, IntPtr native__file)
		{
			global::Mapbox.Mapzen.Lost.Internal.FusedLocationProviderApiImpl __this = global::Java.Lang.Object.GetObject<global::Mapbox.Mapzen.Lost.Internal.FusedLocationProviderApiImpl> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Java.IO.File p_file = global::Java.Lang.Object.GetObject<global::Java.IO.File> (native__file, JniHandleOwnership.DoNotTransfer);
			__this.SetMockTrace (p_file);
		}
#pragma warning restore 0169

		static IntPtr id_setMockTrace_Ljava_io_File_;

		private static Delegate cb_shutdown;
#pragma warning disable 0169
		static Delegate GetShutdownHandler ()
		{
			if (cb_shutdown == null)
				cb_shutdown = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_Shutdown);
			return cb_shutdown;
		}

		/// <summary>
		/// Java-to-managed path for shutdown; with no arguments, only the instance needs wrapping.
		/// </summary>
		static void n_Shutdown (IntPtr jnienv, IntPtr native__this)
		{
			global::Mapbox.Mapzen.Lost.Internal.FusedLocationProviderApiImpl __this = global::Java.Lang.Object.GetObject<global::Mapbox.Mapzen.Lost.Internal.FusedLocationProviderApiImpl> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.Shutdown ();
		}
#pragma warning restore 0169

		/// <summary>
		/// Method-ID cache for the outward Shutdown call below, zero until the first call.
		/// </summary>
		static IntPtr id_shutdown;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.mapzen.android.lost.internal']/class[@name='FusedLocationProviderApiImpl']/method[@name='shutdown' and count(parameter)=0]"
		[Register ("shutdown", "()V", "GetShutdownHandler")]
		public virtual unsafe void Shutdown ()
		{
			// The same lookup-once scheme as LastLocation, resolved against class_ref.
			if (id_shutdown == IntPtr.Zero)
				id_shutdown = JNIEnv.GetMethodID (class_ref, "shutdown", "()V");
			try {

				// The same virtual-versus-nonvirtual choice as LastLocation. A managed subclass
				// whose override calls base.Shutdown reaches the Java implementation directly
				// instead of re-entering its own override through n_Shutdown.
				if (((object) this).GetType () == ThresholdType)
					JNIEnv.CallVoidMethod  (Handle, id_shutdown);
				else
					JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "shutdown", "()V"));
			} finally {
			}
		}

	}
}
