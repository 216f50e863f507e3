/*
 * Turns a Java class name into a managed Type, one Java package at a time, for the Java interop
 * runtime. RegisterPackages hands TypeManager a list of Java package paths and a matching list of
 * converter delegates. Each converter owns one static string table, which it builds on its first
 * call and reuses on later calls. A converter passes its table and the requested Java name to the
 * shared Lookup helper. Lookup asks TypeManager.LookupTypeMapping for the managed type name and
 * resolves that name through reflection.
 */
using System;

namespace Java.Interop {
	/// <summary>
	/// Holds only static members, so it is never instantiated. Its 19 table fields start as null
	/// and are filled independently of one another, each by its own converter method.
	/// </summary>
	class __TypeRegistrations {

		/// <summary>
		/// Per-package lookup tables, one for each Java package registered below, each null until
		/// its converter first runs. Every entry has the form javaName:managedName. In most tables
		/// a '$' in the Java name marks a nested Java class, and a '/' in the managed name marks
		/// the matching nested managed type.
		/// </summary>
		static string[] package_com_almeros_android_multitouch_gesturedetectors_mappings;
		static string[] package_com_mapbox_mapboxsdk_mappings;
		static string[] package_com_mapbox_mapboxsdk_annotations_mappings;
		static string[] package_com_mapbox_mapboxsdk_camera_mappings;
		static string[] package_com_mapbox_mapboxsdk_constants_mappings;
		static string[] package_com_mapbox_mapboxsdk_exceptions_mappings;
		static string[] package_com_mapbox_mapboxsdk_geometry_mappings;
		static string[] package_com_mapbox_mapboxsdk_location_mappings;
		static string[] package_com_mapbox_mapboxsdk_maps_mappings;
		static string[] package_com_mapbox_mapboxsdk_maps_widgets_mappings;
		static string[] package_com_mapbox_mapboxsdk_net_mappings;
		static string[] package_com_mapbox_mapboxsdk_offline_mappings;
		static string[] package_com_mapbox_mapboxsdk_style_layers_mappings;
		static string[] package_com_mapbox_mapboxsdk_style_sources_mappings;
		static string[] package_com_mapbox_mapboxsdk_telemetry_mappings;
		static string[] package_com_mapbox_mapboxsdk_utils_mappings;
		static string[] package_com_mapzen_android_lost_api_mappings;
		static string[] package_com_mapzen_android_lost_internal_mappings;
		static string[] package_com_mapzen_lost_mappings;

		/// <summary>
		/// Registers every package converter in one call. The package array and the converter array
		/// are written in the same order, 19 entries each, so position n in one lines up with
		/// position n in the other. Adding a package therefore means adding a table field, a
		/// converter method, and an entry at the same position in both arrays.
		/// </summary>
		public static void RegisterPackages ()
		{
			// Only delegates are passed here, not tables, so no table is built at registration
			// time. Each table stays null until its converter is first invoked.
			TypeManager.RegisterPackages (
					new string[]{"com/almeros/android/multitouch/gesturedetectors", "com/mapbox/mapboxsdk", "com/mapbox/mapboxsdk/annotations", "com/mapbox/mapboxsdk/camera", "com/mapbox/mapboxsdk/constants", "com/mapbox/mapboxsdk/exceptions", "com/mapbox/mapboxsdk/geometry", "com/mapbox/mapboxsdk/location", "com/mapbox/mapboxsdk/maps", "com/mapbox/mapboxsdk/maps/widgets", "com/mapbox/mapboxsdk/net", "com/mapbox/mapboxsdk/offline", "com/mapbox/mapboxsdk/style/layers", "com/mapbox/mapboxsdk/style/sources", "com/mapbox/mapboxsdk/telemetry", "com/mapbox/mapboxsdk/utils", "com/mapzen/android/lost/api", "com/mapzen/android/lost/internal", "com/mapzen/lost"},
					new Converter <string, Type>[]{
					Lookup_com_almeros_android_multitouch_gesturedetectors_package,
					Lookup_com_mapbox_mapboxsdk_package,
					Lookup_com_mapbox_mapboxsdk_annotations_package,
					Lookup_com_mapbox_mapboxsdk_camera_package,
					Lookup_com_mapbox_mapboxsdk_constants_package,
					Lookup_com_mapbox_mapboxsdk_exceptions_package,
					Lookup_com_mapbox_mapboxsdk_geometry_package,
					Lookup_com_mapbox_mapboxsdk_location_package,
					Lookup_com_mapbox_mapboxsdk_maps_package,
					Lookup_com_mapbox_mapboxsdk_maps_widgets_package,
					Lookup_com_mapbox_mapboxsdk_net_package,
					Lookup_com_mapbox_mapboxsdk_offline_package,
					Lookup_com_mapbox_mapboxsdk_style_layers_package,
					Lookup_com_mapbox_mapboxsdk_style_sources_package,
					Lookup_com_mapbox_mapboxsdk_telemetry_package,
					Lookup_com_mapbox_mapboxsdk_utils_package,
					Lookup_com_mapzen_android_lost_api_package,
					Lookup_com_mapzen_android_lost_internal_package,
					Lookup_com_mapzen_lost_package,
					}
			);
		}

