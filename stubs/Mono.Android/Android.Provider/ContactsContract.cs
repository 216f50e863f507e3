// Stand-in for Android's android.provider.ContactsContract: the contacts provider's uris, column names and
// mime types (content://com.android.contacts, served by ContactsProvider).
using System.IO;
using Android.Content;
using Android.Runtime;
using Uri = Android.Net.Uri;

namespace Android.Provider
{
	public enum PhoneDataKind { Custom = 0, Home = 1, Mobile = 2, Work = 3, FaxWork = 4, FaxHome = 5, Pager = 6, Other = 7 }

	[Register ("android/provider/ContactsContract", DoNotGenerateAcw = true)]
	public partial class ContactsContract : Java.Lang.Object
	{
		public const string Authority = "com.android.contacts";

		static Uri ContentOf (string path) => Uri.Parse ("content://" + Authority + "/" + path);

		public static partial class CommonDataKinds
		{
			public partial class GroupMembership
			{
				public const string ContentItemType = "vnd.android.cursor.item/group_membership";
				public static partial class InterfaceConsts { public const string GroupRowId = "data1"; }
			}

			public partial class Note { public const string ContentItemType = "vnd.android.cursor.item/note"; }

			public partial class Phone
			{
				public const string ContentItemType = "vnd.android.cursor.item/phone_v2";
				public static partial class InterfaceConsts
				{
					public const string Number = "data1", Type = "data2", Label = "data3";
				}
			}

			public partial class Photo
			{
				public const string ContentItemType = "vnd.android.cursor.item/photo";
				public static partial class PhotoColumns
				{
					public static partial class InterfaceConsts { public const string Data15 = "data15"; }
				}
			}

			public partial class StructuredName { public const string ContentItemType = "vnd.android.cursor.item/name"; }
		}

		public partial class Contacts
		{
			public static Uri ContentUri => ContentOf ("contacts");
			public static Uri ContentLookupUri => ContentOf ("contacts/lookup");

			public static Stream OpenContactPhotoInputStream (ContentResolver cr, Uri contactUri) =>
				Providers.Contacts.Photo (contactUri.LastPathSegment);

			public static partial class InterfaceConsts { public const string Lookup = "lookup"; }
		}

		public partial class Data
		{
			public static Uri ContentUri => ContentOf ("data");

			public static partial class InterfaceConsts
			{
				public const string Id = "_id", ContactId = "contact_id", RawContactId = "raw_contact_id", Lookup = "lookup",
					Mimetype = "mimetype", IsSuperPrimary = "is_super_primary", Data1 = "data1", Data2 = "data2", Data3 = "data3";
			}
		}

		public partial class Groups
		{
			public static Uri ContentUri => ContentOf ("groups");

			public static partial class InterfaceConsts
			{
				public const string Id = "_id", Title = "title", GroupVisible = "group_visible";
			}
		}

		public partial class PhoneLookup
		{
			public static Uri ContentFilterUri => ContentOf ("phone_lookup");

			public static partial class InterfaceConsts
			{
				public const string Id = "_id", DisplayName = "display_name", Lookup = "lookup", Number = "number", Type = "type";
			}
		}

		public partial class RawContacts
		{
			public static Uri ContentUri => ContentOf ("raw_contacts");

			public static partial class InterfaceConsts { public const string Id = "_id", ContactId = "contact_id"; }
		}

		public static partial class RawContactsColumns
		{
			public const string AccountName = "account_name", AccountType = "account_type";
		}
	}
}
