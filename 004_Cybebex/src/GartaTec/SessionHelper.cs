using System.Linq;
using Cybebex;
using static TeltaLix.MobComm;

namespace GartaTec
{
    public static class SessionHelper
    {
        public delegate void SessionChanged();

        public static SessionChanged sessionChanged;

        public delegate void UseridChanged();

        public static UseridChanged activeUserChanged;

        static string _activeUserid = null;
        /// <summary>
        /// Loaded from storage once. A missing value becomes an empty string, so storage is not
        /// read again. Setting null is not saved, so the next get reloads from storage.
        /// activeUserChanged fires on every set, even with the same value.
        /// </summary>
        public static string activeUserid
        {
            get { 
                if (_activeUserid == null)
                {
                    _activeUserid = StorageHelper.GetCurrentActiveUserid();
                    if (_activeUserid == null)
                    {
                        _activeUserid = string.Empty;
                    }
                }
                return _activeUserid;
            }
            set {
                _activeUserid = value;
                if (_activeUserid != null)
                {
                    StorageHelper.SaveCurrentActiveUserid(_activeUserid);
                }
                if (activeUserChanged != null)
                {
                    activeUserChanged();
                }
                
            }
        }

        static TeltaLix.MobComm.MSession _activeSession = null;
        public static TeltaLix.MobComm.MSession activeSession
        {
            get
            {
                // MySessions is refreshed before falling back to its first session. If nothing is
                // found the field stays null and the next get tries again.
                if (_activeSession == null)
                {
                    UpdateMySessions();
                    _activeSession = StorageHelper.GetCurrentActiveSession();
                    if (_activeSession == null)
                    {
                        _activeSession = MySessions.GetFirstSession();
                    }
                }
                return _activeSession;
            }
            set
            {
                int oldactivesessionid = -1;
                if (_activeSession != null)
                {
                    oldactivesessionid = _activeSession.SessionId;
                }
                _activeSession = value;
                if (_activeSession != null)
                {
                    StorageHelper.SaveCurrentActiveSession(_activeSession);
                }
                // The audio server is only told about a change between two non-null sessions with
                // different ids, so the first assignment sends no TLKS command.
                if (oldactivesessionid != -1 && _activeSession != null && oldactivesessionid != _activeSession.SessionId)
                {
                    SessionPTTHelper.ChangeSession(_activeSession.SessionId);
                }
                if (sessionChanged != null)
                {
                    sessionChanged();
                }
            }
        }


        public static void UpdateMySessions()
        {
            // Without a status or its Sessions the previous list is kept.
            if (StatusDataHandler.myuserstatus != null && StatusDataHandler.myuserstatus.Sessions != null)
            {
                MySessions.ClearAndAdd(StatusDataHandler.myuserstatus.Sessions.ToList());
            }
        }

        public static MSessions MySessions = new MSessions();
        
        
    }
}
