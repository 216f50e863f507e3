// Stand-in for the members of the Mapbox SDK's MarkerViewManager that the bound class calls but does not define: it keeps the views its adapters make for marker views, and selects them.
using System.Collections.Generic;
using System.Linq;
using Android.Runtime;
using Android.Views;
using Mapbox.Maps;

namespace Mapbox.Annotations
{
	public partial class MarkerViewManager
	{
		readonly MapboxMap mapboxMap;
		readonly List<MapboxMap.MarkerViewAdapter> adapters = new List<MapboxMap.MarkerViewAdapter> ();
		readonly Dictionary<MarkerView, View> views = new Dictionary<MarkerView, View> ();
		MapboxMap.IOnMarkerViewClickListener clickListener;

		public MarkerViewManager (MapboxMap mapboxMap, MapView mapView)
		{
			this.mapboxMap = mapboxMap;
		}

		[Register ("addMarkerViewAdapter", "(Lcom/mapbox/mapboxsdk/maps/MapboxMap$MarkerViewAdapter;)V", "GetAddMarkerViewAdapter_Lcom_mapbox_mapboxsdk_maps_MapboxMap_MarkerViewAdapter_Handler")]
		public virtual void AddMarkerViewAdapter (MapboxMap.MarkerViewAdapter markerViewAdapter)
		{
			if (!adapters.Contains (markerViewAdapter))
				adapters.Add (markerViewAdapter);
		}

		/// <summary>Adapters are not told apart by marker class here: the first one serves every marker view.</summary>
		[Register ("getViewAdapter", "(Lcom/mapbox/mapboxsdk/annotations/MarkerView;)Lcom/mapbox/mapboxsdk/maps/MapboxMap$MarkerViewAdapter;", "GetGetViewAdapter_Lcom_mapbox_mapboxsdk_annotations_MarkerView_Handler")]
		public virtual MapboxMap.MarkerViewAdapter GetViewAdapter (MarkerView markerView) => adapters.FirstOrDefault ();

		/// <summary>The map shows every marker view, so its adapter makes the view on the first request.</summary>
		[Register ("getView", "(Lcom/mapbox/mapboxsdk/annotations/MarkerView;)Landroid/view/View;", "GetGetView_Lcom_mapbox_mapboxsdk_annotations_MarkerView_Handler")]
		public virtual View GetView (MarkerView marker)
		{
			if (!views.TryGetValue (marker, out var view) && GetViewAdapter (marker) is MapboxMap.MarkerViewAdapter adapter)
				views [marker] = view = adapter.GetView (marker, null, null);
			return view;
		}

		[Register ("removeMarkerView", "(Lcom/mapbox/mapboxsdk/annotations/MarkerView;)V", "GetRemoveMarkerView_Lcom_mapbox_mapboxsdk_annotations_MarkerView_Handler")]
		public virtual void RemoveMarkerView (MarkerView marker) => views.Remove (marker);

		[Register ("setOnMarkerViewClickListener", "(Lcom/mapbox/mapboxsdk/maps/MapboxMap$OnMarkerViewClickListener;)V", "GetSetOnMarkerViewClickListener_Lcom_mapbox_mapboxsdk_maps_MapboxMap_OnMarkerViewClickListener_Handler")]
		public virtual void SetOnMarkerViewClickListener (MapboxMap.IOnMarkerViewClickListener listener) => clickListener = listener;

		/// <summary>A click the listener does not handle selects the marker view.</summary>
		[Register ("onClickMarkerView", "(Lcom/mapbox/mapboxsdk/annotations/MarkerView;)V", "GetOnClickMarkerView_Lcom_mapbox_mapboxsdk_annotations_MarkerView_Handler")]
		public virtual void OnClickMarkerView (MarkerView markerView)
		{
			var adapter = GetViewAdapter (markerView);
			var view = GetView (markerView);
			if (adapter != null && view != null && clickListener?.OnMarkerClick (markerView, view, adapter) != true)
				Select (markerView, view, adapter);
		}

		[Register ("select", "(Lcom/mapbox/mapboxsdk/annotations/MarkerView;)V", "GetSelect_Lcom_mapbox_mapboxsdk_annotations_MarkerView_Handler")]
		public virtual void Select (MarkerView marker) => Select (marker, true);

		[Register ("select", "(Lcom/mapbox/mapboxsdk/annotations/MarkerView;Z)V", "GetSelect_Lcom_mapbox_mapboxsdk_annotations_MarkerView_ZHandler")]
		public virtual void Select (MarkerView marker, bool callbackToMap) => Select (marker, GetView (marker), GetViewAdapter (marker), callbackToMap);

		[Register ("select", "(Lcom/mapbox/mapboxsdk/annotations/MarkerView;Landroid/view/View;Lcom/mapbox/mapboxsdk/maps/MapboxMap$MarkerViewAdapter;)V", "GetSelect_Lcom_mapbox_mapboxsdk_annotations_MarkerView_Landroid_view_View_Lcom_mapbox_mapboxsdk_maps_MapboxMap_MarkerViewAdapter_Handler")]
		public virtual void Select (MarkerView marker, View convertView, MapboxMap.MarkerViewAdapter adapter) => Select (marker, convertView, adapter, true);

