/*
 * Defines the connection contract the app talks to the server through: command responses,
 * attachment upload and download, several DoIpEvvorio request variants, and starting, stopping and
 * commanding the status connection. Errors come back through ref string parameters next to a bool
 * or string result, and optional trailing parameters give defaults such as socket reuse. It also
 * declares the background-finished and background-completed delegates and a network manager
 * interface.
 */
using static TeltaLix.MobComm;
using TeltaLix;
using GartaTec;
using IpEvvorioObject = Cybebex.IpEvvorio.IpEvvorioObject;

namespace Cybebex
{
	public interface IMCBConnection
	{
		string[] CheckCommandResponse(TeltaLix.MobComm.UserStatus response, ref object data);

		/// <summary>
		/// The upload reports progress through uploadprogress and returns the server status through
		/// response; chat defaults to 1 and reusesocket to true.
		/// </summary>
		bool SendAttachment(byte[] attachmentbytes, string filename, int attachmenttype, long bytesize,
			string hextext, int groupid, string chatuserid, AttachmentUploadProgress uploadprogress,
			ref string errmsg, ref TeltaLix.MobComm.UserStatus response, int orientation, int chat = 1,
			bool reusesocket = true);

		/// <summary>
		/// All results come back through ref parameters; the bool only signals success.
		/// </summary>
		bool GetAttachment(ref byte[] attachmentbytes, ref string fileextension, ref int filetype,
			int attachmentid, ref string errmsg, bool reusesocket = true);

		string DoIpEvvorioBackGroundWork(string indata, int hanvtyp);

		/// <summary>
		/// Several DoIpEvvorio overloads differ only in trailing options; the flags say whether the
		/// call comes from the server, a worker thread or may skip the status thread.
		/// </summary>
		string DoIpEvvorio(string indata, string url, bool popup, int hanvtyp, string desc, ref object data, bool getdirect = false,
            bool fromserver = false, bool notonstatusthread = false, bool fromthread = false);

		string DoIpEvvorioRes(string indata, string url, bool popup, int hanvtyp,
			ref string errmsg, int timeout, bool fromserver = false, bool notonstatusthread = false, bool fromthread = false);

		string DoIpEvvorio(string indata, string url, bool popup, int hanvtyp, string desc, 
			bool backgroundMode, bool tryretry = true,
            bool fromserver = false, bool notonstatusthread = false, bool fromthread = false);

		string DoIpEvvorio(string indata, string url, bool popup, int hanvtyp, string desc,
			bool fromserver = false, bool notonstatusthread = false, bool fromthread = false);

		bool StopStatusConnection(ref string errmsg);

		bool StartConnection(int nopicturesatlogin, ref string errmsg);

		bool StartStatusConnection(MIPEndPoint ipendpoint, int nopicturesatlogin, ref string errmsg);

		/// <summary>
		/// The timeout defaults to 10000 when not given.
		/// </summary>
		bool DoCommandOnStatusThread(string command, string desc, StatusDataHandler.StatusCommandDone deledone, int timeout = 10000);
	}

	#region delegates

	/// <summary>
	/// This delegate and IpBackgroundCompleted share the same signature.
	/// </summary>
	public delegate void IpBackgroundFinished(IpEvvorioObject ipobj, string msg);

	public delegate void IpBackgroundCompleted(IpEvvorioObject ipobj, string msg);
	#endregion
}

/// <summary>
/// Declared outside any namespace, so it lives in the global namespace.
/// </summary>
public interface IMNetworkManager
{
	void VerifyNetWorkManager();
	bool CheckAndSendNetworkInfo();
}
