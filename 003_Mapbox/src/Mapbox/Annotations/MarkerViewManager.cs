/*
 * Wraps a Java marker-view manager object so .NET code can call it, and lets Java call back into
 * managed overrides, through JNI. Calls from .NET look up a Java method ID once, cache it in a
 * static field, and invoke it on the wrapped Handle. Calls from Java arrive through static n_
 * callbacks that turn each raw handle into its managed wrapper and forward to the managed member
 * of the same name. Each callback is handed to the runtime by a Get...Handler method, which builds
 * a delegate on first request and caches it. Nested types wrap an image adapter, a listener
 * interface with an invoker for Java implementations, and an implementor that turns Java listener
 * calls into a .NET event; the MarkerViewClick event drives a single Java click-listener slot the
 * same way.
 */
using System;
using System.Collections.Generic;

using Android.Graphics;
using Android.Runtime;
using Android.Views;
using Mapbox.Maps;
using Object = Java.Lang.Object;

namespace Mapbox.Annotations
{
	/// <summary>
	/// <para>This class manages {@link MarkerView}s that are attached to a specific {@link com.mapbox.mapboxsdk.maps.MapView}.</para>
	/// <para>A marker view is a combination of an Android View object and a latitude/longitude coordinate on the map.</para>
	/// <para>You can use a marker view to attach Views like {@link android.widget.ImageView} and {@link android.widget.ProgressBar} to the map.
	/// These Views will then automatically track the map as the user performs gestures on it, and will properly handle
	/// focusability changes.</para>
	/// </summary>
	[global::Android.Runtime.Register ("com/mapbox/mapboxsdk/annotations/MarkerViewManager", DoNotGenerateAcw=true)]
	public partial class MarkerViewManager : global::Java.Lang.Object {

		[Register ("com/mapbox/mapboxsdk/annotations/MarkerViewManager$ImageMarkerViewAdapter", DoNotGenerateAcw=true)]
		public partial class ImageMarkerViewAdapter : Mapbox.Maps.MapboxMap.MarkerViewAdapter {
			/// <summary>
			/// Cache for this nested class's JNI class reference, filled by the class_ref getter.
			/// The new modifier hides the outer field, so the adapter and the manager each keep
			/// their own class handle.
			/// </summary>
			internal new static IntPtr java_class_handle;
			static IntPtr id_ctor_Landroid_content_Context_;
			/// <summary>
			/// Holds the delegate for the getView callback once it is built, so every request for
			/// the handler gets the same delegate instance.
			/// </summary>
			static Delegate cb_getView_Lcom_mapbox_mapboxsdk_annotations_MarkerView_Landroid_view_View_Landroid_view_ViewGroup_;
			static IntPtr id_getView_Lcom_mapbox_mapboxsdk_annotations_MarkerView_Landroid_view_View_Landroid_view_ViewGroup_;

			/// <summary>
			/// Wraps a Java object that already exists; transfer says whether this wrapper takes
			/// over the JNI reference and releases it later, or leaves it to the caller.
			/// </summary>
			protected ImageMarkerViewAdapter (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
			{
			}

			/// <summary>
			/// Passes java_class_handle by ref so FindClass can store the looked-up class there;
			/// reads after the first one reuse that stored reference instead of searching again.
			/// </summary>
			internal static IntPtr class_ref {
				get {
					return JNIEnv.FindClass ("com/mapbox/mapboxsdk/annotations/MarkerViewManager$ImageMarkerViewAdapter", ref java_class_handle);
				}
			}

			/// <summary>
			/// Tells the Java.Lang.Object base which Java class this wrapper stands for; the method
			/// wrappers compare GetType() with ThresholdType to pick a virtual or a nonvirtual JNI
			/// call.
			/// </summary>
			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			/// <summary>
			/// The managed type matched against GetType(): an exact match means the object is this
			/// wrapper and not a managed subclass of it.
			/// </summary>
			protected override global::System.Type ThresholdType {
				get { return typeof (ImageMarkerViewAdapter); }
			}

			/// <summary>
			/// Builds the delegate only while the cache field is still null.
			/// JNINativeWrapper.CreateDelegate wraps n_GetView so a managed exception is handled at
			/// the JNI boundary and does not unwind through Java frames.
			/// </summary>
			static Delegate GetGetView_Lcom_mapbox_mapboxsdk_annotations_MarkerView_Landroid_view_View_Landroid_view_ViewGroup_Handler ()
			{
				if (cb_getView_Lcom_mapbox_mapboxsdk_annotations_MarkerView_Landroid_view_View_Landroid_view_ViewGroup_ == null)
					cb_getView_Lcom_mapbox_mapboxsdk_annotations_MarkerView_Landroid_view_View_Landroid_view_ViewGroup_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr, IntPtr, IntPtr>) n_GetView_Lcom_mapbox_mapboxsdk_annotations_MarkerView_Landroid_view_View_Landroid_view_ViewGroup_);
				return cb_getView_Lcom_mapbox_mapboxsdk_annotations_MarkerView_Landroid_view_View_Landroid_view_ViewGroup_;
			}

			/// <summary>
			/// Entry point when Java asks this adapter for a view. It receives the JNI environment,
			/// the adapter's own handle and three argument handles, and returns a JNI handle to the
			/// View that the managed GetView produced.
			/// </summary>
			static IntPtr n_GetView_Lcom_mapbox_mapboxsdk_annotations_MarkerView_Landroid_view_View_Landroid_view_ViewGroup_ (IntPtr jnienv, IntPtr native__this, IntPtr native__marker, IntPtr native__convertView, IntPtr native__parent)
			{
				// Resolves the managed peer of the adapter. DoNotTransfer is used for every
				// argument because the caller owns these references, and the wrappers must not
				// delete them.
				var __this = global::Java.Lang.Object.GetObject<MarkerViewManager.ImageMarkerViewAdapter> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				var __marker = global::Java.Lang.Object.GetObject<MarkerView> (native__marker, JniHandleOwnership.DoNotTransfer);
				var __convertView = global::Java.Lang.Object.GetObject<Android.Views.View> (native__convertView, JniHandleOwnership.DoNotTransfer);
				var __parent = global::Java.Lang.Object.GetObject<Android.Views.ViewGroup> (native__parent, JniHandleOwnership.DoNotTransfer);
				// Converts the managed View back into a new local reference, which is what Java
				// receives as the return value of getView.
				var __ret = JNIEnv.ToLocalJniHandle (__this.GetView (__marker, __convertView, __parent));
				return __ret;
			}
			// view holder class

			[Register ("com/mapbox/mapboxsdk/annotations/MarkerViewManager$ImageMarkerViewAdapter$ViewHolder", DoNotGenerateAcw=true)]
			public class ViewHolder : global::Java.Lang.Object {

				/// <summary>
				/// Wraps an existing Java ViewHolder handle with the same ownership rules as the
				/// other wrapper constructors; no other members are declared on it.
				/// </summary>
				protected ViewHolder (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
				{
				}
			}
		}


		/// <summary>
		/// Maps the Java listener interface to this .NET interface; the third argument names the
		/// invoker type used when a Java object that implements the interface has to be seen from
		/// .NET.
		/// </summary>
		[Register ("com/mapbox/mapboxsdk/annotations/MarkerViewManager$OnMarkerViewAddedListener", "", "Mapbox.Annotations.MarkerViewManager/IOnMarkerViewAddedListenerInvoker")]
		public interface IOnMarkerViewAddedListener : IJavaObject {

