using System.Collections.Generic;
using GartaTec;
using TeltaLix;

namespace Cybebex
{
    public static partial class ConfClass
    {
        /// <summary>
        /// The device boxes of a status screen. m maps each box id to the menu item that a tap
        /// on the box runs (the item of the box's mother status), or null for a box that only
        /// shows a state.
        /// </summary>
        public class DeviceStatusBox : StatusBox
        {
            public static readonly object DeviceStatusBoxClientMenuSync = new object();

            /// <summary>Box id to mother status: twinning, hidden number, battery, sound profile, 14, Wi-Fi.</summary>
            static readonly Dictionary<int, int> motherstats = new Dictionary<int, int> { { 2, 12 }, { 1, 11 }, { 4, 5 }, { 3, 10 }, { 5, 14 }, { 6, 13 } };

            public Dictionary<int, ClientMenu.menu> m = new Dictionary<int, ClientMenu.menu>();

            public DeviceStatusBox(int id) : base(id)
            {
                AddMenu(id);
            }

            public override void Add(int id)
            {
                base.Add(id);
                AddMenu(id);
            }

            void AddMenu(int id)
            {
                int motherstat;
                ClientMenu.menu menu = null;
                if (motherstats.TryGetValue(id, out motherstat) && LoadMenu.totmenu != null)
                    menu = LoadMenu.GetMenuByMotherStat(motherstat, false);
                lock (DeviceStatusBoxClientMenuSync)
                    m[id] = menu;
            }

            /// <summary>The text under a box: battery level, Wi-Fi network or the party of a call.</summary>
            public static string Infotext(int id, MobComm.UserStatus us)
            {
                if (us == null)
                    return string.Empty;
                switch (id)
                {
                    case 4:
                        return string.IsNullOrWhiteSpace(us.BatteryStatus) ? string.Empty : us.BatteryStatus + "%";
                    case 6:
                        return us.currentnetworkname ?? string.Empty;
                    case 10:
                        return us.dialing.ToInt() != 0 ? (us.dialingname ?? us.dialingnumber ?? string.Empty) : string.Empty;
                    default:
                        return string.Empty;
                }
            }
        }
    }
}
