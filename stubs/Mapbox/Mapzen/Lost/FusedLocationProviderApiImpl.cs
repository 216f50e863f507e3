// Stand-in for the Lost location library bundled with the Mapbox SDK (com.mapzen.android.lost): the types the bound FusedLocationProviderApiImpl names, and its members that no file defines. Nothing uses them, so they do nothing.
using Android.App;
using Android.Locations;
using Android.OS;
using Android.Runtime;
using Java.IO;
using Mapbox.Mapzen.Lost.Api;
using ILocationListener = Mapbox.Mapzen.Lost.Api.ILocationListener;

namespace Mapbox.Mapzen.Lost.Api
{
	public interface IFusedLocationProviderApi : IJavaObject
	{
	}

	public interface ILocationListener : IJavaObject
	{
	}

	[Register ("com/mapzen/android/lost/api/LocationRequest", DoNotGenerateAcw = true)]
	public sealed class LocationRequest : Java.Lang.Object
	{
	}
}

namespace Mapbox.Mapzen.Lost.Internal
{
	[Register ("com/mapzen/android/lost/internal/LocationEngine", DoNotGenerateAcw = true)]
	public abstract class LocationEngine : Java.Lang.Object
	{
		public interface ICallback : IJavaObject
		{
		}
	}

	public partial class FusedLocationProviderApiImpl
	{
		[Register ("removeLocationUpdates", "(Landroid/app/PendingIntent;)V", "GetRemoveLocationUpdates_Landroid_app_PendingIntent_Handler")]
		public virtual void RemoveLocationUpdates (PendingIntent callbackIntent) { }

		[Register ("removeLocationUpdates", "(Lcom/mapzen/android/lost/api/LocationListener;)V", "GetRemoveLocationUpdates_Lcom_mapzen_android_lost_api_LocationListener_Handler")]
		public virtual void RemoveLocationUpdates (ILocationListener listener) { }

		[Register ("reportLocation", "(Lcom/mapzen/android/lost/internal/LocationEngine;Landroid/location/Location;)V", "GetReportLocation_Lcom_mapzen_android_lost_internal_LocationEngine_Landroid_location_Location_Handler")]
		public virtual void ReportLocation (LocationEngine engine, Location location) { }

		[Register ("requestLocationUpdates", "(Lcom/mapzen/android/lost/api/LocationRequest;Landroid/app/PendingIntent;)V", "GetRequestLocationUpdates_Lcom_mapzen_android_lost_api_LocationRequest_Landroid_app_PendingIntent_Handler")]
		public virtual void RequestLocationUpdates (LocationRequest request, PendingIntent callbackIntent) { }

		[Register ("requestLocationUpdates", "(Lcom/mapzen/android/lost/api/LocationRequest;Lcom/mapzen/android/lost/api/LocationListener;)V", "GetRequestLocationUpdates_Lcom_mapzen_android_lost_api_LocationRequest_Lcom_mapzen_android_lost_api_LocationListener_Handler")]
		public virtual void RequestLocationUpdates (LocationRequest request, ILocationListener listener) { }

		[Register ("requestLocationUpdates", "(Lcom/mapzen/android/lost/api/LocationRequest;Lcom/mapzen/android/lost/api/LocationListener;Landroid/os/Looper;)V", "GetRequestLocationUpdates_Lcom_mapzen_android_lost_api_LocationRequest_Lcom_mapzen_android_lost_api_LocationListener_Landroid_os_Looper_Handler")]
		public virtual void RequestLocationUpdates (LocationRequest request, ILocationListener listener, Looper looper) { }

		[Register ("setMockLocation", "(Landroid/location/Location;)V", "GetSetMockLocation_Landroid_location_Location_Handler")]
		public virtual void SetMockLocation (Location mockLocation) { }

		[Register ("setMockMode", "(Z)V", "GetSetMockMode_ZHandler")]
		public virtual void SetMockMode (bool isMockMode) { }

		[Register ("setMockTrace", "(Ljava/io/File;)V", "GetSetMockTrace_Ljava_io_File_Handler")]
		public virtual void SetMockTrace (File file) { }
	}
}
