/*
 * Gathers people records for the directory from up to three sources and provides helpers for them
 * and for attachments and theme colours. The sources are the device phonebook (Xamarin.Contacts),
 * the in-memory colleague list in GartaTec.StatusDataHandler.colleguesstatus, and remote replies.
 * Phonebook contacts are turned into UserStatus entries once by SetPhoneBookPics and cached in
 * DirectorySearch.phonebooklist. The search methods later filter that cache instead of reading the
 * device book again. GetPeople joins local colleague matches, server results and phonebook matches
 * into one list, holding DirectorySearch.mre_dir so searches run one at a time. Small helpers
 * count, match and pick phone numbers on a UserStatus, check attachment sizes against configured
 * limits, and map a theme and colour slot to a colour string.
 */
using System;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Net;
using Xamarin.Contacts;


namespace Cybebex
{
	public static partial class ConfClass
	{
		/// <summary>
		/// Returns true only when a version string was stored in cversion. Only osid 5 triggers a
		/// web request. Any other osid leaves cversion empty and returns false, and so does a
		/// failed request.
		/// </summary>
		public static bool GetCurrentVersion(int osid, ref string cversion)
		{
			// Cleared first so callers never see a stale value after a false return.
			cversion = String.Empty;
			if (osid == 5)
			{
				try
				{
					
	            	WebRequest httpWebRequest = WebRequest.Create("http://make.vendor.example/blackberry10alpha/version.php");

	            	System.IO.Stream envelopeStream = httpWebRequest.GetResponse().GetResponseStream();

	            	WebResponse webResponse = httpWebRequest.GetResponse();

	            	System.IO.Stream webStream = webResponse.GetResponseStream();

	            	// Create a new StreamReader object.
	            	StreamReader reader = new StreamReader(webStream, System.Text.Encoding.UTF8);

	            	// Read the content.
	            	string responseFromServer = reader.ReadToEnd();
	
	
	            	// Cleanup the streams and the response.
	            	reader.Close();
	            	reader.Dispose();
	            	webStream.Close();
	            	webStream.Dispose();
					webResponse.Close();

	            	// The body is kept only when the ToInt extension turns it into a nonzero
	            	// value, so an empty or non-numeric reply leaves cversion empty and the method
	            	// returns false.
	            	System.IO.StringReader sr = new System.IO.StringReader(responseFromServer);
	            	string readtoend = sr.ReadToEnd();
					
					if (readtoend.ToInt() != 0)
					{
						cversion = readtoend;
					}

					sr.Close();
					sr.Dispose();
					
			        // This stream comes from the first GetResponse call above and is closed here,
			        // after the body has been handled.
			        if (envelopeStream != null)
			        {
			            envelopeStream.Close();
			            envelopeStream.Dispose();
			        }
	 
				}
				catch ( System.Net.WebException wex)
				{
					// Web failures and any other exception are logged and reported as false, so
					// callers cannot tell a network error from a missing version.
					Logging.WriteLogEntry(wex, "GetCurrentVersion WebException", 0 ,true);
					return false;
				}
				catch (Exception ex)
				{
					Logging.WriteLogEntry(ex, "GetCurrentVersion Exception", 0, true);
					return false;
				}
			}

			
			if (!string.IsNullOrWhiteSpace(cversion))
				return true;
			
			return false;
		}
		
		/// <summary>
		/// Downloads an XML document for the given osid and deserializes it into an ArrayOfImeis.
		/// On any exception the message is copied into errmsg and null is returned. On success
		/// errmsg is not touched, so callers should test the return value and not errmsg.
		/// </summary>
		public static TeltaLix.ArrayOfImeis GetImpersonate(int osid, ref string errmsg)
		{
			TeltaLix.ArrayOfImeis imeijentry;
			try
			{
				// The osid is appended to the query string as its decimal text.
				WebRequest httpWebRequest = WebRequest.Create("http://www.vendor.example/helpers/admintriggerdownload.php?action=2&osid=" + osid);
				
				System.IO.Stream envelopeStream = httpWebRequest.GetResponse().GetResponseStream();

				WebResponse webResponse = httpWebRequest.GetResponse();

				
				System.IO.Stream webStream = webResponse.GetResponseStream();

				// Create a new StreamReader object.
				StreamReader reader = new StreamReader(webStream, System.Text.Encoding.UTF8);

				// Read the content.
				string responseFromServer = reader.ReadToEnd();

				// Cleanup the streams and the response.
				reader.Close();
				reader.Dispose();
				webStream.Close();
				webStream.Dispose();
				webResponse.Close();

	
				// The serializer comes from CachingXmlSerializerFactory, which by its name reuses
				// serializers per type and avoids building a new XmlSerializer on each call.
				XmlSerializer Serializer = CachingXmlSerializerFactory.Create(typeof(TeltaLix.ArrayOfImeis));
	
				var xreader = new System.IO.StringReader(responseFromServer);
				
				// A body that does not match the ArrayOfImeis schema throws here, and the general
				// catch below turns that into a null return.
				imeijentry = (TeltaLix.ArrayOfImeis)Serializer.Deserialize(xreader);


				xreader.Close();
				xreader.Dispose();
		        if (envelopeStream != null)
		        {
			        envelopeStream.Close();
			        envelopeStream.Dispose();
		        }
				
			}
			catch (System.Net.WebException wex)
			{
				errmsg = wex.Message;
				return null;
			}
			catch (Exception ex)
			{
				errmsg = ex.Message;
				return null;
			}
			return imeijentry;
		}

		