		/// <summary>
		/// Shared tail of every converter. It resolves a Java name against a single package table
		/// and turns the managed name it gets back into a Type. mappings is that package's table,
		/// and javaType is a slash-separated Java name such as
		/// com/mapbox/mapboxsdk/geometry/LatLng.
		/// </summary>
		static Type Lookup (string[] mappings, string javaType)
		{
			// TypeManager.LookupTypeMapping searches the given table for javaType. A null result
			// means the class is not listed in this package's table.
			string managedType = TypeManager.LookupTypeMapping (mappings, javaType);
			// Returning early keeps an unlisted Java class from reaching Type.GetType with a null
			// name, which would throw ArgumentNullException instead of reporting "not found".
			if (managedType == null) {
				return null;
			}
			// The single-argument Type.GetType gets a namespace-qualified name with no assembly
			// part. It therefore searches only the calling assembly and the core library, and it
			// returns null rather than throwing when no type matches.
			return Type.GetType (managedType);
		}

		/// <summary>
		/// Converter for the multitouch gesture detector package, with an eight-entry table. For
		/// klass ending in /RotateGestureDetector, the matching entry names
		/// Mapbox.MultiTouch.GestureDetectors.RotateGestureDetector as the managed type that Lookup
		/// resolves.
		/// </summary>
		static Type Lookup_com_almeros_android_multitouch_gesturedetectors_package (string klass)
		{
			// The null check makes the array a build-once table. After the first call, the same
			// array is reused and never rebuilt or changed.
			if (package_com_almeros_android_multitouch_gesturedetectors_mappings == null) {
				// A nested Java class such as MoveGestureDetector$SimpleOnMoveGestureListener maps
				// to the nested managed type MoveGestureDetector/SimpleOnMoveGestureListener. Each
				// '$' on the Java side becomes a '/' on the managed side.
				package_com_almeros_android_multitouch_gesturedetectors_mappings = new string[] {
					"com/almeros/android/multitouch/gesturedetectors/BaseGestureDetector:Mapbox.MultiTouch.GestureDetectors.BaseGestureDetector",
					"com/almeros/android/multitouch/gesturedetectors/MoveGestureDetector:Mapbox.MultiTouch.GestureDetectors.MoveGestureDetector",
					"com/almeros/android/multitouch/gesturedetectors/MoveGestureDetector$SimpleOnMoveGestureListener:Mapbox.MultiTouch.GestureDetectors.MoveGestureDetector/SimpleOnMoveGestureListener",
					"com/almeros/android/multitouch/gesturedetectors/RotateGestureDetector:Mapbox.MultiTouch.GestureDetectors.RotateGestureDetector",
					"com/almeros/android/multitouch/gesturedetectors/RotateGestureDetector$SimpleOnRotateGestureListener:Mapbox.MultiTouch.GestureDetectors.RotateGestureDetector/SimpleOnRotateGestureListener",
					"com/almeros/android/multitouch/gesturedetectors/ShoveGestureDetector:Mapbox.MultiTouch.GestureDetectors.ShoveGestureDetector",
					"com/almeros/android/multitouch/gesturedetectors/ShoveGestureDetector$SimpleOnShoveGestureListener:Mapbox.MultiTouch.GestureDetectors.ShoveGestureDetector/SimpleOnShoveGestureListener",
					"com/almeros/android/multitouch/gesturedetectors/TwoFingerGestureDetector:Mapbox.MultiTouch.GestureDetectors.TwoFingerGestureDetector",
				};
			}
			// Whatever Lookup returns, a Type or null, goes straight back to the caller. This
			// converter does no extra checking of its own.
			return Lookup (package_com_almeros_android_multitouch_gesturedetectors_mappings, klass);
		}

		/// <summary>
		/// Converter for the root SDK package, whose table has just two entries. It follows the
		/// same build-once pattern as every other converter.
		/// </summary>
		static Type Lookup_com_mapbox_mapboxsdk_package (string klass)
		{
			if (package_com_mapbox_mapboxsdk_mappings == null) {
				package_com_mapbox_mapboxsdk_mappings = new string[] {
					"com/mapbox/mapboxsdk/BuildConfig:Mapbox.BuildConfig",
					"com/mapbox/mapboxsdk/MapboxAccountManager:Mapbox.MapboxAccountManager",
				};
			}
			// A class from a subpackage is not in this table, because subpackages have their own
			// converters and tables.
			return Lookup (package_com_mapbox_mapboxsdk_mappings, klass);
		}

