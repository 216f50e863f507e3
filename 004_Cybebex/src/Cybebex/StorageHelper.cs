using System.Linq;
using GartaTec;
using static TeltaLix.MobComm;

namespace Cybebex
{
	/// <summary>
	/// Keeps the active user and session of the sessions screen in the settings.
	/// </summary>
	public static partial class StorageHelper
	{
		const string ACTIVEUSERID = "ACTIVEUSERID";
		const string ACTIVESESSIONID = "ACTIVESESSIONID";

		public static string GetCurrentActiveUserid()
		{
			string userid = ConfClass.GetConfString(ACTIVEUSERID);
			return userid.Length > 0 ? userid : null;
		}

		public static void SaveCurrentActiveUserid(string userid)
		{
			ConfClass.SetConfvarGen(ACTIVEUSERID, userid, true);
		}

		/// <summary>
		/// The stored session among the user's sessions, or null.
		/// </summary>
		public static MSession GetCurrentActiveSession()
		{
			string id = ConfClass.GetConfString(ACTIVESESSIONID);
			if (id.Length == 0 || SessionHelper.MySessions == null)
				return null;
			return SessionHelper.MySessions.FirstOrDefault(s => s.SessionId.ToString() == id);
		}

		public static void SaveCurrentActiveSession(MSession session)
		{
			ConfClass.SetConfvarGen(ACTIVESESSIONID, session.SessionId.ToString(), true);
		}
	}
}