		/// <summary>
		/// Builds a minimal offline entry for a bare phone number. The number goes into the
		/// work-phone field and the user type is _OTHER. A blank name falls back to the number
		/// itself, so the entry always has a displayable name when number is non-blank.
		/// </summary>
		public static TeltaLix.MobComm.UserStatus CreatePhoneNumberUser(string name, string number)
		{
			TeltaLix.MobComm.UserStatus o = new TeltaLix.MobComm.UserStatus();
			o.Available = ((int)TeltaLix.MobComm.AvailableValues.OFFLINE).ToString();
			o.phonenumb_Work = number;
			if (!string.IsNullOrWhiteSpace(name))
				o.Name = name;
			else
				o.Name = number;
			o.UserType = (int)TeltaLix.MobComm.UserStatus.UType._OTHER;
			return o;
		}
		/// <summary>
		/// Rebuilds DirectorySearch.phonebooklist from DirectorySearch.book. Run this before
		/// SetPhoneBookPeople, which only reads that cached list. Without phonebook permission it
		/// returns at once and leaves the previous list in place.
		/// </summary>
		public static void SetPhoneBookPics(CreateXamarinContactThumbNail createcontactscallback) 
		{
			if (!DirectorySearch.bookpermission)
				return;
						
			// A fresh list replaces the old one, so contacts removed from the device since the
			// last call drop out.
			DirectorySearch.phonebooklist = new GartaTec.UserStatuses();
			Logging.WriteLogEntry("SetPhoneBookPics Creating phonebook groups", 0, true);
			if (DirectorySearch.book != null)
			{
				try
				{
					// An exception partway through ends the loop but keeps the entries already
					// added. The partial list is still sorted below.
					foreach (Xamarin.Contacts.Contact c in DirectorySearch.book)
					{
					    // Contacts without any phone number are skipped, so every cached phonebook
					    // entry has at least one phone.
					    if (c != null && c.Phones != null && c.Phones.Count() > 0)
						{
							byte[] bb = null;
							// The optional callback supplies thumbnail bytes per contact. With no
							// callback, entries are created without a picture.
							if (createcontactscallback != null)
								bb = createcontactscallback(c);
							DirectorySearch.phonebooklist.Add(CreateUser(c, bb), false);
						}
					}
				}
				catch (Exception exc)
				{
					Logging.WriteLogEntry(exc, "Creating phonebook groups phonebook Exception", 0, true);
				}
			}
			else
			{
				Logging.WriteLogEntry("Creating phonebook groups phonebook is null", 0, true);
			}
			DirectorySearch.phonebooklist.Sort();
        }
		/// <summary>
		/// Maps a device contact to a PHONEBOOKUSER UserStatus, using the contact Id as both
		/// phonebookid and userid. It fills organization, up to six phone slots, the first email
		/// and an optional picture. Blank names and groups are then given fallbacks, so the result
		/// has a display name and a group whenever any identifying field exists.
		/// </summary>
		public static TeltaLix.MobComm.UserStatus CreateUser(Xamarin.Contacts.Contact c, byte[] bb = null)
		{
			TeltaLix.MobComm.UserStatus us = new TeltaLix.MobComm.UserStatus();
			TeltaLix.MobComm.InitUserStatus(ref us, 3, (int)TeltaLix.MobComm.UserStatus.OType.PHONEBOOKUSER);
			us.phonebookid = c.Id;
			us.UserType = (int)TeltaLix.MobComm.UserStatus.UType._PHONEBOOK_DEFAULT;
			us.Name = c.DisplayName;
			us.userid = c.Id;

			us.Online = ((int)TeltaLix.MobComm.OnlineValues.PHONEBOOK).ToString();
			us.presence = "";
			// The favourite flag is true when the contact's Id is also present in the colleague
			// status list. If that list is null, the flag keeps whatever InitUserStatus set.
			if(GartaTec.StatusDataHandler.colleguesstatus != null)
				us.favourite = GartaTec.StatusDataHandler.colleguesstatus.Exists(c.Id);
			
			// Only the first organization is used, both as group and as company. With none,
			// Mobgroup stays unset here and is filled with the phonebook label further down.
			if (c.Organizations != null && c.Organizations.Count() > 0)
			{
				Organization o = c.Organizations.ElementAt(0);
				us.Mobgroup = o.Name;
				us.Company = o.Name;
			}
			else
			{
				us.Company = String.Empty;
			}

			if (c.Phones != null && c.Phones.Count() > 0)
			{
				// Each flag marks a slot as filled so no phone overwrites an earlier one. Typed
				// numbers take their own slot first. The first mobile goes to MobileNumber, the
				// second to phonenumb_Mobile, and the first work and first home to their fields.
				// Anything else goes to Extension, then to whichever of MobileNumber, work or home
				// is still empty, then to Extension2. Numbers beyond that are dropped.
				bool SET_PH = false;
				bool SET_WP = false;
				bool SET_MP = false;
				bool SET_MP2 = false;
				bool SET_EXT = false;
				bool SET_EXT2 = false;
				// Example: phones Work A, Work B, Mobile C, Other D, Other E give Work=A,
				// Extension=B (a second work number, and Extension is free), MobileNumber=C,
				// Home=D (the first empty fallback) and Extension2=E.
				foreach (Phone p in c.Phones)
				{
					if (p != null)
					{
						if (!SET_MP && p.Type == PhoneType.Mobile)
						{
							us.MobileNumber = p.Number.FixPhoneNumber();
							SET_MP = true;
						}
						else if (!SET_MP2 && p.Type == PhoneType.Mobile)
						{
							us.phonenumb_Mobile = p.Number.FixPhoneNumber();
							SET_MP2 = true;
						}
						else if (!SET_WP && p.Type == PhoneType.Work)
						{
							us.phonenumb_Work = p.Number.FixPhoneNumber();
							SET_WP = true;
						}
						else if (!SET_PH && p.Type == PhoneType.Home)
						{
							us.phonenumb_Home = p.Number.FixPhoneNumber();
							SET_PH = true;
						}
						else if (!SET_EXT)
						{
							us.Extension = p.Number.FixPhoneNumber();
							SET_EXT = true;
						}
						else if (!SET_MP)
						{
							us.MobileNumber = p.Number.FixPhoneNumber();
							SET_MP = true;
						}
						else if (!SET_WP)
						{
							us.phonenumb_Work = p.Number.FixPhoneNumber();
							SET_WP = true;
						}
						else if (!SET_PH)
						{
							us.phonenumb_Home = p.Number.FixPhoneNumber();
							SET_PH = true;
						}
						else if (!SET_EXT2)
						{
							us.Extension2 = p.Number.FixPhoneNumber();
							SET_EXT2 = true;
						}
					}
				}
			}
			// Only the first email address is kept.
			if (c.Emails != null && c.Emails.Count() > 0)
			{
				Email e = c.Emails.ElementAt(0);
				us.email = e.Address;
			}
	       	us.Available = ((int)TeltaLix.MobComm.AvailableValues.OFFLINE).ToString();
			if (bb != null)
				us.phonebookpic = bb;
			// Name falls back through GetDefaultOtherName, which relies on the company and number
			// fields set above, so this has to run after them.
			if (string.IsNullOrWhiteSpace(us.Name))
				us.Name = GetDefaultOtherName(us);
			if(string.IsNullOrWhiteSpace(us.Mobgroup))
				us.Mobgroup = StringResources.PhonebookString;
			return us;
		}


