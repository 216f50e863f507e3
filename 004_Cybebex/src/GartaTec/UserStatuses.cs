using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Cybebex;
using TeltaLix;
using UserStatus = TeltaLix.MobComm.UserStatus;
using CybebexGroup = TeltaLix.MobComm.CybebexGroup;

namespace GartaTec
{
    /// <summary>
    /// A list of user statuses: the colleagues (StatusDataHandler.colleguesstatus), the phone
    /// book and search results. Writers lock SyncRoot. Filter runs the searches of the colleague
    /// screens: favourites and phone book are filtered locally, other groups are searched on the
    /// server in the background and announced through the static search events.
    /// </summary>
    public class UserStatuses : List<UserStatus>
    {
        /// <summary>The group searched in; set by the colleague screens.</summary>
        public static CybebexGroup mgroup;
        /// <summary>The group of the last server search; null makes the next Filter search again.</summary>
        public static CybebexGroup currentgroup;

        public static event Action<string> usernotfound;
        public static event Action<string, CybebexGroup, bool> searchdatasubmitted;
        public static event Action<string, CybebexGroup, bool> searchdatasubmittedcontactpick;
        public static event Action<int, CybebexGroup, bool> searchdatareceived;
        public static event Action<List<UserStatus>, CybebexGroup, bool> searchdatareceivedcontactpick;

        /// <summary>True for a list filled from the server.</summary>
        public bool Remote;
        private string searchedfor;
        private int searchrun;

        public UserStatuses()
        {
        }

        public UserStatuses(bool remote)
        {
            Remote = remote;
        }

        public object SyncRoot
        {
            get { return ((ICollection)this).SyncRoot; }
        }

        public UserStatuses Data
        {
            get { return this; }
        }

        public UserStatus GetItem(int position)
        {
            return position >= 0 && position < Count ? this[position] : null;
        }

        public int GetCount()
        {
            return Count;
        }

        /// <summary>
        /// With replace, an entry with the same userid is replaced instead of added twice.
        /// </summary>
        public void Add(UserStatus us, bool replace)
        {
            lock (SyncRoot)
            {
                int i = replace && !string.IsNullOrEmpty(us.userid) ? FindIndex(u => us.userid.Equals(u.userid)) : -1;
                if (i >= 0)
                    this[i] = us;
                else
                    Add(us);
            }
        }

        public void AddAndSort(UserStatus us)
        {
            Add(us, true);
            Sort();
        }

        /// <summary>
        /// Sorts by ConfClass.CurrentSortType: availability (1), department (3), else by name.
        /// </summary>
        public new void Sort()
        {
            int sorttype = 0;
            try { sorttype = ConfClass.CurrentSortType; } catch (Exception) { }
            lock (SyncRoot)
            {
                Sort((a, b) =>
                {
                    int r = 0;
                    if (sorttype == 1)
                        r = a.Available.ToInt().CompareTo(b.Available.ToInt());
                    else if (sorttype == 3)
                        r = string.Compare(a.Mobgroup, b.Mobgroup, StringComparison.CurrentCultureIgnoreCase);
                    return r != 0 ? r : string.Compare(a.Name, b.Name, StringComparison.CurrentCultureIgnoreCase);
                });
            }
        }

        public List<UserStatus> ToList()
        {
            lock (SyncRoot)
                return new List<UserStatus>(this);
        }

        public List<UserStatus> ToLista()
        {
            return ToList();
        }

        public bool Exists(string userid)
        {
            return Lookup(u => u.userid == userid) != null;
        }

        private UserStatus Lookup(Func<UserStatus, bool> match)
        {
            lock (SyncRoot)
                return this.FirstOrDefault(u => u != null && match(u));
        }

        public UserStatus GetStatusByUserid(string userid)
        {
            return Lookup(u => u.userid == userid);
        }

        /// <summary>
        /// With mainuserid an "@extension" id matches too; with notifynotfound a miss raises
        /// usernotfound so that the user can be fetched.
        /// </summary>
        public UserStatus GetStatusByUserid(string userid, bool notifynotfound, bool mainuserid)
        {
            UserStatus us = Lookup(u => u.userid == userid || (mainuserid && u.MainUserId == userid));
            if (us == null && notifynotfound && !string.IsNullOrWhiteSpace(userid) && usernotfound != null)
                usernotfound(userid);
            return us;
        }

        public UserStatus GetStatusByMainUserid(string userid)
        {
            return Lookup(u => u.MainUserId == userid || u.userid == userid);
        }

        public string GetMainUserid(string userid)
        {
            UserStatus us = GetStatusByMainUserid(userid);
            return us != null ? us.MainUserId : userid;
        }

        public string GetUserStatusName(string userid)
        {
            UserStatus us = GetStatusByMainUserid(userid);
            return us != null && !string.IsNullOrWhiteSpace(us.Name) ? us.Name : userid;
        }

        public UserStatus GetStatusByName(string name)
        {
            return Lookup(u => string.Equals(u.Name, name, StringComparison.CurrentCultureIgnoreCase));
        }

        public UserStatus GetStatusByPhone(string phone)
        {
            string nr = Digits(phone);
            if (nr.Length == 0)
                return null;
            return Lookup(u => Numbers(u).Any(n => Digits(n) == nr));
        }