		/// <summary>
		/// Converter for the annotations package, with eighteen entries.
		/// </summary>
		static Type Lookup_com_mapbox_mapboxsdk_annotations_package (string klass)
		{
			if (package_com_mapbox_mapboxsdk_annotations_mappings == null) {
				// MarkerViewManager$ImageMarkerViewAdapter$ViewHolder shows how each Java '$'
				// level becomes one '/' level. The result is
				// MarkerViewManager/ImageMarkerViewAdapter/ViewHolder, two levels deep.
				package_com_mapbox_mapboxsdk_annotations_mappings = new string[] {
					"com/mapbox/mapboxsdk/annotations/Annotation:Mapbox.Annotations.Annotation",
					"com/mapbox/mapboxsdk/annotations/BaseMarkerOptions:Mapbox.Annotations.BaseMarkerOptions",
					"com/mapbox/mapboxsdk/annotations/BaseMarkerViewOptions:Mapbox.Annotations.BaseMarkerViewOptions",
					"com/mapbox/mapboxsdk/annotations/Icon:Mapbox.Annotations.Icon",
					"com/mapbox/mapboxsdk/annotations/IconFactory:Mapbox.Annotations.IconFactory",
					"com/mapbox/mapboxsdk/annotations/InfoWindow:Mapbox.Annotations.InfoWindow",
					"com/mapbox/mapboxsdk/annotations/Marker:Mapbox.Annotations.Marker",
					"com/mapbox/mapboxsdk/annotations/MarkerOptions:Mapbox.Annotations.MarkerOptions",
					"com/mapbox/mapboxsdk/annotations/MarkerView:Mapbox.Annotations.MarkerView",
					"com/mapbox/mapboxsdk/annotations/MarkerViewManager:Mapbox.Annotations.MarkerViewManager",
					"com/mapbox/mapboxsdk/annotations/MarkerViewManager$ImageMarkerViewAdapter:Mapbox.Annotations.MarkerViewManager/ImageMarkerViewAdapter",
					"com/mapbox/mapboxsdk/annotations/MarkerViewManager$ImageMarkerViewAdapter$ViewHolder:Mapbox.Annotations.MarkerViewManager/ImageMarkerViewAdapter/ViewHolder",
					"com/mapbox/mapboxsdk/annotations/MarkerViewOptions:Mapbox.Annotations.MarkerViewOptions",
					"com/mapbox/mapboxsdk/annotations/MultiPoint:Mapbox.Annotations.MultiPoint",
					"com/mapbox/mapboxsdk/annotations/Polygon:Mapbox.Annotations.Polygon",
					"com/mapbox/mapboxsdk/annotations/PolygonOptions:Mapbox.Annotations.PolygonOptions",
					"com/mapbox/mapboxsdk/annotations/Polyline:Mapbox.Annotations.Polyline",
					"com/mapbox/mapboxsdk/annotations/PolylineOptions:Mapbox.Annotations.PolylineOptions",
				};
			}
			// A name in this package that is not among the eighteen entries yields null.
			return Lookup (package_com_mapbox_mapboxsdk_annotations_mappings, klass);
		}

		/// <summary>
		/// Converter for the camera package, with seven entries, four of them nested inside
		/// CameraUpdateFactory.
		/// </summary>
		static Type Lookup_com_mapbox_mapboxsdk_camera_package (string klass)
		{
			if (package_com_mapbox_mapboxsdk_camera_mappings == null) {
				package_com_mapbox_mapboxsdk_camera_mappings = new string[] {
					"com/mapbox/mapboxsdk/camera/CameraPosition:Mapbox.Camera.CameraPosition",
					"com/mapbox/mapboxsdk/camera/CameraPosition$Builder:Mapbox.Camera.CameraPosition/Builder",
					"com/mapbox/mapboxsdk/camera/CameraUpdateFactory:Mapbox.Camera.CameraUpdateFactory",
					"com/mapbox/mapboxsdk/camera/CameraUpdateFactory$CameraBoundsUpdate:Mapbox.Camera.CameraUpdateFactory/CameraBoundsUpdate",
					"com/mapbox/mapboxsdk/camera/CameraUpdateFactory$CameraMoveUpdate:Mapbox.Camera.CameraUpdateFactory/CameraMoveUpdate",
					"com/mapbox/mapboxsdk/camera/CameraUpdateFactory$CameraPositionUpdate:Mapbox.Camera.CameraUpdateFactory/CameraPositionUpdate",
					"com/mapbox/mapboxsdk/camera/CameraUpdateFactory$ZoomUpdate:Mapbox.Camera.CameraUpdateFactory/ZoomUpdate",
				};
			}
			// Same lookup path as the other converters, through the shared Lookup helper.
			return Lookup (package_com_mapbox_mapboxsdk_camera_mappings, klass);
		}

