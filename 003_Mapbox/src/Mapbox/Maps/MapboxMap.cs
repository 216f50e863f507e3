/*
 * Holds the static and per-instance bookkeeping for a managed class that the `Register` attribute
 * binds to the Java class `com/mapbox/mapboxsdk/maps/MapboxMap`. Most fields come in `cb_`/`id_`
 * pairs, one pair per Java method overload, and each suffix spells that overload's parameter types
 * in JNI descriptor notation. All of these pairs are static, so every instance in the process
 * shares them. The per-instance `WeakReference` fields track listener-related objects without
 * keeping them alive.
 */
using System;
using Android.Runtime;

namespace Mapbox.Maps
{
	// Metadata.xml XPath class reference: path="/api/package[@name='com.mapbox.mapboxsdk.maps']/class[@name='MapboxMap']"
	[global::Android.Runtime.Register ("com/mapbox/mapboxsdk/maps/MapboxMap", DoNotGenerateAcw=true)]
	public partial class MapboxMap : global::Java.Lang.Object {

		/// <summary>
		/// Static and internal, so there is one value per process, readable by other types in this
		/// assembly. `IntPtr` is used because a JNI class reference is pointer-sized. It starts as
		/// `IntPtr.Zero` until something assigns it.
		/// </summary>
		internal static IntPtr java_class_handle;

