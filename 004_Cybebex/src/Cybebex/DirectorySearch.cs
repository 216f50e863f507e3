/*
 * Keeps one device contact that represents the PBX switchboard, rewrites its name, number and
 * photo on demand, and reads and edits the call log and the address book. The switchboard contact
 * is recognised by a Note data row whose text equals CybebexGroupName.
 * VeriFySwitchBoardUserIdByNote finds it, CreateSwitchBoardUser makes it with that note when it is
 * missing, and its raw contact id is kept in the static SwitchBoardContactId that
 * UpdateSwitchBoardContact and UpdateSwitchBoardContactFastDialDDI filter on.
 * ChangePhoneBookContact starts the shared stopwatch and relabels the contact; FixCallLog later
 * deletes the newest call log row for the switchboard or DDI numbers, and insertPlaceholderCall
 * adds an outgoing row for the real number with the elapsed seconds. Several methods that touch
 * the contacts provider wait on, reset and then set the shared mre_Contacts event around their
 * query or batch.
 */
using Android.App;
using Android.Content;
using Android.Database;
using Android.OS;
using Android.Provider;
using Android.Graphics;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Android.Net;
using Android.Content.Res;
using Android.Database.Sqlite;
using System.Text;
using TeltaLix;
using GartaTec;
using Xamarin.Contacts;
using Java.Lang;



namespace Cybebex
{
    /// <summary>
    /// Every member is static, so the fields below are process-wide state shared by all callers. A
    /// method that changes SwitchBoardContactId, id_pre or id_post changes what every later call
    /// sees.
    /// </summary>
    class DirectorySearch
    {
        public static CursorLoader loader;
        static public bool bookpermission = true;
        /// <summary>
        /// The address book that the email and phone lookups enumerate and load from.
        /// GetLocalContactByEmail checks it for null and LoadSupported before use.
        /// </summary>
        public static MAddressBook book;
        /// <summary>
        /// Holds the last list passed to the one-argument UpdateSwitchBoardContactFastDialDDI
        /// overload. It is the same list reference, not a copy.
        /// </summary>
        static public List<string> fastdialddinrs;

        /// <summary>
        /// Maps an email address to the key that GetLocalContactByEmailOld passes to book.Load. The
        /// email is looked up exactly as given, without trimming or lower-casing.
        /// </summary>
        public static TeltaLix.OrderedDictionary<string, string> phonebookkeys;
        public static TeltaLix.OrderedDictionary<string, byte[]> phonebookpics;
        public static GartaTec.UserStatuses phonebooklist;

        /// <summary>
        /// Created signalled (true), so the first WaitOne returns at once. Callers wait for it,
        /// reset it while they query or apply a batch, and set it again, including in their catch
        /// and finally blocks; if a path returned without Set, every later waiter would block.
        /// </summary>
        public static System.Threading.ManualResetEvent mre_Contacts = new System.Threading.ManualResetEvent(true);
        /// <summary>
        /// Started by ChangePhoneBookContact and stopped by insertPlaceholderCall, which writes its
        /// elapsed time as the call duration. It is never reset here, so Start resumes from the
        /// time already accumulated.
        /// </summary>
        public static System.Diagnostics.Stopwatch stopwatch = new System.Diagnostics.Stopwatch();

        /// <summary>
        /// ConvertAndroidContactIdToXamarinContactId puts this prefix and id_post around a numeric
        /// id, and SetContactIdToXamarinMask can replace both at run time.
        /// </summary>
        public static string id_pre = "0r";
        public static string id_post = "4529553F4329374B3F27";

        /// <summary>
        /// Raw contact id of the switchboard contact, as text. It is set from the raw_contact_id
        /// column in VeriFySwitchBoardUserIdByNote or from the last uri segment in
        /// CreateSwitchBoardUser. Null or blank means it has not been resolved yet, and the update
        /// methods then call VeriFySwitchBoardUser first.
        /// </summary>
        public static string SwitchBoardContactId;
        public static string SwitchBoardLookupContactId;

        /// <summary>
        /// Group row id that SetCybebexGroupDisplay updates. 0 is also what GetCybebexMexGroupId
        /// returns when no group has the title CybebexGroupName.
        /// </summary>
        public static long SwitchBoardGroupId = 0;
        /// <summary>
        /// Serves two roles: it is the title of the contacts group, and it is the Note text written
        /// on the switchboard contact and searched for by VeriFySwitchBoardUserIdByNote and
        /// GetAllContactsWithDISA. Changing it means existing switchboard contacts are no longer
        /// found and a new one gets created.
        /// </summary>
        public static string CybebexGroupName = "Cybebex Pbx Mex";

        /// <summary>
        /// Used only by the one-argument UpdateSwitchBoardContactFastDialDDI overload; it must be
        /// assigned before that overload runs.
        /// </summary>
        public static Context context;
        /// <summary>
        /// Drawable resource ids. res_appicon is the photo given to a new or restored switchboard
        /// contact; res_user is the fallback photo when ChangePhoneBookContact finds none.
        /// </summary>
        public static int res_appicon;
        public static int res_user;

        public static string[] projection = new string[] { "_id", "display_name", "photo_id", "contact_presence", "contact_status", "contact_status_icon", "starred", "has_phone_number" };

        public static Android.Net.Uri uri = ContactsContract.Contacts.ContentUri;
        public static System.Threading.ManualResetEvent mre_dir = new System.Threading.ManualResetEvent(true);

        /// <summary>
        /// Builds a prefix match on the display name, doubling single quotes so the value stays
        /// inside the literal. For example, search "O'Ne" gives display_name like 'O''Ne%'. A null
        /// search gives display_name like '%', which matches any non-null name.
        /// </summary>
        private static string GetPhoneBookSQLSearchByName(string search)
        {
            return "display_name like '" + (search ?? string.Empty).Replace("'", "''") + "%'";
        }
        /// <summary>
        /// A selection that is true for every row.
        /// </summary>
        private static string GetPhoneBookSQLEveryBody()
        {
            return "1=1";
        }
        /// <summary>
        /// Same quoting as the name search, applied to in_visible_group. For example, "Sales" gives
        /// in_visible_group like 'Sales%'.
        /// </summary>
        private static string GetPhoneBookSQLSearchByGroup(string groupname)
        {
            return "in_visible_group like '" + (groupname ?? string.Empty).Replace("'", "''") + "%'"; ;
        }

        //http://stackoverflow.com/questions/3401579/get-filename-and-path-from-uri-from-mediastore
        [Obsolete("deprecated")]
        public static string GetPathToImageAlt(Android.Content.Context context, Android.Net.Uri uri)
        {
            // Resolves a file path for document-provider uris by mapping them onto the downloads
            // or media content uris and reading the _data column through GetDataColumn. It returns
            // an empty string when the uri is not a document uri, is on the external-storage
            // authority, or has any other authority. It returns null when the lookup runs but
            // finds no row.
            string path = string.Empty;
            // External-storage documents are skipped entirely, so they fall through to the empty
            // result.
            if (Android.Provider.DocumentsContract.IsDocumentUri(context, uri) &&
                !IsExternalStorageDocument(uri))
            {
                if (IsDownloadsDocument(uri))
                {
                    // A downloads document id is parsed as a long and appended to the public
                    // downloads uri. An id that is not numeric makes Convert.ToInt64 throw, and
                    // nothing here catches it.
                    string documentId = Android.Provider.DocumentsContract.GetDocumentId(uri);
                    Android.Net.Uri contentUri = ContentUris.WithAppendedId(
                            Android.Net.Uri.Parse("content://downloads/public_downloads"), System.Convert.ToInt64(documentId));

                    path = GetDataColumn(context, contentUri, null, null);
                }
                else if (IsMediaDocument(uri))
                {
                    // A media document id has the form type:number. For example, "image:1234"
                    // splits into type "image" and selectionArgs ["1234"], so the query becomes
                    // Images external content with _id=1234.
                    string[] split = Android.Provider.DocumentsContract.GetDocumentId(uri).Split(':');
                    string type = split[0];

                    // Stays null when the type is not image, video or audio, and that null uri is
                    // passed on to GetDataColumn.
                    Android.Net.Uri contentUri = null;
                    if ("image".Equals(type))
                    {
                        contentUri = Android.Provider.MediaStore.Images.Media.ExternalContentUri;
                    }
                    else if ("video".Equals(type))
                    {
                        contentUri = Android.Provider.MediaStore.Video.Media.ExternalContentUri;
                    }
                    else if ("audio".Equals(type))
                    {
                        contentUri = Android.Provider.MediaStore.Audio.Media.ExternalContentUri;
                    }

                    string selection = "_id=?";
                    string[] selectionArgs = new string[] { split[1] };

                    path = GetDataColumn(context, contentUri, selection, selectionArgs);

                }
            }

            return path;
        }

        /// <summary>
        /// Queries only the _data column of uri with the given selection and returns that column
        /// from the first row. It returns null when the cursor is null or empty. The cursor is
        /// closed in finally, even when the value is returned from inside the try.
        /// </summary>
        [Obsolete("deprecated")]
        public static string GetDataColumn(Android.Content.Context context, Android.Net.Uri uri, string selection, string[] selectionArgs)
        {
            ICursor cursor = null;
            string column = "_data";
            string[] projection = { column };

            try
            {
                cursor = context.ContentResolver.Query(uri, projection, selection, selectionArgs, null);
                if (cursor != null && cursor.MoveToFirst())
                {
                    // GetColumnIndexOrThrow throws if the provider does not expose _data; that
                    // exception propagates to the caller after the finally block closes the
                    // cursor.
                    int column_index = cursor.GetColumnIndexOrThrow(column);
                    return cursor.GetString(column_index);
                }
            }
            finally
            {
                if (cursor != null)
                    cursor.Close();
            }
            return null;
        }

        /// <summary>
        /// Each authority check calls Equals on the literal, so a uri with a null authority simply
        /// yields false instead of throwing.
        /// </summary>
        public static bool IsExternalStorageDocument(Android.Net.Uri uri)
        {
            return "com.android.externalstorage.documents".Equals(uri.Authority);
        }

        public static bool IsDownloadsDocument(Android.Net.Uri uri)
        {
            return "com.android.providers.downloads.documents".Equals(uri.Authority);
        }

        public static bool IsMediaDocument(Android.Net.Uri uri)
        {
            return "com.android.providers.media.documents".Equals(uri.Authority);
        }

        /**
 * @param uri The Uri to check.
 * @return Whether the Uri authority is Google Photos.
 */
        public static bool IsGooglePhotosUri(Android.Net.Uri uri)
        {
            return "com.google.android.apps.photos.content".Equals(uri.Authority);
        }