		/// <summary>
		/// Asks the remote host for the user that owns a phone number and returns the first
		/// UserStatus in the reply. Returns null when the request does not report "OK", the reply
		/// is empty, or parsing throws, because exceptions here are swallowed.
		/// </summary>
		public static TeltaLix.MobComm.UserStatus CallerLookup(string phonenumber)
		{
			// The command is the configured CTGETCALLER prefix followed by the number wrapped as
			// "*postvar1:" ... "#".
			string cmd = StringExtensions.GetConfString(ConfClass.CTGETCALLER) + "*postvar1:" + phonenumber + "#";
			TeltaLix.MobComm.UserStatus u = null;
			object o = null;
			if (IpEvvorio.DoIpEvvorio(cmd, ConfClass.txtRemoteHost, false, 0, "CallerLookup", ref o).Equals("OK"))
			{
				try
				{
					// StripPreXML is applied before parsing so that only the XML part of the reply
					// is handed to CybebexSerialize.
					TeltaLix.MobComm.cybebexheader cybebexreply = GartaTec.StatusDataHandler.CybebexSerialize(StringExtensions.StripPreXML((string)o));
					if (cybebexreply != null && cybebexreply.ArrayOfUserStatus != null && cybebexreply.ArrayOfUserStatus.userstatuses != null && 
						cybebexreply.ArrayOfUserStatus.userstatuses.Count > 0)
					{
						u = cybebexreply.ArrayOfUserStatus.userstatuses[0];
					}
				}
				catch (Exception)
				{
				}
			}
			return u;
		}


