// Stand-in for Xamarin.Insights (crash and usage reporting to a web service): reports nothing.
namespace Xamarin
{
	public static class Insights
	{
		public static void Initialize (string apiKey, Android.Content.Context appContext) { }
	}
}