		/// <summary>
		/// Each `Delegate` field starts as null. The name after `cb_` is the Java method name,
		/// followed by an encoded parameter list when the method takes arguments. The getter has no
		/// suffix because it takes no arguments.
		/// </summary>
		static Delegate cb_getAccessToken;
		/// <summary>
		/// The suffix `Ljava_lang_String_` is the JNI descriptor `Ljava/lang/String;` with the
		/// slashes and the closing semicolon turned into underscores. It marks a single `String`
		/// parameter.
		/// </summary>
		static Delegate cb_setAccessToken_Ljava_lang_String_;
		/// <summary>
		/// `IntPtr` slots sized for native JNI method identifiers, paired name for name with the
		/// `cb_` fields. Being static, one slot serves every `MapboxMap` instance rather than one
		/// per map.
		/// </summary>
		static IntPtr id_getAccessToken;
		static IntPtr id_setAccessToken_Ljava_lang_String_;
		static Delegate cb_isAllowConcurrentMultipleOpenInfoWindows;
		/// <summary>
		/// The `_Z` suffix is the JNI code for a Java `boolean` parameter. So this setter takes one
		/// `boolean`, while its `is` counterpart takes none.
		/// </summary>
		static Delegate cb_setAllowConcurrentMultipleOpenInfoWindows_Z;
		static IntPtr id_isAllowConcurrentMultipleOpenInfoWindows;
		static IntPtr id_setAllowConcurrentMultipleOpenInfoWindows_Z;
		static Delegate cb_getAnnotations;
		static IntPtr id_getAnnotations;
		/// <summary>
		/// The camera position getter and setter have only `id_` slots and no `cb_` slots. The
		/// `animateCamera`, `easeCamera` and `moveCamera` overloads below follow the same pattern,
		/// whereas every other method here has both.
		/// </summary>
		static IntPtr id_getCameraPosition;
		static IntPtr id_setCameraPosition_Lcom_mapbox_mapboxsdk_camera_CameraPosition_;
		static Delegate cb_isDebugActive;
		static Delegate cb_setDebugActive_Z;
		static IntPtr id_isDebugActive;
		static IntPtr id_setDebugActive_Z;
		static Delegate cb_getInfoWindowAdapter;
		static Delegate cb_setInfoWindowAdapter_Lcom_mapbox_mapboxsdk_maps_MapboxMap_InfoWindowAdapter_;
		static IntPtr id_getInfoWindowAdapter;
		static IntPtr id_setInfoWindowAdapter_Lcom_mapbox_mapboxsdk_maps_MapboxMap_InfoWindowAdapter_;
		static Delegate cb_getMarkerViewManager;
		static IntPtr id_getMarkerViewManager;
		static Delegate cb_getMarkers;
		static IntPtr id_getMarkers;
		static Delegate cb_getMaxZoom;
		/// <summary>
		/// The `_D` suffix is the JNI code for `double`, so the max and min zoom setters each take
		/// one `double`.
		/// </summary>
		static Delegate cb_setMaxZoom_D;
		static IntPtr id_getMaxZoom;
		static IntPtr id_setMaxZoom_D;
		static Delegate cb_getMinZoom;
		static Delegate cb_setMinZoom_D;
		static IntPtr id_getMinZoom;
		static IntPtr id_setMinZoom_D;
		static Delegate cb_getMyLocation;
		static IntPtr id_getMyLocation;
		static Delegate cb_isMyLocationEnabled;
		static Delegate cb_setMyLocationEnabled_Z;
		static IntPtr id_isMyLocationEnabled;
		static IntPtr id_setMyLocationEnabled_Z;
		static Delegate cb_getMyLocationViewSettings;
		static IntPtr id_getMyLocationViewSettings;
		static Delegate cb_getOnInfoWindowClickListener;
		static Delegate cb_setOnInfoWindowClickListener_Lcom_mapbox_mapboxsdk_maps_MapboxMap_OnInfoWindowClickListener_;
		static IntPtr id_getOnInfoWindowClickListener;
		static IntPtr id_setOnInfoWindowClickListener_Lcom_mapbox_mapboxsdk_maps_MapboxMap_OnInfoWindowClickListener_;
		static Delegate cb_getOnInfoWindowCloseListener;
		static Delegate cb_setOnInfoWindowCloseListener_Lcom_mapbox_mapboxsdk_maps_MapboxMap_OnInfoWindowCloseListener_;
		static IntPtr id_getOnInfoWindowCloseListener;
		static IntPtr id_setOnInfoWindowCloseListener_Lcom_mapbox_mapboxsdk_maps_MapboxMap_OnInfoWindowCloseListener_;
		static Delegate cb_getOnInfoWindowLongClickListener;
		static Delegate cb_setOnInfoWindowLongClickListener_Lcom_mapbox_mapboxsdk_maps_MapboxMap_OnInfoWindowLongClickListener_;
		static IntPtr id_getOnInfoWindowLongClickListener;
		static IntPtr id_setOnInfoWindowLongClickListener_Lcom_mapbox_mapboxsdk_maps_MapboxMap_OnInfoWindowLongClickListener_;
		static Delegate cb_getPolygons;
		static IntPtr id_getPolygons;
		static Delegate cb_getPolylines;
		static IntPtr id_getPolylines;
		static Delegate cb_getProjection;
		static IntPtr id_getProjection;
		static Delegate cb_getSelectedMarkers;
		static IntPtr id_getSelectedMarkers;
		static Delegate cb_getStyleUrl;
		static Delegate cb_setStyleUrl_Ljava_lang_String_;
		static IntPtr id_getStyleUrl;
		static IntPtr id_setStyleUrl_Ljava_lang_String_;
		static Delegate cb_getTrackingSettings;
		static IntPtr id_getTrackingSettings;
		static Delegate cb_getUiSettings;
		static IntPtr id_getUiSettings;
		/// <summary>
		/// The descriptor lists parameters in declaration order: a `String` first, then an
		/// `android.graphics.Bitmap`.
		/// </summary>
		static Delegate cb_addImage_Ljava_lang_String_Landroid_graphics_Bitmap_;
		static IntPtr id_addImage_Ljava_lang_String_Landroid_graphics_Bitmap_;
		static Delegate cb_addLayer_Lcom_mapbox_mapboxsdk_style_layers_Layer_;
		static IntPtr id_addLayer_Lcom_mapbox_mapboxsdk_style_layers_Layer_;
		/// <summary>
		/// Two `addLayer` overloads need separate slots because Java treats each overload as its
		/// own method. This one adds a `String` after the `Layer`, while the slot above takes the
		/// `Layer` alone.
		/// </summary>
		static Delegate cb_addLayer_Lcom_mapbox_mapboxsdk_style_layers_Layer_Ljava_lang_String_;
		static IntPtr id_addLayer_Lcom_mapbox_mapboxsdk_style_layers_Layer_Ljava_lang_String_;
		static Delegate cb_addMarker_Lcom_mapbox_mapboxsdk_annotations_BaseMarkerOptions_;
		static IntPtr id_addMarker_Lcom_mapbox_mapboxsdk_annotations_BaseMarkerOptions_;
		static Delegate cb_addMarker_Lcom_mapbox_mapboxsdk_annotations_BaseMarkerViewOptions_;
		static IntPtr id_addMarker_Lcom_mapbox_mapboxsdk_annotations_BaseMarkerViewOptions_;
		/// <summary>
		/// The longest overload of `addMarker` takes a `BaseMarkerViewOptions` followed by a
		/// listener type nested under `MarkerViewManager`. Both are encoded in order, which is why
		/// the name repeats the package path twice.
		/// </summary>
		static Delegate cb_addMarker_Lcom_mapbox_mapboxsdk_annotations_BaseMarkerViewOptions_Lcom_mapbox_mapboxsdk_annotations_MarkerViewManager_OnMarkerViewAddedListener_;
		static IntPtr id_addMarker_Lcom_mapbox_mapboxsdk_annotations_BaseMarkerViewOptions_Lcom_mapbox_mapboxsdk_annotations_MarkerViewManager_OnMarkerViewAddedListener_;
		static Delegate cb_addMarker_Lcom_mapbox_mapboxsdk_annotations_MarkerOptions_;
		static IntPtr id_addMarker_Lcom_mapbox_mapboxsdk_annotations_MarkerOptions_;
		/// <summary>
		/// The `java.util.List` suffix marks the bulk variants. `addMarkerViews`, `addMarkers`,
		/// `addPolygons` and `addPolylines` each take one `List` instead of a single options
		/// object.
		/// </summary>
		static Delegate cb_addMarkerViews_Ljava_util_List_;
		static IntPtr id_addMarkerViews_Ljava_util_List_;
		static Delegate cb_addMarkers_Ljava_util_List_;
		static IntPtr id_addMarkers_Ljava_util_List_;
		static Delegate cb_addPolygon_Lcom_mapbox_mapboxsdk_annotations_PolygonOptions_;
		static IntPtr id_addPolygon_Lcom_mapbox_mapboxsdk_annotations_PolygonOptions_;
		static Delegate cb_addPolygons_Ljava_util_List_;
		static IntPtr id_addPolygons_Ljava_util_List_;
		static Delegate cb_addPolyline_Lcom_mapbox_mapboxsdk_annotations_PolylineOptions_;
		static IntPtr id_addPolyline_Lcom_mapbox_mapboxsdk_annotations_PolylineOptions_;
		static Delegate cb_addPolylines_Ljava_util_List_;
		static IntPtr id_addPolylines_Ljava_util_List_;
		static Delegate cb_addSource_Lcom_mapbox_mapboxsdk_style_sources_Source_;
		static IntPtr id_addSource_Lcom_mapbox_mapboxsdk_style_sources_Source_;
		/// <summary>
		/// Four `animateCamera` overloads, all starting with a `CameraUpdate`. They differ by an
		/// optional `int` (`I`) and an optional `CancelableCallback`, giving the combinations none,
		/// callback only, `int` only, and `int` plus callback.
		/// </summary>
		static IntPtr id_animateCamera_Lcom_mapbox_mapboxsdk_camera_CameraUpdate_;
		static IntPtr id_animateCamera_Lcom_mapbox_mapboxsdk_camera_CameraUpdate_Lcom_mapbox_mapboxsdk_maps_MapboxMap_CancelableCallback_;
		static IntPtr id_animateCamera_Lcom_mapbox_mapboxsdk_camera_CameraUpdate_I;
		static IntPtr id_animateCamera_Lcom_mapbox_mapboxsdk_camera_CameraUpdate_ILcom_mapbox_mapboxsdk_maps_MapboxMap_CancelableCallback_;
		static Delegate cb_clear;
		static IntPtr id_clear;
		static Delegate cb_cycleDebugOptions;
		static IntPtr id_cycleDebugOptions;
		static Delegate cb_deselectMarker_Lcom_mapbox_mapboxsdk_annotations_Marker_;
		static IntPtr id_deselectMarker_Lcom_mapbox_mapboxsdk_annotations_Marker_;
		static Delegate cb_deselectMarkers;
		static IntPtr id_deselectMarkers;
		static IntPtr id_easeCamera_Lcom_mapbox_mapboxsdk_camera_CameraUpdate_;
		static IntPtr id_easeCamera_Lcom_mapbox_mapboxsdk_camera_CameraUpdate_I;
		/// <summary>
		/// The `IZ` suffix means an `int` followed by a `boolean` after the `CameraUpdate`.
		/// </summary>
		static IntPtr id_easeCamera_Lcom_mapbox_mapboxsdk_camera_CameraUpdate_IZ;
		/// <summary>
		/// Reading `IZZL...CancelableCallback_` left to right gives `CameraUpdate`, `int`,
		/// `boolean`, `boolean`, `CancelableCallback`, which is five parameters. The neighbouring
		/// slots drop one `boolean` or the callback.
		/// </summary>
		static IntPtr id_easeCamera_Lcom_mapbox_mapboxsdk_camera_CameraUpdate_IZZLcom_mapbox_mapboxsdk_maps_MapboxMap_CancelableCallback_;
		static IntPtr id_easeCamera_Lcom_mapbox_mapboxsdk_camera_CameraUpdate_IZLcom_mapbox_mapboxsdk_maps_MapboxMap_CancelableCallback_;
		static IntPtr id_easeCamera_Lcom_mapbox_mapboxsdk_camera_CameraUpdate_ILcom_mapbox_mapboxsdk_maps_MapboxMap_CancelableCallback_;
		/// <summary>
		/// The `_J` suffix is the JNI code for `long`, so this `getAnnotation` overload looks up by
		/// a `long` argument.
		/// </summary>
		static Delegate cb_getAnnotation_J;
		static IntPtr id_getAnnotation_J;
		static Delegate cb_getLayer_Ljava_lang_String_;
		static IntPtr id_getLayer_Ljava_lang_String_;
		static Delegate cb_getLayerAs_Ljava_lang_String_;
		static IntPtr id_getLayerAs_Ljava_lang_String_;
		static Delegate cb_getPadding;
		static IntPtr id_getPadding;
		static Delegate cb_getSource_Ljava_lang_String_;
		static IntPtr id_getSource_Ljava_lang_String_;
		static Delegate cb_getSourceAs_Ljava_lang_String_;
		static IntPtr id_getSourceAs_Ljava_lang_String_;
		static Delegate cb_invalidate;
		static IntPtr id_invalidate;
		static IntPtr id_moveCamera_Lcom_mapbox_mapboxsdk_camera_CameraUpdate_;
		static IntPtr id_moveCamera_Lcom_mapbox_mapboxsdk_camera_CameraUpdate_Lcom_mapbox_mapboxsdk_maps_MapboxMap_CancelableCallback_;
		/// <summary>
		/// The fragment `arrayLjava_lang_String_` stands for a `String[]` parameter. This overload
		/// takes a `PointF` then a `String` array; the next one takes a `RectF` in place of the
		/// `PointF`.
		/// </summary>
		static Delegate cb_queryRenderedFeatures_Landroid_graphics_PointF_arrayLjava_lang_String_;
		static IntPtr id_queryRenderedFeatures_Landroid_graphics_PointF_arrayLjava_lang_String_;
		static Delegate cb_queryRenderedFeatures_Landroid_graphics_RectF_arrayLjava_lang_String_;
		static IntPtr id_queryRenderedFeatures_Landroid_graphics_RectF_arrayLjava_lang_String_;
		/// <summary>
		/// `removeAnnotation` has two overloads: one takes an `Annotation` object, and the `_J` one
		/// below takes a `long`.
		/// </summary>
		static Delegate cb_removeAnnotation_Lcom_mapbox_mapboxsdk_annotations_Annotation_;
		static IntPtr id_removeAnnotation_Lcom_mapbox_mapboxsdk_annotations_Annotation_;
		static Delegate cb_removeAnnotation_J;
		static IntPtr id_removeAnnotation_J;
		/// <summary>
		/// `removeAnnotations` with no suffix takes no arguments. Its neighbour takes a
		/// `java.util.List`, so the two are distinct overloads with separate slots.
		/// </summary>
		static Delegate cb_removeAnnotations;
		static IntPtr id_removeAnnotations;
		static Delegate cb_removeAnnotations_Ljava_util_List_;
		static IntPtr id_removeAnnotations_Ljava_util_List_;
		static Delegate cb_removeImage_Ljava_lang_String_;
		static IntPtr id_removeImage_Ljava_lang_String_;
		/// <summary>
		/// `removeLayer` and `removeSource` each accept either the object itself or a `String`,
		/// hence two slot pairs apiece.
		/// </summary>
		static Delegate cb_removeLayer_Lcom_mapbox_mapboxsdk_style_layers_Layer_;
		static IntPtr id_removeLayer_Lcom_mapbox_mapboxsdk_style_layers_Layer_;
		static Delegate cb_removeLayer_Ljava_lang_String_;
		static IntPtr id_removeLayer_Ljava_lang_String_;
		static Delegate cb_removeMarker_Lcom_mapbox_mapboxsdk_annotations_Marker_;
		static IntPtr id_removeMarker_Lcom_mapbox_mapboxsdk_annotations_Marker_;
		static Delegate cb_removePolygon_Lcom_mapbox_mapboxsdk_annotations_Polygon_;
		static IntPtr id_removePolygon_Lcom_mapbox_mapboxsdk_annotations_Polygon_;
		static Delegate cb_removePolyline_Lcom_mapbox_mapboxsdk_annotations_Polyline_;
		static IntPtr id_removePolyline_Lcom_mapbox_mapboxsdk_annotations_Polyline_;
		static Delegate cb_removeSource_Lcom_mapbox_mapboxsdk_style_sources_Source_;
		static IntPtr id_removeSource_Lcom_mapbox_mapboxsdk_style_sources_Source_;
		static Delegate cb_removeSource_Ljava_lang_String_;
		static IntPtr id_removeSource_Ljava_lang_String_;
		static Delegate cb_resetNorth;
		static IntPtr id_resetNorth;
		static Delegate cb_selectMarker_Lcom_mapbox_mapboxsdk_annotations_Marker_;
		static IntPtr id_selectMarker_Lcom_mapbox_mapboxsdk_annotations_Marker_;
		/// <summary>
		/// The ten listener setters from here down to `setOnScrollListener` have only set-side
		/// slots, with no matching getter slots. The info-window listeners above, by contrast, have
		/// both get and set pairs.
		/// </summary>
		static Delegate cb_setOnCameraChangeListener_Lcom_mapbox_mapboxsdk_maps_MapboxMap_OnCameraChangeListener_;
		static IntPtr id_setOnCameraChangeListener_Lcom_mapbox_mapboxsdk_maps_MapboxMap_OnCameraChangeListener_;
		static Delegate cb_setOnFlingListener_Lcom_mapbox_mapboxsdk_maps_MapboxMap_OnFlingListener_;
		static IntPtr id_setOnFlingListener_Lcom_mapbox_mapboxsdk_maps_MapboxMap_OnFlingListener_;
		static Delegate cb_setOnFpsChangedListener_Lcom_mapbox_mapboxsdk_maps_MapboxMap_OnFpsChangedListener_;
		static IntPtr id_setOnFpsChangedListener_Lcom_mapbox_mapboxsdk_maps_MapboxMap_OnFpsChangedListener_;
		static Delegate cb_setOnMapClickListener_Lcom_mapbox_mapboxsdk_maps_MapboxMap_OnMapClickListener_;
		static IntPtr id_setOnMapClickListener_Lcom_mapbox_mapboxsdk_maps_MapboxMap_OnMapClickListener_;
		static Delegate cb_setOnMapLongClickListener_Lcom_mapbox_mapboxsdk_maps_MapboxMap_OnMapLongClickListener_;
		static IntPtr id_setOnMapLongClickListener_Lcom_mapbox_mapboxsdk_maps_MapboxMap_OnMapLongClickListener_;
		static Delegate cb_setOnMarkerClickListener_Lcom_mapbox_mapboxsdk_maps_MapboxMap_OnMarkerClickListener_;
		static IntPtr id_setOnMarkerClickListener_Lcom_mapbox_mapboxsdk_maps_MapboxMap_OnMarkerClickListener_;
		static Delegate cb_setOnMyBearingTrackingModeChangeListener_Lcom_mapbox_mapboxsdk_maps_MapboxMap_OnMyBearingTrackingModeChangeListener_;
		static IntPtr id_setOnMyBearingTrackingModeChangeListener_Lcom_mapbox_mapboxsdk_maps_MapboxMap_OnMyBearingTrackingModeChangeListener_;
		static Delegate cb_setOnMyLocationChangeListener_Lcom_mapbox_mapboxsdk_maps_MapboxMap_OnMyLocationChangeListener_;
		static IntPtr id_setOnMyLocationChangeListener_Lcom_mapbox_mapboxsdk_maps_MapboxMap_OnMyLocationChangeListener_;
		static Delegate cb_setOnMyLocationTrackingModeChangeListener_Lcom_mapbox_mapboxsdk_maps_MapboxMap_OnMyLocationTrackingModeChangeListener_;
		static IntPtr id_setOnMyLocationTrackingModeChangeListener_Lcom_mapbox_mapboxsdk_maps_MapboxMap_OnMyLocationTrackingModeChangeListener_;
		static Delegate cb_setOnScrollListener_Lcom_mapbox_mapboxsdk_maps_MapboxMap_OnScrollListener_;
		static IntPtr id_setOnScrollListener_Lcom_mapbox_mapboxsdk_maps_MapboxMap_OnScrollListener_;
		/// <summary>
		/// `IIII` means four `int` parameters in a row. `setPadding` has only this one overload,
		/// and its getter counterpart `getPadding` takes none.
		/// </summary>
		static Delegate cb_setPadding_IIII;
		static IntPtr id_setPadding_IIII;
		static Delegate cb_setStyle_Ljava_lang_String_;
		static IntPtr id_setStyle_Ljava_lang_String_;
		/// <summary>
		/// `snapshot` has two overloads. One takes only a `SnapshotReadyCallback`; the one below
		/// adds an `android.graphics.Bitmap` after the callback.
		/// </summary>
		static Delegate cb_snapshot_Lcom_mapbox_mapboxsdk_maps_MapboxMap_SnapshotReadyCallback_;
		static IntPtr id_snapshot_Lcom_mapbox_mapboxsdk_maps_MapboxMap_SnapshotReadyCallback_;
		static Delegate cb_snapshot_Lcom_mapbox_mapboxsdk_maps_MapboxMap_SnapshotReadyCallback_Landroid_graphics_Bitmap_;
		static IntPtr id_snapshot_Lcom_mapbox_mapboxsdk_maps_MapboxMap_SnapshotReadyCallback_Landroid_graphics_Bitmap_;
		/// <summary>
		/// The three `update` slots each take a single existing annotation object (`Marker`,
		/// `Polygon` or `Polyline`), matching the three single-item `remove` methods above.
		/// </summary>
		static Delegate cb_updateMarker_Lcom_mapbox_mapboxsdk_annotations_Marker_;
		static IntPtr id_updateMarker_Lcom_mapbox_mapboxsdk_annotations_Marker_;
		static Delegate cb_updatePolygon_Lcom_mapbox_mapboxsdk_annotations_Polygon_;
		static IntPtr id_updatePolygon_Lcom_mapbox_mapboxsdk_annotations_Polygon_;
		static Delegate cb_updatePolyline_Lcom_mapbox_mapboxsdk_annotations_Polyline_;
		static IntPtr id_updatePolyline_Lcom_mapbox_mapboxsdk_annotations_Polyline_;