		/// <summary>
		/// Adds cached phonebook entries to users. An empty search lists the whole phonebook, with
		/// a number filter for the ALLNUMBERS and MYNUMBERSONLY filter types. A non-empty search
		/// matches numbers under ALLNUMBERS and names otherwise. search must not be null, because
		/// ToLower is called on it.
		/// </summary>
		public static void SetPhoneBookPeople(ref GartaTec.UserStatuses users, string search, 
			TeltaLix.MobComm.CybebexGroup mgroup, int filtertype)
		{
			if (!DirectorySearch.bookpermission)
				return;
			search = search.ToLower();
			Logging.WriteLogEntry("SetPhoneBookPeople for " + search, 0, true);
			string organization = "";
			// The organization filter applies only for a COMPANY_INTERNAL group. Its description
			// is lowercased to match how IsInOrganization compares.
			if (mgroup != null && mgroup.groupType == (int)TeltaLix.MobComm.UserStatus.GType.COMPANY_INTERNAL)
				organization = mgroup.desc.ToLower();
			if (search.Equals(""))
			{
				Logging.WriteLogEntry("SetPhoneBookPeople Looping through whole phonebook matching " + search, 0, true);
				try
				{
					foreach (TeltaLix.MobComm.UserStatus c in DirectorySearch.phonebooklist)
					{
						// For these two filter types, entries with no counted number are left out.
						// NumberOfNumbers counts extensions only when the PBX is available, so an
						// entry with only an extension and no PBX is skipped.
						if ((filtertype == (int)TeltaLix.MobComm.CybebexGroup.FilterTypes.MYNUMBERSONLY ||
						    filtertype == (int)TeltaLix.MobComm.CybebexGroup.FilterTypes.ALLNUMBERS) &&
						    NumberOfNumbers(c) < 1)
							continue;
						
						// With no organization every remaining entry is added. Otherwise only
						// entries whose group or company contains it are added.
						if (string.IsNullOrWhiteSpace(organization) || IsInOrganization(c, organization))								
							users.Add(c, false);
					}
				}
				catch (Exception exc)
				{
					Logging.WriteLogEntry("SetPhoneBookPeople Exception Looping through whole phonebook matching " + search + " " + exc.Message, 0, true);
				}
			}
			else if (filtertype == (int)TeltaLix.MobComm.CybebexGroup.FilterTypes.ALLNUMBERS)
			{
				// The number search ignores the organization filter. MatchNumber strips "+" and
				// "-" from the query before it compares.
				Logging.WriteLogEntry("SetPhoneBookPeople Search by phonenumber " + search, 0, true);
				foreach (TeltaLix.MobComm.UserStatus c in DirectorySearch.phonebooklist)
				{
					if (MatchNumber(c, search))
						users.Add(c, false);
				}
			}	
			else
			{
				foreach (TeltaLix.MobComm.UserStatus c in DirectorySearch.phonebooklist)
				{
					// A contact whose organization matches is added even if its name does not
					// match the search. When organization is "", only the name match applies.
					if ((!string.IsNullOrWhiteSpace(c.Name) && c.Name.ToLower().Contains(search)) || (!string.IsNullOrWhiteSpace(organization) && IsInOrganization(c, organization)))
						users.Add(c, false);
				}
			}
		}
		/// <summary>
		/// Runs one synchronous directory search and returns its results as a new list, which is
		/// empty when nothing matched or the group type is not handled. For no group or an
		/// UNDEFINED group, colleagues and server results come first, then phonebook entries. Other
		/// group types use a single source.
		/// </summary>
		public static List<TeltaLix.MobComm.UserStatus> GetPeople(string search,
			TeltaLix.MobComm.CybebexGroup mgroup, int filtertype, PartialUpdate partialupdate = null)
		{
			// The gate is taken here and released only by the Set call further down, so concurrent
			// directory searches run one at a time. The gate is released even if an exception is
			// thrown between WaitOne and Set.
			DirectorySearch.mre_dir.WaitOne();
			DirectorySearch.mre_dir.Reset();
			
			// The false argument is passed to the UserStatuses constructor, and this collection
			// gathers every source before it is copied into the returned list.
			GartaTec.UserStatuses o = new GartaTec.UserStatuses(false);
			try
			{
			if (mgroup == null || mgroup.groupType == (int)TeltaLix.MobComm.UserStatus.GType.UNDEFINED) { //People groups
				SetMCBPeople(ref o, search, null, filtertype);
				// When a partial-update callback is given, the colleague and server results are
				// delivered right away and then cleared. The returned list then holds only the
				// phonebook entries added next.
				if (partialupdate != null && o.Count > 0)
				{
					partialupdate(o);
					if (o.Count > 0)
						o.Clear();
				}
				// MYNUMBERSONLY searches skip the phonebook in the ungrouped case.
				if (filtertype != (int)TeltaLix.MobComm.CybebexGroup.FilterTypes.MYNUMBERSONLY)
					SetPhoneBookPeople(ref o, search, null, filtertype);
			}
			else {
				switch (mgroup.groupType) 
				{
					case (int)TeltaLix.MobComm.UserStatus.GType.GROUP_MYCONTACTS:
					case (int)TeltaLix.MobComm.UserStatus.GType.GROUP_COWORKERS:
					case (int)TeltaLix.MobComm.UserStatus.GType.COMPANY_INTERNAL:
					case (int)TeltaLix.MobComm.UserStatus.GType.PRIVATE_USER:
					case (int)TeltaLix.MobComm.UserStatus.GType.DEFAULTDOKO:
						SetMCBPeople(ref o, search, mgroup, filtertype);
						break;
					case (int)TeltaLix.MobComm.UserStatus.GType.GROUP_PHONEBOOK:					
						SetPhoneBookPeople(ref o, search, mgroup, filtertype);
						break;
					// This group always lists the whole phonebook because an empty search is
					// passed, so the caller's text is ignored.
					case (int)TeltaLix.MobComm.UserStatus.GType.GROUP_MYPHONENUMBER:
						SetPhoneBookPeople(ref o, "", mgroup, filtertype);
						break;			
					default:
						break;
				}
			}
			}
			finally
			{
				DirectorySearch.mre_dir.Set();
			}
			List<TeltaLix.MobComm.UserStatus> r = new List<TeltaLix.MobComm.UserStatus>();
			if (o != null && o.Count > 0)
				r = o.ToList();
			return r;
		}
		
