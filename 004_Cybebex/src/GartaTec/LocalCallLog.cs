using System;
using Cybebex;

namespace GartaTec
{
    public static class LocalCallLog
    {
        public static TeltaLix.MobComm.ArrayOfCallogItems cli { get; set; }

        /// <summary>
        /// Upper bound on the stored entries; RemoveOldest trims back to it one entry at a time.
        /// </summary>
        public static int MAXCALLOG = 50;



        /// <summary>
        /// The status is only set when one is given, so a null leaves the item's default.
        /// </summary>
        public static TeltaLix.CallLogItem InitializeCallLogItem(string number, string displayname, int direction, TeltaLix.MobComm.UserStatus us = null)
        {
            Logging.WriteLogEntry("InitializeCallLogItem " + number + " " +displayname);
            TeltaLix.CallLogItem ci = new TeltaLix.CallLogItem();
            ci.datemsepoch = MConvert.CurrentEpochTime();
            ci.Direction = direction;
            ci.DisplayName = displayname;
            ci.Type = 1;
            ci.Number = number;
            if (us != null)
                ci.us = us;
            return ci;
        }


        /// <summary>
        /// datemsepoch is in milliseconds, so dividing by 1000 gives seconds, e.g. a start of 1000
        /// and a current time of 62000 give 61.
        /// </summary>
        public static void FinishCallLogItem(ref TeltaLix.CallLogItem ci)
        {
            Logging.WriteLogEntry("FinishCallLogItem " + ci.Number + " "+ci.DisplayName);
            ci.DurationSeconds = (MConvert.CurrentEpochTime() - ci.datemsepoch ) / 1000;
            AddCall(ci);
        }
        

        /// <summary>
        /// Only a valid item is added, but the trim and the save run either way.
        /// </summary>
        public static void AddCall(TeltaLix.CallLogItem ci)
        {
            if (cli == null)
                cli = new TeltaLix.MobComm.ArrayOfCallogItems();
            if(ConfClass.ValidCallogItem(ci))
                cli.Add(ci);
            RemoveOldest();
            ConfClass.SaveLocalCallLog();
        }


        /// <summary>
        /// An empty list is created when none exists, so Remove has a list to act on.
        /// </summary>
        public static void RemoveCall(TeltaLix.CallLogItem ci)
        {
            if (cli == null)
                cli = new TeltaLix.MobComm.ArrayOfCallogItems();
            cli.Remove(ci);
        }


        /// <summary>
        /// Index 0 is the oldest because AddCall appends. One item is removed per call, which keeps
        /// the count at MAXCALLOG when calls are added one at a time.
        /// </summary>
        public static void RemoveOldest()
        {
            if (cli.Count > MAXCALLOG)
            {
                cli.RemoveAt(0);
            }
        }

        public static string RestrictedCalltext = "Restriced";

    }
}