        /// <summary>
        /// Reads the column named by type from the first row of a managed query. The context is
        /// cast to Activity, so passing any other Context throws InvalidCastException. The result
        /// is an empty string only when the cursor is null.
        /// </summary>
        [Obsolete("deprecated")]
        public static string GetPathToImageAlt2(Context context, Android.Net.Uri uri, string type)
        {
            string path = string.Empty;
            string[] projection = { type };

            using (ICursor cursor = ((Activity)context).ManagedQuery(uri, projection, null, null, null))
            {
                if (cursor != null)
                {
                    int columnIndex = cursor.GetColumnIndexOrThrow(type);
                    cursor.MoveToFirst();
                    path = cursor.GetString(columnIndex);
                }
            }

            return path;
        }
        /// <summary>
        /// Tries two strategies, and their order depends on AndroidHelpers.isKitKat. When the flag
        /// is set, the document-provider mapping goes first and the plain column query is the
        /// fallback; otherwise the plain query goes first. The second strategy runs only when the
        /// first gives null, empty or whitespace.
        /// </summary>
        [Obsolete("deprecated")]
        public static string GetPathToImage(Context context, Android.Net.Uri uri, string type = MediaStore.Images.Media.InterfaceConsts.Data)
        {
            string ret2 = null;
            if (AndroidHelpers.isKitKat)
            {
                ret2 = GetPathToImageAlt(context, uri);
                if (string.IsNullOrWhiteSpace(ret2))
                    ret2 = GetPathToImageAlt2(context, uri, type);
            }
            else
            {
                ret2 = GetPathToImageAlt2(context, uri, type);
                if (string.IsNullOrWhiteSpace(ret2))
                    ret2 = GetPathToImageAlt(context, uri);
            }

            // Both the input uri and the resolved path, which may be null, are written to the log.
            Logging.WriteLogEntry(uri.ToString());
            Logging.WriteLogEntry(ret2);
            return ret2;
        }