		/// <summary>
		/// Starts an asynchronous search on MThreadPool and returns at once. Results reach the
		/// caller only through partialupdate, and only when at least one entry was found. Unlike
		/// GetPeople it does not take DirectorySearch.mre_dir, so it can overlap with other
		/// searches.
		/// </summary>
		public static void GetPeopleNew(string search, TeltaLix.MobComm.CybebexGroup mgroup, int filtertype, PartialUpdate partialupdate = null, RealUpdate realupdate = null)
		{
			MThreadPool.QueueUserWorkItem( () => {
				GartaTec.UserStatuses o = new GartaTec.UserStatuses(false);
				SetMCBPeopleNew(o, search, mgroup, filtertype, realupdate);
				if (partialupdate != null && o.Count > 0)
					partialupdate(o);	
			}, "GetPeopleNew", 50000);
		}
		/// <summary>
		/// Does the same work as SetMCBPeople but takes the collection without ref. It first
		/// matches the local colleague list by filter type and then, when ctisip is set, appends
		/// the server results.
		/// </summary>
		public static void SetMCBPeopleNew(GartaTec.UserStatuses users, string search, TeltaLix.MobComm.CybebexGroup mgroup, int filtertype, RealUpdate realupdate)
		{
			// Substring match over six number fields. The else-if chain adds a colleague at most
			// once per pass. With an empty search every colleague with any non-null number
			// matches, because Contains("") is true. search must be non-null, or Contains throws.
			if (filtertype == (int)TeltaLix.MobComm.CybebexGroup.FilterTypes.ALLNUMBERS &&  GartaTec.StatusDataHandler.colleguesstatus != null)
			{
				foreach (TeltaLix.MobComm.UserStatus c in GartaTec.StatusDataHandler.colleguesstatus) 
				{
					if (c.Extension != null && c.Extension.Contains(search))
						users.Add(c, true);
					else if (c.Extension2 != null && c.Extension2.Contains(search))
						users.Add(c, true);
					else if (c.MobileNumber != null && c.MobileNumber.Contains(search))
						users.Add(c, true);
					else if (c.phonenumb_Home != null && c.phonenumb_Home.Contains(search))
						users.Add(c, true);
					else if (c.phonenumb_Mobile != null && c.phonenumb_Mobile.Contains(search))
						users.Add(c, true);
					else if (c.phonenumb_Work != null && c.phonenumb_Work.Contains(search))
						users.Add(c, true);
				}
			}
			else if (filtertype == (int)TeltaLix.MobComm.CybebexGroup.FilterTypes.EXTENSION && GartaTec.StatusDataHandler.colleguesstatus != null)
			{
				// EXTENSION filtering looks only at the two extension fields.
				foreach (TeltaLix.MobComm.UserStatus c in GartaTec.StatusDataHandler.colleguesstatus) {
					if (c.Extension != null && c.Extension.Contains(search))
						users.Add(c, true);
					else if (c.Extension2 != null && c.Extension2.Contains(search))
						users.Add(c, true);
				}
			}
			else if (filtertype == (int)TeltaLix.MobComm.CybebexGroup.FilterTypes.STOLENORLOST && GartaTec.StatusDataHandler.colleguesstatus != null)
			{
				// Only lost, stolen or child entries without a userid are considered, matched by
				// name without regard to case.
				foreach (TeltaLix.MobComm.UserStatus c in GartaTec.StatusDataHandler.colleguesstatus) {
					if (c.UserType == (int)TeltaLix.MobComm.UserStatus.UType._LOSTORSTOLEN ||
					    c.UserType == (int)TeltaLix.MobComm.UserStatus.UType._CHILD) {
						if (string.IsNullOrWhiteSpace(c.userid) && c.Name != null && c.Name.ToLower().Contains(search.ToLower()))
							users.Add(c, true);
					}
				}
			}
			
			// Without ctisip the search stops after the local list and no server request is made.
			if (!ctisip)
				return;
			string people = "";
			if (mgroup != null)
				people = GetMCBPeople(search, "", mgroup.groupType, filtertype);
			else
				people = GetMCBPeople(search, "", (int)TeltaLix.MobComm.UserStatus.GType.UNDEFINED, filtertype);

			// An empty reply or one starting with "NOK" is ignored.
			if (!people.Equals("") && !people.StartsWith("NOK"))
			{
				TeltaLix.MobComm.cybebexheader cybebexreply = GartaTec.StatusDataHandler.CybebexSerialize(StringExtensions.StripPreXML(people));
				// The reply is accepted only when its first entry reports response "OK". All
				// entries, including that first one, are then added.
				if (cybebexreply != null && cybebexreply.ArrayOfUserStatus != null && cybebexreply.ArrayOfUserStatus.userstatuses != null && 
					cybebexreply.ArrayOfUserStatus.userstatuses.Count > 0 && cybebexreply.ArrayOfUserStatus.userstatuses[0].response.Equals("OK"))
				{
					foreach (TeltaLix.MobComm.UserStatus u in cybebexreply.ArrayOfUserStatus.userstatuses)
					{
						users.Add(u, true);
					}
				}
				cybebexreply = null;
			}
		}
		
		/// <summary>
		/// Adds colleague and server matches to users, using the same filter rules as
		/// SetMCBPeopleNew. GetPeople calls it for colleague-based groups and for the ungrouped
		/// search.
		/// </summary>
		public static void SetMCBPeople(ref GartaTec.UserStatuses users, string search,
			TeltaLix.MobComm.CybebexGroup mgroup, int filtertype)
		{
			// Example for ALLNUMBERS with search "12": a colleague whose Extension is null and
			// whose MobileNumber is "5512" is added once, through the MobileNumber branch.
			if (filtertype == (int)TeltaLix.MobComm.CybebexGroup.FilterTypes.ALLNUMBERS &&  GartaTec.StatusDataHandler.colleguesstatus != null)
			{
				foreach (TeltaLix.MobComm.UserStatus c in GartaTec.StatusDataHandler.colleguesstatus) 
				{
					if (c.Extension != null && c.Extension.Contains(search))
						users.Add(c, true);
					else if (c.Extension2 != null && c.Extension2.Contains(search))
						users.Add(c, true);
					else if (c.MobileNumber != null && c.MobileNumber.Contains(search))
						users.Add(c, true);
					else if (c.phonenumb_Home != null && c.phonenumb_Home.Contains(search))
						users.Add(c, true);
					else if (c.phonenumb_Mobile != null && c.phonenumb_Mobile.Contains(search))
						users.Add(c, true);
					else if (c.phonenumb_Work != null && c.phonenumb_Work.Contains(search))
						users.Add(c, true);
				}
			}
			else if (filtertype == (int)TeltaLix.MobComm.CybebexGroup.FilterTypes.EXTENSION && GartaTec.StatusDataHandler.colleguesstatus != null)
			{
				foreach (TeltaLix.MobComm.UserStatus c in GartaTec.StatusDataHandler.colleguesstatus) {
					if (c.Extension != null && c.Extension.Contains(search))
						users.Add(c, true);
					else if (c.Extension2 != null && c.Extension2.Contains(search))
						users.Add(c, true);
				}
			}
			else if (filtertype == (int)TeltaLix.MobComm.CybebexGroup.FilterTypes.STOLENORLOST && GartaTec.StatusDataHandler.colleguesstatus != null)
			{
				foreach (TeltaLix.MobComm.UserStatus c in GartaTec.StatusDataHandler.colleguesstatus) {
					if (c.UserType == (int)TeltaLix.MobComm.UserStatus.UType._LOSTORSTOLEN ||
					    c.UserType == (int)TeltaLix.MobComm.UserStatus.UType._CHILD) {
						if (string.IsNullOrWhiteSpace(c.userid) && c.Name != null && c.Name.ToLower().Contains(search.ToLower()))
							users.Add(c, true);
					}
				}
			}
			
			// Server lookup happens only when ctisip is set. A null group is sent as the UNDEFINED
			// group type.
			if (!ctisip)
				return;
			string people = "";
			if (mgroup != null)
				people = GetMCBPeople(search, "", mgroup.groupType, filtertype);
			else
				people = GetMCBPeople(search, "", (int)TeltaLix.MobComm.UserStatus.GType.UNDEFINED, filtertype);

			if (!people.Equals("") && !people.StartsWith("NOK"))
			{
				TeltaLix.MobComm.cybebexheader cybebexreply = GartaTec.StatusDataHandler.CybebexSerialize(StringExtensions.StripPreXML(people));
				if (cybebexreply != null && cybebexreply.ArrayOfUserStatus != null && cybebexreply.ArrayOfUserStatus.userstatuses != null && 
					cybebexreply.ArrayOfUserStatus.userstatuses.Count > 0 && cybebexreply.ArrayOfUserStatus.userstatuses[0].response.Equals("OK"))
				{
					foreach (TeltaLix.MobComm.UserStatus u in cybebexreply.ArrayOfUserStatus.userstatuses)
					{
						users.Add(u, true);
					}
				}
				cybebexreply = null;
			}
		}