		/// <summary>
		/// Converter for the constants package, with five top-level entries and no nested types.
		/// </summary>
		static Type Lookup_com_mapbox_mapboxsdk_constants_package (string klass)
		{
			if (package_com_mapbox_mapboxsdk_constants_mappings == null) {
				package_com_mapbox_mapboxsdk_constants_mappings = new string[] {
					"com/mapbox/mapboxsdk/constants/GeoConstants:Mapbox.Constants.GeoConstants",
					"com/mapbox/mapboxsdk/constants/MapboxConstants:Mapbox.Constants.MapboxConstants",
					"com/mapbox/mapboxsdk/constants/MyBearingTracking:Mapbox.Constants.MyBearingTracking",
					"com/mapbox/mapboxsdk/constants/MyLocationTracking:Mapbox.Constants.MyLocationTracking",
					"com/mapbox/mapboxsdk/constants/Style:Mapbox.Constants.Style",
				};
			}
			// Hands the five-entry table and klass to Lookup.
			return Lookup (package_com_mapbox_mapboxsdk_constants_mappings, klass);
		}

		/// <summary>
		/// Converter for the exceptions package, with eight entries. Each entry maps a Java
		/// exception class to a managed class of the same simple name.
		/// </summary>
		static Type Lookup_com_mapbox_mapboxsdk_exceptions_package (string klass)
		{
			if (package_com_mapbox_mapboxsdk_exceptions_mappings == null) {
				package_com_mapbox_mapboxsdk_exceptions_mappings = new string[] {
					"com/mapbox/mapboxsdk/exceptions/ConversionException:Mapbox.Exceptions.ConversionException",
					"com/mapbox/mapboxsdk/exceptions/IconBitmapChangedException:Mapbox.Exceptions.IconBitmapChangedException",
					"com/mapbox/mapboxsdk/exceptions/InvalidAccessTokenException:Mapbox.Exceptions.InvalidAccessTokenException",
					"com/mapbox/mapboxsdk/exceptions/InvalidLatLngBoundsException:Mapbox.Exceptions.InvalidLatLngBoundsException",
					"com/mapbox/mapboxsdk/exceptions/InvalidMarkerPositionException:Mapbox.Exceptions.InvalidMarkerPositionException",
					"com/mapbox/mapboxsdk/exceptions/MapboxAccountManagerNotStartedException:Mapbox.Exceptions.MapboxAccountManagerNotStartedException",
					"com/mapbox/mapboxsdk/exceptions/TelemetryServiceNotConfiguredException:Mapbox.Exceptions.TelemetryServiceNotConfiguredException",
					"com/mapbox/mapboxsdk/exceptions/TooManyIconsException:Mapbox.Exceptions.TooManyIconsException",
				};
			}
			// Resolves through the shared Lookup, so an unknown name returns null rather than
			// throwing.
			return Lookup (package_com_mapbox_mapboxsdk_exceptions_mappings, klass);
		}

		/// <summary>
		/// Converter for the geometry package, with six entries. For example, klass
		/// com/mapbox/mapboxsdk/geometry/LatLngBounds$Builder matches the third entry. Its managed
		/// name, Mapbox.Geometry.LatLngBounds/Builder, is what reaches Type.GetType.
		/// </summary>
		static Type Lookup_com_mapbox_mapboxsdk_geometry_package (string klass)
		{
			if (package_com_mapbox_mapboxsdk_geometry_mappings == null) {
				package_com_mapbox_mapboxsdk_geometry_mappings = new string[] {
					"com/mapbox/mapboxsdk/geometry/LatLng:Mapbox.Geometry.LatLng",
					"com/mapbox/mapboxsdk/geometry/LatLngBounds:Mapbox.Geometry.LatLngBounds",
					"com/mapbox/mapboxsdk/geometry/LatLngBounds$Builder:Mapbox.Geometry.LatLngBounds/Builder",
					"com/mapbox/mapboxsdk/geometry/LatLngSpan:Mapbox.Geometry.LatLngSpan",
					"com/mapbox/mapboxsdk/geometry/ProjectedMeters:Mapbox.Geometry.ProjectedMeters",
					"com/mapbox/mapboxsdk/geometry/VisibleRegion:Mapbox.Geometry.VisibleRegion",
				};
			}
			// Returns the resolved Type or null, as every converter does.
			return Lookup (package_com_mapbox_mapboxsdk_geometry_mappings, klass);
		}

		/// <summary>
		/// Converter for the location package, whose table holds a single entry.
		/// </summary>
		static Type Lookup_com_mapbox_mapboxsdk_location_package (string klass)
		{
			if (package_com_mapbox_mapboxsdk_location_mappings == null) {
				// This Java LocationServices lives in a different package from the
				// LocationServices in the last-but-two table, and maps to a different managed
				// namespace. Same simple names in different packages never collide, because each
				// package has its own table.
				package_com_mapbox_mapboxsdk_location_mappings = new string[] {
					"com/mapbox/mapboxsdk/location/LocationServices:Mapbox.Location.LocationServices",
				};
			}
			return Lookup (package_com_mapbox_mapboxsdk_location_mappings, klass);
		}