			/// <summary>
			/// Gives the Java method name, its JNI signature (takes one MarkerView, returns void)
			/// and the handler getter on the invoker that supplies the native callback.
			/// </summary>
			[Register ("onViewAdded", "(Lcom/mapbox/mapboxsdk/annotations/MarkerView;)V", "GetOnViewAdded_Lcom_mapbox_mapboxsdk_annotations_MarkerView_Handler:Mapbox.Annotations.MarkerViewManager/IOnMarkerViewAddedListenerInvoker, MapboxSDK.Android")]
			void OnViewAdded (MarkerView markerView);
		}

		[global::Android.Runtime.Register ("com/mapbox/mapboxsdk/annotations/MarkerViewManager$OnMarkerViewAddedListener", DoNotGenerateAcw=true)]
		internal partial class IOnMarkerViewAddedListenerInvoker : global::Java.Lang.Object, IOnMarkerViewAddedListener {

			/// <summary>
			/// Resolved once when the invoker type is initialized, and used by Validate to check
			/// that incoming handles implement the listener interface.
			/// </summary>
			static IntPtr java_class_ref = JNIEnv.FindClass ("com/mapbox/mapboxsdk/annotations/MarkerViewManager$OnMarkerViewAddedListener");
			/// <summary>
			/// Per-instance global reference to the actual runtime class of the wrapped Java
			/// object; it is created in the constructor and released in Dispose.
			/// </summary>
			IntPtr class_ref;

			/// <summary>
			/// Returns the managed view of a listener handle: an existing managed peer if there is
			/// one, otherwise a wrapper built for it, with transfer deciding reference ownership.
			/// </summary>
			public static Mapbox.Annotations.MarkerViewManager.IOnMarkerViewAddedListener GetObject (IntPtr handle, JniHandleOwnership transfer)
			{
				return global::Java.Lang.Object.GetObject<Mapbox.Annotations.MarkerViewManager.IOnMarkerViewAddedListener> (handle, transfer);
			}
			/// <summary>
			/// Slot for the JNI method ID of onViewAdded on this invoker instance.
			/// </summary>
			IntPtr id_onViewAdded_Lcom_mapbox_mapboxsdk_annotations_MarkerView_;

			/// <summary>
			/// Validate runs inside the base-constructor argument, so a handle of the wrong type
			/// throws before any wrapper state is built. A local reference is valid only during the
			/// current JNI call, so the class reference is promoted to a global one and the
			/// temporary local one deleted, which keeps ThresholdClass usable on later calls.
			/// </summary>
			public IOnMarkerViewAddedListenerInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
			{
				IntPtr local_ref = JNIEnv.GetObjectClass (Handle);
				class_ref = JNIEnv.NewGlobalRef (local_ref);
				JNIEnv.DeleteLocalRef (local_ref);
			}

			/// <summary>
			/// Returns the runtime class of the wrapped object, not the interface class, because
			/// the object can be any Java class that implements the listener.
			/// </summary>
			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			protected override global::System.Type ThresholdType {
				get { return typeof (Mapbox.Annotations.MarkerViewManager.IOnMarkerViewAddedListenerInvoker); }
			}

			/// <summary>
			/// Checks the handle against the interface class loaded into java_class_ref. On failure
			/// the exception names the object's real Java class; on success the same handle is
			/// returned so the call can be chained into the base constructor.
			/// </summary>
			static IntPtr Validate (IntPtr handle)
			{
				if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
					throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
							JNIEnv.GetClassNameFromInstance (handle), "com.mapbox.mapboxsdk.annotations.MarkerViewManager.OnMarkerViewAddedListener"));
				return handle;
			}

			/// <summary>
			/// Deletes the global class reference only while it is nonzero, then zeroes it, so a
			/// second Dispose does not delete the same reference twice; base disposal runs last and
			/// releases the object handle itself.
			/// </summary>
			protected override void Dispose (bool disposing)
			{
				if (this.class_ref != IntPtr.Zero)
					JNIEnv.DeleteGlobalRef (this.class_ref);
				this.class_ref = IntPtr.Zero;
				base.Dispose (disposing);
			}

			/// <summary>
			/// Cached delegate for the onViewAdded callback, built on first request by the getter
			/// below.
			/// </summary>
			static Delegate cb_onViewAdded_Lcom_mapbox_mapboxsdk_annotations_MarkerView_;

