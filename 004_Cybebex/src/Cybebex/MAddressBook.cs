/*
 * Loads every contact from the device address book, with aggregation preferred, into this list
 * once at construction, so later changes need a new instance. Load(id) queries the book directly
 * by ID.
 */
using System.Collections.Generic;
using System.Linq;
using Xamarin.Contacts;
using Android.App;

namespace Cybebex
{


    public class MAddressBook : List<Contact>
    {
        public AddressBook book;
        public bool PreferContactAggregation;
        internal bool LoadSupported;

        public MAddressBook()
        {
            book = new AddressBook(Application.Context)
            {
                PreferContactAggregation = true
            };
            if (book != null && book.Count() > 0)
            {
                AddRange(book.ToList());
            }
        }
        internal Contact Load(string id)
        {
            return book.Load(id);
        }
    }
}