		/// <summary>
		/// Converter for the maps package, with twenty-two entries, the largest table here. Many of
		/// them are classes nested inside MapView.
		/// </summary>
		static Type Lookup_com_mapbox_mapboxsdk_maps_package (string klass)
		{
			if (package_com_mapbox_mapboxsdk_maps_mappings == null) {
				// MapView$ConnectivityReceiver here and net/ConnectivityReceiver in the net table
				// are distinct Java classes. They map to distinct managed types,
				// MapView/ConnectivityReceiver and Mapbox.Net.ConnectivityReceiver.
				package_com_mapbox_mapboxsdk_maps_mappings = new string[] {
					"com/mapbox/mapboxsdk/maps/MapboxMap:Mapbox.Maps.MapboxMap",
					"com/mapbox/mapboxsdk/maps/MapboxMap$MapChangeCameraPositionListener:Mapbox.Maps.MapboxMap/MapChangeCameraPositionListener",
					"com/mapbox/mapboxsdk/maps/MapboxMap$MarkerViewAdapter:Mapbox.Maps.MapboxMap/MarkerViewAdapter",
					"com/mapbox/mapboxsdk/maps/MapboxMapOptions:Mapbox.Maps.MapboxMapOptions",
					"com/mapbox/mapboxsdk/maps/MapFragment:Mapbox.Maps.MapFragment",
					"com/mapbox/mapboxsdk/maps/MapView:Mapbox.Maps.MapView",
					"com/mapbox/mapboxsdk/maps/MapView$AttributionOnClickListener:Mapbox.Maps.MapView/AttributionOnClickListener",
					"com/mapbox/mapboxsdk/maps/MapView$ConnectivityReceiver:Mapbox.Maps.MapView/ConnectivityReceiver",
					"com/mapbox/mapboxsdk/maps/MapView$GestureListener:Mapbox.Maps.MapView/GestureListener",
					"com/mapbox/mapboxsdk/maps/MapView$OnZoomListener:Mapbox.Maps.MapView/OnZoomListener",
					"com/mapbox/mapboxsdk/maps/MapView$RotateGestureListener:Mapbox.Maps.MapView/RotateGestureListener",
					"com/mapbox/mapboxsdk/maps/MapView$ScaleGestureListener:Mapbox.Maps.MapView/ScaleGestureListener",
					"com/mapbox/mapboxsdk/maps/MapView$ShoveGestureListener:Mapbox.Maps.MapView/ShoveGestureListener",
					"com/mapbox/mapboxsdk/maps/MapView$SnapshotRequest:Mapbox.Maps.MapView/SnapshotRequest",
					"com/mapbox/mapboxsdk/maps/MapView$SurfaceCallback:Mapbox.Maps.MapView/SurfaceCallback",
					"com/mapbox/mapboxsdk/maps/MapView$SurfaceTextureListener:Mapbox.Maps.MapView/SurfaceTextureListener",
					"com/mapbox/mapboxsdk/maps/MapView$TrackballLongPressTimeOut:Mapbox.Maps.MapView/TrackballLongPressTimeOut",
					"com/mapbox/mapboxsdk/maps/MapView$ZoomInvalidator:Mapbox.Maps.MapView/ZoomInvalidator",
					"com/mapbox/mapboxsdk/maps/Projection:Mapbox.Maps.Projection",
					"com/mapbox/mapboxsdk/maps/SupportMapFragment:Mapbox.Maps.SupportMapFragment",
					"com/mapbox/mapboxsdk/maps/TrackingSettings:Mapbox.Maps.TrackingSettings",
					"com/mapbox/mapboxsdk/maps/UiSettings:Mapbox.Maps.UiSettings",
				};
			}
			// Hands the twenty-two-entry table and klass to Lookup.
			return Lookup (package_com_mapbox_mapboxsdk_maps_mappings, klass);
		}

