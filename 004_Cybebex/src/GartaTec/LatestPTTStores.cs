using System;
using System.Collections.Generic;
using System.Linq;

namespace GartaTec
{
    public class LatestPTTStore
    {
        public DateTime TimeStamp;

        public int sessId = -1;

        public string userId = string.Empty;
    }

    /// <summary>
    /// Only SyncPTT and GetLatesttoStore take the Sync lock; calls made directly to the inherited
    /// List members are not synchronised.
    /// </summary>
    public class LatestPTTStores : List<LatestPTTStore>
    {
        object Sync = new object();

        /// <summary>
        /// A non-blank userid is matched on its own and sessionid is then ignored; sessionid is
        /// only matched when userid is blank. A matching entry gets its TimeStamp refreshed,
        /// otherwise one new entry is appended, so each key should appear at most once.
        /// </summary>
        public void SyncPTT(int sessionid, string userid)
        {
            lock (Sync)
            {
                for (int i = 0; i < this.Count; i++)
                {
                    if (!string.IsNullOrWhiteSpace(userid))
                    {
                        if (this[i].userId.Equals(userid))
                        {
                            this[i].TimeStamp = DateTime.Now;
                            return;
                        }
                    }
                    else if (sessionid > -1 && this[i].sessId == sessionid)
                    {
                        this[i].TimeStamp = DateTime.Now;
                        return;
                    }
                }
                LatestPTTStore store = new LatestPTTStore();
                store.TimeStamp = DateTime.Now;
                if (!string.IsNullOrWhiteSpace(userid))
                {
                    store.userId = userid;
                }
                else if (sessionid > -1)
                {
                    store.sessId = sessionid;
                }
                this.Add(store);
            }
        }

        /// <summary>
        /// Returns at most v entries, newest first, in a new list that shares the same entry
        /// objects. With v of 0 or less the result is empty.
        /// </summary>
        public LatestPTTStores GetLatesttoStore(int v = 2)
        {
            LatestPTTStores latest = new LatestPTTStores();
            lock (Sync)
            {
                int count = 0;
                foreach (LatestPTTStore store in this.OrderByDescending(d => d.TimeStamp))
                {
                    count++;
                    if (count > v)
                        break;
                    latest.Add(store);
                }
            }
            return latest;
        }
    }
}