		/// <summary>
		/// Divides twice by 1024 in float arithmetic. For example, 5,242,880 bytes gives 5.0.
		/// </summary>
		private static double ConvertBytesToMegabytes(long bytes)
		{
		    return (bytes / 1024f) / 1024f;
		}
		
		/// <summary>
		/// The int cast applies to the quotient before the multiplication by 100. For example,
		/// 1,572,864 bytes gives 1.5, which becomes 1 and then 100.
		/// </summary>
		public static int ConvertBytesToMegabytesInt(long bytes)
		{
		    return (int)((bytes / 1024f) / 1024f) * 100;
		}

		/// <summary>
		/// Returns the configured size limit in megabytes for an attachment type. Audio, audio
		/// message and voicemail share the audio limit. Any type not listed uses the video limit.
		/// </summary>
		public static double GetAttachmentLimit(int attachmenttype)
		{
			double mmb = 0;
			switch (attachmenttype)
			{
				case ((int)TeltaLix.MobComm.AttachmentValues.IMAGE):
					mmb = GetConfDouble(ConfClass.SIZELIMITPICMB);
					break;
				case ((int)TeltaLix.MobComm.AttachmentValues.VIDEO):
					mmb = GetConfDouble(ConfClass.SIZELIMITVIDEOMB);
					break;
				case ((int)TeltaLix.MobComm.AttachmentValues.AUDIO):
				case ((int)TeltaLix.MobComm.AttachmentValues.AUDIOMESSAGE):
				case ((int)TeltaLix.MobComm.AttachmentValues.VOICEMAIL):
					mmb = GetConfDouble(ConfClass.SIZELIMITAUDIOMB);
					break;
				default:
					mmb = GetConfDouble(ConfClass.SIZELIMITVIDEOMB);
					break;
			}
			return mmb;
		}
		/// <summary>
		/// Returns true and sets errmsg when the byte count, converted to megabytes, is above the
		/// type's limit. A size equal to the limit passes. Example: with a limit of 10 and
		/// 12,582,912 bytes, 12.0 &gt; 10, so the message starts with "10MB ".
		/// </summary>
		public static bool AttachmentToBig(int attachmenttype, int bytes, ref string errmsg)
		{
			double mmb = GetAttachmentLimit(attachmenttype);
			if (ConvertBytesToMegabytes(bytes) > mmb)
			{
				errmsg = mmb.ToString() + "MB " + "attachmentlimiterror".translate();
				return true;
			}
			return false;
		}