		/// <summary>
		/// Converter for the maps widgets subpackage, with eleven entries, which is registered
		/// separately from the maps package itself. A widget class name given to the maps converter
		/// would not be found, because that table lists no widgets entries.
		/// </summary>
		static Type Lookup_com_mapbox_mapboxsdk_maps_widgets_package (string klass)
		{
			if (package_com_mapbox_mapboxsdk_maps_widgets_mappings == null) {
				// Most entries are classes nested inside MyLocationView, each written with '/' on
				// the managed side.
				package_com_mapbox_mapboxsdk_maps_widgets_mappings = new string[] {
					"com/mapbox/mapboxsdk/maps/widgets/CompassView:Mapbox.Maps.Widgets.CompassView",
					"com/mapbox/mapboxsdk/maps/widgets/CompassView$CompassClickListener:Mapbox.Maps.Widgets.CompassView/CompassClickListener",
					"com/mapbox/mapboxsdk/maps/widgets/MyLocationView:Mapbox.Maps.Widgets.MyLocationView",
					"com/mapbox/mapboxsdk/maps/widgets/MyLocationView$CompassListener:Mapbox.Maps.Widgets.MyLocationView/CompassListener",
					"com/mapbox/mapboxsdk/maps/widgets/MyLocationView$GpsLocationListener:Mapbox.Maps.Widgets.MyLocationView/GpsLocationListener",
					"com/mapbox/mapboxsdk/maps/widgets/MyLocationView$MarkerCoordinateAnimatorListener:Mapbox.Maps.Widgets.MyLocationView/MarkerCoordinateAnimatorListener",
					"com/mapbox/mapboxsdk/maps/widgets/MyLocationView$MyLocationBehavior:Mapbox.Maps.Widgets.MyLocationView/MyLocationBehavior",
					"com/mapbox/mapboxsdk/maps/widgets/MyLocationView$MyLocationBehaviorFactory:Mapbox.Maps.Widgets.MyLocationView/MyLocationBehaviorFactory",
					"com/mapbox/mapboxsdk/maps/widgets/MyLocationView$MyLocationShowBehavior:Mapbox.Maps.Widgets.MyLocationView/MyLocationShowBehavior",
					"com/mapbox/mapboxsdk/maps/widgets/MyLocationView$MyLocationTrackingBehavior:Mapbox.Maps.Widgets.MyLocationView/MyLocationTrackingBehavior",
					"com/mapbox/mapboxsdk/maps/widgets/MyLocationViewSettings:Mapbox.Maps.Widgets.MyLocationViewSettings",
				};
			}
			// Same shared Lookup path, returning a Type or null.
			return Lookup (package_com_mapbox_mapboxsdk_maps_widgets_mappings, klass);
		}

		/// <summary>
		/// Converter for the net package, with a one-entry table.
		/// </summary>
		static Type Lookup_com_mapbox_mapboxsdk_net_package (string klass)
		{
			if (package_com_mapbox_mapboxsdk_net_mappings == null) {
				package_com_mapbox_mapboxsdk_net_mappings = new string[] {
					"com/mapbox/mapboxsdk/net/ConnectivityReceiver:Mapbox.Net.ConnectivityReceiver",
				};
			}
			// Any klass other than the one listed entry yields null.
			return Lookup (package_com_mapbox_mapboxsdk_net_mappings, klass);
		}

		/// <summary>
		/// Converter for the offline package, with five top-level entries.
		/// </summary>
		static Type Lookup_com_mapbox_mapboxsdk_offline_package (string klass)
		{
			if (package_com_mapbox_mapboxsdk_offline_mappings == null) {
				package_com_mapbox_mapboxsdk_offline_mappings = new string[] {
					"com/mapbox/mapboxsdk/offline/OfflineManager:Mapbox.Offline.OfflineManager",
					"com/mapbox/mapboxsdk/offline/OfflineRegion:Mapbox.Offline.OfflineRegion",
					"com/mapbox/mapboxsdk/offline/OfflineRegionError:Mapbox.Offline.OfflineRegionError",
					"com/mapbox/mapboxsdk/offline/OfflineRegionStatus:Mapbox.Offline.OfflineRegionStatus",
					"com/mapbox/mapboxsdk/offline/OfflineTilePyramidRegionDefinition:Mapbox.Offline.OfflineTilePyramidRegionDefinition",
				};
			}
			// Hands the offline table and klass to Lookup.
			return Lookup (package_com_mapbox_mapboxsdk_offline_mappings, klass);
		}

