// Stand-in for Android's android.os.Bundle: declared here only for the Mapbox binding's signatures.
// MINIMAL-DECL: owned by app
namespace Android.OS
{
	public partial class Bundle
	{
	}
}