		/// <summary>
		/// Maps a theme flag and a HexColors slot to a value from MColor. ClearColor and any slot
		/// not listed return the literal "clear". Case order does not matter in C#, so slots listed
		/// after default still return their own colour.
		/// </summary>
		public static string GetHexColor(bool lighttheme, int colortype) 
		{
			if (lighttheme) 
			{
				switch (colortype) 
				{
				case (int)HexColors.Accent:
					return MColor.light_accentcolor;
				case (int)HexColors.White:
					return MColor.white;
				case (int)HexColors.Background:
				// In the light theme Notification shares the background colour. In the dark theme
				// it uses the accent colour.
				case (int)HexColors.Notification:
					return MColor.light_background;
				case (int)HexColors.ListBackground_Inverted:
					return MColor.dark_background;
				case (int)HexColors.AContrast:
				case (int)HexColors.AlternativeBackground:
					return MColor.light_background_alternative;
				// ButtonBackground, KeypadText and MainFooterBackground resolve to light-palette
				// values in both themes.
				case (int)HexColors.ButtonBackground:
					return MColor.light_background_alternative;
				case (int)HexColors.AlternativeListBackground:
					return MColor.light_background_alternative;
				case (int)HexColors.TextOnAccent:
					return MColor.light_accentcolor;
				case (int)HexColors.Inroom:
					return MColor.light_textcolororg;
				case (int)HexColors.BackgoundForList_DeliveryOverView:
					return MColor.light_background;
				case (int)HexColors.Text:
				case (int)HexColors.ContactList_TextColor:					
					return MColor.light_textcolor;
				case (int)HexColors.Viewport:
				case (int)HexColors.ItemBackgroundColor:
					return MColor.light_background;
				case (int)HexColors.LeftBubbleTextMsg:
					return MColor.light_background_alternative;
				case (int)HexColors.LeftBubbleTextSDF:
					return MColor.light_background;
				case (int)HexColors.RightBubbleTextMsg:
					return MColor.light_background_alternative;
				case (int)HexColors.ListTextTitle:
					return MColor.light_textcolor;
				case (int)HexColors.ClearColor:
				default:
					return "clear";
				case (int)HexColors.LeftBubble:
					return MColor.light_bubbleleftdrawable;
				case (int)HexColors.RightBubble:
					return MColor.light_bubblerightdrawable;
				case (int)HexColors.LeftBubbleContainer:
					return MColor.light_background_leftbubble;
				case (int)HexColors.EditTextBox_Background:
					return MColor.light_accentcolor;
				case (int)HexColors.LeftBubbleTextColor:
					return MColor.light_leftbubbletextcolor;
				case (int)HexColors.RightBubbleTextColor:
					return MColor.light_rightbubbletextcolor;
				case (int)HexColors.SearchFieldColor:
					return MColor.light_accentcolor;
				case (int)HexColors.Preview:
					return MColor.infopopupbackgroundcolor;
				case (int)HexColors.KeypadText:
					return MColor.light_textcolor;
				case (int)HexColors.MainHeaderBackground:
					return MColor.light_mainheaderbackground;
				case (int)HexColors.MainFooterBackground:
					return MColor.light_mainheaderbackground;
				case (int)HexColors.PreviewV2:
					return MColor.infopopupbackgroundcolor;
				}
				
			}
			else
			{
				switch (colortype)
				{
				case (int)HexColors.Accent:
					return MColor.dark_accentcolor;
				case (int)HexColors.White:
					return MColor.white;
				case (int)HexColors.BackgoundForList_DeliveryOverView:
					return MColor.light_textcolor;
				case (int)HexColors.Background:
					return MColor.dark_background;
				case (int)HexColors.ListBackground_Inverted:
					return MColor.light_background;
				case (int)HexColors.AContrast:
				case (int)HexColors.AlternativeBackground:
					return MColor.dark_background_alternative;
				case (int)HexColors.ButtonBackground:
					return MColor.light_background_alternative;
				case (int)HexColors.AlternativeListBackground:
					return MColor.dark_background_alternative;
				case (int)HexColors.TextOnAccent:
					return MColor.dark_accentcolor;
				case (int)HexColors.KeypadText:
					return MColor.light_textcolor;
				case (int)HexColors.Inroom:
					return MColor.dark_textcolororg;
				case (int)HexColors.Text:
				case (int)HexColors.ContactList_TextColor:					
					return MColor.dark_textcolor;
				case (int)HexColors.Viewport:
				case (int)HexColors.ItemBackgroundColor:
					return MColor.dark_background;
				case (int)HexColors.LeftBubbleTextMsg:
					return MColor.dark_background_alternative;
				case (int)HexColors.LeftBubbleTextSDF:
					return MColor.dark_background;
				case (int)HexColors.RightBubbleTextMsg:
					return MColor.dark_background_alternative;
				case (int)HexColors.ListTextTitle:
					return MColor.dark_textcolor;
				case (int)HexColors.ClearColor:
				default:
					return "clear";
				case (int)HexColors.LeftBubble:
					return MColor.dark_bubbleleftdrawable;
				case (int)HexColors.RightBubble:
					return MColor.dark_bubblerightdrawable;
				case (int)HexColors.LeftBubbleContainer:
					return MColor.dark_background_leftbubble;
				case (int)HexColors.EditTextBox_Background:
					return MColor.dark_accentcolor;
				case (int)HexColors.LeftBubbleTextColor:
					return MColor.dark_leftbubbletextcolor;
				case (int)HexColors.RightBubbleTextColor:
					return MColor.dark_rightbubbletextcolor;
				case (int)HexColors.SearchFieldColor:
				case (int)HexColors.Notification:
					return MColor.dark_accentcolor;
				case (int)HexColors.Preview:
					return MColor.infopopupbackgroundcolor;
				case (int)HexColors.MainHeaderBackground:
					return MColor.dark_mainheaderbackground;
				case (int)HexColors.MainFooterBackground:
					return MColor.light_mainheaderbackground;
				case (int)HexColors.PreviewV2:
					return MColor.infopopupbackgroundcolor;
				}
			}
		}