        public List<UserStatus> GetStatusesByEmail(string email)
        {
            lock (SyncRoot)
                return this.Where(u => u != null && string.Equals(u.email, email, StringComparison.OrdinalIgnoreCase)).ToList();
        }

        public void RemoveByUserid(string userid)
        {
            lock (SyncRoot)
                RemoveAll(u => u.userid == userid);
        }

        public void RemoveFavourite(string userid)
        {
            UserStatus us = GetStatusByUserid(userid);
            if (us != null)
                us.favourite = false;
            RemoveByUserid(userid);
        }

        /// <summary>
        /// Removes the entries that came from the server, keeping the phone book ones.
        /// </summary>
        public void ClearRemote()
        {
            lock (SyncRoot)
                RemoveAll(u => string.IsNullOrEmpty(u.phonebookid));
        }

        public void UpdateFilteredUsers(UserStatus us)
        {
            lock (SyncRoot)
            {
                int i = FindIndex(u => u.userid != null && u.userid.Equals(us.userid));
                if (i >= 0)
                    this[i] = us;
            }
        }

        public void UpdateFilteredUsers(List<UserStatus> users)
        {
            foreach (UserStatus us in users)
                UpdateFilteredUsers(us);
        }

        /// <summary>
        /// Drops the answer of a running server search.
        /// </summary>
        public void InteruptSearch()
        {
            searchrun++;
            searchedfor = null;
        }

        /// <summary>
        /// The users of mgroup matching search (name or a number). Favourites, message groups
        /// and extensions come from the colleague list, the phone book groups from the phone
        /// book; other groups start a server search once per search text and list its answer,
        /// which is kept in this list. The message group editor's filter (MESSAGEGROUPEDIT) lists
        /// the members of the message group whose id is filterpara. The users come sorted by the current sort.
        /// </summary>
        public UserStatuses Filter(string search, int filtertype, string filterpara, int contactpicker)
        {
            search = (search ?? "").Trim();
            CybebexGroup group = mgroup;
            MobComm.MessageGroup edited = filtertype == ContactPickerFilters.MESSAGEGROUPEDIT ? ConfClass.GetMessageGroupById(filterpara.ToInt()) : null;
            int gt = edited != null ? MobComm.CybebexGroupTypes.MessageGroup : group == null ? MobComm.CybebexGroupTypes.Favourites : group.groupType;
            UserStatuses source = this;
            if (gt == MobComm.CybebexGroupTypes.Favourites || gt == MobComm.CybebexGroupTypes.MessageGroup
                || gt == MobComm.CybebexGroupTypes.OnlyExtensions || gt == MobComm.CybebexGroupTypes.DTMFExtensions)
                source = StatusDataHandler.colleguesstatus;
            else if (gt == MobComm.CybebexGroupTypes.PhoneBookGroup || gt == MobComm.CybebexGroupTypes.WholePhoneBook)
                source = DirectorySearch.phonebooklist;
            else if (currentgroup != group || searchedfor != search)
                SearchServer(search, group, filtertype, contactpicker);

            UserStatuses ret = new UserStatuses();
            if (source == null)
                return ret;
            string s = search.ToLower();
            lock (source.SyncRoot)
                ret.AddRange(source.Where(u => u != null && (gt != MobComm.CybebexGroupTypes.Favourites || u.favourite) && (edited == null || edited.userides.Contains(u.userid))
                    && (s.Length == 0 || (u.Name != null && u.Name.ToLower().Contains(s))
                    || Numbers(u).Any(n => n.Contains(s)))));
            ret.Sort();
            return ret;
        }

        private void SearchServer(string search, CybebexGroup group, int filtertype, int contactpicker)
        {
            currentgroup = group;
            searchedfor = search;
            int run = ++searchrun;
            if (contactpicker == 0 && searchdatasubmitted != null)
                searchdatasubmitted(search, group, true);
            if (contactpicker != 0 && searchdatasubmittedcontactpick != null)
                searchdatasubmittedcontactpick(search, group, true);
            MThreadPool.QueueUserWorkItem(() =>
            {
                List<UserStatus> found = ConfClass.GetPeople(search, group, filtertype);
                if (run != searchrun)
                    return;
                lock (SyncRoot)
                {
                    Clear();
                    AddRange(found);
                }
                Sort();
                if (contactpicker == 0 && searchdatareceived != null)
                    searchdatareceived(found.Count, group, false);
                if (contactpicker != 0 && searchdatareceivedcontactpick != null)
                    searchdatareceivedcontactpick(found, group, false);
            }, "UserStatuses search", 50000);
        }

        private static IEnumerable<string> Numbers(UserStatus u)
        {
            return new[] { u.Extension, u.Extension2, u.ExtensionDDI, u.MobileNumber, u.phonenumb_Mobile, u.phonenumb_Work, u.phonenumb_Home }
                .Where(n => !string.IsNullOrWhiteSpace(n));
        }

        private static string Digits(string nr)
        {
            return nr == null ? "" : new string(nr.Where(c => char.IsDigit(c) || c == '+').ToArray());
        }
    }
}