		/// <summary>
		/// Converter for the style layers package, with nineteen entries.
		/// </summary>
		static Type Lookup_com_mapbox_mapboxsdk_style_layers_package (string klass)
		{
			if (package_com_mapbox_mapboxsdk_style_layers_mappings == null) {
				// Filter and Function contribute nested managed types, such as Filter/Statement
				// and Function/Stop. Their outer classes are listed as separate entries.
				package_com_mapbox_mapboxsdk_style_layers_mappings = new string[] {
					"com/mapbox/mapboxsdk/style/layers/BackgroundLayer:Mapbox.Style.Layers.BackgroundLayer",
					"com/mapbox/mapboxsdk/style/layers/CannotAddLayerException:Mapbox.Style.Layers.CannotAddLayerException",
					"com/mapbox/mapboxsdk/style/layers/CircleLayer:Mapbox.Style.Layers.CircleLayer",
					"com/mapbox/mapboxsdk/style/layers/CustomLayer:Mapbox.Style.Layers.CustomLayer",
					"com/mapbox/mapboxsdk/style/layers/FillLayer:Mapbox.Style.Layers.FillLayer",
					"com/mapbox/mapboxsdk/style/layers/Filter:Mapbox.Style.Layers.Filter",
					"com/mapbox/mapboxsdk/style/layers/Filter$CompoundStatement:Mapbox.Style.Layers.Filter/CompoundStatement",
					"com/mapbox/mapboxsdk/style/layers/Filter$SimpleStatement:Mapbox.Style.Layers.Filter/SimpleStatement",
					"com/mapbox/mapboxsdk/style/layers/Filter$Statement:Mapbox.Style.Layers.Filter/Statement",
					"com/mapbox/mapboxsdk/style/layers/Function:Mapbox.Style.Layers.Function",
					"com/mapbox/mapboxsdk/style/layers/Function$Stop:Mapbox.Style.Layers.Function/Stop",
					"com/mapbox/mapboxsdk/style/layers/Layer:Mapbox.Style.Layers.Layer",
					"com/mapbox/mapboxsdk/style/layers/LineLayer:Mapbox.Style.Layers.LineLayer",
					"com/mapbox/mapboxsdk/style/layers/NoSuchLayerException:Mapbox.Style.Layers.NoSuchLayerException",
					"com/mapbox/mapboxsdk/style/layers/Property:Mapbox.Style.Layers.Property",
					"com/mapbox/mapboxsdk/style/layers/PropertyFactory:Mapbox.Style.Layers.PropertyFactory",
					"com/mapbox/mapboxsdk/style/layers/PropertyValue:Mapbox.Style.Layers.PropertyValue",
					"com/mapbox/mapboxsdk/style/layers/RasterLayer:Mapbox.Style.Layers.RasterLayer",
					"com/mapbox/mapboxsdk/style/layers/SymbolLayer:Mapbox.Style.Layers.SymbolLayer",
				};
			}
			// Same shared Lookup path as the other converters.
			return Lookup (package_com_mapbox_mapboxsdk_style_layers_mappings, klass);
		}

		/// <summary>
		/// Converter for the style sources package, with eight top-level entries.
		/// </summary>
		static Type Lookup_com_mapbox_mapboxsdk_style_sources_package (string klass)
		{
			if (package_com_mapbox_mapboxsdk_style_sources_mappings == null) {
				package_com_mapbox_mapboxsdk_style_sources_mappings = new string[] {
					"com/mapbox/mapboxsdk/style/sources/CannotAddSourceException:Mapbox.Style.Sources.CannotAddSourceException",
					"com/mapbox/mapboxsdk/style/sources/GeoJsonOptions:Mapbox.Style.Sources.GeoJsonOptions",
					"com/mapbox/mapboxsdk/style/sources/GeoJsonSource:Mapbox.Style.Sources.GeoJsonSource",
					"com/mapbox/mapboxsdk/style/sources/NoSuchSourceException:Mapbox.Style.Sources.NoSuchSourceException",
					"com/mapbox/mapboxsdk/style/sources/RasterSource:Mapbox.Style.Sources.RasterSource",
					"com/mapbox/mapboxsdk/style/sources/Source:Mapbox.Style.Sources.Source",
					"com/mapbox/mapboxsdk/style/sources/TileSet:Mapbox.Style.Sources.TileSet",
					"com/mapbox/mapboxsdk/style/sources/VectorSource:Mapbox.Style.Sources.VectorSource",
				};
			}
			// Hands the sources table and klass to Lookup.
			return Lookup (package_com_mapbox_mapboxsdk_style_sources_mappings, klass);
		}

		/// <summary>
		/// Converter for the telemetry package, with seven entries, two of them nested inside
		/// MapboxEventManager.
		/// </summary>
		static Type Lookup_com_mapbox_mapboxsdk_telemetry_package (string klass)
		{
			if (package_com_mapbox_mapboxsdk_telemetry_mappings == null) {
				package_com_mapbox_mapboxsdk_telemetry_mappings = new string[] {
					"com/mapbox/mapboxsdk/telemetry/GzipRequestInterceptor:Mapbox.Telemetry.GzipRequestInterceptor",
					"com/mapbox/mapboxsdk/telemetry/MapboxEvent:Mapbox.Telemetry.MapboxEvent",
					"com/mapbox/mapboxsdk/telemetry/MapboxEventManager:Mapbox.Telemetry.MapboxEventManager",
					"com/mapbox/mapboxsdk/telemetry/MapboxEventManager$FlushEventsTimerTask:Mapbox.Telemetry.MapboxEventManager/FlushEventsTimerTask",
					"com/mapbox/mapboxsdk/telemetry/MapboxEventManager$FlushTheEventsTask:Mapbox.Telemetry.MapboxEventManager/FlushTheEventsTask",
					"com/mapbox/mapboxsdk/telemetry/TelemetryLocationReceiver:Mapbox.Telemetry.TelemetryLocationReceiver",
					"com/mapbox/mapboxsdk/telemetry/TelemetryService:Mapbox.Telemetry.TelemetryService",
				};
			}
			// Returns the resolved Type or null.
			return Lookup (package_com_mapbox_mapboxsdk_telemetry_mappings, klass);
		}

