using TeltaLix;
using GartaTec;

namespace Cybebex
{
    /// <summary>
    /// Gives the server connection as an IMCBConnection: the requests of IpEvvorio and the
    /// status connection of Server.
    /// </summary>
    public static class MCBConnectionFactory
    {
        public static IMCBConnection Init()
        {
            return new MCBConnection();
        }

        class MCBConnection : IMCBConnection
        {
            public string[] CheckCommandResponse(MobComm.UserStatus response, ref object data)
            {
                return IpEvvorio.CheckCommandResponse(response, ref data);
            }

            public bool SendAttachment(byte[] attachmentbytes, string filename, int attachmenttype, long bytesize, string hextext, int groupid, string chatuserid,
                AttachmentUploadProgress uploadprogress, ref string errmsg, ref MobComm.UserStatus response, int orientation, int chat = 1, bool reusesocket = true)
            {
                return IpEvvorio.SendAttachment(attachmentbytes, filename, attachmenttype, bytesize, hextext, groupid, chatuserid,
                    uploadprogress == null ? null : new IpEvvorio.AttachmentUploadProgress(uploadprogress), ref errmsg, ref response, orientation, chat, reusesocket);
            }

            public bool GetAttachment(ref byte[] attachmentbytes, ref string fileextension, ref int filetype, int attachmentid, ref string errmsg, bool reusesocket = true)
            {
                return IpEvvorio.GetAttachment(ref attachmentbytes, ref fileextension, ref filetype, attachmentid, ref errmsg, reusesocket);
            }

            public string DoIpEvvorioBackGroundWork(string indata, int hanvtyp)
            {
                return IpEvvorio.DoIpEvvorioBackGroundWork(indata, hanvtyp);
            }

            public string DoIpEvvorio(string indata, string url, bool popup, int hanvtyp, string desc, ref object data, bool getdirect = false,
                bool fromserver = false, bool notonstatusthread = false, bool fromthread = false)
            {
                return IpEvvorio.DoIpEvvorio(indata, url, popup, hanvtyp, desc, ref data, getdirect, fromserver, notonstatusthread, fromthread);
            }

            public string DoIpEvvorioRes(string indata, string url, bool popup, int hanvtyp, ref string errmsg, int timeout, bool fromserver = false,
                bool notonstatusthread = false, bool fromthread = false)
            {
                return IpEvvorio.DoIpEvvorioRes(indata, url, popup, hanvtyp, ref errmsg, timeout, fromserver, notonstatusthread, fromthread);
            }

            public string DoIpEvvorio(string indata, string url, bool popup, int hanvtyp, string desc, bool backgroundMode, bool tryretry = true,
                bool fromserver = false, bool notonstatusthread = false, bool fromthread = false)
            {
                return IpEvvorio.DoIpEvvorio(indata, url, popup, hanvtyp, desc, backgroundMode, tryretry, fromserver, notonstatusthread, fromthread);
            }

            public string DoIpEvvorio(string indata, string url, bool popup, int hanvtyp, string desc, bool fromserver = false, bool notonstatusthread = false,
                bool fromthread = false)
            {
                return IpEvvorio.DoIpEvvorio(indata, url, popup, hanvtyp, desc, fromserver, notonstatusthread, fromthread);
            }

            public bool StopStatusConnection(ref string errmsg)
            {
                if (Server.socketserver != null)
                    Server.socketserver.ForceStop(false);
                return true;
            }

            public bool StartConnection(int nopicturesatlogin, ref string errmsg)
            {
                Server.StartSocketServer(nopicturesatlogin);
                return true;
            }

            public bool StartStatusConnection(MIPEndPoint ipendpoint, int nopicturesatlogin, ref string errmsg)
            {
                return StartConnection(nopicturesatlogin, ref errmsg);
            }

            public bool DoCommandOnStatusThread(string command, string desc, StatusDataHandler.StatusCommandDone deledone, int timeout = 10000)
            {
                return IpEvvorio.DoCommandOnStatusThread(command, desc, deledone, timeout);
            }
        }
    }
}
