/*
 * Moves the app's shared static state between its static holders and AppSettings load, save and
 * delete calls, and builds parameter strings that IpEvvorio sends to txtRemoteHost. That state is
 * colleague statuses with map coordinates, the user's own status, the message collection, the
 * local call log and PTT sessions. LoadStatusData drives start-up: if either the colleague list or
 * the own status comes back null, CreateStatusData rebuilds the colleague list. That rebuild
 * either seeds the eight configured extensions or loads messages, depending on ctisip. Message
 * loading and syncing leave CurrentMessages.cre non-null and sorted with Sorta, and loading raises
 * refreshadaptercallback and messagesrefresh so views can redraw. The remote helpers compare the
 * reply with the exact string "OK", raise somethingsuprefresh on success, and otherwise pass the
 * reply back through errmsg.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.App;
using Android.Media;
using Android.Graphics;
using Newtonsoft.Json;

using TeltaLix;
using static TeltaLix.MobComm;
using GartaTec;

namespace Cybebex
{
    public static partial class ConfClass
    {
        /// <summary>
        /// Splits numbercoll on '#' and returns true at the first token for which the
        /// culture-sensitive CompareTo reports equality with number. Example: number "123" and
        /// numbercoll "99#123#" give tokens "99", "123" and "", so the result is true. Tokens are
        /// not trimmed, so " 123" does not match "123", and an empty token matches only an empty
        /// number. A null numbercoll or number throws NullReferenceException.
        /// </summary>
        public static Boolean CheckExcludedNumber(String number,String numbercoll) 
        {
            foreach (String val in numbercoll.Split('#'))
            {
                if (number.CompareTo(val) == 0) 
                { 
                    return true; 
                }
            }
            return false;
        }

        /// <summary>
        /// Both loads run before the test because their results are held in locals, so both static
        /// holders are refreshed every time. If either load yields null, CreateStatusData replaces
        /// the colleague list even when that list itself loaded. This can happen when only the own
        /// status is missing. The result is always true.
        /// </summary>
        public static Boolean LoadStatusData()
        {
            bool res = true;
            bool colleguesdataloaded = ConfClass.LoadColleguesData();
            bool mydataloaded = ConfClass.LoadMyStatusData();
            if (!colleguesdataloaded || !mydataloaded)
            {
                ConfClass.CreateStatusData();
            }
            return res;
        }

        /// <summary>
        /// Raised with no arguments at the end of LoadMyMessages, after refreshadaptercallback; the
        /// null check there skips it when nothing is subscribed.
        /// </summary>
        public delegate void RefreshMessages();
        public static event RefreshMessages messagesrefresh;


        /// <summary>
        /// Map coordinates are loaded and assigned in every case; the return value reflects only
        /// whether the colleague statuses came back non-null.
        /// </summary>
        public static Boolean LoadColleguesData()
        {
            StatusDataHandler.colleguesstatus = AppSettings.LoadStatuses();
            MapHelper.GeoHelper.userCoordinates = AppSettings.LoadMapGeoData();
            if (StatusDataHandler.colleguesstatus != null)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Assigns whatever AppSettings returns. Unlike LoadLocalCallLog and LoadMyMessages,
        /// nothing is substituted when the load yields null.
        /// </summary>
        public static void LoadPTTSessions()
        {
            SessionPTTHelper.LocalPttSessions = AppSettings.LoadPTTSessions();
        }

        /// <summary>
        /// Parses a ';'-separated string in which token 0 is skipped and at least four tokens are
        /// needed; with fewer, a default InitCollegueData is returned. Example: "x;42;7;a,b" gives
        /// userid "42", command ConvToInt("7"), para1 "a" and para2 "b". "x;42;7;abc" leaves para1
        /// as "abc" and para2 at its default. Only the first two comma parts are used, so "a,b,c"
        /// still gives "a" and "b".
        /// </summary>
        public static InitCollegueData SplitQueryData(String parain)
        {
            InitCollegueData idata = new InitCollegueData();
            String[] stokens = parain.Split(';');
            if (stokens.Length > 3)
            {
                idata.userid = stokens[1];
                idata.command = MConvert.ConvToInt(stokens[2]);
                idata.para1 = stokens[3];
                // Split never yields null elements, so this test always passes; the blank check
                // below is what skips comma splitting for an empty or whitespace fourth token.
                if (stokens[3] != null)
                {
                    if (!(stokens[3].Trim().Equals("")))
                    {
                        String[] tokenized = stokens[3].Split(',');
                        if (tokenized.Length > 1)
                        {
                            idata.para1 = tokenized[0];
                            idata.para2 = tokenized[1];
                        }
                    }
                }
            }
            return idata;
        }

        /// <summary>
        /// Turns the ';'-separated Cal_Attandees string into status entries, resolving each address
        /// in three steps. It first looks among colleagues by email, then in the phonebook, and
        /// last builds a placeholder. All colleague matches are appended, so one attendee can yield
        /// several entries, and a repeated address yields repeats. The address is passed to the
        /// lookups untrimmed; trimming is used only for the blank check. When colleguesstatus is
        /// null, nothing is added and the result is an empty list.
        /// </summary>
        public static List<UserStatus> CreateAttandeListView(UserStatus Userstatus)
        {
            List<UserStatus> outs = new List<UserStatus>();
            if (Userstatus.Cal_Attandees != null)
            {
                if (!(Userstatus.Cal_Attandees.Trim().Equals("")))
                {
                    String[] attandees = Userstatus.Cal_Attandees.Trim().Split(';');
                    foreach (String attandee in attandees)
                    {
                        if (attandee != null)
                        {
                            if (!(attandee.Trim().Equals("")))
                            {
                                if (StatusDataHandler.colleguesstatus != null)
                                {
                                    List<UserStatus> stat = StatusDataHandler.colleguesstatus.GetStatusesByEmail(attandee);
                                    if (stat.Count == 0)
                                    {//not in collegeues so look it up
                                        UserStatus stat1 = DirectorySearch.GetPhonebookContactByEmail(attandee);
                                        if (stat1 == null)
                                        {
                                            // Placeholder for an address found nowhere: out of
                                            // office, email and Name both set to the raw address,
                                            // and an empty userid.
                                            stat1 = new UserStatus();
                                            MobComm.InitUserStatus(ref stat1, 0, (int)AvailableStatus.OUTOFOFFICE);
                                            stat1.email = attandee;
                                            stat1.Name = attandee;
                                            stat1.userid = "";
                                        }
                                        stat.Add(stat1);
                                    }
                                    //list if contact returned
                                    outs.AddRange(stat);
                                }
                            }
                        }
                    }
                }
            }
            return outs;
        }

        /// <summary>
        /// Merges incoming messages into CurrentMessages.cre, loading the stored collection first
        /// if none is in memory. That load also fires the refresh callbacks. Each message is added
        /// inside its own try, so a failing message is logged and skipped without stopping the
        /// rest. The collection is sorted once after the loop and then handed to
        /// AppSettings.SaveMessages. A null argument returns before anything is loaded or saved.
        /// </summary>
        public static void SyncMessages(MessageCollection messages)
        {
            if (messages == null) { return; }
            if (CurrentMessages.cre == null)
            {
                LoadMyMessages();
            }
            Boolean earlier = false;

            foreach (Message Message in messages)
            {
                // Only messages with a non-zero attachmentid get localfilepath filled in from
                // CheckAttachmentPath; others keep the value they arrived with.
                if (Message.attachmentid != 0)
                {
                    Message.localfilepath = CurrentMessages.CheckAttachmentPath(Message);
                }

                try
                {
                    earlier = CurrentMessages.cre.isEarlier(Message);
                    Logging.WriteLogEntry("CheckResult AddSorted Message " + Message.chText.ToHex()+ " earlier:" + earlier.ToString());    
                    CurrentMessages.cre.AddSorted(Message,false);
                }
                catch (Exception xsm)
                {
                    Logging.WriteLogEntry(xsm, "CheckResult Checking Messages");
                }

            }
            // Sorting and saving happen once per batch rather than per message, and they happen
            // even if every AddSorted call failed.
            CurrentMessages.cre.Sorta();
            AppSettings.SaveMessages(CurrentMessages.cre);
        }
        /// <summary>
        /// Builds "chatuserid_type_dbid", where dbid is the collection's latest dbid plus one, or 0
        /// when no collection is in memory. Example: "u7", type 2 and latest dbid 41 give
        /// "u7_2_42". Because the expression starts with a string, '_' is appended as a character
        /// and not as its numeric code. The number is not reserved, so two calls made before a
        /// message with that dbid is stored return the same name.
        /// </summary>
        public static String GetAttachmentFileName(String chatuserid, int attachmenttype)
        {
            int dbid = 0;
            if (CurrentMessages.cre != null)
            {
                dbid = CurrentMessages.cre.GetLatestDbid() + 1;
            }
            return chatuserid + '_' + attachmenttype + '_' + dbid.ToString();

        }

        /// <summary>
        /// Replaces CurrentMessages.cre with the stored collection, or with a new empty one if the
        /// load yields null, so the static is non-null afterwards. It then recomputes pinned on
        /// every message from isPinnedMessage, so the flag read from storage is never kept. Finally
        /// it sorts and fires refreshadaptercallback(-1) and then messagesrefresh. It always
        /// returns true.
        /// </summary>
        public static Boolean LoadMyMessages()
        {
            Logging.WriteLogEntry("LoadMyMessages");
            CurrentMessages.cre = AppSettings.LoadMessages();
            if (CurrentMessages.cre == null)
            {
                Logging.WriteLogEntry("new MobComm.MessageCollection");
                CurrentMessages.cre = new MessageCollection();
            }

            List<Message> lstmes = new List<Message>();
            // cre cannot be null here after the fallback above, so in effect only the count
            // decides whether the pinned pass has work.
            if ((CurrentMessages.cre != null) && (CurrentMessages.cre.Count > 0))
            {
                lstmes = CurrentMessages.cre.ToList<Message>();
            }

            // Iterates over a List copy taken with ToList, while the pinned flag is written on the
            // same Message objects held by the collection.
            foreach (Message Message in lstmes)
            {
                if (isPinnedMessage(Message.chdbid))
                {
                    Message.pinned = 1;
                }
                else
                {
                    Message.pinned = 0;
                }
            }

            CurrentMessages.cre.Sorta();


            if (refreshadaptercallback != null)
            {
                refreshadaptercallback(-1);
            }
            if (messagesrefresh != null)
            {
                messagesrefresh();
            }
            Logging.WriteLogEntry("LoadMyMessages End");
            return true;

        }

        /// <summary>
        /// Marks every colleague as out of office and offline by writing the enum values as integer
        /// strings. It then calls SetOnlineAvailable on each entry so that it works from the new
        /// Available and Online strings. It does nothing when the colleague list is null.
        /// </summary>
        public static void SetEverybodyOffline()
        {
            if (StatusDataHandler.colleguesstatus != null)
            {
                foreach (UserStatus UserStatus in StatusDataHandler.colleguesstatus)
                {
                    UserStatus.Available = ((int)AvailableStatus.OUTOFOFFICE).ToString();
                    UserStatus.Online = ((int)OnlineStatus.Offline).ToString();
                    UserStatus.SetOnlineAvailable();
                }
            }
        }

        /// <summary>
        /// Leaves LocalCallLog.cli non-null in all cases by substituting an empty
        /// ArrayOfCallogItems, and always returns true.
        /// </summary>
        public static Boolean LoadLocalCallLog()
        {
            LocalCallLog.cli = AppSettings.LoadLocalCallLog();
            if (LocalCallLog.cli == null)
            {
                LocalCallLog.cli = new ArrayOfCallogItems();
            }
            return true;
        }

        /// <summary>
        /// Maps a ContactFilter value to search switches. AGENTS, DIRECTORY and LOGGEDINAGENTS turn
        /// off All and IcdGroups. ALL, LOGGEDINSUPERVISORS, SUPERVISORS and any unlisted value turn
        /// on All and take IcdGroups from PBXUSED. Department and Favourites start out on in every
        /// case.
        /// </summary>
        public static SearchFiltersEnable GetSearchFiltersFromContactFilter(int contactfilter)
        { 
            SearchFiltersEnable searchfilter = new SearchFiltersEnable();
 
            switch (contactfilter)
            {
                case (int)ContactFilter.ALL:
                    searchfilter.All = true;
                    searchfilter.Department = true;
                    searchfilter.Favourites = true;
                    searchfilter.IcdGroups = PBXUSED.GetConfBool();
                    break;
                case (int)ContactFilter.AGENTS:
                    searchfilter.All = false;
                    searchfilter.Department = true;
                    searchfilter.Favourites = true;
                    searchfilter.IcdGroups = false;
                    break;
                case (int)ContactFilter.DIRECTORY:
                    searchfilter.All = false;
                    searchfilter.Department = true;
                    searchfilter.Favourites = true;
                    searchfilter.IcdGroups = false;
                    break;
                case (int)ContactFilter.LOGGEDINAGENTS:
                    searchfilter.All = false;
                    searchfilter.Department = true;
                    searchfilter.Favourites = true;
                    searchfilter.IcdGroups = false;
                    break;
                case (int)ContactFilter.LOGGEDINSUPERVISORS:
                    searchfilter.All = true;
                    searchfilter.Department = true;
                    searchfilter.Favourites = true;
                    searchfilter.IcdGroups = PBXUSED.GetConfBool();
                    break;
                case (int)ContactFilter.SUPERVISORS:
                    searchfilter.All = true;
                    searchfilter.Department = true;
                    searchfilter.Favourites = true;
                    searchfilter.IcdGroups = PBXUSED.GetConfBool();
                    break;
                default:
                    searchfilter.All = true;
                    searchfilter.Department = true;
                    searchfilter.Favourites = true;
                    searchfilter.IcdGroups = PBXUSED.GetConfBool();
                    break;
            }

            // Applied after the switch, so it overrides every case. Example: DIRECTORY with ctisip
            // false gives All false, Department false, Favourites true and IcdGroups false.
            if (!(ctisip))
            {
                searchfilter.Department = false;
            }

            return searchfilter;

        }

        /// <summary>
        /// When a stored own status exists, a non-blank MYLICID configuration value overwrites its
        /// userid, so the configured value wins over the stored one. A null load returns false and
        /// leaves myuserstatus null, which makes LoadStatusData rebuild the colleague list.
        /// </summary>
        public static Boolean LoadMyStatusData()
        {
            StatusDataHandler.myuserstatus = AppSettings.LoadMyStatus();

            if (StatusDataHandler.myuserstatus != null)
            {
                String usernum = MYLICID.GetConfString();


                if (!String.IsNullOrWhiteSpace(usernum))
                {
                    StatusDataHandler.myuserstatus.userid = usernum;
                }
                return true;
            }
            else
            {
                return false;
            }

        }

        /// <summary>
        /// The configuration key is "Badge_" followed by badgeid, for example "Badge_chat".
        /// SaveBadgeCount builds the same key, so the two formats must stay identical.
        /// </summary>
        public static int GetBadgeCount(String badgeid)
        {
            return GetConfInt("Badge_" + badgeid);
        }

        /// <summary>
        /// Stores the count as a decimal string under the same "Badge_" key that GetBadgeCount
        /// reads. It always returns true.
        /// </summary>
        public static Boolean SaveBadgeCount(String badgeid, int count)
        {
            SetConfvarGen("Badge_" + badgeid, count.ToString(), false);
            return true;

        }
        /// <summary>
        /// Reads the value that SaveFavouriteSort writes under the shared key "FavouriteSort".
        /// </summary>
        public static int GetFavouriteSort()
        {
            return GetConfInt("FavouriteSort");
        }

        public static Boolean SaveFavouriteSort(int sort)
        {
            SetConfvarGen("FavouriteSort", sort.ToString(), false);
            return true;
        }

        /// <summary>
        /// Like the other save and delete wrappers below, it forwards to AppSettings and returns
        /// true whatever that call does.
        /// </summary>
        public static Boolean SaveMessages()
        {
            AppSettings.SaveMessages(CurrentMessages.cre);
            return true;
        }

        public static Boolean SavePTTSessions()
        {
            // Hands AppSettings only the result of GetLatesttoStore(10), not the whole session
            // collection.
            AppSettings.SavePTTSessions(SessionPTTHelper.LocalPttSessions.GetLatesttoStore(10));
            return true;
        }

        public static Boolean StoreSettings()
        {
            AppSettings.StoreSettings(ConfClass.osid, true);
            return true;
        }

        public static Boolean SaveLocalCallLog()
        {
            AppSettings.SaveLocalCallLog(LocalCallLog.cli);
            return true;
        }
        public static Boolean DeleteLocalCallLog()
        {
            AppSettings.DeleteLocalCallLog();
            return true;
        }

        /// <summary>
        /// Saves statuses together with map coordinates, mirroring LoadColleguesData, which reads
        /// both.
        /// </summary>
        public static Boolean SaveColleguesData()
        {
            AppSettings.SaveStatuses(StatusDataHandler.colleguesstatus);
            AppSettings.SaveMapGeoData(MapHelper.GeoHelper.userCoordinates);
            return true;
        }
        /// <summary>
        /// Calls SessionHelper.UpdateMySessions between saving the own status and saving map
        /// coordinates. The coordinates are the same data that SaveColleguesData also writes.
        /// </summary>
        public static Boolean SaveMyStatus()
        {
            AppSettings.SaveMyStatus(StatusDataHandler.myuserstatus);
            SessionHelper.UpdateMySessions();

            AppSettings.SaveMapGeoData(MapHelper.GeoHelper.userCoordinates);

            return true;
        }

        public static Boolean DeleteMyStatus()
        {
            AppSettings.DeleteMyStatus();

            return true;
        }

        /// <summary>
        /// Removes the map geo data along with the colleague data, matching the pairing in
        /// SaveColleguesData.
        /// </summary>
        public static Boolean DeleteColleguesData()
        {
            AppSettings.DeleteColleguesData();
            AppSettings.DeleteMapGeoData();

            return true;

        }
        public static Boolean DeleteMessages()
        {
            AppSettings.DeleteMessages();
            return true;
        }
        public static Boolean DeleteConversations()
        {
            AppSettings.DeleteConversations();
            return true;
        }

        /// <summary>
        /// Adds one entry per configured extension slot EXT1 to EXT8, named from EXT1DESC to
        /// EXT8DESC. The extension string doubles as userid, and each entry starts out of office,
        /// offline and typed DIGITALEXTENSION. With init true every entry is a favourite. Otherwise
        /// an entry is a favourite only if colleguesstatus already contains that userid, checked
        /// before the Add below. An empty configured extension still produces an entry. The eight
        /// blocks differ only in their configuration keys, so a change to one must be repeated in
        /// all of them.
        /// </summary>
        public static void AddDtmfExtensions(ref GartaTec.UserStatuses sl, Boolean init)
        {
            Logging.WriteLogEntry("AddDtmfExtensions init: " + init.ToString());
            UserStatus userstatus = new UserStatus();

            userstatus.Extension = GetConfString(EXT1);
            userstatus.userid = userstatus.Extension;
            userstatus.Available = ((int)AvailableStatus.OUTOFOFFICE).ToString();
            userstatus.Online = ((int)OnlineStatus.Offline).ToString();
            userstatus.Name = GetConfString(EXT1DESC);
            userstatus.UserType = (int)PersonType.DIGITALEXTENSION;
            if (init)
            {
                userstatus.favourite = true;
            }
            else if ((StatusDataHandler.colleguesstatus != null) && StatusDataHandler.colleguesstatus.Exists(userstatus.userid))
            {//If it is in colleagues check if n favourites
                userstatus.favourite = true;
            }
            else
            {
                userstatus.favourite = false;
            }
            Logging.WriteLogEntry(userstatus.Name + " added favourite: " + userstatus.favourite.ToString(), 0, true);
            sl.Add(userstatus, userstatus.favourite);

            // A new object is needed for each slot: UserStatus is a reference type, so reusing the
            // previous instance would change the entry already added to sl.
            userstatus = new UserStatus();
            userstatus.Extension = GetConfString(EXT2);
            userstatus.userid = userstatus.Extension;
            userstatus.Available = ((int)AvailableStatus.OUTOFOFFICE).ToString();
            userstatus.Online = ((int)OnlineStatus.Offline).ToString();
            userstatus.Name = GetConfString(EXT2DESC);
            userstatus.UserType = (int)PersonType.DIGITALEXTENSION;

            if (init)
            {
                userstatus.favourite = true;
            }
            else if ((StatusDataHandler.colleguesstatus != null) && StatusDataHandler.colleguesstatus.Exists(userstatus.userid))
            {//If it is in colleagues check if n favourites
                userstatus.favourite = true;
            }
            else
            {
                userstatus.favourite = false;
            }
            Logging.WriteLogEntry(userstatus.Name + " added favourite: " + userstatus.favourite.ToString(), 0, true);
            sl.Add(userstatus, userstatus.favourite);

            userstatus = new UserStatus();
            userstatus.Extension = GetConfString(EXT3);
            userstatus.userid = userstatus.Extension;
            userstatus.Available = ((int)AvailableStatus.OUTOFOFFICE).ToString();
            userstatus.Online = ((int)OnlineStatus.Offline).ToString();
            userstatus.Name = GetConfString(EXT3DESC);
            userstatus.UserType = (int)PersonType.DIGITALEXTENSION;

            if (init)
            {
                userstatus.favourite = true;
            }
            else if ((StatusDataHandler.colleguesstatus != null) && StatusDataHandler.colleguesstatus.Exists(userstatus.userid))
            {//If it is in colleagues check if n favourites
                userstatus.favourite = true;
            }
            else
            {
                userstatus.favourite = false;
            }
            Logging.WriteLogEntry(userstatus.Name + " added favourite: " + userstatus.favourite.ToString(), 0, true);
            sl.Add(userstatus, userstatus.favourite);

            userstatus = new UserStatus();
            userstatus.Extension = GetConfString(EXT4);
            userstatus.userid = userstatus.Extension;
            userstatus.Available = ((int)AvailableStatus.OUTOFOFFICE).ToString();
            userstatus.Online = ((int)OnlineStatus.Offline).ToString();
            userstatus.Name = GetConfString(EXT4DESC);
            userstatus.UserType = (int)PersonType.DIGITALEXTENSION;

            if (init)
            {
                userstatus.favourite = true;
            }
            else if ((StatusDataHandler.colleguesstatus != null) && StatusDataHandler.colleguesstatus.Exists(userstatus.userid))
            {//If it is in colleagues check if n favourites
                userstatus.favourite = true;
            }
            else
            {
                userstatus.favourite = false;
            }
            Logging.WriteLogEntry(userstatus.Name + " added favourite: " + userstatus.favourite.ToString(), 0, true);
            sl.Add(userstatus, userstatus.favourite);

            userstatus = new UserStatus();
            userstatus.Extension = GetConfString(EXT5);
            userstatus.userid = userstatus.Extension;
            userstatus.Available = ((int)AvailableStatus.OUTOFOFFICE).ToString();
            userstatus.Online = ((int)OnlineStatus.Offline).ToString();
            userstatus.Name = GetConfString(EXT5DESC);
            userstatus.UserType = (int)PersonType.DIGITALEXTENSION;

            if (init)
            {
                userstatus.favourite = true;
            }
            else if ((StatusDataHandler.colleguesstatus != null) && StatusDataHandler.colleguesstatus.Exists(userstatus.userid))
            {//If it is in colleagues check if n favourites
                userstatus.favourite = true;
            }
            else
            {
                userstatus.favourite = false;
            }
            Logging.WriteLogEntry(userstatus.Name + " added favourite: " + userstatus.favourite.ToString(), 0, true);
            sl.Add(userstatus, userstatus.favourite);

            userstatus = new UserStatus();
            userstatus.Extension = GetConfString(EXT6);
            userstatus.userid = userstatus.Extension;
            userstatus.Available = ((int)AvailableStatus.OUTOFOFFICE).ToString();
            userstatus.Online = ((int)OnlineStatus.Offline).ToString();
            userstatus.Name = GetConfString(EXT6DESC);
            userstatus.UserType = (int)PersonType.DIGITALEXTENSION;

            if (init)
            {
                userstatus.favourite = true;
            }
            else if ((StatusDataHandler.colleguesstatus != null) && StatusDataHandler.colleguesstatus.Exists(userstatus.userid))
            {//If it is in colleagues check if n favourites
                userstatus.favourite = true;
            }
            else
            {
                userstatus.favourite = false;
            }
            Logging.WriteLogEntry(userstatus.Name + " added favourite: " + userstatus.favourite.ToString(), 0, true);
            sl.Add(userstatus, userstatus.favourite);

            userstatus = new UserStatus();
            userstatus.Extension = GetConfString(EXT7);
            userstatus.userid = userstatus.Extension;
            userstatus.Available = ((int)AvailableStatus.OUTOFOFFICE).ToString();
            userstatus.Online = ((int)OnlineStatus.Offline).ToString();
            userstatus.Name = GetConfString(EXT7DESC);
            userstatus.UserType = (int)PersonType.DIGITALEXTENSION;

            if (init)
            {
                userstatus.favourite = true;
            }
            else if ((StatusDataHandler.colleguesstatus != null) && StatusDataHandler.colleguesstatus.Exists(userstatus.userid))
            {//If it is in colleagues check if n favourites
                userstatus.favourite = true;
            }
            else
            {
                userstatus.favourite = false;
            }
            Logging.WriteLogEntry(userstatus.Name + " added favourite: " + userstatus.favourite.ToString(), 0, true);
            sl.Add(userstatus, userstatus.favourite);

            userstatus = new UserStatus();
            userstatus.Extension = GetConfString(EXT8);
            userstatus.userid = userstatus.Extension;
            userstatus.Available = ((int)AvailableStatus.OUTOFOFFICE).ToString();
            userstatus.Online = ((int)OnlineStatus.Offline).ToString();
            userstatus.Name = GetConfString(EXT8DESC);
            userstatus.UserType = (int)PersonType.DIGITALEXTENSION;

            if (init)
            {
                userstatus.favourite = true;
            }
            else if ((StatusDataHandler.colleguesstatus != null) && StatusDataHandler.colleguesstatus.Exists(userstatus.userid))
            {//If it is in colleagues check if n favourites
                userstatus.favourite = true;
            }
            else
            {
                userstatus.favourite = false;
            }
            Logging.WriteLogEntry(userstatus.Name + " added favourite: " + userstatus.favourite.ToString(), 0, true);
            sl.Add(userstatus, userstatus.favourite);


            // Sorting happens once, after all eight entries are in the list.
            sl.Sort();
        }

        /// <summary>
        /// Always discards the current colleague list and starts from an empty one. Without ctisip
        /// it seeds the eight configured extensions, all marked favourite. With ctisip the list
        /// stays empty and messages are loaded instead.
        /// </summary>
        public static void CreateStatusData(Boolean update = false)
        {
            StatusDataHandler.colleguesstatus = new UserStatuses();
            if (!(ctisip))
            {
                AddDtmfExtensions(ref StatusDataHandler.colleguesstatus, true);
            }
            else
            {
                LoadMyMessages();
            }
        }

        /// <summary>
        /// Uses scpara1 as the configuration key and scpara2 as the value, and passes true as the
        /// third argument where the other setters in this file pass false.
        /// </summary>
        public static Boolean SetConfVar(ServerClientCommand sc)
        {
            SetConfvarGen(sc.scpara1, sc.scpara2, true);
            return true;
        }

        /// <summary>
        /// Splits grpspec on commas, trims each token and skips empty ones. Each token is matched
        /// against myacdgroups by floatingextnumber, and every matching group is added unchanged.
        /// If nothing matches, a group is synthesized from the token. Example: "101, 205" where
        /// only 101 is known yields the known 101 group followed by a new 205 group. A null grpspec
        /// gives an empty list.
        /// </summary>
        public static List<AcdGroup> LoggedInGroupsToAcdGroups(String grpspec)
        {
            List<AcdGroup> outscol = new List<AcdGroup>();
            if (grpspec != null)
            {
                char[] delim = { ',' };
                String[] outs = grpspec.Split(delim);
                foreach (String res in outs)
                {
                    String res1 = res.Trim();
                    if (!res1.Equals(""))
                    {
                        Boolean found = false;
                        if (myacdgroups!=null)
                        {
                            foreach (AcdGroup answq in myacdgroups)
                            {
                                if (answq.floatingextnumber.Equals(res1))
                                {
                                    outscol.Add(answq);
                                    found = true;
                                }
                            }
                        }
                        if (!found)
                        {
                            // Only synthesized groups get loggedin set to true here; groups taken
                            // from myacdgroups keep whatever loggedin value they already had.
                            AcdGroup ans2 = new AcdGroup();
                            ans2.floatingextnumber = res1;
                            ans2.id = MConvert.ConvToInt(res1);
                            ans2.loggedin = true;
                            ans2.AcdGroupName = GetGroupname(ans2.id);
                            outscol.Add(ans2);
                        }
                    }
                }
            }
            return outscol;
        }

        /// <summary>
        /// Builds four groups from the GROUP1 to GROUP4 and GROUPDESC1 to GROUPDESC4 configuration
        /// values. It shares that single list between myacdgroups and the own status Groups. Any
        /// exception returns false. If myuserstatus is null, the exception comes after myacdgroups
        /// has already been replaced.
        /// </summary>
        public static Boolean SetAcdGroups()
        {
            List<AcdGroup> ins = new List<AcdGroup>();
            try
            {
                ins.Add(new AcdGroup(StringExtensions.GetConfInt(GROUP1), StringExtensions.GetConfString(GROUPDESC1), false, StringExtensions.GetConfString(GROUP1)));
                ins.Add(new AcdGroup(StringExtensions.GetConfInt(GROUP2), StringExtensions.GetConfString(GROUPDESC2), false, StringExtensions.GetConfString(GROUP2)));
                ins.Add(new AcdGroup(StringExtensions.GetConfInt(GROUP3), StringExtensions.GetConfString(GROUPDESC3), false, StringExtensions.GetConfString(GROUP3)));
                ins.Add(new AcdGroup(StringExtensions.GetConfInt(GROUP4), StringExtensions.GetConfString(GROUPDESC4), false, StringExtensions.GetConfString(GROUP4)));
                myacdgroups=ins;
                StatusDataHandler.myuserstatus.Groups = ins;
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Stores the server's list as myacdgroups and writes the first four groups, in order, into
        /// the GROUP1 to GROUP4 configuration slots. Groups past the fourth exist only in memory.
        /// Slots past the number received are not written and keep their earlier values. A null
        /// Acdgroups changes nothing and still returns true.
        /// </summary>
        public static Boolean SetAcdGroups(ServerClientCommand sc)
        {
            try
            {
                int numgroup = 0;
                if (sc.Acdgroups != null)
                {
                    myacdgroups = sc.Acdgroups;
                    foreach (AcdGroup ans in sc.Acdgroups)
                    {
                        numgroup += 1;
                        switch (numgroup)
                        {
                            case 1:
                                SetConfvarGen(GROUP1, ans.floatingextnumber, false);
                                SetConfvarGen(GROUPDESC1, ans.AcdGroupName, false);
                                break;
                            case 2:
                                SetConfvarGen(GROUP2, ans.floatingextnumber, false);
                                SetConfvarGen(GROUPDESC2, ans.AcdGroupName, false);
                                break;
                            case 3:
                                SetConfvarGen(GROUP3, ans.floatingextnumber, false);
                                SetConfvarGen(GROUPDESC3, ans.AcdGroupName, false);
                                break;
                            case 4:
                                SetConfvarGen(GROUP4, ans.floatingextnumber, false);
                                SetConfvarGen(GROUPDESC4, ans.AcdGroupName, false);
                                break;
                        }
                    }
                }
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }



        /// <summary>
        /// Always records wifi and coverage in configuration first. It then sends a network report
        /// only if something differs from the last report the server accepted. The test is true for
        /// a changed wifi or coverage, for an SSID that changed to a non-empty value, or whenever
        /// SENDNETINFO reads false. Nothing is sent while CTNETWDATA is blank. Exceptions are
        /// logged at level 3.
        /// </summary>
        public static void SendNetWorkInfo(int wifi, int networkcoverage, String fromwho = "Unknown", Boolean fromserver = false, Boolean onthread = true )
        {
            Logging.WriteLogEntry("SendNetWorkInfo from " + fromwho);
            SetConfvarGen(CTONWIFI,wifi.ToString(),false);
            SetConfvarGen(CTNETWCOV,networkcoverage.ToString(),false);
            String ssid = GetConfString(CTNETSSID).Trim();
            Logging.WriteLogEntry("Current ssid: " + ssid);
            if ((wifibackup!= wifi) || (networkcoveragebackup!= networkcoverage) ||((!(ssidbackup.Equals(ssid)))&&(!(ssid.Equals(""))) || (!(SENDNETINFO.ToBool()))))
            {
                try
                {
                    ctnetworkinfo = GetConfString(CTNETWDATA);
                    int l_wifi = wifi;
                    int l_networkcoverage = networkcoverage;
                    String l_ssid = ssid;
                    // The request is the CTNETWDATA base followed by "*postvarN:value#" pairs.
                    // Example: wifi 1, coverage 3 and SSID "lab" begin with
                    // "*postvar1:1#*postvar2:3#*postvar3:lab#". Postvars 4 to 12 pass through
                    // FixForCommand, while the SSID is inserted as it is.
                    if (!(ctnetworkinfo.Trim().Equals("")))
                    {
                        ipara1 = ctreply;
 
                        String ctpara = GetConfString(CTNETWDATA)+"*postvar1:"+l_wifi+"#*postvar2:"+l_networkcoverage+"#*postvar3:"+l_ssid+"#";
                        ctpara = ctpara + "*postvar4:"+OPLINE1NUMBER.GetConfString().FixForCommand()+"#";
                        ctpara = ctpara + "*postvar5:"+OPNETWORKCOUNTRYISO.GetConfString().FixForCommand()+"#";
                        ctpara = ctpara + "*postvar6:" + OPSIMCOUNTRYISO.GetConfString().FixForCommand() + "#";
                        ctpara = ctpara + "*postvar7:" + OPNETWORKTYPE.GetConfString().FixForCommand() + "#";
                        ctpara = ctpara + "*postvar8:" + OPPHONETYPE.GetConfString().FixForCommand() + "#";
                        ctpara = ctpara + "*postvar9:" + OPSIMSERIAL.GetConfString().FixForCommand() + "#";
                        ctpara = ctpara + "*postvar10:" + OPSIMSUBSCRIBERID.GetConfString().FixForCommand() + "#";
                        ctpara = ctpara + "*postvar11:" + OPVOICEMAILNUMBER.GetConfString().FixForCommand() + "#";
                        ctpara = ctpara + "*postvar12:" + ROAMINGSTAT.GetConfString().FixForCommand() + "#";
                        Logging.WriteLogEntry("SendNetWorkInfo ctpara:" + ctpara);
                        
                        String res1 = IpEvvorio.DoIpEvvorioBackGround(ctpara, 0, 10000);
                        // The backups change only on an "OK" reply, so after a failed or rejected
                        // send the same values count as changed and are sent again on the next
                        // call.
                        if (res1.Equals("OK"))
                        {
                            wifibackup = wifi;
                            networkcoveragebackup = networkcoverage;
                            ssidbackup = ssid;

                        }
                    }
                    else
                    {
                        Logging.WriteLogEntry("Not sending NetWorkInfo since user is offline or networkinfodata is not set");    
                    }
                }
                catch (Exception xsm)
                {
                    Logging.WriteLogEntry("Error sending networkinfo: " + xsm.Message,3,true);
                }
            }
            else
            {
                Logging.WriteLogEntry("Not sending NetWorkInfo since nothing has changed");    
            }
        }

        public static void SendBlueToothInfo(String name, int state, Boolean fromserver = false)
        {
            if (SENDBLUETOOTHINFO.GetConfBool())
            {
                name = name.Replace('"', ' ').Trim().Replace('\'', ' ').Trim().Replace('\u0092', ' ').Trim();
                IpEvvorio.DoIpEvvorio(CTBLUETOOTHDATA.GetConfString() + "*postvar1:" + state + "#*postvar2:" + name + "#", txtRemoteHost, true, 0, "BlueToothInfo", true, true, fromserver);
            }
        }

        /// <summary>
        /// Re-reads the four dial strings from configuration on every call, so configuration
        /// changes apply straight away. dialtype 1 sends the hang-up string alone, 2 builds from
        /// the dialing string and 3 from the ringing string. Types 2 and 3 append "*" + ctdialtext
        /// + ":" + number + "/" + text. Example: type 3, number "555", text "Ann", CTRINGING "R"
        /// and CTDIALTEXT "t" give "R*t:555/Ann". Any other type sends nothing and returns false.
        /// </summary>
        public static Boolean doSendDialStatus(int dialtype, int dialingdirection, String number, String text, Boolean fromserver = false)
        {
            Logging.WriteLogEntry("doSendDialStatus " + dialtype.ToString() + " " + dialingdirection.ToString() + " " + number + " " + text);
            string ctpara = "";
            Boolean OK = true;
            ctringing = GetConfString(CTRINGING);
            ctdialing = GetConfString(CTDIALING);
            ctdialtext = GetConfString(CTDIALTEXT);
            cthangup = GetConfString(CTHANGUP);

            switch(dialtype)
            {
                case 2:
                    ctpara = ctdialing + "*"+ctdialtext+":" + number + "/" + text;
                    // For type 2 with direction 2, while both PBXUSED and IPCALLTHROUGH are on,
                    // the string is built but never sent, and the method returns false.
                    if ((dialingdirection == 2) && (PBXUSED.GetConfBool()) && (GetConfBool(IPCALLTHROUGH)))
                    {
                        OK = false;
                    }
                    break;
                case 1:
                    ctpara = cthangup;
                    break;
                case 3:
                    ctpara = ctringing + "*" + ctdialtext + ":" + number + "/" + text;
                    break;
                default:
                    OK = false;
                    break;
            }
            ipara1 = ctreply;

            if (OK)
            {
                IpEvvorio.DoIpEvvorio(ctpara, txtRemoteHost, true, 0, "Dial status", true, true, fromserver);
                                
            }
            Logging.WriteLogEntry("doSendDialStatus " + ctpara + " " + OK.ToString());
            return OK;
            
        }

        /// <summary>
        /// Writes the dial state onto the own status before deciding whether to send, so the
        /// in-memory status is updated even when nothing goes out. It sends only when CTDIAL or
        /// PBXUSED is on and returns the send result. Otherwise it returns false, as it also does
        /// when myuserstatus is null.
        /// </summary>
        public static Boolean SendDialStatus(int dialtype, int dialingdirection, String number, String text, Boolean fromserver = false)
        {
            Logging.WriteLogEntry("SendDialStatus");
            if (StatusDataHandler.myuserstatus != null)
            {
                StatusDataHandler.myuserstatus.dialing = dialtype.ToString();
                StatusDataHandler.myuserstatus.dialingdirection = dialingdirection.ToString();
                StatusDataHandler.myuserstatus.dialingname = text;
                StatusDataHandler.myuserstatus.dialingnumber = number;
                if (GetConfBool(CTDIAL) || (PBXUSED.GetConfBool()))
                {
                    return doSendDialStatus(dialtype, dialingdirection, number, text, fromserver);
                }
                else
                {
                    Logging.WriteLogEntry("SendDialStatus CTDIAL == 0");
                }
            }
            else
            {
                Logging.WriteLogEntry("SendDialStatus StatusDataHandler.myuserstatus == null");
            }
            return false;
        }

        /// <summary>
        /// Compares case-insensitively by lowering both sides, and returns true only when the URL
        /// ends with one of the two suffixes. Example: ".../Index#/presetRules" matches, while the
        /// same URL followed by "?x=1" does not. A null url throws NullReferenceException.
        /// </summary>
        public static bool ShouldLeaveQikRuleWebView(string url)
        {
            if (url.ToLower().EndsWith("index#/PresetRules".ToLower()) || url.ToLower().EndsWith("mydiversionsedit#/PresetRules".ToLower()))
            {
                return true;
            }

            return false;
        }



        /// <summary>
        /// An item is rejected when both Number and DisplayName are null or whitespace, or when
        /// Direction is 0. Any other Direction value passes.
        /// </summary>
        public static bool ValidCallogItem(CallLogItem ci)
        {
            if (string.IsNullOrWhiteSpace(ci.Number) && string.IsNullOrWhiteSpace(ci.DisplayName))
            {
                return false;
            }
            if (ci.Direction == 0)
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Raised with no arguments after each remote call below returns "OK", and skipped when
        /// nothing is subscribed.
        /// </summary>
        public delegate void RefreshSomethingsUp();
        public static event RefreshSomethingsUp somethingsuprefresh;

        /// <summary>
        /// Appends resetmissedcalls as postvar1 to the getcallog command. Only an exact,
        /// case-sensitive "OK" reply counts as success. Any other reply text is copied into errmsg,
        /// and the method returns false.
        /// </summary>
        public static Boolean GetRemoteCallLog(ref String errmsg, int resetmissedcalls, Boolean notonstatusthread = true)
        {
            String ctpara = getcallog + "*postvar1:" + resetmissedcalls + "#";
            Logging.WriteLogEntry("GetRemoteCallLog " + ctpara);
            String OK = IpEvvorio.DoIpEvvorio(ctpara, txtRemoteHost, false, 0, "Get remote Call Log", false, notonstatusthread, true);
            if (OK.Equals("OK"))
            {
                if (somethingsuprefresh != null)
                {
                    somethingsuprefresh();
                }
                return true;
            }
            else
            {
                errmsg = OK;
                return false;
            }
        }

        /// <summary>
        /// The two parameters are written with '=' between name and value. Example: id 17 with read
        /// true appends "*postvar1=17#*postvar2=1#" to the CTSETVOICEMAILREAD base.
        /// </summary>
        public static Boolean SetVoicemailMessageRead(ref String errmsg, Int32 id, Boolean read, Boolean notonstatusthread = true)
        {
            String ctpara = CTSETVOICEMAILREAD.GetConfString();
            ctpara = ctpara + "*postvar1=" + id + "#*postvar2=" + (read ? "1" : "0") + "#";
            Logging.WriteLogEntry("SetVoicemailMessageRead " + ctpara);
            String OK = IpEvvorio.DoIpEvvorio(ctpara, txtRemoteHost, false, 0, "SetVoicemailMessageRead", false, notonstatusthread, true);
            if (OK.Equals("OK"))
            {
                if (somethingsuprefresh != null)
                {
                    somethingsuprefresh();
                }
                return true;
            }
            else
            {
                errmsg = OK;
                return false;
            }
        }

        /// <summary>
        /// Same shape as SetVoicemailMessageRead, with the downloaded flag as postvar2 and
        /// CTSETVOICEMAILDOWNLOADED as the base string.
        /// </summary>
        public static Boolean SetVoicemailMessageDownloaded(ref String errmsg, Int32 id, Boolean downloaded, Boolean notonstatusthread = true)
        {
            String ctpara = CTSETVOICEMAILDOWNLOADED.GetConfString();
            ctpara = ctpara + "*postvar1=" + id + "#*postvar2=" + (downloaded ? "1" : "0") + "#";
            Logging.WriteLogEntry("SetVoicemailMessageDownloaded " + ctpara);
            String OK = IpEvvorio.DoIpEvvorio(ctpara, txtRemoteHost, false, 0, "SetVoicemailMessageDownloaded", false, notonstatusthread, true);
            if (OK.Equals("OK"))
            {
                if (somethingsuprefresh != null)
                {
                    somethingsuprefresh();
                }
                return true;
            }
            else
            {
                errmsg = OK;
                return false;
            }
        }

        /// <summary>
        /// First removes the local file "&lt;AttachmentId&gt;.mp3" under attachmentDirectory if it
        /// exists, then asks the server to delete the message. The local copy is removed even when
        /// the server call later fails. errmsg may be written by the local steps; a failed server
        /// reply then overwrites it, and on success whatever the local steps wrote is kept.
        /// </summary>
        internal static bool DeleteVoiceMail(ActiveVoiceMail av, ref string errmsg, bool notonstatusthread = true)
        {
            var attachmentfile = System.IO.Path.Combine(AttachmentHelper.attachmentDirectory, av.AttachmentId + ".mp3");
            if (AppSettings.AttachmentExists(attachmentfile))
            {
                AppSettings.DeleteAttachmentUrl(AppSettings.GetAttachmentUrl(attachmentfile, ref errmsg), ref errmsg);
            }
            String ctpara = CTDELETEVOICEMAIL.GetConfString();
            ctpara = ctpara + "*postvar1:" + av.AttachmentId;
            Logging.WriteLogEntry("DeleteVoiceMail " + ctpara);
            String OK = IpEvvorio.DoIpEvvorio(ctpara, txtRemoteHost, false, 0, "DeleteVoiceMail", false, notonstatusthread, true);
            if (OK.Equals("OK"))
            {
                if (somethingsuprefresh != null)
                {
                    somethingsuprefresh();
                }
                return true;
            }
            else
            {
                errmsg = OK;
                return false;
            }    
        }

        /// <summary>
        /// Builds the attachment descriptor and starts DownloadAttachment. It returns true without
        /// checking any outcome and never writes errmsg.
        /// </summary>
        internal static bool DownLoadVoiceMail(ActiveVoiceMail av, ref string errmsg)
        {
            var attachment = CreateVoiceMailAttachMent(av);
            DownloadAttachment(attachment, -1, av.AttachmentId, -1, 0, false, true);
            return true;
        }
    }
}
