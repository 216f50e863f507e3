// Stand-in for Xamarin.Mobile's Xamarin.Contacts: the address book over the phone's contacts, read through the
// ContentResolver (contacts and data tables) each time it is enumerated.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Graphics;
using Android.Provider;

namespace Xamarin.Contacts
{
	public enum PhoneType { Home, HomeFax, Work, WorkFax, Pager, Mobile, Other }

	public class Phone
	{
		public string Number { get; set; }
		public PhoneType Type { get; set; }
	}

	public class Email
	{
		public string Address { get; set; }
	}

	public class Organization
	{
		public string Name { get; set; }
	}

	public class Contact
	{
		readonly ContentResolver resolver;

		internal Contact (ContentResolver resolver) { this.resolver = resolver; }

		public string Id { get; internal set; }
		public string DisplayName { get; internal set; }
		public IEnumerable<Phone> Phones { get; internal set; }
		public IEnumerable<Email> Emails { get; internal set; }
		public IEnumerable<Organization> Organizations { get; internal set; }

		public Bitmap GetThumbnail ()
		{
			var photo = ContactsContract.Contacts.OpenContactPhotoInputStream (resolver,
				Android.Net.Uri.WithAppendedPath (ContactsContract.Contacts.ContentUri, Id));
			return photo == null ? null : BitmapFactory.DecodeStream (photo);
		}
	}

	public class AddressBook : IEnumerable<Contact>
	{
		readonly ContentResolver resolver;

		public AddressBook (Context context) { resolver = context.ContentResolver; }

		public bool PreferContactAggregation { get; set; }

		public Contact Load (string id) => Read ("_id=?", new[] { id }).FirstOrDefault ();

		public IEnumerator<Contact> GetEnumerator () => Read (null, null).GetEnumerator ();

		IEnumerator IEnumerable.GetEnumerator () => GetEnumerator ();

		List<Contact> Read (string selection, string[] args)
		{
			var contacts = new List<Contact> ();
			var c = resolver.Query (ContactsContract.Contacts.ContentUri, new[] { "_id", "display_name" }, selection, args, null);
			while (c != null && c.MoveToNext ()) {
				var contact = new Contact (resolver) { Id = c.GetString (0), DisplayName = c.GetString (1) };
				var rows = new List<(string mime, string data1, int data2)> ();
				var d = resolver.Query (ContactsContract.Data.ContentUri, new[] { "mimetype", "data1", "data2" }, "contact_id=?", new[] { contact.Id }, null);
				while (d != null && d.MoveToNext ())
					rows.Add ((d.GetString (0), d.GetString (1), d.GetInt (2)));
				d?.Close ();
				contact.Phones = rows.Where (r => r.mime == ContactsContract.CommonDataKinds.Phone.ContentItemType)
					.Select (r => new Phone { Number = r.data1, Type = PhoneTypeOf (r.data2) }).ToList ();
				contact.Emails = rows.Where (r => r.mime == "vnd.android.cursor.item/email_v2").Select (r => new Email { Address = r.data1 }).ToList ();
				contact.Organizations = rows.Where (r => r.mime == "vnd.android.cursor.item/organization")
					.Select (r => new Organization { Name = r.data1 }).ToList ();
				contacts.Add (contact);
			}
			c?.Close ();
			return contacts;
		}

		static PhoneType PhoneTypeOf (int kind) => kind switch {
			1 => PhoneType.Home, 2 => PhoneType.Mobile, 3 => PhoneType.Work, 4 => PhoneType.WorkFax, 5 => PhoneType.HomeFax,
			6 => PhoneType.Pager, _ => PhoneType.Other,
		};
	}
}
