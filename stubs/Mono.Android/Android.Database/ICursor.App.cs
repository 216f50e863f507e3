// Stand-in for Android's android.database.Cursor as the app area returns it (ContentResolver.Query).
// MINIMAL-DECL: owned by device (this whole file)
using Android.Runtime;

namespace Android.Database
{
	[Register ("android/database/Cursor", "", "Android.Database.ICursorInvoker")]
	public partial interface ICursor : Java.IO.ICloseable
	{
	}
}
