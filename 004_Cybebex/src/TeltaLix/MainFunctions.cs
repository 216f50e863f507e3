/*
 * Keeps the app's list of main functions together with static tab tables. tabordernames gives a
 * label to each root in MobComm.TabOrderFunctionRootEnum, taborders gives each root its function
 * ids, and tabrootactive records which roots are switched on. The instance methods search or count
 * the MainFunction items held in this list.
 */
using System;
using System.Collections.Generic;

namespace TeltaLix
{
    public partial class MainFunctions : List<MainFunction>
    {
        /// <summary>
        /// Holds one display label per tab-order root, which is used as a lookup by root id.
        /// </summary>
        public static IDictionary<int, String> tabordernames = new Dictionary<int, String>()
        {
            {MobComm.TabOrderFunctionRootEnum.Default, "Default"},
        { MobComm.TabOrderFunctionRootEnum.PhoneDialer, "PhoneDialer"},
        { MobComm.TabOrderFunctionRootEnum.Collegues, "Collegues"},
        { MobComm.TabOrderFunctionRootEnum.MyStatus, "MyStatus"},
         { MobComm.TabOrderFunctionRootEnum.Sessions, "Sessions"},
        { MobComm.TabOrderFunctionRootEnum.PushToTalk, "PushToTalk"},
        { MobComm.TabOrderFunctionRootEnum.Hunting, "Hunting"}
        };

        public static Dictionary<int, bool> tabrootactive = new Dictionary<int, bool>(); //TabOrderFunctionRootEnum

        //Lowest order tab first 
        public static IDictionary<int, Int32[]> taborders = new Dictionary<int, Int32[]>() 
		{
        {MobComm.TabOrderFunctionRootEnum.Default, 
            new int[]{MobComm.FunctionEnum.Compass, MobComm.FunctionEnum.VoiceEnabled,
                MobComm.FunctionEnum.Tracker, MobComm.FunctionEnum.Sessions,
                MobComm.FunctionEnum.MyStatus}},
        {MobComm.TabOrderFunctionRootEnum.PhoneDialer, 
            new int[]{MobComm.FunctionEnum.Compass, MobComm.FunctionEnum.VoiceEnabled,
                MobComm.FunctionEnum.Sessions, MobComm.FunctionEnum.Tracker, 
                MobComm.FunctionEnum.MyStatus}},
        {MobComm.TabOrderFunctionRootEnum.Collegues, 
            new int[]{MobComm.FunctionEnum.Compass, MobComm.FunctionEnum.Sessions,
                MobComm.FunctionEnum.MyStatus, MobComm.FunctionEnum.VoiceEnabled,
                MobComm.FunctionEnum.Tracker}},
        {MobComm.TabOrderFunctionRootEnum.MyStatus, 
            new int[]{MobComm.FunctionEnum.Compass, MobComm.FunctionEnum.Tracker,
                MobComm.FunctionEnum.Sessions, MobComm.FunctionEnum.VoiceEnabled,
                MobComm.FunctionEnum.MyStatus}},
        {MobComm.TabOrderFunctionRootEnum.Sessions, 
            new int[]{MobComm.FunctionEnum.Compass, MobComm.FunctionEnum.Tracker,
                MobComm.FunctionEnum.Sessions, MobComm.FunctionEnum.VoiceEnabled,
                MobComm.FunctionEnum.ActiveSessions}},
        {MobComm.TabOrderFunctionRootEnum.PushToTalk, 
            new int[]{MobComm.FunctionEnum.Compass, MobComm.FunctionEnum.Sessions,
                MobComm.FunctionEnum.ActiveSessions, 15,
                17}},
        {MobComm.TabOrderFunctionRootEnum.Hunting, 
            new int[]{13, MobComm.FunctionEnum.Compass,
                MobComm.FunctionEnum.Sessions, MobComm.FunctionEnum.ActiveSessions,
                17, MobComm.FunctionEnum.MyStatus}}
            };

        /// <summary>
        /// Inserts the flag or overwrites it, so when called twice for one root the last value
        /// wins.
        /// </summary>
        public static void SetTabrootStatus(int tabroot, bool status)
        {
            if (tabrootactive.ContainsKey(tabroot))
            {
                tabrootactive[tabroot] = status;
            }
            else
            {
                tabrootactive.Add(tabroot, status);
            }
        }

        /// <summary>
        /// Reading a root that isn't stored has a side effect: it adds that root with false, so the
        /// dictionary grows on lookups and a later SetTabrootStatus updates that entry.
        /// </summary>
        public static bool TabrootActive(int tabroot)
        {
            if (tabrootactive.ContainsKey(tabroot))
            {
                return tabrootactive[tabroot];
            }
            else
            {
                tabrootactive.Add(tabroot, false);
                return false;
            }
        }



        /// <summary>
        /// Counts the items whose location is 1; with includetabpages set, location 2 counts too.
        /// Example: locations 1, 2 and 3 give 1, or 2 with the flag.
        /// </summary>
        public int AntTabItems(bool includetabpages = false)
        {
            int ret = 0;
            foreach (MainFunction f in this)
            {
                if (f.location == 1 || (includetabpages && f.location == 2))
                {
                    ret++;
                }
            }

            return ret;
        }

        /// <summary>
        /// Returns the list index, not the id, of the first item whose id equals function, or -1
        /// when none matches. The index shifts when items are inserted or removed.
        /// </summary>
        public int GetTabIdByFunction(int function)
        {
            for (int i = 0; i < this.Count; i++)
            {
                if (this[i].id == function)
                {
                    return i;
                }
            }

            return -1;
        }

        /// <summary>
        /// Returns the first item with the given id, or null when none matches, so callers must
        /// check for null.
        /// </summary>
        public MainFunction GetFunctionById(int id)
        {

            foreach (var item in this)
            {
                if (item.id == id)
                {
                    return item;
                }
            }

            return null;
        }
    }


    public partial class MainFunction
    {
        public int id;
        public int functiontype;
        public string strresource;
        public string iconresource_unselected;
        public string iconresource_selected;
        public string infotext = "";
        /// <summary>
        /// The placement code read by AntTabItems, which always counts 1 and counts 2 only on
        /// request.
        /// </summary>
        public int location;
    }
}