			static Delegate GetOnViewAdded_Lcom_mapbox_mapboxsdk_annotations_MarkerView_Handler ()
			{
				if (cb_onViewAdded_Lcom_mapbox_mapboxsdk_annotations_MarkerView_ == null)
					cb_onViewAdded_Lcom_mapbox_mapboxsdk_annotations_MarkerView_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_OnViewAdded_Lcom_mapbox_mapboxsdk_annotations_MarkerView_);
				return cb_onViewAdded_Lcom_mapbox_mapboxsdk_annotations_MarkerView_;
			}

			/// <summary>
			/// Called from Java when the listener fires. __this is resolved as the interface type,
			/// so it may be a managed implementation or an invoker around a Java object, and
			/// OnViewAdded dispatches to whichever it is.
			/// </summary>
			static void n_OnViewAdded_Lcom_mapbox_mapboxsdk_annotations_MarkerView_ (IntPtr jnienv, IntPtr native__this, IntPtr native__markerView)
			{
				var __this = global::Java.Lang.Object.GetObject<Mapbox.Annotations.MarkerViewManager.IOnMarkerViewAddedListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				var __markerView = global::Java.Lang.Object.GetObject<MarkerView> (native__markerView, JniHandleOwnership.DoNotTransfer);
				__this.OnViewAdded (__markerView);
			}

		}


		/// <summary>Event arguments used for {@see MarkerViewManager#OnMarkerViewAddedListener}.</summary>
		public class MarkerViewAddedEventArgs : EventArgs {
			/// <summary>
			/// Set only by the constructor and exposed read-only through MarkerView; a null
			/// argument is stored and returned as is.
			/// </summary>
			MarkerView markerView;

			// <param name="markerView">the marker view added</param>
			public MarkerViewAddedEventArgs (MarkerView markerView)
			{
				this.markerView = markerView;
			}


			// <summary>the marker view added</summary>
			// <value>the marker view added</value>
			public MarkerView MarkerView {
				get { return markerView; }
			}
		}

		/// <summary>
		/// Registers this implementor under a Java class name; the constructor below creates the
		/// Java object of that class and pairs it with this managed instance.
		/// </summary>
		[global::Android.Runtime.Register ("mono/com/mapbox/mapboxsdk/annotations/MarkerViewManager_OnMarkerViewAddedListenerImplementor")]
		internal sealed class IOnMarkerViewAddedListenerImplementor : global::Java.Lang.Object, IOnMarkerViewAddedListener {
			/// <summary>
			/// Object handed as the sender to every handler that OnViewAdded invokes.
			/// </summary>
			object sender;

			/// <summary>
			/// StartCreateInstance creates the Java object with its no-argument constructor ("()V")
			/// and hands the local reference to this wrapper. FinishCreateInstance then completes
			/// construction once the managed peer exists, and only after that is the sender stored.
			/// </summary>
			public IOnMarkerViewAddedListenerImplementor (object sender) : base (
				JNIEnv.StartCreateInstance ("mono/com/mapbox/mapboxsdk/annotations/MarkerViewManager_OnMarkerViewAddedListenerImplementor", "()V"),
				JniHandleOwnership.TransferLocalRef)
			{
				JNIEnv.FinishCreateInstance (((global::Java.Lang.Object) this).Handle, "()V");
				this.sender = sender;
			}

			/// <summary>
			/// Copies Handler into a local first, so a handler removed on another thread between
			/// the null check and the call cannot cause a null invocation. With no handlers the
			/// callback does nothing; otherwise it creates fresh event args for each call.
			/// </summary>
			public void OnViewAdded (MarkerView markerView)
			{
				var h = Handler;
				if (h != null)
					h (sender, new MarkerViewAddedEventArgs (markerView));
			}

			/// <summary>
			/// Multicast delegate field that add and remove accessors combine into; null means no
			/// subscribers.
			/// </summary>
			public EventHandler<MarkerViewAddedEventArgs> Handler;
			/// <summary>
			/// Reports whether no handlers remain on the implementor; remove logic can use it to
			/// decide when the Java listener is no longer needed.
			/// </summary>
			internal static bool __IsEmpty (Mapbox.Annotations.MarkerViewManager.IOnMarkerViewAddedListenerImplementor value)
			{
				return value.Handler == null;

			}
		}
		/// <summary>
		/// Class-reference cache for the manager itself, separate from the one the nested adapter
		/// hides it with.
		/// </summary>
		internal new static IntPtr java_class_handle;

		/// <summary>
		/// Wraps an existing Java manager handle; transfer decides who releases the JNI reference.
		/// </summary>
		protected MarkerViewManager (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		/// <summary>
		/// Looks up the Java manager class on first use and stores it in java_class_handle through
		/// the ref argument; the method-ID lookups below all run against this class.
		/// </summary>
		internal static IntPtr class_ref {
			get {
				return JNIEnv.FindClass ("com/mapbox/mapboxsdk/annotations/MarkerViewManager", ref java_class_handle);
			}
		}

		/// <summary>
		/// Java class used for the nonvirtual branch in the method wrappers, so a managed subclass
		/// can still reach this class's Java implementation.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return typeof (MarkerViewManager); }
		}

		static IntPtr id_ctor_Lcom_mapbox_mapboxsdk_maps_MapboxMap_Lcom_mapbox_mapboxsdk_maps_MapView_;



		/// <summary>
		/// Cached delegate for the getMarkerViewAdapters callback that Java uses when a managed
		/// subclass overrides MarkerViewAdapters.
		/// </summary>
		static Delegate cb_getMarkerViewAdapters;
		/// <summary>
		/// Creates the delegate only while the cache is null and returns the cached one after that.
		/// </summary>
		static Delegate GetGetMarkerViewAdaptersHandler ()
		{
			if (cb_getMarkerViewAdapters == null)
				cb_getMarkerViewAdapters = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetMarkerViewAdapters);
			return cb_getMarkerViewAdapters;
		}

		/// <summary>
		/// Java calls this to read the managed MarkerViewAdapters list. JavaList.ToLocalJniHandle
		/// turns the managed IList into a Java list and returns a local reference to it.
		/// </summary>
		static IntPtr n_GetMarkerViewAdapters (IntPtr jnienv, IntPtr native__this)
		{
			var __this = global::Java.Lang.Object.GetObject<MarkerViewManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return global::Android.Runtime.JavaList<global::Mapbox.Maps.MapboxMap.MarkerViewAdapter>.ToLocalJniHandle (__this.MarkerViewAdapters);
		}

		/// <summary>
		/// JNI method ID for getMarkerViewAdapters, filled on the first read of the property.
		/// </summary>
		static IntPtr id_getMarkerViewAdapters;
		/// <summary>
		/// Every read calls into Java and wraps the returned java.util.List in a JavaList, so
		/// changes made on the Java side show up in the result.
		/// </summary>
		public virtual unsafe global::System.Collections.Generic.IList<global::Mapbox.Maps.MapboxMap.MarkerViewAdapter> MarkerViewAdapters {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.mapbox.mapboxsdk.annotations']/class[@name='MarkerViewManager']/method[@name='getMarkerViewAdapters' and count(parameter)=0]"
			[Register ("getMarkerViewAdapters", "()Ljava/util/List;", "GetGetMarkerViewAdaptersHandler")]
			get {
				// Method IDs stay valid while the class is loaded, so one lookup against class_ref
				// serves every later call.
				if (id_getMarkerViewAdapters == IntPtr.Zero)
					id_getMarkerViewAdapters = JNIEnv.GetMethodID (class_ref, "getMarkerViewAdapters", "()Ljava/util/List;");
				try {

					// If this object is exactly the wrapper type, a virtual call lets Java
					// dispatch normally. For a managed subclass, a nonvirtual call on
					// ThresholdClass runs this class's Java method directly, so an override that
					// calls base does not bounce back into itself through the Java callback. The
					// else branch looks the method ID up again on each call.
					if (GetType () == ThresholdType)
						return global::Android.Runtime.JavaList<global::Mapbox.Maps.MapboxMap.MarkerViewAdapter>.FromJniHandle (JNIEnv.CallObjectMethod  (Handle, id_getMarkerViewAdapters), JniHandleOwnership.TransferLocalRef);
					else
						return global::Android.Runtime.JavaList<global::Mapbox.Maps.MapboxMap.MarkerViewAdapter>.FromJniHandle (JNIEnv.CallNonvirtualObjectMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getMarkerViewAdapters", "()Ljava/util/List;")), JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
		}

		/// <summary>
		/// Delegate and method-ID cache for addMarkerViewAdapter; the callback forwards a Java call
		/// with one adapter argument to the managed AddMarkerViewAdapter.
		/// </summary>
		static Delegate cb_addMarkerViewAdapter_Lcom_mapbox_mapboxsdk_maps_MapboxMap_MarkerViewAdapter_;
		static IntPtr id_addMarkerViewAdapter_Lcom_mapbox_mapboxsdk_maps_MapboxMap_MarkerViewAdapter_;

		static Delegate GetAddMarkerViewAdapter_Lcom_mapbox_mapboxsdk_maps_MapboxMap_MarkerViewAdapter_Handler ()
		{
			if (cb_addMarkerViewAdapter_Lcom_mapbox_mapboxsdk_maps_MapboxMap_MarkerViewAdapter_ == null)
				cb_addMarkerViewAdapter_Lcom_mapbox_mapboxsdk_maps_MapboxMap_MarkerViewAdapter_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_AddMarkerViewAdapter_Lcom_mapbox_mapboxsdk_maps_MapboxMap_MarkerViewAdapter_);
			return cb_addMarkerViewAdapter_Lcom_mapbox_mapboxsdk_maps_MapboxMap_MarkerViewAdapter_;
		}

		/// <summary>
		/// Resolves the manager and the adapter from their handles without taking ownership, then
		/// passes the adapter on to the managed override.
		/// </summary>
		static void n_AddMarkerViewAdapter_Lcom_mapbox_mapboxsdk_maps_MapboxMap_MarkerViewAdapter_ (IntPtr jnienv, IntPtr native__this, IntPtr native__markerViewAdapter)
		{
			var __this = global::Java.Lang.Object.GetObject<MarkerViewManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			var __markerViewAdapter = global::Java.Lang.Object.GetObject<Mapbox.Maps.MapboxMap.MarkerViewAdapter> (native__markerViewAdapter, JniHandleOwnership.DoNotTransfer);
			__this.AddMarkerViewAdapter (__markerViewAdapter);
		}

		/// <summary>
		/// Cache slots for animateAlpha; the F suffix matches the float parameter in its JNI
		/// signature.
		/// </summary>
		static Delegate cb_animateAlpha_Lcom_mapbox_mapboxsdk_annotations_MarkerView_F;
		static IntPtr id_animateAlpha_Lcom_mapbox_mapboxsdk_annotations_MarkerView_F;

		static Delegate GetAnimateAlpha_Lcom_mapbox_mapboxsdk_annotations_MarkerView_FHandler ()
		{
			if (cb_animateAlpha_Lcom_mapbox_mapboxsdk_annotations_MarkerView_F == null)
				cb_animateAlpha_Lcom_mapbox_mapboxsdk_annotations_MarkerView_F = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, float>) n_AnimateAlpha_Lcom_mapbox_mapboxsdk_annotations_MarkerView_F);
			return cb_animateAlpha_Lcom_mapbox_mapboxsdk_annotations_MarkerView_F;
		}

		/// <summary>
		/// The float alpha crosses JNI as a primitive and is passed through unchanged; only the two
		/// object handles need wrapping.
		/// </summary>
		static void n_AnimateAlpha_Lcom_mapbox_mapboxsdk_annotations_MarkerView_F (IntPtr jnienv, IntPtr native__this, IntPtr native__marker, float alpha)
		{
			var __this = global::Java.Lang.Object.GetObject<MarkerViewManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			var __marker = global::Java.Lang.Object.GetObject<MarkerView> (native__marker, JniHandleOwnership.DoNotTransfer);
			__this.AnimateAlpha (__marker, alpha);
		}

		/// <summary>
		/// Cache slots for animateRotation, which takes a marker and a float rotation.
		/// </summary>
		static Delegate cb_animateRotation_Lcom_mapbox_mapboxsdk_annotations_MarkerView_F;
		static IntPtr id_animateRotation_Lcom_mapbox_mapboxsdk_annotations_MarkerView_F;

		static Delegate GetAnimateRotation_Lcom_mapbox_mapboxsdk_annotations_MarkerView_FHandler ()
		{
			if (cb_animateRotation_Lcom_mapbox_mapboxsdk_annotations_MarkerView_F == null)
				cb_animateRotation_Lcom_mapbox_mapboxsdk_annotations_MarkerView_F = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, float>) n_AnimateRotation_Lcom_mapbox_mapboxsdk_annotations_MarkerView_F);
			return cb_animateRotation_Lcom_mapbox_mapboxsdk_annotations_MarkerView_F;
		}

		/// <summary>
		/// Forwards the rotation value to the managed AnimateRotation together with the resolved
		/// marker wrapper.
		/// </summary>
		static void n_AnimateRotation_Lcom_mapbox_mapboxsdk_annotations_MarkerView_F (IntPtr jnienv, IntPtr native__this, IntPtr native__marker, float rotation)
		{
			var __this = global::Java.Lang.Object.GetObject<MarkerViewManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			var __marker = global::Java.Lang.Object.GetObject<MarkerView> (native__marker, JniHandleOwnership.DoNotTransfer);
			__this.AnimateRotation (__marker, rotation);
		}

		/// <summary>
		/// Cache slots for animateRotationBy, kept apart from animateRotation because it is a
		/// different Java method with its own callback.
		/// </summary>
		static Delegate cb_animateRotationBy_Lcom_mapbox_mapboxsdk_annotations_MarkerView_F;
		static IntPtr id_animateRotationBy_Lcom_mapbox_mapboxsdk_annotations_MarkerView_F;

		static Delegate GetAnimateRotationBy_Lcom_mapbox_mapboxsdk_annotations_MarkerView_FHandler ()
		{
			if (cb_animateRotationBy_Lcom_mapbox_mapboxsdk_annotations_MarkerView_F == null)
				cb_animateRotationBy_Lcom_mapbox_mapboxsdk_annotations_MarkerView_F = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, float>) n_AnimateRotationBy_Lcom_mapbox_mapboxsdk_annotations_MarkerView_F);
			return cb_animateRotationBy_Lcom_mapbox_mapboxsdk_annotations_MarkerView_F;
		}

		/// <summary>
		/// Resolves the manager and the marker, then passes the float straight to
		/// AnimateRotationBy.
		/// </summary>
		static void n_AnimateRotationBy_Lcom_mapbox_mapboxsdk_annotations_MarkerView_F (IntPtr jnienv, IntPtr native__this, IntPtr native__marker, float rotation)
		{
			var __this = global::Java.Lang.Object.GetObject<MarkerViewManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			var __marker = global::Java.Lang.Object.GetObject<MarkerView> (native__marker, JniHandleOwnership.DoNotTransfer);
			__this.AnimateRotationBy (__marker, rotation);
		}

		/// <summary>
		/// Cache slots for animateVisible; the Z suffix reflects the boolean parameter in its JNI
		/// signature.
		/// </summary>
		static Delegate cb_animateVisible_Lcom_mapbox_mapboxsdk_annotations_MarkerView_Z;
		static IntPtr id_animateVisible_Lcom_mapbox_mapboxsdk_annotations_MarkerView_Z;

		static Delegate GetAnimateVisible_Lcom_mapbox_mapboxsdk_annotations_MarkerView_ZHandler ()
		{
			if (cb_animateVisible_Lcom_mapbox_mapboxsdk_annotations_MarkerView_Z == null)
				cb_animateVisible_Lcom_mapbox_mapboxsdk_annotations_MarkerView_Z = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, bool>) n_AnimateVisible_Lcom_mapbox_mapboxsdk_annotations_MarkerView_Z);
			return cb_animateVisible_Lcom_mapbox_mapboxsdk_annotations_MarkerView_Z;
		}

		/// <summary>
		/// The JNI boolean arrives as a .NET bool and is passed to AnimateVisible without further
		/// conversion.
		/// </summary>
		static void n_AnimateVisible_Lcom_mapbox_mapboxsdk_annotations_MarkerView_Z (IntPtr jnienv, IntPtr native__this, IntPtr native__marker, bool visible)
		{
			var __this = global::Java.Lang.Object.GetObject<MarkerViewManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			var __marker = global::Java.Lang.Object.GetObject<MarkerView> (native__marker, JniHandleOwnership.DoNotTransfer);
			__this.AnimateVisible (__marker, visible);
		}

		/// <summary>
		/// Cache slots for the one-argument deselect. Overloads need separate fields because each
		/// JNI signature is registered with its own native callback.
		/// </summary>
		static Delegate cb_deselect_Lcom_mapbox_mapboxsdk_annotations_MarkerView_;
		static IntPtr id_deselect_Lcom_mapbox_mapboxsdk_annotations_MarkerView_;

		static Delegate GetDeselect_Lcom_mapbox_mapboxsdk_annotations_MarkerView_Handler ()
		{
			if (cb_deselect_Lcom_mapbox_mapboxsdk_annotations_MarkerView_ == null)
				cb_deselect_Lcom_mapbox_mapboxsdk_annotations_MarkerView_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_Deselect_Lcom_mapbox_mapboxsdk_annotations_MarkerView_);
			return cb_deselect_Lcom_mapbox_mapboxsdk_annotations_MarkerView_;
		}

		/// <summary>
		/// Forwards deselect(marker) from Java to the managed Deselect overload that takes only the
		/// marker.
		/// </summary>
		static void n_Deselect_Lcom_mapbox_mapboxsdk_annotations_MarkerView_ (IntPtr jnienv, IntPtr native__this, IntPtr native__marker)
		{
			var __this = global::Java.Lang.Object.GetObject<MarkerViewManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			var __marker = global::Java.Lang.Object.GetObject<MarkerView> (native__marker, JniHandleOwnership.DoNotTransfer);
			__this.Deselect (__marker);
		}

		/// <summary>
		/// Cache slots for the deselect overload that also takes a boolean, named callbackToMap in
		/// the callback.
		/// </summary>
		static Delegate cb_deselect_Lcom_mapbox_mapboxsdk_annotations_MarkerView_Z;
		static IntPtr id_deselect_Lcom_mapbox_mapboxsdk_annotations_MarkerView_Z;

		static Delegate GetDeselect_Lcom_mapbox_mapboxsdk_annotations_MarkerView_ZHandler ()
		{
			if (cb_deselect_Lcom_mapbox_mapboxsdk_annotations_MarkerView_Z == null)
				cb_deselect_Lcom_mapbox_mapboxsdk_annotations_MarkerView_Z = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, bool>) n_Deselect_Lcom_mapbox_mapboxsdk_annotations_MarkerView_Z);
			return cb_deselect_Lcom_mapbox_mapboxsdk_annotations_MarkerView_Z;
		}

		/// <summary>
		/// Routes the boolean overload to Deselect(marker, callbackToMap), so the two Java
		/// overloads stay matched to their managed counterparts.
		/// </summary>
		static void n_Deselect_Lcom_mapbox_mapboxsdk_annotations_MarkerView_Z (IntPtr jnienv, IntPtr native__this, IntPtr native__marker, bool callbackToMap)
		{
			var __this = global::Java.Lang.Object.GetObject<MarkerViewManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			var __marker = global::Java.Lang.Object.GetObject<MarkerView> (native__marker, JniHandleOwnership.DoNotTransfer);
			__this.Deselect (__marker, callbackToMap);
		}

		/// <summary>
		/// Cache slots for ensureInfoWindowOffset, a void Java method that takes a single marker.
		/// </summary>
		static Delegate cb_ensureInfoWindowOffset_Lcom_mapbox_mapboxsdk_annotations_MarkerView_;
		static IntPtr id_ensureInfoWindowOffset_Lcom_mapbox_mapboxsdk_annotations_MarkerView_;

		static Delegate GetEnsureInfoWindowOffset_Lcom_mapbox_mapboxsdk_annotations_MarkerView_Handler ()
		{
			if (cb_ensureInfoWindowOffset_Lcom_mapbox_mapboxsdk_annotations_MarkerView_ == null)
				cb_ensureInfoWindowOffset_Lcom_mapbox_mapboxsdk_annotations_MarkerView_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_EnsureInfoWindowOffset_Lcom_mapbox_mapboxsdk_annotations_MarkerView_);
			return cb_ensureInfoWindowOffset_Lcom_mapbox_mapboxsdk_annotations_MarkerView_;
		}

		/// <summary>
		/// Wraps the marker handle and calls the managed EnsureInfoWindowOffset override on the
		/// resolved manager.
		/// </summary>
		static void n_EnsureInfoWindowOffset_Lcom_mapbox_mapboxsdk_annotations_MarkerView_ (IntPtr jnienv, IntPtr native__this, IntPtr native__marker)
		{
			var __this = global::Java.Lang.Object.GetObject<MarkerViewManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			var __marker = global::Java.Lang.Object.GetObject<MarkerView> (native__marker, JniHandleOwnership.DoNotTransfer);
			__this.EnsureInfoWindowOffset (__marker);
		}

		/// <summary>
		/// Cache slots for getView(MarkerView), which unlike most callbacks here returns an object.
		/// </summary>
		static Delegate cb_getView_Lcom_mapbox_mapboxsdk_annotations_MarkerView_;
		static IntPtr id_getView_Lcom_mapbox_mapboxsdk_annotations_MarkerView_;

		static Delegate GetGetView_Lcom_mapbox_mapboxsdk_annotations_MarkerView_Handler ()
		{
			if (cb_getView_Lcom_mapbox_mapboxsdk_annotations_MarkerView_ == null)
				cb_getView_Lcom_mapbox_mapboxsdk_annotations_MarkerView_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr>) n_GetView_Lcom_mapbox_mapboxsdk_annotations_MarkerView_);
			return cb_getView_Lcom_mapbox_mapboxsdk_annotations_MarkerView_;
		}

		/// <summary>
		/// The View returned by the managed GetView is turned into a new local reference, because
		/// Java expects a handle as the return value.
		/// </summary>
		static IntPtr n_GetView_Lcom_mapbox_mapboxsdk_annotations_MarkerView_ (IntPtr jnienv, IntPtr native__this, IntPtr native__marker)
		{
			var __this = global::Java.Lang.Object.GetObject<MarkerViewManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			var __marker = global::Java.Lang.Object.GetObject<MarkerView> (native__marker, JniHandleOwnership.DoNotTransfer);
			var __ret = JNIEnv.ToLocalJniHandle (__this.GetView (__marker));
			return __ret;
		}

		/// <summary>
		/// Cache slots for getViewAdapter, another callback that returns an object handle.
		/// </summary>
		static Delegate cb_getViewAdapter_Lcom_mapbox_mapboxsdk_annotations_MarkerView_;
		static IntPtr id_getViewAdapter_Lcom_mapbox_mapboxsdk_annotations_MarkerView_;

		static Delegate GetGetViewAdapter_Lcom_mapbox_mapboxsdk_annotations_MarkerView_Handler ()
		{
			if (cb_getViewAdapter_Lcom_mapbox_mapboxsdk_annotations_MarkerView_ == null)
				cb_getViewAdapter_Lcom_mapbox_mapboxsdk_annotations_MarkerView_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr>) n_GetViewAdapter_Lcom_mapbox_mapboxsdk_annotations_MarkerView_);
			return cb_getViewAdapter_Lcom_mapbox_mapboxsdk_annotations_MarkerView_;
		}

		/// <summary>
		/// Returns the adapter chosen by the managed GetViewAdapter for the given marker view, as a
		/// local JNI reference.
		/// </summary>
		static IntPtr n_GetViewAdapter_Lcom_mapbox_mapboxsdk_annotations_MarkerView_ (IntPtr jnienv, IntPtr native__this, IntPtr native__markerView)
		{
			var __this = global::Java.Lang.Object.GetObject<MarkerViewManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			var __markerView = global::Java.Lang.Object.GetObject<MarkerView> (native__markerView, JniHandleOwnership.DoNotTransfer);
			var __ret = JNIEnv.ToLocalJniHandle (__this.GetViewAdapter (__markerView));
			return __ret;
		}

		/// <summary>
		/// Cached delegate for invalidateViewMarkersInVisibleRegion, which has no arguments beyond
		/// the JNI environment and the manager.
		/// </summary>
		static Delegate cb_invalidateViewMarkersInVisibleRegion;

		static Delegate GetInvalidateViewMarkersInVisibleRegionHandler ()
		{
			if (cb_invalidateViewMarkersInVisibleRegion == null)
				cb_invalidateViewMarkersInVisibleRegion = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_InvalidateViewMarkersInVisibleRegion);
			return cb_invalidateViewMarkersInVisibleRegion;
		}

		/// <summary>
		/// Java uses this to reach a managed override of InvalidateViewMarkersInVisibleRegion; it
		/// only has to resolve the manager.
		/// </summary>
		static void n_InvalidateViewMarkersInVisibleRegion (IntPtr jnienv, IntPtr native__this)
		{
			var __this = global::Java.Lang.Object.GetObject<MarkerViewManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.InvalidateViewMarkersInVisibleRegion ();
		}
		/// <summary>
		/// Method ID for invalidateViewMarkersInVisibleRegion, filled the first time the wrapper
		/// below is called.
		/// </summary>
		static IntPtr id_invalidateViewMarkersInVisibleRegion;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.mapbox.mapboxsdk.annotations']/class[@name='MarkerViewManager']/method[@name='invalidateViewMarkersInVisibleRegion' and count(parameter)=0]"
		[Register ("invalidateViewMarkersInVisibleRegion", "()V", "GetInvalidateViewMarkersInVisibleRegionHandler")]
		public virtual unsafe void InvalidateViewMarkersInVisibleRegion ()
		{
			// Looks the ID up against class_ref only once; the static field then serves every
			// instance.
			if (id_invalidateViewMarkersInVisibleRegion == IntPtr.Zero)
				id_invalidateViewMarkersInVisibleRegion = JNIEnv.GetMethodID (class_ref, "invalidateViewMarkersInVisibleRegion", "()V");
			try {

				// Same dispatch rule as the other wrappers: a virtual call for the exact wrapper
				// type, a nonvirtual call on ThresholdClass for managed subclasses, so an override
				// that calls base does not recurse.
				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod  (Handle, id_invalidateViewMarkersInVisibleRegion);
				else
					JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "invalidateViewMarkersInVisibleRegion", "()V"));
			} finally {
			}
		}

		/// <summary>
		/// Cache slots for onClickMarkerView, which Java calls with the marker view that was
		/// clicked.
		/// </summary>
		static Delegate cb_onClickMarkerView_Lcom_mapbox_mapboxsdk_annotations_MarkerView_;
		static IntPtr id_onClickMarkerView_Lcom_mapbox_mapboxsdk_annotations_MarkerView_;

		static Delegate GetOnClickMarkerView_Lcom_mapbox_mapboxsdk_annotations_MarkerView_Handler ()
		{
			if (cb_onClickMarkerView_Lcom_mapbox_mapboxsdk_annotations_MarkerView_ == null)
				cb_onClickMarkerView_Lcom_mapbox_mapboxsdk_annotations_MarkerView_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_OnClickMarkerView_Lcom_mapbox_mapboxsdk_annotations_MarkerView_);
			return cb_onClickMarkerView_Lcom_mapbox_mapboxsdk_annotations_MarkerView_;
		}

		/// <summary>
		/// Resolves the clicked marker view and hands it to the managed OnClickMarkerView.
		/// </summary>
		static void n_OnClickMarkerView_Lcom_mapbox_mapboxsdk_annotations_MarkerView_ (IntPtr jnienv, IntPtr native__this, IntPtr native__markerView)
		{
			var __this = global::Java.Lang.Object.GetObject<MarkerViewManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			var __markerView = global::Java.Lang.Object.GetObject<MarkerView> (native__markerView, JniHandleOwnership.DoNotTransfer);
			__this.OnClickMarkerView (__markerView);
		}

		/// <summary>
		/// Cache slots for removeMarkerView, taking the marker to remove.
		/// </summary>
		static Delegate cb_removeMarkerView_Lcom_mapbox_mapboxsdk_annotations_MarkerView_;
		static IntPtr id_removeMarkerView_Lcom_mapbox_mapboxsdk_annotations_MarkerView_;

		static Delegate GetRemoveMarkerView_Lcom_mapbox_mapboxsdk_annotations_MarkerView_Handler ()
		{
			if (cb_removeMarkerView_Lcom_mapbox_mapboxsdk_annotations_MarkerView_ == null)
				cb_removeMarkerView_Lcom_mapbox_mapboxsdk_annotations_MarkerView_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_RemoveMarkerView_Lcom_mapbox_mapboxsdk_annotations_MarkerView_);
			return cb_removeMarkerView_Lcom_mapbox_mapboxsdk_annotations_MarkerView_;
		}

		/// <summary>
		/// Forwards removal requests from Java to the managed RemoveMarkerView with the wrapped
		/// marker.
		/// </summary>
		static void n_RemoveMarkerView_Lcom_mapbox_mapboxsdk_annotations_MarkerView_ (IntPtr jnienv, IntPtr native__this, IntPtr native__marker)
		{
			var __this = global::Java.Lang.Object.GetObject<MarkerViewManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			var __marker = global::Java.Lang.Object.GetObject<MarkerView> (native__marker, JniHandleOwnership.DoNotTransfer);
			__this.RemoveMarkerView (__marker);
		}

		/// <summary>
		/// Cached delegate for scheduleViewMarkerInvalidation, a no-argument void callback.
		/// </summary>
		static Delegate cb_scheduleViewMarkerInvalidation;

		static Delegate GetScheduleViewMarkerInvalidationHandler ()
		{
			if (cb_scheduleViewMarkerInvalidation == null)
				cb_scheduleViewMarkerInvalidation = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_ScheduleViewMarkerInvalidation);
			return cb_scheduleViewMarkerInvalidation;
		}

		/// <summary>
		/// Resolves the manager and calls its managed ScheduleViewMarkerInvalidation.
		/// </summary>
		static void n_ScheduleViewMarkerInvalidation (IntPtr jnienv, IntPtr native__this)
		{
			var __this = global::Java.Lang.Object.GetObject<MarkerViewManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.ScheduleViewMarkerInvalidation ();
		}
		/// <summary>
		/// Method ID cache for scheduleViewMarkerInvalidation, used only by the virtual branch
		/// below.
		/// </summary>
		static IntPtr id_scheduleViewMarkerInvalidation;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.mapbox.mapboxsdk.annotations']/class[@name='MarkerViewManager']/method[@name='scheduleViewMarkerInvalidation' and count(parameter)=0]"
		[Register ("scheduleViewMarkerInvalidation", "()V", "GetScheduleViewMarkerInvalidationHandler")]
		public virtual unsafe void ScheduleViewMarkerInvalidation ()
		{
			// The first call fills the ID; later calls skip the lookup.
			if (id_scheduleViewMarkerInvalidation == IntPtr.Zero)
				id_scheduleViewMarkerInvalidation = JNIEnv.GetMethodID (class_ref, "scheduleViewMarkerInvalidation", "()V");
			try {

				// Chooses between virtual and nonvirtual invocation on the same rule as
				// MarkerViewAdapters; the nonvirtual branch resolves its method ID on each call.
				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod  (Handle, id_scheduleViewMarkerInvalidation);
				else
					JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "scheduleViewMarkerInvalidation", "()V"));
			} finally {
			}
		}

		/// <summary>
		/// Cache slots for the one-argument select overload.
		/// </summary>
		static Delegate cb_select_Lcom_mapbox_mapboxsdk_annotations_MarkerView_;
		static IntPtr id_select_Lcom_mapbox_mapboxsdk_annotations_MarkerView_;

		static Delegate GetSelect_Lcom_mapbox_mapboxsdk_annotations_MarkerView_Handler ()
		{
			if (cb_select_Lcom_mapbox_mapboxsdk_annotations_MarkerView_ == null)
				cb_select_Lcom_mapbox_mapboxsdk_annotations_MarkerView_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_Select_Lcom_mapbox_mapboxsdk_annotations_MarkerView_);
			return cb_select_Lcom_mapbox_mapboxsdk_annotations_MarkerView_;
		}

		/// <summary>
		/// Routes select(marker) to the Select overload with the matching single parameter.
		/// </summary>
		static void n_Select_Lcom_mapbox_mapboxsdk_annotations_MarkerView_ (IntPtr jnienv, IntPtr native__this, IntPtr native__marker)
		{
			var __this = global::Java.Lang.Object.GetObject<MarkerViewManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			var __marker = global::Java.Lang.Object.GetObject<MarkerView> (native__marker, JniHandleOwnership.DoNotTransfer);
			__this.Select (__marker);
		}

		/// <summary>
		/// Cache slots for the select overload taking a marker, a convert view and an adapter.
		/// </summary>
		static Delegate cb_select_Lcom_mapbox_mapboxsdk_annotations_MarkerView_Landroid_view_View_Lcom_mapbox_mapboxsdk_maps_MapboxMap_MarkerViewAdapter_;
		static IntPtr id_select_Lcom_mapbox_mapboxsdk_annotations_MarkerView_Landroid_view_View_Lcom_mapbox_mapboxsdk_maps_MapboxMap_MarkerViewAdapter_;

		static Delegate GetSelect_Lcom_mapbox_mapboxsdk_annotations_MarkerView_Landroid_view_View_Lcom_mapbox_mapboxsdk_maps_MapboxMap_MarkerViewAdapter_Handler ()
		{
			if (cb_select_Lcom_mapbox_mapboxsdk_annotations_MarkerView_Landroid_view_View_Lcom_mapbox_mapboxsdk_maps_MapboxMap_MarkerViewAdapter_ == null)
				cb_select_Lcom_mapbox_mapboxsdk_annotations_MarkerView_Landroid_view_View_Lcom_mapbox_mapboxsdk_maps_MapboxMap_MarkerViewAdapter_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, IntPtr, IntPtr>) n_Select_Lcom_mapbox_mapboxsdk_annotations_MarkerView_Landroid_view_View_Lcom_mapbox_mapboxsdk_maps_MapboxMap_MarkerViewAdapter_);
			return cb_select_Lcom_mapbox_mapboxsdk_annotations_MarkerView_Landroid_view_View_Lcom_mapbox_mapboxsdk_maps_MapboxMap_MarkerViewAdapter_;
		}

		/// <summary>
		/// Wraps all three object arguments without taking ownership, then calls the
		/// three-parameter managed Select.
		/// </summary>
		static void n_Select_Lcom_mapbox_mapboxsdk_annotations_MarkerView_Landroid_view_View_Lcom_mapbox_mapboxsdk_maps_MapboxMap_MarkerViewAdapter_ (IntPtr jnienv, IntPtr native__this, IntPtr native__marker, IntPtr native__convertView, IntPtr native__adapter)
		{
			var __this = global::Java.Lang.Object.GetObject<MarkerViewManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			var __marker = global::Java.Lang.Object.GetObject<MarkerView> (native__marker, JniHandleOwnership.DoNotTransfer);
			var __convertView = global::Java.Lang.Object.GetObject<Android.Views.View> (native__convertView, JniHandleOwnership.DoNotTransfer);
			var __adapter = global::Java.Lang.Object.GetObject<Mapbox.Maps.MapboxMap.MarkerViewAdapter> (native__adapter, JniHandleOwnership.DoNotTransfer);
			__this.Select (__marker, __convertView, __adapter);
		}

		/// <summary>
		/// Cache slots for the four-argument select overload, which adds a boolean to the previous
		/// one.
		/// </summary>
		static Delegate cb_select_Lcom_mapbox_mapboxsdk_annotations_MarkerView_Landroid_view_View_Lcom_mapbox_mapboxsdk_maps_MapboxMap_MarkerViewAdapter_Z;
		static IntPtr id_select_Lcom_mapbox_mapboxsdk_annotations_MarkerView_Landroid_view_View_Lcom_mapbox_mapboxsdk_maps_MapboxMap_MarkerViewAdapter_Z;

		static Delegate GetSelect_Lcom_mapbox_mapboxsdk_annotations_MarkerView_Landroid_view_View_Lcom_mapbox_mapboxsdk_maps_MapboxMap_MarkerViewAdapter_ZHandler ()
		{
			if (cb_select_Lcom_mapbox_mapboxsdk_annotations_MarkerView_Landroid_view_View_Lcom_mapbox_mapboxsdk_maps_MapboxMap_MarkerViewAdapter_Z == null)
				cb_select_Lcom_mapbox_mapboxsdk_annotations_MarkerView_Landroid_view_View_Lcom_mapbox_mapboxsdk_maps_MapboxMap_MarkerViewAdapter_Z = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, IntPtr, IntPtr, bool>) n_Select_Lcom_mapbox_mapboxsdk_annotations_MarkerView_Landroid_view_View_Lcom_mapbox_mapboxsdk_maps_MapboxMap_MarkerViewAdapter_Z);
			return cb_select_Lcom_mapbox_mapboxsdk_annotations_MarkerView_Landroid_view_View_Lcom_mapbox_mapboxsdk_maps_MapboxMap_MarkerViewAdapter_Z;
		}

		/// <summary>
		/// Passes the three wrapped objects and the boolean through to the matching four-parameter
		/// Select.
		/// </summary>
		static void n_Select_Lcom_mapbox_mapboxsdk_annotations_MarkerView_Landroid_view_View_Lcom_mapbox_mapboxsdk_maps_MapboxMap_MarkerViewAdapter_Z (IntPtr jnienv, IntPtr native__this, IntPtr native__marker, IntPtr native__convertView, IntPtr native__adapter, bool callbackToMap)
		{
			var __this = global::Java.Lang.Object.GetObject<MarkerViewManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			var __marker = global::Java.Lang.Object.GetObject<MarkerView> (native__marker, JniHandleOwnership.DoNotTransfer);
			var __convertView = global::Java.Lang.Object.GetObject<Android.Views.View> (native__convertView, JniHandleOwnership.DoNotTransfer);
			var __adapter = global::Java.Lang.Object.GetObject<Mapbox.Maps.MapboxMap.MarkerViewAdapter> (native__adapter, JniHandleOwnership.DoNotTransfer);
			__this.Select (__marker, __convertView, __adapter, callbackToMap);
		}

		/// <summary>
		/// Cache slots for select with a marker and a boolean only.
		/// </summary>
		static Delegate cb_select_Lcom_mapbox_mapboxsdk_annotations_MarkerView_Z;
		static IntPtr id_select_Lcom_mapbox_mapboxsdk_annotations_MarkerView_Z;

		static Delegate GetSelect_Lcom_mapbox_mapboxsdk_annotations_MarkerView_ZHandler ()
		{
			if (cb_select_Lcom_mapbox_mapboxsdk_annotations_MarkerView_Z == null)
				cb_select_Lcom_mapbox_mapboxsdk_annotations_MarkerView_Z = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, bool>) n_Select_Lcom_mapbox_mapboxsdk_annotations_MarkerView_Z);
			return cb_select_Lcom_mapbox_mapboxsdk_annotations_MarkerView_Z;
		}

		/// <summary>
		/// Forwards to Select(marker, callbackToMap), keeping it distinct from the overload that
		/// also carries a view and an adapter.
		/// </summary>
		static void n_Select_Lcom_mapbox_mapboxsdk_annotations_MarkerView_Z (IntPtr jnienv, IntPtr native__this, IntPtr native__marker, bool callbackToMap)
		{
			var __this = global::Java.Lang.Object.GetObject<MarkerViewManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			var __marker = global::Java.Lang.Object.GetObject<MarkerView> (native__marker, JniHandleOwnership.DoNotTransfer);
			__this.Select (__marker, callbackToMap);
		}

		/// <summary>
		/// Cache slots for setOnMarkerViewClickListener, the Java call that the MarkerViewClick
		/// event relies on.
		/// </summary>
		static Delegate cb_setOnMarkerViewClickListener_Lcom_mapbox_mapboxsdk_maps_MapboxMap_OnMarkerViewClickListener_;
		static IntPtr id_setOnMarkerViewClickListener_Lcom_mapbox_mapboxsdk_maps_MapboxMap_OnMarkerViewClickListener_;

		static Delegate GetSetOnMarkerViewClickListener_Lcom_mapbox_mapboxsdk_maps_MapboxMap_OnMarkerViewClickListener_Handler ()
		{
			if (cb_setOnMarkerViewClickListener_Lcom_mapbox_mapboxsdk_maps_MapboxMap_OnMarkerViewClickListener_ == null)
				cb_setOnMarkerViewClickListener_Lcom_mapbox_mapboxsdk_maps_MapboxMap_OnMarkerViewClickListener_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetOnMarkerViewClickListener_Lcom_mapbox_mapboxsdk_maps_MapboxMap_OnMarkerViewClickListener_);
			return cb_setOnMarkerViewClickListener_Lcom_mapbox_mapboxsdk_maps_MapboxMap_OnMarkerViewClickListener_;
		}

		/// <summary>
		/// The listener is resolved as the interface type, so a managed implementor arrives as
		/// itself and a Java listener arrives wrapped by its invoker.
		/// </summary>
		static void n_SetOnMarkerViewClickListener_Lcom_mapbox_mapboxsdk_maps_MapboxMap_OnMarkerViewClickListener_ (IntPtr jnienv, IntPtr native__this, IntPtr native__listener)
		{
			var __this = global::Java.Lang.Object.GetObject<MarkerViewManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			var __listener = global::Java.Lang.Object.GetObject<Mapbox.Maps.MapboxMap.IOnMarkerViewClickListener> (native__listener, JniHandleOwnership.DoNotTransfer);
			__this.SetOnMarkerViewClickListener (__listener);
		}

		/// <summary>
		/// Cache slots for setTilt, a void method with one float parameter.
		/// </summary>
		static Delegate cb_setTilt_F;
		static IntPtr id_setTilt_F;

		static Delegate GetSetTilt_FHandler ()
		{
			if (cb_setTilt_F == null)
				cb_setTilt_F = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, float>) n_SetTilt_F);
			return cb_setTilt_F;
		}

		/// <summary>
		/// Hands the float tilt to the managed SetTilt on the resolved manager.
		/// </summary>
		static void n_SetTilt_F (IntPtr jnienv, IntPtr native__this, float tilt)
		{
			var __this = global::Java.Lang.Object.GetObject<MarkerViewManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.SetTilt (tilt);
		}

		/// <summary>
		/// Cached delegate for the no-argument update callback.
		/// </summary>
		static Delegate cb_update;

		static Delegate GetUpdateHandler ()
		{
			if (cb_update == null)
				cb_update = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_Update);
			return cb_update;
		}

		/// <summary>
		/// Resolves the manager and calls its managed Update, which may be an override.
		/// </summary>
		static void n_Update (IntPtr jnienv, IntPtr native__this)
		{
			var __this = global::Java.Lang.Object.GetObject<MarkerViewManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.Update ();
		}
		/// <summary>
		/// Method ID for update, filled on the first call to Update.
		/// </summary>
		static IntPtr id_update;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.mapbox.mapboxsdk.annotations']/class[@name='MarkerViewManager']/method[@name='update' and count(parameter)=0]"
		[Register ("update", "()V", "GetUpdateHandler")]
		public virtual unsafe void Update ()
		{
			// A single lookup against class_ref serves every later call on any instance.
			if (id_update == IntPtr.Zero)
				id_update = JNIEnv.GetMethodID (class_ref, "update", "()V");
			try {

				// Same dispatch rule: a virtual call for the exact wrapper, a nonvirtual call for
				// managed subclasses so a base call from an override reaches Java and not the
				// callback again.
				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod  (Handle, id_update);
				else
					JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "update", "()V"));
			} finally {
			}
		}

		/// <summary>
		/// Cache slots for updateIcon, taking the marker view whose icon is to be refreshed.
		/// </summary>
		static Delegate cb_updateIcon_Lcom_mapbox_mapboxsdk_annotations_MarkerView_;
		static IntPtr id_updateIcon_Lcom_mapbox_mapboxsdk_annotations_MarkerView_;

		static Delegate GetUpdateIcon_Lcom_mapbox_mapboxsdk_annotations_MarkerView_Handler ()
		{
			if (cb_updateIcon_Lcom_mapbox_mapboxsdk_annotations_MarkerView_ == null)
				cb_updateIcon_Lcom_mapbox_mapboxsdk_annotations_MarkerView_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_UpdateIcon_Lcom_mapbox_mapboxsdk_annotations_MarkerView_);
			return cb_updateIcon_Lcom_mapbox_mapboxsdk_annotations_MarkerView_;
		}

		/// <summary>
		/// Wraps the marker-view handle and forwards it to the managed UpdateIcon.
		/// </summary>
		static void n_UpdateIcon_Lcom_mapbox_mapboxsdk_annotations_MarkerView_ (IntPtr jnienv, IntPtr native__this, IntPtr native__markerView)
		{
			var __this = global::Java.Lang.Object.GetObject<MarkerViewManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			var __markerView = global::Java.Lang.Object.GetObject<MarkerView> (native__markerView, JniHandleOwnership.DoNotTransfer);
			__this.UpdateIcon (__markerView);
		}

		/// <summary>
		/// Holds the one click-listener implementor that is currently registered. A WeakReference
		/// does not by itself keep the implementor alive.
		/// </summary>
		WeakReference weak_implementor_SetOnMarkerViewClickListener;

		/// <summary>
		/// Exposes the single Java click-listener slot as a .NET event: all subscribers share one
		/// implementor, whose Handler delegate collects them.
		/// </summary>
		public event EventHandler<MapboxMap.MarkerViewClickEventArgs> MarkerViewClick {
			add {
				// EventHelper reuses the implementor if the weak reference still points to a live
				// one; otherwise it builds one with the factory, registers it through
				// SetOnMarkerViewClickListener and stores it. It then adds the handler to the
				// implementor's Handler.
				global::Java.Interop.EventHelper.AddEventHandler<Mapbox.Maps.MapboxMap.IOnMarkerViewClickListener, Mapbox.Maps.MapboxMap.IOnMarkerViewClickListenerImplementor>(
						ref weak_implementor_SetOnMarkerViewClickListener,
						__CreateIOnMarkerViewClickListenerImplementor,
						SetOnMarkerViewClickListener,
						__h => __h.Handler += value);
			}
			remove {
				// Removes the handler from the implementor; once __IsEmpty reports no handlers
				// left, the unregister lambda passes null to SetOnMarkerViewClickListener, which
				// clears the Java listener.
				global::Java.Interop.EventHelper.RemoveEventHandler<Mapbox.Maps.MapboxMap.IOnMarkerViewClickListener, Mapbox.Maps.MapboxMap.IOnMarkerViewClickListenerImplementor>(
						ref weak_implementor_SetOnMarkerViewClickListener,
						global::Mapbox.Maps.MapboxMap.IOnMarkerViewClickListenerImplementor.__IsEmpty,
						__v => SetOnMarkerViewClickListener (null),
						__h => __h.Handler -= value);
			}
		}

		/// <summary>
		/// Factory the add accessor calls when no live implementor is stored; it passes this
		/// manager to the implementor's constructor.
		/// </summary>
		global::Mapbox.Maps.MapboxMap.IOnMarkerViewClickListenerImplementor __CreateIOnMarkerViewClickListenerImplementor ()
		{
			return new global::Mapbox.Maps.MapboxMap.IOnMarkerViewClickListenerImplementor (this);
		}
	}
}