		/// <summary>The adapter's OnSelect decides whether the map selects the marker too.</summary>
		[Register ("select", "(Lcom/mapbox/mapboxsdk/annotations/MarkerView;Landroid/view/View;Lcom/mapbox/mapboxsdk/maps/MapboxMap$MarkerViewAdapter;Z)V", "GetSelect_Lcom_mapbox_mapboxsdk_annotations_MarkerView_Landroid_view_View_Lcom_mapbox_mapboxsdk_maps_MapboxMap_MarkerViewAdapter_ZHandler")]
		public virtual void Select (MarkerView marker, View convertView, MapboxMap.MarkerViewAdapter adapter, bool callbackToMap)
		{
			if (convertView == null)
				return;
			if (adapter.OnSelect (marker, convertView, false) && callbackToMap)
				mapboxMap?.SelectMarker (marker);
			marker.Selected = true;
		}

		[Register ("deselect", "(Lcom/mapbox/mapboxsdk/annotations/MarkerView;)V", "GetDeselect_Lcom_mapbox_mapboxsdk_annotations_MarkerView_Handler")]
		public virtual void Deselect (MarkerView marker) => Deselect (marker, true);

		[Register ("deselect", "(Lcom/mapbox/mapboxsdk/annotations/MarkerView;Z)V", "GetDeselect_Lcom_mapbox_mapboxsdk_annotations_MarkerView_ZHandler")]
		public virtual void Deselect (MarkerView marker, bool callbackToMap)
		{
			if (views.GetValueOrDefault (marker) is View view)
				GetViewAdapter (marker)?.OnDeselect (marker, view);
			if (callbackToMap)
				mapboxMap?.DeselectMarker (marker);
			marker.Selected = false;
		}

		// The map draws nothing, so what only moves pixels does nothing here.

		[Register ("animateAlpha", "(Lcom/mapbox/mapboxsdk/annotations/MarkerView;F)V", "GetAnimateAlpha_Lcom_mapbox_mapboxsdk_annotations_MarkerView_FHandler")]
		public virtual void AnimateAlpha (MarkerView marker, float alpha) { }

		[Register ("animateRotation", "(Lcom/mapbox/mapboxsdk/annotations/MarkerView;F)V", "GetAnimateRotation_Lcom_mapbox_mapboxsdk_annotations_MarkerView_FHandler")]
		public virtual void AnimateRotation (MarkerView marker, float rotation) { }

		[Register ("animateRotationBy", "(Lcom/mapbox/mapboxsdk/annotations/MarkerView;F)V", "GetAnimateRotationBy_Lcom_mapbox_mapboxsdk_annotations_MarkerView_FHandler")]
		public virtual void AnimateRotationBy (MarkerView marker, float rotation) { }

		[Register ("animateVisible", "(Lcom/mapbox/mapboxsdk/annotations/MarkerView;Z)V", "GetAnimateVisible_Lcom_mapbox_mapboxsdk_annotations_MarkerView_ZHandler")]
		public virtual void AnimateVisible (MarkerView marker, bool visible) { }

		[Register ("ensureInfoWindowOffset", "(Lcom/mapbox/mapboxsdk/annotations/MarkerView;)V", "GetEnsureInfoWindowOffset_Lcom_mapbox_mapboxsdk_annotations_MarkerView_Handler")]
		public virtual void EnsureInfoWindowOffset (MarkerView marker) { }

		[Register ("setTilt", "(F)V", "GetSetTilt_FHandler")]
		public virtual void SetTilt (float tilt) { }

		[Register ("updateIcon", "(Lcom/mapbox/mapboxsdk/annotations/MarkerView;)V", "GetUpdateIcon_Lcom_mapbox_mapboxsdk_annotations_MarkerView_Handler")]
		public virtual void UpdateIcon (MarkerView markerView) { }

		public partial class ImageMarkerViewAdapter
		{
			/// <summary>Marker icons are blank placeholders here: the view to recycle comes back as it is.</summary>
			[Register ("getView", "(Lcom/mapbox/mapboxsdk/annotations/MarkerView;Landroid/view/View;Landroid/view/ViewGroup;)Landroid/view/View;", "GetGetView_Lcom_mapbox_mapboxsdk_annotations_MarkerView_Landroid_view_View_Landroid_view_ViewGroup_Handler")]
			public override View GetView (MarkerView marker, View convertView, ViewGroup parent) => convertView;
		}

		internal partial class IOnMarkerViewAddedListenerInvoker
		{
			public void OnViewAdded (MarkerView markerView)
			{
				if (id_onViewAdded_Lcom_mapbox_mapboxsdk_annotations_MarkerView_ == System.IntPtr.Zero)
					id_onViewAdded_Lcom_mapbox_mapboxsdk_annotations_MarkerView_ = JNIEnv.GetMethodID (class_ref, "onViewAdded", "(Lcom/mapbox/mapboxsdk/annotations/MarkerView;)V");
				JNIEnv.CallVoidMethod (Handle, id_onViewAdded_Lcom_mapbox_mapboxsdk_annotations_MarkerView_, new JValue (markerView));
			}
		}
	}
}