		/// <summary>
		/// Unlike the static slots, these are instance fields, so each map keeps its own set. A
		/// `WeakReference` does not stop its target from being collected, so any reader must treat
		/// `Target` as possibly null even after a value was stored.
		/// </summary>
		WeakReference weak_implementor_SetOnCameraChangeListener;
		WeakReference weak_implementor_SetOnFlingListener;
		WeakReference weak_implementor_SetOnFpsChangedListener;
		WeakReference weak_implementor_SetOnMapClickListener;
		WeakReference weak_implementor_SetOnMapLongClickListener;
		WeakReference weak_implementor_SetOnMarkerClickListener;
		WeakReference weak_implementor_SetOnMyBearingTrackingModeChangeListener;
		WeakReference weak_implementor_SetOnMyLocationChangeListener;
		WeakReference weak_implementor_SetOnMyLocationTrackingModeChangeListener;
		WeakReference weak_implementor_SetOnScrollListener;
		/// <summary>
		/// The ten fields above, `SetOnCameraChangeListener` through `SetOnScrollListener`, mirror
		/// the ten set-only listener slots one for one. The three triple-underscore fields from
		/// here correspond to the three info-window listeners, which also have getter slots.
		/// </summary>
		WeakReference weak_implementor___SetOnInfoWindowClickListener;
		WeakReference weak_implementor___SetOnInfoWindowCloseListener;
		WeakReference weak_implementor___SetOnInfoWindowLongClickListener;

#pragma warning restore 0169
	}

}