        /// <summary>
        /// Returns true for an empty organization filter. Otherwise it compares only the contact's
        /// first Organization name with the filter, ignoring case. For example, filter "Acme"
        /// matches a first organization "ACME" but not one listed second. A contact with no
        /// organizations never matches a non-empty filter.
        /// </summary>
        public static bool IsInGroup(Xamarin.Contacts.Contact c, string organization)
        {
            if (organization.Equals(""))
                return true;

            if (c.Organizations != null && c.Organizations.Count() > 0)
            {
                Organization org = c.Organizations.First();
                if (org != null && org.Name != null && org.Name.ToLower().Equals(organization.ToLower()))
                    return true;
                else
                    return false;
            }
            else
                return false;
        }
        /// <summary>
        /// True when the contact's Phones collection is non-null and holds at least one entry.
        /// </summary>
        public static bool HasPhoneNumber(Xamarin.Contacts.Contact c)
        {
            if (c.Phones != null && c.Phones.Count() > 0)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Finds a contact through the phonebookkeys map and loads it by key from book. It returns
        /// null for a null email, when the book cannot load, or when the email is not a key.
        /// </summary>
        public static Xamarin.Contacts.Contact GetLocalContactByEmailOld(string emailin)
        {
            if (emailin == null) return null;
            if (!book.LoadSupported)
                return null;

            if (phonebookkeys.ContainsKey(emailin))
            {
                string key = phonebookkeys[emailin];
                return book.Load(key);
            }
            return null;
        }
        public static Xamarin.Contacts.Contact GetLocalContactByEmail(string emailin)
        {
            if (emailin == null) return null;
            emailin = emailin.Trim().ToLower();
            if (book == null || !book.LoadSupported)
                return null;

            foreach (var c in book)
            {
                if (c.Emails != null && c.Emails.Count() > 0)
                {
                    foreach (Email e in c.Emails)
                    {
                        if (e.Address != null && e.Address.ToLower().Equals(emailin))
                        {
                            return c;
                        }
                    }
                }
            }
            return null;
        }
        /// <summary>
        /// Wraps the email lookup and turns the found contact and its thumbnail into a UserStatus
        /// through ConfClass.CreateUser. It returns null when no contact has that address.
        /// </summary>
        public static MobComm.UserStatus GetPhonebookContactByEmail(string emailin)
        {
            Xamarin.Contacts.Contact xc = DirectorySearch.GetLocalContactByEmail(emailin);
            if (xc != null)
            {
                return ConfClass.CreateUser(xc, AndroidHelpers.GetXamarinContactThumbnail(xc));
            }
            return null;
        }
        /// <summary>
        /// Writes bytes as the photo row of raw contact personId. It first looks for an existing
        /// Photo data row for that raw contact: when one exists, that row is updated by _id;
        /// otherwise a new row is inserted. Null bytes only log and return. Every exception is
        /// logged and swallowed, so callers get no signal of failure.
        /// </summary>
        public static void setContactPhoto(Context context, byte[] bytes, string personId)
        {
            if (bytes == null)
            {
                Logging.WriteLogEntry("setContactPhoto No image");
                return;
            }

            /* Save image in contact */
            ContentResolver resolver = null;
            ICursor cursor = null;
            try
            {
                Logging.WriteLogEntry("setContactPhoto Switchboard id: " + personId);
                ContentValues agueda_values = new ContentValues();
                int pictureRowId = -1;


                resolver = context.ContentResolver;

                // Get Row id from Contact Photo
                string photo_select = "raw_contact_id = ? AND mimetype=='" + ContactsContract.CommonDataKinds.Photo.ContentItemType + "'";
                // The selection keeps only rows of the photo mimetype for this raw contact, so at
                // most the first matching row id is used.
                cursor = resolver.Query(
                    ContactsContract.Data.ContentUri,
                    null,
                    photo_select,
                    new string[] { personId },
                    null);

                // pictureRowId stays -1 when no photo row exists, which selects the insert branch
                // below.
                int idIdx = cursor.GetColumnIndexOrThrow(ContactsContract.Data.InterfaceConsts.Id);
                if (cursor.MoveToFirst())
                    pictureRowId = cursor.GetInt(idIdx);
                cursor.Close();

                // Data15 is the blob column that holds the image bytes in a photo row.
                // IsSuperPrimary 1 marks the row as the primary data row of its kind.
                agueda_values.Put(ContactsContract.Data.InterfaceConsts.RawContactId, personId);
                agueda_values.Put(ContactsContract.Data.InterfaceConsts.IsSuperPrimary, 1);
                agueda_values.Put(ContactsContract.CommonDataKinds.Photo.PhotoColumns.InterfaceConsts.Data15, bytes);
                agueda_values.Put(ContactsContract.Data.InterfaceConsts.Mimetype, ContactsContract.CommonDataKinds.Photo.ContentItemType);

                // For example, an existing photo row with _id 88 gives an update with selection
                // "_id = 88"; with no row, a fresh photo row is inserted for personId.
                if (pictureRowId >= 0)
                {
                    int chf = resolver.Update(ContactsContract.Data.ContentUri, agueda_values, "_id = " + pictureRowId, null);
                    Logging.WriteLogEntry("Updated photo res: " + chf);
                }
                else
                {
                    resolver.Insert(ContactsContract.Data.ContentUri, agueda_values);
                }
            }
            catch (System.Exception e)
            {
                Logging.WriteLogEntry(e, "SetContactPhoto");
            }
            finally
            {
                if (cursor != null)
                    cursor.Close();
            }
        }





        /// <summary>
        /// Convenience overload: it stores the list in fastdialddinrs and applies it using the
        /// static context field. The success flag and error text of the full overload are
        /// discarded.
        /// </summary>
        public static void UpdateSwitchBoardContactFastDialDDI(List<string> fastdialddi)
        {
            string errmsg = string.Empty;
            fastdialddinrs = fastdialddi;
            UpdateSwitchBoardContactFastDialDDI(context, fastdialddi, ref errmsg);
        }
        /// <summary>
        /// Replaces the fast-dial numbers on the switchboard contact. For each number it queues a
        /// delete of the existing phone row labelled FastdialN, followed by an insert of a new
        /// custom-typed phone row with that label, and then applies all the operations as one
        /// batch. It returns false with errmsg set when the switchboard contact cannot be verified
        /// or the batch throws.
        /// </summary>
        public static bool UpdateSwitchBoardContactFastDialDDI(Context context, List<string> fastdialddi, ref string errmsg)
        {
            // Resolves the switchboard contact on first use; all selections below use
            // SwitchBoardContactId as the raw contact id.
            if (SwitchBoardContactId == null || SwitchBoardContactId.Trim().Equals(""))
            {
                if (!VeriFySwitchBoardUser(context, ref errmsg))
                    return false;
            }
            List<ContentProviderOperation> ops = new List<ContentProviderOperation>();
            try
            {
                Logging.WriteLogEntry("UpdateSwitchBoardContactFastDialDDI with id " + SwitchBoardContactId);
                // Matches phone rows of this raw contact by type and by Data3, the label column,
                // so only rows carrying this exact FastdialN label are deleted.
                string where2 = ContactsContract.Data.InterfaceConsts.RawContactId + " = ? AND " +
                    ContactsContract.Data.InterfaceConsts.Mimetype + " = ? AND " +
                    ContactsContract.CommonDataKinds.Phone.InterfaceConsts.Type + " = ? AND "
                    + ContactsContract.Data.InterfaceConsts.Data3 + " = ?";

                ContentProviderResult[] res = null;
                int i = 1;
                // Numbering starts at 1. For example, ["100", "200"] deletes and reinserts
                // Fastdial1 = 100 and Fastdial2 = 200. Only labels 1 to the list count are
                // touched, and an empty list applies an empty batch.
                foreach (string fd in fastdialddi)
                {
                    ops.Add(ContentProviderOperation.NewDelete(ContactsContract.Data.ContentUri).WithSelection(where2, new string[] { SwitchBoardContactId, ContactsContract.CommonDataKinds.Phone.ContentItemType, ((int)PhoneDataKind.Custom).ToString(), "Fastdial" + i.ToString() }).Build());
                    ops.Add(ContentProviderOperation.NewInsert(ContactsContract.Data.ContentUri)
.WithValue(ContactsContract.Data.InterfaceConsts.RawContactId, SwitchBoardContactId)
.WithValue(ContactsContract.Data.InterfaceConsts.Mimetype, ContactsContract.CommonDataKinds.Phone.ContentItemType)
.WithValue(ContactsContract.CommonDataKinds.Phone.InterfaceConsts.Type, ((int)PhoneDataKind.Custom))
.WithValue(ContactsContract.CommonDataKinds.Phone.InterfaceConsts.Number, fd)
.WithValue(ContactsContract.CommonDataKinds.Phone.InterfaceConsts.Label, "Fastdial" + i.ToString())
.Build());
                    i++;
                }

                // Waits for other contact work to finish, then closes the gate while the batch
                // runs.
                mre_Contacts.WaitOne();
                mre_Contacts.Reset();


                // The deletes and inserts go to the provider together in one ApplyBatch call, in
                // the order they were queued, so each delete runs before its matching insert.
                res = context.ContentResolver.ApplyBatch(ContactsContract.Authority, ops);
                mre_Contacts.Set();

                if (res != null && res.Count() > 0)
                {
                    Logging.WriteLogEntry("ContentProviderResult " + res[0].ToString() + " rows affected");
                }
            }
            catch (Android.OS.RemoteException e)
            {
                errmsg = e.ToString();
                mre_Contacts.Set();
                return false;

            }
            catch (Android.Content.OperationApplicationException e)
            {
                errmsg = e.ToString();
                mre_Contacts.Set();
                return false;
            }
            catch (System.Exception e)
            {
                errmsg = e.ToString();
                mre_Contacts.Set();
                return false;
            }
            finally
            {
                ops.Clear();
                ops = null;
                mre_Contacts.Set();
            }


            Logging.WriteLogEntry("UpdateSwitchBoardContactFastDialDDI with id " + SwitchBoardContactId + " Done!");
            return true;
        }
        /// <summary>
        /// Rewrites the switchboard contact's structured name and its custom phone row labelled
        /// Work, then replaces its photo when a bitmap is given. It is used both to show the
        /// dialled party (ChangePhoneBookContact) and to restore the defaults
        /// (RevertPhoneBookContact with restore true). It returns false and logs on any exception
        /// from the batch.
        /// </summary>
        public static bool UpdateSwitchBoardContact(Context context, string famname, string givenname, Bitmap bitmap, string disatotnumber, bool restore, ref string errmsg)
        {
            if (SwitchBoardContactId == null || SwitchBoardContactId.Trim().Equals(""))
            {
                if (!VeriFySwitchBoardUser(context, ref errmsg))
                    return false;
            }
            string errtext = string.Empty;
            // The default number is the SWTBNR setting followed by DTMFP, for example "0812345" +
            // "#" gives "0812345#".
            string bnr = ConfClass.GetConfString("SWTBNR") + ConfClass.GetConfString("DTMFP");
            // When MexType is 2 or USEKEYPAD is set, a non-blank disatotnumber replaces the
            // default number. This applies only when not restoring, so a restore always writes the
            // configured switchboard number.
            if (ConfClass.MexType == 2 || StringExtensions.GetConfBool("USEKEYPAD"))
            {
                if (!restore)
                {
                    if(!disatotnumber.Trim().Equals(""))
                    {
                        Logging.WriteLogEntry("UpdateSwitchBoardContact Blackberry set number to exact dtmf string" + disatotnumber);
                        bnr = disatotnumber;
                    }
                }
            }

            if (restore)
            {
                Logging.WriteLogEntry("UpdateSwitchBoardContact restoring");
            }

            Logging.WriteLogEntry("UpdateSwitchBoardContact with id " + SwitchBoardContactId + " name   " + famname + " " + givenname + " number:" + bnr);
            List<ContentProviderOperation> ops = new List<ContentProviderOperation>();

            // Selects the structured-name row of the switchboard raw contact.
            string where = ContactsContract.Data.InterfaceConsts.RawContactId + " = ? AND " +
                ContactsContract.Data.InterfaceConsts.Mimetype + " = ?";

            string[] args = { SwitchBoardContactId, ContactsContract.CommonDataKinds.StructuredName.ContentItemType };

            string where2 = ContactsContract.Data.InterfaceConsts.RawContactId + " = ? AND " +
                ContactsContract.Data.InterfaceConsts.Mimetype + " = ? AND " +
                ContactsContract.CommonDataKinds.Phone.InterfaceConsts.Type + " = ? AND "
                + ContactsContract.Data.InterfaceConsts.Data3 + " = ?";

            // Selects only the phone row whose type equals the integer of PhoneDataKind.Custom and
            // whose label (Data3) is "Work"; the Fastdial and other labelled rows are left alone.
            string[] args2 = { SwitchBoardContactId, ContactsContract.CommonDataKinds.Phone.ContentItemType, ((int)PhoneDataKind.Custom).ToString(), "Work" };

            // A blank number is only logged; the batch below still runs and writes it.
            if (string.IsNullOrWhiteSpace(bnr))
            {
                Logging.WriteLogEntry("Break");
            }
            // In a structured-name row, Data3 is the family name and Data2 is the given name, so
            // famname and givenname land there in that order.
            ops.Add(ContentProviderOperation.NewUpdate(
                ContactsContract.Data.ContentUri)
                .WithSelection(
                    where,
                    args)
                    .WithValue(ContactsContract.Data.InterfaceConsts.Data3, famname)
                            .WithValue(ContactsContract.Data.InterfaceConsts.Data2, givenname)
                    .Build()
                    );

            // Writes the number, type 0 and label "Work". Because the label is rewritten to
            // "Work", args2 keeps matching this row on the next call.
            ops.Add(ContentProviderOperation.NewUpdate(
              ContactsContract.Data.ContentUri)
              .WithSelection(
                  where2,
                  args2)
                  .WithValue(ContactsContract.Data.InterfaceConsts.Data1, bnr)
                  .WithValue(ContactsContract.Data.InterfaceConsts.Data2, 0)
                          .WithValue(ContactsContract.Data.InterfaceConsts.Data3, "Work")
                  .Build()
                  );

            ContentProviderResult[] res = null;
            try
            {
                // Waits for other contact work, then closes the gate while the batch runs; the
                // gate is set again right after, before the photo write.
                mre_Contacts.WaitOne();
                mre_Contacts.Reset();

                res = context.ContentResolver.ApplyBatch(ContactsContract.Authority, ops);
                mre_Contacts.Set();
                // The photo is written only when the batch returned at least one result, and
                // setContactPhoto runs after the gate has been released.
                if (res != null && res.Count() > 0)
                {
                    Logging.WriteLogEntry("ContentProviderResult " + res[0].ToString() + " rows affected");
                    if (bitmap != null)
                        setContactPhoto(context, bitmap.ToByteArray(), SwitchBoardContactId);
                }

            }
            catch (Android.OS.RemoteException e)
            {
                errtext = e.ToString();
                mre_Contacts.Set();
                Logging.WriteLogEntry("UpdateSwitchBoardContact with id " + SwitchBoardContactId + " RemoteException   " + errtext);
                return false;

            }
            catch (Android.Content.OperationApplicationException e)
            {
                errtext = e.ToString();
                mre_Contacts.Set();
                Logging.WriteLogEntry("UpdateSwitchBoardContact with id " + SwitchBoardContactId + " OperationApplicationException   " + errtext);
                return false;
            }
            catch (System.Exception e)
            {
                errtext = e.ToString();
                mre_Contacts.Set();
                Logging.WriteLogEntry("UpdateSwitchBoardContact with id " + SwitchBoardContactId + " Exception   " + errtext);
                return false;
            }
            finally
            {
                ops.Clear();
                ops = null;
                mre_Contacts.Set();
            }


            Logging.WriteLogEntry("UpdateSwitchBoardContact with id " + SwitchBoardContactId + " name   " + famname + " " + givenname + " number:" + bnr + " Done");
            return true;
        }
        /// <summary>
        /// Clears the current-call fields in ConfClass, deletes the newest call log row for the
        /// switchboard or DDI numbers, and then inserts an outgoing row for correctnumber named
        /// after the saved call text. The delete runs even when correctnumber is blank, and the
        /// method then returns false without inserting.
        /// </summary>
        public static bool FixCallLog(Context context, string correctnumber, ref string errmsg)
        {
            // The call text is read before the fields are cleared, because it becomes the cached
            // name of the inserted row.
            string txt = ConfClass.currentcalltext;
            ConfClass.currentcalltext = "";
            ConfClass.currentcallnumber = "";
            ConfClass.currentcalluser = null;
            ConfClass.currentdialingdirection = 0;
            ConfClass.currentmenu = null;
            // When no matching row is found, deleteLastCallLog returns false and nothing is
            // inserted.
            if (!deleteLastCallLog(context, ref errmsg))
                return false;
            if (string.IsNullOrWhiteSpace(correctnumber))
                return false;
            if (!insertPlaceholderCall(context, correctnumber, txt, ref errmsg))
                return false;

            return true;
        }

        /// <summary>
        /// Reads up to GartaTec.LocalCallLog.MAXCALLOG call log rows, newest first, into items
        /// keyed by their date in milliseconds. Rows with neither a name nor a number are skipped,
        /// as are rows whose number starts with the configured SWTBNR. On an exception, errmsg is
        /// set and the items read so far are returned.
        /// </summary>
        public static TeltaLix.OrderedDictionary<long, CallLogItem> GetLocalCallLog(Context context, ref string errmsg)
        {


            ICursor cursor = null;
            CallLogItem itm;
            TeltaLix.OrderedDictionary<long, CallLogItem> callogitems = new TeltaLix.OrderedDictionary<long, CallLogItem>();
            callogitems = new TeltaLix.OrderedDictionary<long, CallLogItem>();
            // The row limit is appended to the sort order, so with MAXCALLOG 50 the sort string is
            // "date DESC LIMIT 50".
            cursor = context.ContentResolver.Query(CallLog.Calls.ContentUri, null, null, null, "date DESC LIMIT " + (GartaTec.LocalCallLog.MAXCALLOG).ToString());
            try
            {
                while (cursor.MoveToNext())
                {
                    itm = new CallLogItem();
                    // Type is fixed at 1 for every row read here.
                    itm.Type = 1;
                    // Each column is read in its own try, so a column the provider lacks is logged
                    // and leaves that field at its default while the row is still processed.
                    try
                    {
                        itm.rowid = cursor.GetInt(cursor.GetColumnIndexOrThrow("_id"));
                    }
                    catch (IllegalArgumentException e)
                    {
                        Logging.WriteLogEntry(e, "GetLocalCallLog rowid");
                    }

                    try
                    {
                        itm.datemsepoch = cursor.GetLong(cursor.GetColumnIndexOrThrow("date"));
                    }
                    catch (IllegalArgumentException e)
                    {
                        Logging.WriteLogEntry(e, "GetLocalCallLog datemsepoch");
                    }
                    
                   
                    try
                    {
                        itm.DisplayName = cursor.GetString(cursor.GetColumnIndexOrThrow("name"));
                    }
                    catch (IllegalArgumentException e)
                    {
                        Logging.WriteLogEntry(e, "GetLocalCallLog DisplayName");
                    }
                    
                   

                    try
                    {
                        itm.Number = cursor.GetString(cursor.GetColumnIndexOrThrow("number"));
                        
                    }
                    catch (IllegalArgumentException e)
                    {
                        Logging.WriteLogEntry(e, "GetLocalCallLog Number");
                    }

                    try
                    {
                        itm.NumberLabel = cursor.GetString(cursor.GetColumnIndexOrThrow("numberlabel"));
                    }
                    catch (IllegalArgumentException e)
                    {
                        Logging.WriteLogEntry(e, "GetLocalCallLog NumberLabel: " + e.Message);
                    }
                    try
                    {
                        itm.DurationSeconds = cursor.GetLong(cursor.GetColumnIndexOrThrow("duration"));
                    }
                    catch (IllegalArgumentException e)
                    {
                        Logging.WriteLogEntry("GetLocalCallLog DurationSeconds: " + e.Message);
                    }

                    
                    Logging.WriteLogEntry("Checking item: " + itm.rowid);
                    // dircode stays 0 when the type column is missing, and a value that matches
                    // none of the three call types maps to NonCategorized.
                    int dircode = 0;
                    try
                    {
                        dircode = cursor.GetInt(cursor.GetColumnIndexOrThrow("type"));
                    }
                    catch (IllegalArgumentException e)
                    {
                        Logging.WriteLogEntry("GetLocalCallLog type: " + e.Message);
                    }
                    switch (dircode)
                    {
                        case (int)CallLog.Calls.IncomingType:
                            itm.Direction = (int)CallLogStatus.Incoming;
                            break;
                        case (int)CallLog.Calls.OutgoingType:
                            itm.Direction = (int)CallLogStatus.Outgoing;
                            break;
                        case (int)CallLog.Calls.MissedType:
                            itm.Direction = (int)CallLogStatus.NoAnswer;
                            break;
                        default:
                            itm.Direction = (int)CallLogStatus.NonCategorized;
                            break;


                    }


                    // Keeps the row when either the name or the number is non-blank.
                    if ((itm.DisplayName != null && !itm.DisplayName.Trim().Equals("")) || (itm.Number != null && !itm.Number.Trim().Equals("")))
                    {
                        string namn = "";
                        // With no name, the number is copied into DisplayName. namn stays empty in
                        // that case, so the log line shows an empty name.
                        if (itm.DisplayName != null && !itm.DisplayName.Trim().Equals(""))
                        {
                            namn = itm.DisplayName;
                        }
                        else
                            if (itm.Number != null)
                            {
                                itm.DisplayName = itm.Number;
                            }

                        Logging.WriteLogEntry("Adding item: " + namn);

                        // Calls placed to numbers starting with the switchboard number are left
                        // out. For example, with SWTBNR "0812" the number "0812345#99" is dropped,
                        // while "0701234" is kept. When SWTBNR is empty, no row is filtered.
                        if (itm.Number != null && (string.IsNullOrEmpty(ConfClass.GetConfString("SWTBNR")) || !itm.Number.StartsWith(ConfClass.GetConfString("SWTBNR"))))
                        {
                            // The key is the call time in milliseconds, so each row's date becomes
                            // its identity in the result.
                            callogitems.Add(itm.datemsepoch, itm);
                        }
                    }
                    else
                    {
                        Logging.WriteLogEntry("GetLocalCallLog skipped item: " + itm.rowid);
                    }

                }
            
            }
            catch (System.Exception e)
            {
                Logging.WriteLogEntry("GetLocalCallLog + " + e.Message);
                errmsg = e.Message;
             
            }
            finally
            {
                if (cursor != null && !cursor.IsClosed)
                {
                    cursor.Close();
                }
                cursor = null;
            }

            return callogitems;
        }
        /// <summary>
        /// Variant that fills the ref dictionary and reports success as a bool. It reads and
        /// filters rows the same way as GetLocalCallLog, except that the switchboard-prefix test
        /// has no empty-setting guard.
        /// </summary>
        public static bool GetLocalCallLogOld(Context context, ref TeltaLix.OrderedDictionary<long, CallLogItem> callogitems, ref string errmsg)
        {
            

            ICursor cursor = null;
            bool validretval = false;
            CallLogItem itm;
            // The caller's dictionary reference is replaced with a new one, so any entries it held
            // before are not kept.
            callogitems = new TeltaLix.OrderedDictionary<long, CallLogItem>();
            cursor = context.ContentResolver.Query(CallLog.Calls.ContentUri, null, null, null, "date DESC LIMIT " + (GartaTec.LocalCallLog.MAXCALLOG).ToString());
            try
            {
                while (cursor.MoveToNext())
                {


                    validretval = true;
                    itm = new CallLogItem();
                    int nrtype = 1;
                    itm.Type = nrtype;
                    try
                    {
                        itm.rowid = cursor.GetInt(cursor.GetColumnIndexOrThrow("_id"));
                    }
                    catch (IllegalArgumentException e)
                    {
                        Logging.WriteLogEntry("GetLocalCallLog rowid: " + e.Message);
                    }
                    try
                    {
                        itm.datemsepoch = cursor.GetLong(cursor.GetColumnIndexOrThrow("date"));
                    }
                    catch (IllegalArgumentException e)
                    {
                        Logging.WriteLogEntry("GetLocalCallLog datemsepoch: " + e.Message);
                    }
                    try
                    {
                        itm.DisplayName = cursor.GetString(cursor.GetColumnIndexOrThrow("name"));
                    }
                    catch (IllegalArgumentException e)
                    {
                        Logging.WriteLogEntry("GetLocalCallLog DisplayName: " + e.Message);
                    }
                    try
                    {
                        itm.Number = cursor.GetString(cursor.GetColumnIndexOrThrow("number"));
                    }
                    catch (IllegalArgumentException e)
                    {
                        Logging.WriteLogEntry("GetLocalCallLog Number: " + e.Message);
                    }

                    try
                    {
                        itm.NumberLabel = cursor.GetString(cursor.GetColumnIndexOrThrow("numberlabel"));
                    }
                    catch (IllegalArgumentException e)
                    {
                        Logging.WriteLogEntry("GetLocalCallLog NumberLabel: " + e.Message);
                    }

                    try
                    {
                        itm.DurationSeconds = cursor.GetLong(cursor.GetColumnIndexOrThrow("duration"));
                    }
                    catch (IllegalArgumentException e)
                    {
                        Logging.WriteLogEntry("GetLocalCallLog DurationSeconds: " + e.Message);
                    }


                    Logging.WriteLogEntry("Checking item: " + itm.rowid);
                    int dircode = 0;
                    try
                    {
                        dircode = cursor.GetInt(cursor.GetColumnIndexOrThrow("type"));
                    }
                    catch (IllegalArgumentException e)
                    {
                        Logging.WriteLogEntry("GetLocalCallLog type: " + e.Message);
                    }
                    switch (dircode)
                    {
                        case (int)CallLog.Calls.IncomingType:
                            itm.Direction = (int)CallLogStatus.Incoming;
                            break;
                        case (int)CallLog.Calls.OutgoingType:
                            itm.Direction = (int)CallLogStatus.Outgoing;
                            break;
                        case (int)CallLog.Calls.MissedType:
                            itm.Direction = (int)CallLogStatus.NoAnswer;
                            break;
                        default:
                            itm.Direction = (int)CallLogStatus.NonCategorized;
                            break;
                    }


                    if ((itm.DisplayName != null && !itm.DisplayName.Trim().Equals("")) || (itm.Number != null && !itm.Number.Trim().Equals("")))
                    {
                        string namn = "";
                        if (itm.DisplayName != null && !itm.DisplayName.Trim().Equals(""))
                        {
                            namn = itm.DisplayName;
                        }
                        else if (itm.Number != null)
                        {
                            itm.DisplayName = itm.Number;
                        }

                        Logging.WriteLogEntry("Adding item: " + namn);

                        // With no empty check, an SWTBNR of "" makes StartsWith true for every
                        // number, so no row is added.
                        if (itm.Number != null && !itm.Number.StartsWith(ConfClass.GetConfString("SWTBNR")))
                        {
                            callogitems.Add(itm.datemsepoch, itm);
                        }
                    }
                    else
                    {
                        Logging.WriteLogEntry("GetLocalCallLog skipped item: " + itm.rowid);
                    }
                }
                // Reaching this line means the whole cursor was read, so true is returned even
                // when no row was added.
                validretval = true;
            }
            catch (System.Exception e)
            {
                Logging.WriteLogEntry("GetLocalCallLog + " + e.Message);
                errmsg = e.Message;
                validretval = false;
            }
            finally
            {
                if (cursor != null && !cursor.IsClosed)
                {
                    cursor.Close();
                }
                cursor = null;
            }
            return validretval;
        }


        /// <summary>
        /// Finds the newest call log row whose number equals the switchboard number, the customer
        /// main number or the user's extension DDI (each in raw form and in MobComm.FixNumber form)
        /// and deletes only that row. It returns true only when such a row was found and deleted;
        /// errors are logged, copied to errmsg and give false.
        /// </summary>
        public static bool deleteLastCallLog(Context context, ref string errmsg)
        {

            ICursor cursor = null;
            bool validretval = false;
            try
            {

                List<string> numbers = new List<string>();
                List<string> qmarks = new List<string>();
                string ddi = StringExtensions.GetConfString("CUSTOMERMAINNUMBER");
                string switchboard = StringExtensions.GetConfString("SWTBNR");
                // Each configured number adds two values and two placeholders. For example, a
                // switchboard number alone gives the selection "number IN(?,?) " with the raw
                // number and its FixNumber form as arguments.
                if (!string.IsNullOrWhiteSpace(switchboard))
                {
                    numbers.Add(switchboard);
                    qmarks.Add("?");

                    numbers.Add(MobComm.FixNumber(switchboard
                        , StringExtensions.GetConfString("LA"),
                         StringExtensions.GetConfString("CCODE"),
                         StringExtensions.GetConfString("AREACODEREMOVE"),
                     StringExtensions.GetConfString("IDDCODE"),
                     "IS".ToInt(), false));
                    qmarks.Add("?");
                }
                if (!string.IsNullOrWhiteSpace(ddi))
                {
                    numbers.Add(ddi);
                    qmarks.Add("?");
                    numbers.Add(MobComm.FixNumber(ddi
                        , StringExtensions.GetConfString("LA"),
                         StringExtensions.GetConfString("CCODE"),
                         StringExtensions.GetConfString("AREACODEREMOVE"),
                     StringExtensions.GetConfString("IDDCODE"),
                     "IS".ToInt(), false));
                    qmarks.Add("?");
                }

                if (StatusDataHandler.myuserstatus != null && !string.IsNullOrWhiteSpace(StatusDataHandler.myuserstatus.ExtensionDDI))
                {
                    numbers.Add(StatusDataHandler.myuserstatus.ExtensionDDI);
                    qmarks.Add("?");

                    numbers.Add(MobComm.FixNumber(StatusDataHandler.myuserstatus.ExtensionDDI
                        , StringExtensions.GetConfString("LA"),
                         StringExtensions.GetConfString("CCODE"),
                         StringExtensions.GetConfString("AREACODEREMOVE"),
                     StringExtensions.GetConfString("IDDCODE"),
                     "IS".ToInt(), false));
                    qmarks.Add("?");
                }


                // The selection arguments are bound to the ? placeholders in the order they were
                // added, so numbers and qmarks must stay the same length.
                cursor = context.ContentResolver.Query(CallLog.Calls.ContentUri, null, "number IN(" + string.Join(",", qmarks) + ") ", numbers.ToArray(), "date DESC");
                // Sorted by date descending, so the first row is the most recent matching call.
                if (cursor.MoveToFirst())
                {
                    int _id = cursor.GetInt(cursor.GetColumnIndex(CallLog.Calls.InterfaceConsts.Id));

                    context.ContentResolver.Delete(CallLog.Calls.ContentUri, "_id = ? ", new string[] { _id.ToString() });
                    validretval = true;
                }
            }
            catch (System.Exception e)
            {
                Logging.WriteLogEntry("deleteLastCallLog + " + e.Message);
                errmsg = e.Message;
                validretval = false;
            }
            finally
            {
                if (cursor != null && !cursor.IsClosed)
                {
                    cursor.Close();
                }
                cursor = null;
            }
            return validretval;
        }
        /// <summary>
        /// Inserts an outgoing call log row for number, timed now, with its duration taken from the
        /// shared stopwatch and name as the cached name. It returns false with errmsg set if the
        /// insert throws.
        /// </summary>
        public static bool insertPlaceholderCall(Context context, string number, string name, ref string errmsg)
        {
            // Stopping here freezes the time that ChangePhoneBookContact started, so the duration
            // covers the span from that start until this insert.
            stopwatch.Stop();
            ContentResolver mResolver = context.ContentResolver;
            bool validretval = true;

            ContentValues values = new ContentValues();
            values.Put(CallLog.Calls.InterfaceConsts.Number, number);
            // Milliseconds since the Unix epoch, computed from UTC, as the call log date expects.
            values.Put(CallLog.Calls.InterfaceConsts.Date, (System.DateTime.UtcNow - new System.DateTime(1970, 1, 1)).TotalMilliseconds);
            // Whole seconds by integer division: for example, 65,432 ms gives 65.
            values.Put(CallLog.Calls.InterfaceConsts.Duration, stopwatch.ElapsedMilliseconds/1000);
            values.Put(CallLog.Calls.InterfaceConsts.Type, (int)CallType.Outgoing);
            // New = 1 flags the entry as new in the call log.
            values.Put(CallLog.Calls.InterfaceConsts.New, 1);
            values.Put(CallLog.Calls.InterfaceConsts.CachedName, name);
            values.Put(CallLog.Calls.InterfaceConsts.CachedNumberType, 0);
            values.Put(CallLog.Calls.InterfaceConsts.CachedNumberLabel, "");

            try
            {
                mResolver.Insert(CallLog.Calls.ContentUri, values);
            }
            catch (System.Exception e)
            {
                Logging.WriteLogEntry("insertPlaceholderCall + " + e.Message);
                errmsg = e.Message;
                validretval = false;
            }
            return validretval;
        }
        /// <summary>
        /// Opens the photo stream of contact id and decodes it into a bitmap. It returns null when
        /// the contact has no photo or when opening or decoding throws. The stream is closed in
        /// finally in both cases.
        /// </summary>
        public static Bitmap loadContactPhoto(ContentResolver cr, long id)
        {
            Stream input = null;
            try
            {
                Android.Net.Uri uri = ContentUris.WithAppendedId(ContactsContract.Contacts.ContentUri, id);
                input = ContactsContract.Contacts.OpenContactPhotoInputStream(cr, uri);
                return input == null ? null : BitmapFactory.DecodeStream(input);
            }
            catch (System.Exception exc)
            {
                Logging.WriteLogEntry("loadContactPhoto exception " + exc.Message);
            }
            finally
            {
                if (input != null)
                {
                    input.Close();
                }
            }
            return null;
        }

        /// <summary>
        /// Looks up contacts by phone number through the phone lookup filter uri, adds one
        /// UserStatus per result row to users, and returns true when at least one row was read. Any
        /// exception sets the result to false even if rows were already added.
        /// </summary>
        public static bool AddContactIdsByPhone(Context context, string search, ref UserStatuses users)
        {
            bool result = false;
            ContentResolver cr = context.ContentResolver;


            // The search is also applied as a LIKE filter with quotes doubled. For example, "070"
            // gives number LIKE '%070%'.
            string filter = "number LIKE '%" + (search ?? string.Empty).Replace("'", "''") + "%'";
            ICursor cur = null;
            try
            {
                cur = cr.Query(Android.Net.Uri.WithAppendedPath(ContactsContract.PhoneLookup.ContentFilterUri, Android.Net.Uri.Encode(search)), new string[] { ContactsContract.PhoneLookup.InterfaceConsts.DisplayName, ContactsContract.PhoneLookup.InterfaceConsts.Id, ContactsContract.PhoneLookup.InterfaceConsts.Number, ContactsContract.PhoneLookup.InterfaceConsts.Type, ContactsContract.PhoneLookup.InterfaceConsts.Lookup }, filter, null, null);
                while (cur.MoveToNext())
                {
                    result = true;
                    // Each column falls back to a default when missing: "?" for the name and
                    // number, "" for the id, type and lookup key. An empty id becomes the contact
                    // id passed to loadContactPhoto through StringExtensions.ToLong.
                    string name = "?";
                    try
                    {
                        name = cur.GetString(cur.GetColumnIndexOrThrow(ContactsContract.PhoneLookup.InterfaceConsts.DisplayName));
                    }
                    catch (Java.Lang.IllegalArgumentException e)
                    {
                    }
                    string id = "";
                    try
                    {
                        id = cur.GetString(cur.GetColumnIndexOrThrow(ContactsContract.PhoneLookup.InterfaceConsts.Id));
                    }
                    catch (Java.Lang.IllegalArgumentException e)
                    {
                    }
                    string phonenumber = "?";
                    try
                    {
                        phonenumber = cur.GetString(cur.GetColumnIndexOrThrow(ContactsContract.PhoneLookup.InterfaceConsts.Number));
                    }
                    catch (Java.Lang.IllegalArgumentException e)
                    {
                    }
                    string phonetype = "";
                    try
                    {
                        phonetype = cur.GetString(cur.GetColumnIndexOrThrow(ContactsContract.PhoneLookup.InterfaceConsts.Type)); ;
                    }
                    catch (Java.Lang.IllegalArgumentException e)
                    {
                    }
                    string looukupkey = "";
                    try
                    {
                        looukupkey = cur.GetString(cur.GetColumnIndexOrThrow(ContactsContract.PhoneLookup.InterfaceConsts.Lookup));
                    }
                    catch (Java.Lang.IllegalArgumentException e)
                    {
                    }

                    // The lookup type string is stored in presence and the number in
                    // phonenumb_Work; the lookup key is read but not stored.
                    MobComm.UserStatus u = new MobComm.UserStatus();
                    u.Name = name;
                    u.presence = phonetype;
                    u.phonenumb_Work = phonenumber;
                    u.phonebookpic = loadContactPhoto(cr, StringExtensions.ToLong(id)).ToByteArray();
                    
                    users.Add(u, true);
                
                }
            }
            catch (System.Exception exp)
            {
                Logging.WriteLogEntry("Find contact Exception: " + exp.Message);
                result = false;

            }
            finally
            {
                if (cur != null)
                {
                    cur.Close();
                }

            }



            return result;
        }

        /// <summary>
        /// Inserts the group with CybebexGroupName as its title, hidden (GROUP_VISIBLE = 0), and
        /// returns its id. The id is parsed from the last path segment of the new uri, e.g.
        /// ".../groups/17" gives 17.
        /// </summary>
        public static long createGroup(Context context)
        {

            ContentResolver mResolver = context.ContentResolver;
            ContentValues groupValues = new ContentValues();
            groupValues.Put(ContactsContract.Groups.InterfaceConsts.Title, CybebexGroupName);
            groupValues.Put(ContactsContract.Groups.InterfaceConsts.GroupVisible, 0);

            Android.Net.Uri gUri = mResolver.Insert(ContactsContract.Groups.ContentUri, groupValues);
            int ls = gUri.ToString().LastIndexOf("/");
            Logging.WriteLogEntry(gUri.ToString());
            return gUri.ToString().Substring(ls + 1).ToLong();
        }
        /// <summary>
        /// Sets the visibility flag of group SwitchBoardGroupId to 1 for visible or 0 for hidden in
        /// one update batch. It returns false on any exception, without logging the error.
        /// </summary>
        public static bool SetCybebexGroupDisplay(Context context, bool visible)
        {
            Logging.WriteLogEntry("SetCybebexGroupDisplay  " + visible.ToString());
            int displayvalue = 0;
            if (visible)
                displayvalue = 1;
            

            List<ContentProviderOperation> ops = new List<ContentProviderOperation>();

            // Targets the group by _id. With SwitchBoardGroupId at its default 0, the selection is
            // _id=0.
            string where = ContactsContract.Groups.InterfaceConsts.Id + "=?";
            string[] args = { SwitchBoardGroupId.ToString() };


            ops.Add(ContentProviderOperation.NewUpdate(
                ContactsContract.Groups.ContentUri)
                .WithSelection(
                    where,
                    args)
                    .WithValue(ContactsContract.Groups.InterfaceConsts.GroupVisible, displayvalue)
                    .Build()
                    );

            try
            {

                ContentProviderResult[] res;
                 res = context.ContentResolver.ApplyBatch(ContactsContract.Authority, ops);
                
                if (res != null && res.Count() > 0)
                {
                    Logging.WriteLogEntry("SetCybebexGroupDisplay " + res[0].ToString() + " rows affected");
                }

            }
            catch (Android.OS.RemoteException e)
            {
                string errmsg = e.ToString();

                return false;

            }
            catch (Android.Content.OperationApplicationException e)
            {
                string errmsg = e.ToString();

                return false;
            }
            catch (System.Exception e)
            {


                return false;
            }
            return true;
        }
        /// <summary>
        /// Returns true when a group row with _id groupid exists. Query errors inside the try are
        /// logged and give false.
        /// </summary>
        public static bool CybebexGroupExists(Context context, long groupid)
        {
            bool retvalue = false;
            ContentResolver mResolver = context.ContentResolver;
            string[] projection = { ContactsContract.Groups.InterfaceConsts.Id, ContactsContract.Groups.InterfaceConsts.Title };
            ICursor cursor = null;
            cursor = mResolver.Query(ContactsContract.Groups.ContentUri, projection, 
                ContactsContract.Groups.InterfaceConsts.Id+"=?", 
                new string[] { groupid.ToString() }, null);
            try
            {
                if (cursor.MoveToFirst())
                {
                    retvalue = true;
                }
            }
            catch (System.Exception e)
            {
                Logging.WriteLogEntry("CybebexGroupExists Exception: " + e.Message);
            }
            finally
            {
                cursor.Close();
            }
            return retvalue;
        }
        /// <summary>
        /// Returns the id of the first group titled CybebexGroupName, or 0 when none exists. 0 is
        /// therefore the "not found" value.
        /// </summary>
        public static long GetCybebexMexGroupId(Context context)
        {
            long groupid = 0;
            ContentResolver mResolver = context.ContentResolver;
            string[] projection = { ContactsContract.Groups.InterfaceConsts.Id, ContactsContract.Groups.InterfaceConsts.Title };
            ICursor cursor = null;
            cursor = mResolver.Query(ContactsContract.Groups.ContentUri, projection,
                        ContactsContract.Groups.InterfaceConsts.Title + "=?",
                        new string[] { CybebexGroupName }, null);
            try
            {
                if (cursor.MoveToFirst())
                {
                    // Column 0 is _id because of the projection order above.
                    groupid = cursor.GetLong(0);
                }
            }
            catch (System.Exception e)
            {
                Logging.WriteLogEntry("GetGroupIdForContactException: " + e.Message);
            }
            finally
            {
                cursor.Close();
            }
            return groupid;
        }
        /// <summary>
        /// Returns the group row id of the first group membership data row for contactid, or 0 when
        /// the contact has none or the query fails. For a contact in several groups, only the first
        /// row the provider returns is used.
        /// </summary>
        public static long GetGroupIdForContact(Context context, string contactid)
        {
            long groupid = 0;
            ContentResolver contentResolver = context.ContentResolver;
            string[] projection = { ContactsContract.Data.InterfaceConsts.ContactId, ContactsContract.CommonDataKinds.GroupMembership.InterfaceConsts.GroupRowId };
            var cursor = contentResolver.Query(ContactsContract.Data.ContentUri,
                    projection,
                    ContactsContract.Data.InterfaceConsts.Mimetype + "=? AND " + ContactsContract.Data.InterfaceConsts.ContactId + "=?",
                        new[] { 
                            ContactsContract.CommonDataKinds.GroupMembership.ContentItemType, contactid }, null);

            try
            {
                if (cursor.MoveToFirst())
                {
                    // Column 1 is the group row id because of the projection order above.
                    groupid = cursor.GetLong(1);
                }
            }
            catch (System.Exception e)
            {
                Logging.WriteLogEntry("GetGroupIdForContactException: " + e.Message);
            }
            finally
            {
                cursor.Close();
            }
            return groupid;
        }

        /// <summary>
        /// Queries raw contacts whose contact_id equals id and returns the _id of the first one as
        /// text. The result is a raw contact id for the given aggregate contact id. It returns an
        /// empty string when none is found or the query fails, and it holds the mre_Contacts gate
        /// for the duration.
        /// </summary>
        public static string ContactIdFromRawContactId(Context context, string id)
        {
            ContentResolver contentResolver = context.ContentResolver;

             ICursor cursor = null;
             string retval = "";
             mre_Contacts.WaitOne();
             mre_Contacts.Reset();
             string[] projection = { ContactsContract.RawContacts.InterfaceConsts.Id };
             try
             {
                 cursor = contentResolver.Query(ContactsContract.RawContacts.ContentUri, projection, ContactsContract.RawContacts.InterfaceConsts.ContactId + "=?", new string[] { id }, null);
                 if (cursor.MoveToFirst())
                 {
                     retval = cursor.GetLong(0).ToString(); 
                 }
             }
             catch (System.Exception e)
             {
                 Logging.WriteLogEntry("Find contact Exception: " + e.Message);

             }
             finally
             {
                 if (cursor != null)
                     cursor.Close();
                 mre_Contacts.Set();
             }
            
            
            return retval;
        }
        /// <summary>
        /// Makes sure SwitchBoardContactId names a switchboard contact. It optionally deletes
        /// existing switchboard contacts first, then searches by note, and when nothing is found it
        /// creates one and restores its default name, number and photo. It returns false when there
        /// is no context, the switchboard number is blank, or creation or restore fails.
        /// </summary>
        public static bool VeriFySwitchBoardUser(Context context, ref string errmsg, bool deletefirst = false)
        {
            if(context == null)
            {
                errmsg = "No context";
                return false;
            }
            // A blank SWTBNR plus DTMFP returns false without setting errmsg.
            if (string.IsNullOrWhiteSpace(ConfClass.GetConfString("SWTBNR")+ ConfClass.GetConfString("DTMFP")))
            {

                return false;
            }
            // When ConfClass.isblackberry is set, the method returns true with an explanatory
            // errmsg and touches no contacts, so SwitchBoardContactId stays as it was.
            if (ConfClass.isblackberry)
            {
                errmsg = "Switchboarduser not accessable from Android runtime";
                return true;
            }

            // With deletefirst false, duplicates are still removed when more than one switchboard
            // contact exists.
            DeleteSwitchBoardUsers(context, ref errmsg,deletefirst);

            Logging.WriteLogEntry("VeriFySwitchBoardUser");

            if (!VeriFySwitchBoardUserIdByNote(context))
            {
                Logging.WriteLogEntry("VeriFySwitchBoardUser Could not find Switchboarduser");
                if (!CreateSwitchBoardUser(context, "VeriFySwitchBoardUser",ref errmsg))
                {
                    return false;
                }
                else
                {

                    // A new contact is then set to the default name, number and app icon through
                    // UpdateSwitchBoardContact with restore true.
                    if (!RevertPhoneBookContact(context, ref errmsg))
                        return false;

                   
                }
            }
            return true;
        }
        /// <summary>
        /// Collects the lookup keys of all switchboard contacts and deletes each one by lookup key.
        /// The deletion runs when alwaysdelete is set or more than one contact is found. Individual
        /// delete failures only land in errmsg, and the method always returns true.
        /// </summary>
        public static bool DeleteSwitchBoardUsers(Context context, ref string errmsg, bool alwaysdelete = true)
        {
            List<string> allid = GetAllContactsWithDISA(context, ref errmsg);

            // For example, with alwaysdelete false: one match is kept, while three matches are all
            // deleted, including the one that would otherwise be kept, so the next note search
            // finds none and a fresh contact is created.
            if (alwaysdelete || allid.Count > 1)
            {
                Logging.WriteLogEntry("DeleteSwitchBoardUsers " + allid.Count);
                foreach (string id in allid)
                {
                    deleteFromContactsLk(context, id, ref errmsg);

                }
            }

                return true;
        }
        /// <summary>
        /// Returns the lookup keys of all contacts that have a Note row equal to CybebexGroupName.
        /// On error it returns the keys read so far. switchboardNumber is computed but not used in
        /// the query.
        /// </summary>
        public static List<string> GetAllContactsWithDISA(Context context, ref string errmsg)
        {
        
            Logging.WriteLogEntry("GetAllContactsWithDISA");
            List<string> Contacts = new List<string>();
            string switchboardNumber = ConfClass.GetConfString("SWTBNR") + ConfClass.GetConfString("DTMFP");
            string[] projection = { ContactsContract.Data.InterfaceConsts.Lookup };

            ICursor cur = null;
            try
            {

                ContentResolver resolver = context.ContentResolver;
                string where = ContactsContract.Data.InterfaceConsts.Data1 + "= ? AND " + ContactsContract.Data.InterfaceConsts.Mimetype + "= ?";
                Logging.WriteLogEntry("GetAllContactsWithDISA Searching for : " + CybebexGroupName);
                // The gate is held while the cursor is read and released in finally.
                mre_Contacts.WaitOne();
                mre_Contacts.Reset();
                cur = resolver.Query(ContactsContract.Data.ContentUri, projection, where, new string[] { CybebexGroupName, ContactsContract.CommonDataKinds.Note.ContentItemType }, null);

                while (cur.MoveToNext())
                {
                    string id = cur.GetString(cur.GetColumnIndexOrThrow(ContactsContract.Contacts.InterfaceConsts.Lookup));
                    Logging.WriteLogEntry("GetAllContactsWithDISA Found  id : " + id);

                    Contacts.Add(id);
                }
            }
            catch (System.Exception exp)
            {
                Logging.WriteLogEntry("GetAllContactsWithDISA Exception: " + exp.Message);
              
            }
            finally
            {
                if (cur != null)
                {
                    cur.Close();
                }
                mre_Contacts.Set();
            }

            return Contacts;
        }

        /// <summary>
        /// Returns the display_name of the first row of the unfiltered contacts data table, or an
        /// empty string when there are no rows or any step throws. Which row comes first is up to
        /// the provider's default order.
        /// </summary>
        public static string GetOwnerName(Context context)
        {
            string OwnerName = string.Empty;
            

            ICursor cur = null;
            try
            {
                //http://stackoverflow.com/questions/3325009/name-of-the-owner-of-android-device
                ContentResolver resolver = context.ContentResolver;
                mre_Contacts.WaitOne();
                mre_Contacts.Reset();

                cur = resolver.Query(ContactsContract.Data.ContentUri, null, null,null, null);
                cur.MoveToFirst();
                OwnerName = cur.GetString(cur.GetColumnIndexOrThrow(("display_name")));
              

                Logging.WriteLogEntry("GetOwnerName Found  : " + OwnerName);
            }
            catch (System.Exception exp)
            {
                Logging.WriteLogEntry("GetOwnerName Exception: " + exp.Message);
                OwnerName = string.Empty;
            }
            finally
            {
                if (cur != null)
                {
                    cur.Close();
                }
                mre_Contacts.Set();
            }
            return OwnerName;

        }

        /// <summary>
        /// Searches for Note data rows whose text equals CybebexGroupName and stores their raw
        /// contact id in SwitchBoardContactId. It returns true when at least one is found. The id
        /// is cleared before the search, so a miss or an exception leaves it empty rather than
        /// stale.
        /// </summary>
        public static bool VeriFySwitchBoardUserIdByNote(Context context)
        {
            bool result = false;
            

            ICursor cur = null;
            try
            {

                ContentResolver resolver = context.ContentResolver;
                SwitchBoardContactId = string.Empty;
                string where = ContactsContract.Data.InterfaceConsts.Data1 + "= ? AND " + ContactsContract.Data.InterfaceConsts.Mimetype + "= ?";
                Logging.WriteLogEntry("VeriFySwitchBoardUserIdByNote Searching for : "+ CybebexGroupName);
                mre_Contacts.WaitOne();
                mre_Contacts.Reset();
                cur = resolver.Query(ContactsContract.Data.ContentUri, new string[] { ContactsContract.Data.InterfaceConsts.RawContactId }, where, new string[] { CybebexGroupName, ContactsContract.CommonDataKinds.Note.ContentItemType }, null);
  
                // With several matching rows, each one overwrites the id, so the last row read
                // wins.
                while (cur.MoveToNext())
                {
                    result = true;
                    SwitchBoardContactId = cur.GetString(cur.GetColumnIndexOrThrow(("raw_contact_id")));
                    Logging.WriteLogEntry("VeriFySwitchBoardUserIdByNote Found Switchboard id : " + SwitchBoardContactId);
                }
            }
            catch (System.Exception exp)
            {
                Logging.WriteLogEntry("VeriFySwitchBoardUserIdByPhone Exception: " + exp.Message);
                result = false;
                SwitchBoardContactId = string.Empty;
            }
            finally
            {
                if (cur != null)
                {
                    cur.Close();
                }
                mre_Contacts.Set();
            }
            return result;
        }

        /// <summary>
        /// Deletes the whole aggregated contact addressed by the lookup key through the contact
        /// lookup uri. It returns true even when zero rows were deleted; only an exception gives
        /// false with errmsg set.
        /// </summary>
        public static bool deleteFromContactsLk(Context context, string idOfRowToDelete, ref string errmsg)
        {
            Logging.WriteLogEntry("deleteFromContactsLk " + idOfRowToDelete);
            bool validretval = true;
            try
            {
                var contactUri = Android.Net.Uri.WithAppendedPath(ContactsContract.Contacts.ContentLookupUri,
                    idOfRowToDelete);

                int dcount = context.ContentResolver.Delete(contactUri, null, null);
                Logging.WriteLogEntry("deleteFromContactsLk " + idOfRowToDelete + " rows affected " + dcount);

            }
            catch (System.Exception e)
            {
                Logging.WriteLogEntry(e, "deleteFromContacts  " + idOfRowToDelete);
                errmsg = e.Message;
                validretval = false;
            }
            return validretval;
        }




        /// <summary>
        /// Deletes every data row of the raw contact idOfRowToDelete through the data table,
        /// leaving the raw contact row itself to the provider. It returns false with errmsg set
        /// only when the delete throws.
        /// </summary>
        public static bool deleteFromContacts(Context context, string idOfRowToDelete, ref string errmsg)
        {
            bool validretval = true;
            try
            {
                context.ContentResolver.Delete(ContactsContract.Data.ContentUri, ContactsContract.Data.InterfaceConsts.RawContactId + "= ? ", new string[] { idOfRowToDelete });
            
            }
            catch (System.Exception e)
            {
                Logging.WriteLogEntry("deleteFromContacts + " + e.Message);
                errmsg = e.Message;
                validretval = false;
            }
            return validretval;
        }

        /// <summary>
        /// Resolves a phone number to a name, contact id and photo. It checks the colleague status
        /// list first, then the contacts phone lookup. With ordinaryuser true, the first row with a
        /// non-null name and id is accepted and its photo is loaded. With ordinaryuser false, a row
        /// is accepted only when its stored number starts with phoneNumber. getrawid only affects
        /// the final log message.
        /// </summary>
        public static bool FindContactIdByPhone(Context context, string phoneNumber, ref string contactId, ref string contactName, ref Bitmap photo, bool ordinaryuser = true, bool getrawid = true)
        {
            bool result = false;
            // A colleague match returns at once with an empty contactId and without querying the
            // contacts provider or taking the gate.
            if (StatusDataHandler.colleguesstatus != null)
            {
                MobComm.UserStatus us = StatusDataHandler.colleguesstatus.GetStatusByPhone(phoneNumber);
                if (us != null)
                {
                    contactId = string.Empty;
                    contactName = us.Name;
                    if (us.phonebookpic != null)
                        photo = BitmapHelpers.FromByteArray(us.phonebookpic);
                    return true;
                }
            }
            Logging.WriteLogEntry("FindContactIdByPhone phoneNumber: " + phoneNumber);


            ContentResolver resolver = context.ContentResolver;
            if (!ordinaryuser)
                Logging.WriteLogEntry("Finding Switchboard users with phonenumber: " + Android.Net.Uri.Encode(phoneNumber));


            ICursor cur = null;
            try
            {
                mre_Contacts.WaitOne();
                mre_Contacts.Reset();
                cur = resolver.Query(Android.Net.Uri.WithAppendedPath(ContactsContract.PhoneLookup.ContentFilterUri, Android.Net.Uri.Encode(phoneNumber)), new string[] { ContactsContract.PhoneLookup.InterfaceConsts.DisplayName, ContactsContract.PhoneLookup.InterfaceConsts.Id,ContactsContract.PhoneLookup.InterfaceConsts.Number }, null, null, null);

                Logging.WriteLogEntry("Finding Switchboard users rowcount: " + cur.Count);
                while (cur.MoveToNext())
                {
                    // contactName and contactId are written for every row read, so when no row is
                    // accepted they may hold the last row's values rather than the caller's
                    // originals.
                    contactName = cur.GetString(cur.GetColumnIndexOrThrow(ContactsContract.PhoneLookup.InterfaceConsts.DisplayName));
                    contactId = cur.GetString(cur.GetColumnIndexOrThrow(ContactsContract.PhoneLookup.InterfaceConsts.Id));
                    string lkp = cur.GetString(cur.GetColumnIndexOrThrow(ContactsContract.PhoneLookup.InterfaceConsts.Number));

                    if (contactName != null && contactId != null)
                    {
                        if (ordinaryuser)
                        {
                            result = true;
                            Logging.WriteLogEntry("FindContactIdByPhone Found " + contactName + " with contactid: " + contactId);
                            photo = loadContactPhoto(resolver, StringExtensions.ToLong(contactId));
                            break;
                        }
                        else
                        {
                            Logging.WriteLogEntry("FindContactIdByPhone exact match matching: " + lkp + " with " + phoneNumber);
                            // For example, searching "0812" accepts a stored number "0812345" but
                            // not "+46812345".
                            if (lkp.StartsWith(phoneNumber))
                            {
                                Logging.WriteLogEntry("FindContactIdByPhone Found Switchboard " + contactName + " with contactid: " + contactId);
                                result = true;
                                break;
                            }

                        }
                    }
                }

            }
            catch (System.Exception exp)
            {
                Logging.WriteLogEntry("Find contact Exception: " + exp.Message);

            }
            finally
            {
                if (cur != null)
                {
                    cur.Close();


                }
                resolver = null;
                mre_Contacts.Set();
            }


            if (!(result && getrawid))
            {
                Logging.WriteLogEntry("FindContactIdByPhone not found");
            }
            return result;
        }

        /// <summary>
        /// Creates the switchboard contact in one batch: a raw contact followed by data rows for
        /// the name, the switchboard number, the optional main and DDI numbers, and the Note that
        /// marks it. It then reads the new raw contact id from the first result uri, stores it in
        /// SwitchBoardContactId and sets the app icon as its photo. Exceptions give false with
        /// errmsg set.
        /// </summary>
        public static bool CreateSwitchBoardUser(Context context, string fromwho, ref string errmsg)
        {
            if(context == null)
            {
                errmsg = "No context";
                return false;
            }
            Logging.WriteLogEntry("CreateSwitchBoardUser " + fromwho + " Creating Switchboard user");



            // The PBXPREFIX setting is written as the family name and COMPANYNAME as the given
            // name, the same pairing RevertPhoneBookContact uses to restore them.
            string SwitchBoardFirsName = ConfClass.GetConfString("PBXPREFIX");
            string SwitchBoardLastName = ConfClass.GetConfString("COMPANYNAME");
            string switchboardNumber = ConfClass.GetConfString("SWTBNR")+ ConfClass.GetConfString("DTMFP");

            List<ContentProviderOperation> ops = new List<ContentProviderOperation>();

            // Operation 0 inserts the raw contact; each later data row takes its raw contact id
            // from this operation's result.
            ContentProviderOperation.Builder builder = ContentProviderOperation
                .NewInsert(ContactsContract.RawContacts.ContentUri);

           // A null account type and name create a local contact not tied to any sync account.
           builder.WithValue(ContactsContract.RawContactsColumns.AccountType, null);
                   builder.WithValue(ContactsContract.RawContactsColumns.AccountName, null);
         ops.Add(builder.Build());


            //Name

            builder = ContentProviderOperation.NewInsert(ContactsContract.Data.ContentUri);

            //Here we connect the Raw Contact with data rows
            
            builder.WithValueBackReference(ContactsContract.Data.InterfaceConsts.RawContactId, 0);
            // This is the structured-name row; Data3 holds the family name and Data2 the given
            // name.
            builder.WithValue(ContactsContract.Data.InterfaceConsts.Mimetype, ContactsContract.CommonDataKinds.StructuredName.ContentItemType);
            builder.WithValue(ContactsContract.Data.InterfaceConsts.Data3, SwitchBoardFirsName);
            builder.WithValue(ContactsContract.Data.InterfaceConsts.Data2, SwitchBoardLastName);
            ops.Add(builder.Build());



            //Number
            builder = ContentProviderOperation.NewInsert(ContactsContract.Data.ContentUri);

            //Here we connect the Raw Contact with data rows
            
            builder.WithValueBackReference(ContactsContract.Data.InterfaceConsts.RawContactId, 0);
            // The switchboard phone row has type 0 and label "Work", the row that
            // UpdateSwitchBoardContact later selects and rewrites.
            builder.WithValue(ContactsContract.Data.InterfaceConsts.Mimetype,
               ContactsContract.CommonDataKinds.Phone.ContentItemType);
               builder.WithValue(ContactsContract.Data.InterfaceConsts.Data1, switchboardNumber);
               builder.WithValue(ContactsContract.Data.InterfaceConsts.Data2, 0);
               builder.WithValue(ContactsContract.Data.InterfaceConsts.Data3, "Work");
               ops.Add(builder.Build());

            //Main number
            string mainnumber = StringExtensions.GetConfString("CUSTOMERMAINNUMBER");
            // A main-number row labelled "Mainnumber" is added only when CUSTOMERMAINNUMBER is
            // configured.
            if (!string.IsNullOrWhiteSpace(mainnumber))
            {
                builder = ContentProviderOperation.NewInsert(ContactsContract.Data.ContentUri);
                builder.WithValueBackReference(ContactsContract.Data.InterfaceConsts.RawContactId, 0);
                builder.WithValue(ContactsContract.Data.InterfaceConsts.Mimetype,
                   ContactsContract.CommonDataKinds.Phone.ContentItemType);
                builder.WithValue(ContactsContract.Data.InterfaceConsts.Data1, mainnumber);
                builder.WithValue(ContactsContract.Data.InterfaceConsts.Data2, 0);
                builder.WithValue(ContactsContract.Data.InterfaceConsts.Data3, "Mainnumber");
                ops.Add(builder.Build());
            }

            //Own DDI number
            string extensionddi = StringExtensions.GetConfString("EXTENSIONDDI");
            // A DDI row labelled "MyDDInumber" is added only when EXTENSIONDDI is configured.
            if (!string.IsNullOrWhiteSpace(extensionddi))
            {
                builder = ContentProviderOperation.NewInsert(ContactsContract.Data.ContentUri);
                builder.WithValueBackReference(ContactsContract.Data.InterfaceConsts.RawContactId, 0);
                builder.WithValue(ContactsContract.Data.InterfaceConsts.Mimetype,
                   ContactsContract.CommonDataKinds.Phone.ContentItemType);
                builder.WithValue(ContactsContract.Data.InterfaceConsts.Data1, extensionddi);
                builder.WithValue(ContactsContract.Data.InterfaceConsts.Data2, 0);
                builder.WithValue(ContactsContract.Data.InterfaceConsts.Data3, "MyDDInumber");
                ops.Add(builder.Build());
            }

            //Note
            builder = ContentProviderOperation.NewInsert(ContactsContract.Data.ContentUri);

            //Here we connect the Raw Contact with data rows
            
            builder.WithValueBackReference(ContactsContract.Data.InterfaceConsts.RawContactId, 0);
            // This note text is the marker that VeriFySwitchBoardUserIdByNote and
            // GetAllContactsWithDISA search for, so it must equal CybebexGroupName exactly.
            builder.WithValue(ContactsContract.Data.InterfaceConsts.Mimetype,
               ContactsContract.CommonDataKinds.Note.ContentItemType);
               builder.WithValue(ContactsContract.Data.InterfaceConsts.Data1, CybebexGroupName);
               ops.Add(builder.Build());


            //do it
            try
            {
                ContentProviderResult[] res;
                mre_Contacts.WaitOne();
                mre_Contacts.Reset();
                res = context.ContentResolver.ApplyBatch(ContactsContract.Authority, ops);
                // res[0] belongs to the raw contact insert, so its uri carries the raw contact id.
                if(res != null && res.Length > 0 && res[0] != null && res[0].Uri != null)
                {
                if (res[0].Uri.ToString().Length > 2)
                {
                    Android.Net.Uri newurij = res[0].Uri;
                    int ls = newurij.ToString().LastIndexOf("/", StringComparison.CurrentCulture);
                    Logging.WriteLogEntry(newurij.ToString());
                    // The id is the last path segment of the uri. For example,
                    // ".../raw_contacts/42" gives "42".
                    SwitchBoardContactId = newurij.ToString().Substring(ls + 1);

                    Logging.WriteLogEntry("CreateSwitchBoardUser created " + SwitchBoardFirsName + " " + SwitchBoardLastName + " with contactid: " + SwitchBoardContactId);


                    // The photo is written while the gate is still reset; setContactPhoto does not
                    // wait on mre_Contacts.
                    Bitmap phone = BitmapFactory.DecodeResource(context.Resources, res_appicon);
                    setContactPhoto(context, phone.ToByteArray(), SwitchBoardContactId);
                }
                    else
                    Logging.WriteLogEntry("CreateSwitchBoardUser result res is " + res[0].Uri.ToString());
                }
                else
                    Logging.WriteLogEntry("CreateSwitchBoardUser result res is null");


                // Returns true even when no uri came back; in that case SwitchBoardContactId is
                // not set here.
                mre_Contacts.Set();
                return true;
            }
            catch (Android.OS.RemoteException e)
            {
                errmsg = e.ToString();
                mre_Contacts.Set();
                Logging.WriteLogEntry("RemoteException" + e.Message + e.StackTrace, 2);
               
                return false;
            }
            catch (Android.Content.OperationApplicationException e)
            {
                errmsg = e.ToString();
                mre_Contacts.Set();
                Logging.WriteLogEntry("OperationApplicationException" + e.Message + e.StackTrace, 2);
               
                return false;
            }
            catch(Java.IO.FileNotFoundException e)
            {
                errmsg = e.ToString();
                mre_Contacts.Set();
                Logging.WriteLogEntry("FileNotFoundException" + e.Message + e.StackTrace, 2);
                return false;
            }
            catch(System.Exception e)
            {
                errmsg = e.ToString();
                mre_Contacts.Set();
                Logging.WriteLogEntry("Exception " + e.Message + e.StackTrace, 2);
                
                return false;
            }

        }

        /// <summary>
        /// Relabels the switchboard contact with the party being called, when PBXUSED is set. A
        /// non-blank displayname is used directly, with a picture from the current menu or the
        /// current call. Otherwise the number is looked up among colleagues and contacts to get a
        /// name and photo. The result is written through UpdateSwitchBoardContact, and the method
        /// returns its result, or false when the switchboard contact cannot be resolved.
        /// </summary>
        public static bool ChangePhoneBookContact(Context context, string orgnumber, string displayname, string disatotnumber, bool restore, string fromwho,ref string errmsg)
        {
            
            if (!StringExtensions.GetConfBool("PBXUSED"))
            {
                return false;
            }
            // The stopwatch starts before any checks below, so the duration later written by
            // insertPlaceholderCall includes this setup time.
            stopwatch.Start();
            string displaynumber = orgnumber;
            bool nonexistinguser = false;
            // Given name used for known parties. For example, PBXPREFIX "Pbx" gives "Pbx>".
            string displayname2 = ConfClass.GetConfString("PBXPREFIX") + ">";

            Bitmap displaypic = null;
            // Proceeds when an id is already set, or when it is unset and VeriFySwitchBoardUser
            // succeeds; only an unset id with a failed verification reaches the final false.
            if (!(( SwitchBoardContactId == null || SwitchBoardContactId.Trim().Equals("")) && !VeriFySwitchBoardUser(context, ref errmsg)))
            {

                Logging.WriteLogEntry("ChangePhoneBookContact " + fromwho + " contact with id: " + SwitchBoardContactId + " to " + displayname + " " + disatotnumber);
                if (!string.IsNullOrWhiteSpace(displayname))
                {
                    Logging.WriteLogEntry("ChangePhoneBookContact " + fromwho + " displaynamn satt ");
                    displaynumber = displayname;
                    Logging.WriteLogEntry("ChangePhoneBookContact " + fromwho + " dtmf hänvisning " + displayname);
                    // A current menu takes priority: its drawable resource is decoded and
                    // recoloured by BitmapHelpers.ChangeBackground. The current call picture is
                    // used only when no menu is set.
                    if (ConfClass.currentmenu != null)
                    {

                        int dispicid = CybebexRes.getResId(ConfClass.currentmenu.img_resource, context, "drawable");
                        displaypic = Android.Graphics.BitmapFactory.DecodeResource(context.Resources, dispicid);
                        displaypic = BitmapHelpers.ChangeBackground(displaypic);
                    }
                    else if (ConfClass.currentcallpic != null)
                    {
                        Logging.WriteLogEntry("ChangePhoneBookContact " + fromwho + " bitmap finns ");
                        displaypic =(Bitmap) ConfClass.currentcallpic;
                    }
                }
                else
                {
                    Logging.WriteLogEntry("ChangePhoneBookContact " + fromwho + " displaynamn inte satt ");


                    string contactid = "";
                    Logging.WriteLogEntry("ChangePhoneBookContact " + fromwho + " Sök kontakt  med nummer: " + orgnumber);

                    // On success, displaynumber receives the found name in place of the number,
                    // and displaypic may receive the contact photo.
                    if (!FindContactIdByPhone(context, orgnumber, ref contactid, ref displaynumber, ref displaypic))
                    {
                        Logging.WriteLogEntry("ChangePhoneBookContact " + fromwho + " No match for : " + orgnumber);
                        nonexistinguser = true;
                    }
                }

                // Any path that found no picture gets the res_user drawable with the same
                // background change.
                if (displaypic == null)
                {
                    Logging.WriteLogEntry("ChangePhoneBookContact " + fromwho + " Hittade ingen bitmap, skapa default pic");
                    displaypic = BitmapFactory.DecodeResource(context.Resources, res_user);
                    displaypic = BitmapHelpers.ChangeBackground(displaypic);

                }

                if (nonexistinguser)
                {
                    if (orgnumber == null)
                        orgnumber = "";
                    // For an unknown number the family name becomes the dialled number, and the
                    // given name is empty.
                    return UpdateSwitchBoardContact(context, orgnumber ,"", displaypic, disatotnumber, restore, ref errmsg);
                }
                else
                {
                    // For example, a contact found as "Anna" with PBXPREFIX "Pbx" gives family
                    // name "Anna" and given name "Pbx>".
                    return UpdateSwitchBoardContact(context, displaynumber,displayname2, displaypic, disatotnumber,restore, ref errmsg);

                }




            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// Restores the switchboard contact to its default name from PBXPREFIX and COMPANYNAME, the
        /// configured switchboard number and the app icon. restore is true, so any DTMF number
        /// override is ignored. It returns false without trying when SwitchBoardContactId is unset.
        /// </summary>
        public static bool RevertPhoneBookContact(Context context, ref string errmsg)
        {
                if (SwitchBoardContactId == null || SwitchBoardContactId.Trim().Equals(""))
                {

                    return false;
                }
                else
                {
                    Bitmap phone = BitmapFactory.DecodeResource(context.Resources, res_appicon);

                    return UpdateSwitchBoardContact(context, ConfClass.GetConfString("PBXPREFIX"), ConfClass.GetConfString("COMPANYNAME"), phone, "",true, ref errmsg);
                }
                

            
        }

        /// <summary>
        /// Joins the current id_pre, the id, a dash and id_post. For example, id "57" gives id_pre
        /// + "57-" + id_post.
        /// </summary>
        public static string ConvertAndroidContactIdToXamarinContactId(string id)
        {
            return id_pre +
           id + "-"+id_post;
        }
        /// <summary>
        /// When the mask splits on '-' into at least two parts and the current id_pre is longer
        /// than two characters, id_pre becomes the first two characters of the first part and
        /// id_post becomes the second part. Parts after the second are ignored. A first part
        /// shorter than two characters makes Substring throw.
        /// </summary>
        public static void SetContactIdToXamarinMask(string idmask)
        {
            string[] sid = idmask.Split('-');
            if (sid.Length > 1 && id_pre.Length>2)
            {
                id_pre = sid[0].Substring(0, 2);
                id_post = sid[1];
            }
        }
        /// <summary>
        /// Returns the first contact in book whose email matches emailin ignoring case, whose phone
        /// number equals phonein ignoring case, or whose lower-cased display name equals either
        /// input. A contact is tested against all three before the next one is tried, so an earlier
        /// contact matching by name wins over a later one matching by email.
        /// </summary>
        public static Xamarin.Contacts.Contact GetLocalContactByEmailorPhone(string emailin, string phonein="")
        {
            foreach (var c in DirectorySearch.book)
            {
                if (emailin != null && c.Emails != null && c.Emails.Count() > 0)
                {

                    
                    foreach (Email e in c.Emails)
                    {
                        if (e.Address != null && e.Address.ToLower().Equals(emailin.ToLower()))
                        {
                            return c;
                        }
                    }
                }

                // Phone numbers are compared as whole strings after lower-casing, so "070 123"
                // does not match "070123".
                if (phonein!=null && !phonein.Equals("") && c.Phones != null & c.Phones.Count() >0)
                {


                    foreach (Phone p in c.Phones)
                    {
                        if (p.Number != null && p.Number.ToLower().Equals(phonein.ToLower()))
                        {
                            return c;
                        }
                    }
                }

             
                // && binds tighter than ||, so either the email clause or the phone clause can
                // match on its own. The inputs are not lower-cased here, so only input already in
                // lower case can match a display name.
                if(emailin!=null && c.DisplayName.ToLower().Equals(emailin)||phonein!=null && c.DisplayName.ToLower().Equals(phonein))
                    return c;
             
            
            }
            return null;
        }

    }
}