		/// <summary>
		/// Converter for the utils package, with three top-level entries.
		/// </summary>
		static Type Lookup_com_mapbox_mapboxsdk_utils_package (string klass)
		{
			if (package_com_mapbox_mapboxsdk_utils_mappings == null) {
				package_com_mapbox_mapboxsdk_utils_mappings = new string[] {
					"com/mapbox/mapboxsdk/utils/AnimatorUtils:Mapbox.Utils.AnimatorUtils",
					"com/mapbox/mapboxsdk/utils/ColorUtils:Mapbox.Utils.ColorUtils",
					"com/mapbox/mapboxsdk/utils/MathUtils:Mapbox.Utils.MathUtils",
				};
			}
			// Hands the three-entry utils table and klass to Lookup.
			return Lookup (package_com_mapbox_mapboxsdk_utils_mappings, klass);
		}

		/// <summary>
		/// Converter for the lost api package, with four entries.
		/// </summary>
		static Type Lookup_com_mapzen_android_lost_api_package (string klass)
		{
			if (package_com_mapzen_android_lost_api_mappings == null) {
				// Here Geofence$Builder and LostApiClient$Builder map to top-level managed names,
				// GeofenceBuilder and LostApiClientBuilder, in which the '$' is simply dropped. So
				// the '$'-to-'/' pattern of the other tables does not hold in this table.
				package_com_mapzen_android_lost_api_mappings = new string[] {
					"com/mapzen/android/lost/api/Geofence$Builder:Mapbox.Mapzen.Lost.Api.GeofenceBuilder",
					"com/mapzen/android/lost/api/LocationRequest:Mapbox.Mapzen.Lost.Api.LocationRequest",
					"com/mapzen/android/lost/api/LocationServices:Mapbox.Mapzen.Lost.Api.LocationServices",
					"com/mapzen/android/lost/api/LostApiClient$Builder:Mapbox.Mapzen.Lost.Api.LostApiClientBuilder",
				};
			}
			// Same shared Lookup path, returning a Type or null.
			return Lookup (package_com_mapzen_android_lost_api_mappings, klass);
		}

		/// <summary>
		/// Converter for the lost internal package, with eight entries. Only MockEngine$TraceThread
		/// is nested, mapped as MockEngine/TraceThread.
		/// </summary>
		static Type Lookup_com_mapzen_android_lost_internal_package (string klass)
		{
			if (package_com_mapzen_android_lost_internal_mappings == null) {
				package_com_mapzen_android_lost_internal_mappings = new string[] {
					"com/mapzen/android/lost/internal/FusedLocationProviderApiImpl:Mapbox.Mapzen.Lost.Internal.FusedLocationProviderApiImpl",
					"com/mapzen/android/lost/internal/FusionEngine:Mapbox.Mapzen.Lost.Internal.FusionEngine",
					"com/mapzen/android/lost/internal/GeofencingApiImpl:Mapbox.Mapzen.Lost.Internal.GeofencingApiImpl",
					"com/mapzen/android/lost/internal/LocationEngine:Mapbox.Mapzen.Lost.Internal.LocationEngine",
					"com/mapzen/android/lost/internal/LostApiClientImpl:Mapbox.Mapzen.Lost.Internal.LostApiClientImpl",
					"com/mapzen/android/lost/internal/MockEngine:Mapbox.Mapzen.Lost.Internal.MockEngine",
					"com/mapzen/android/lost/internal/MockEngine$TraceThread:Mapbox.Mapzen.Lost.Internal.MockEngine/TraceThread",
					"com/mapzen/android/lost/internal/SystemClock:Mapbox.Mapzen.Lost.Internal.SystemClock",
				};
			}
			// Hands the internal table and klass to Lookup.
			return Lookup (package_com_mapzen_android_lost_internal_mappings, klass);
		}

		/// <summary>
		/// Converter for the last registered package, whose table has a single entry. It is matched
		/// to the final entry in both arrays passed by RegisterPackages.
		/// </summary>
		static Type Lookup_com_mapzen_lost_package (string klass)
		{
			if (package_com_mapzen_lost_mappings == null) {
				package_com_mapzen_lost_mappings = new string[] {
					"com/mapzen/lost/BuildConfig:Mapbox.Mapzen.Lost.BuildConfig",
				};
			}
			// Any klass other than the single listed entry yields null from Lookup.
			return Lookup (package_com_mapzen_lost_mappings, klass);
		}
	}
}