		/// <summary>
		/// Chooses a display name when a contact has none. The order is company, extension, work,
		/// home, phonenumb_Mobile, MobileNumber, then email, and it returns "" when all are blank.
		/// </summary>
		public static string GetDefaultOtherName(TeltaLix.MobComm.UserStatus us)
		{
			if (!string.IsNullOrWhiteSpace(us.Company))
				return us.Company;
			else if (!string.IsNullOrWhiteSpace(us.Extension))
				return us.Extension;
			else if (!string.IsNullOrWhiteSpace(us.phonenumb_Work))
				return us.phonenumb_Work;
			else if (!string.IsNullOrWhiteSpace(us.phonenumb_Home))
				return us.phonenumb_Home;
			else if (!string.IsNullOrWhiteSpace(us.phonenumb_Mobile))
				return us.phonenumb_Mobile;
			else if (!string.IsNullOrWhiteSpace(us.MobileNumber))
				return us.MobileNumber;
			else if (!string.IsNullOrWhiteSpace(us.email))
				return us.email;
			return "";
		}
		/// <summary>
		/// Matches when the group or the company contains the given text, comparing their
		/// lowercased form. Callers must pass organizationl already lowercased, because only the
		/// entry's side is lowercased here.
		/// </summary>
		public static bool IsInOrganization(TeltaLix.MobComm.UserStatus us, string organizationl) 
		{
			if (!string.IsNullOrWhiteSpace(us.Mobgroup) && us.Mobgroup.ToLower().Contains(organizationl))
				return true;
			if (!string.IsNullOrWhiteSpace(us.Company) && us.Company.ToLower().Contains(organizationl))
				return true;
			return false;
		}
		/// <summary>
		/// Counts non-blank numbers, from 0 to 6. The two extensions count only when pbxused is
		/// PBXAVAILABLE, and a null entry counts as 0.
		/// </summary>
		public static int NumberOfNumbers(TeltaLix.MobComm.UserStatus us)
		{
			if (us == null)
				return 0;
			int cnt = 0;
			if (!string.IsNullOrWhiteSpace(us.MobileNumber))
				cnt += 1;
			if (!string.IsNullOrWhiteSpace(us.phonenumb_Mobile))
				cnt += 1;
			if (!string.IsNullOrWhiteSpace(us.phonenumb_Work))
				cnt += 1;
			if (!string.IsNullOrWhiteSpace(us.phonenumb_Home))
				cnt += 1;
			if (us.pbxused == (int)TeltaLix.MobComm.PBXValues.PBXAVAILABLE && !string.IsNullOrWhiteSpace(us.Extension))
				cnt += 1;
			if (us.pbxused == (int)TeltaLix.MobComm.PBXValues.PBXAVAILABLE && !string.IsNullOrWhiteSpace(us.Extension2))
				cnt += 1;
			return cnt;
		}
		/// <summary>
		/// True when any of six number fields contains the query as a substring. A null entry or
		/// blank query gives false.
		/// </summary>
		public static bool MatchNumber(TeltaLix.MobComm.UserStatus us, string phonenumber)
		{
			if (us == null || string.IsNullOrWhiteSpace(phonenumber))
				return false;
			// Only the query is normalized. Example: "+49-30" becomes "4930" and matches a stored
			// "493012345", but a stored value still holding a "+" or "-" inside the digits will
			// not match.
			string numb = phonenumber.Replace("+", "").Trim().Replace("-", "").Trim();
			if (!string.IsNullOrWhiteSpace(us.MobileNumber) && us.MobileNumber.Contains(numb))
				return true;
			if (!string.IsNullOrWhiteSpace(us.phonenumb_Mobile) && us.phonenumb_Mobile.Contains(numb))
				return true;
			if (!string.IsNullOrWhiteSpace(us.phonenumb_Work) && us.phonenumb_Work.Contains(numb))
				return true;
			if (!string.IsNullOrWhiteSpace(us.phonenumb_Home) && us.phonenumb_Home.Contains(numb))
				return true;
			if (!string.IsNullOrWhiteSpace(us.Extension) && us.Extension.Contains(numb))
				return true;
			if (!string.IsNullOrWhiteSpace(us.Extension2) && us.Extension2.Contains(numb))
				return true;
			return false;
		}
		/// <summary>
		/// Returns the preferred number in this order: extension, second extension (both only when
		/// the PBX is available), MobileNumber, phonenumb_Mobile, work, then home. header receives
		/// the label that ExtensionLabel builds for the chosen type.
		/// </summary>
		public static string GetFirstPhoneNumber(TeltaLix.MobComm.UserStatus us, ref string header, bool prefix = false)
		{
			// header is reset first, so an entry with no usable number returns an empty number and
			// an empty header.
			header = String.Empty;
			if (us.pbxused == (int)TeltaLix.MobComm.PBXValues.PBXAVAILABLE && !string.IsNullOrWhiteSpace(us.Extension))
			{
				header = TeltaLix.MobComm.CybebexPhoneNumberTypes.ExtensionLabel(TeltaLix.MobComm.CybebexPhoneNumberTypes.PhoneNumberTypes.EXT_DEFAULT, 0, prefix, us.Extension, false);
				return us.Extension;
			}
			if (us.pbxused == (int)TeltaLix.MobComm.PBXValues.PBXAVAILABLE && !string.IsNullOrWhiteSpace(us.Extension2))
			{
				header = TeltaLix.MobComm.CybebexPhoneNumberTypes.ExtensionLabel(TeltaLix.MobComm.CybebexPhoneNumberTypes.PhoneNumberTypes.EXT2, 0, prefix, us.Extension2, false);
				return us.Extension2;
			}
			if (!string.IsNullOrWhiteSpace(us.MobileNumber))
			{
				header = TeltaLix.MobComm.CybebexPhoneNumberTypes.ExtensionLabel(TeltaLix.MobComm.CybebexPhoneNumberTypes.PhoneNumberTypes.MOBILENUMBER, 0, prefix, us.MobileNumber, false);
				return us.MobileNumber;
			}
			if (!string.IsNullOrWhiteSpace(us.phonenumb_Mobile))
			{
				header = TeltaLix.MobComm.CybebexPhoneNumberTypes.ExtensionLabel(TeltaLix.MobComm.CybebexPhoneNumberTypes.PhoneNumberTypes.MOBILEPHONE, 0, prefix, us.phonenumb_Mobile, false);
				return us.phonenumb_Mobile;
			}
			if (!string.IsNullOrWhiteSpace(us.phonenumb_Work))
			{
				header = TeltaLix.MobComm.CybebexPhoneNumberTypes.ExtensionLabel(TeltaLix.MobComm.CybebexPhoneNumberTypes.PhoneNumberTypes.WORKPHONE, 0, prefix, us.phonenumb_Work, false);
				return us.phonenumb_Work;
			}
			if (!string.IsNullOrWhiteSpace(us.phonenumb_Home))
			{
				header = TeltaLix.MobComm.CybebexPhoneNumberTypes.ExtensionLabel(TeltaLix.MobComm.CybebexPhoneNumberTypes.PhoneNumberTypes.HOMEPHONE, 0, prefix, us.phonenumb_Home, false);
				return us.phonenumb_Home;
			}
			return String.Empty;
		}
	}
}
