namespace GartaTec
{
	public partial class StatusDataHandler
	{
		/// <summary>
		/// UserStatus.pbxused of a PBX that is dialled without the line access prefix (PBXUSED=1, the default).
		/// </summary>
		public enum pbxuse { wo_prefix = 1 }
	}

	public static partial class ConnectionUserState
	{
		/// <summary>
		/// States of the status connection as shown in the action bar.
		/// </summary>
		public enum UserState { Offline = LOGGEDOUT, Connected = LOGGEDIN, InComingCall = 5, OutGoingCall = 6 }
	}

	public static partial class LoadMenu
	{
		/// <summary>
		/// The menu item that sets (does not remove) a mother status.
		/// </summary>
		public static ClientMenu.menu GetMenuByMotherStat(int motherstat)
		{
			return GetMenuByMotherStat(motherstat, false);
		}
	}
}
