/*
 * Declares the callback delegates that connection, logging, location and menu code pass around,
 * plus enums for alarm status properties, property states and alarm profile types.
 */
using System;
using System.Collections.Generic;
using static TeltaLix.MobComm;
using TeltaLix;
using GartaTec;
using Newtonsoft.Json;
using MightyLittleGeodesy.Positions;
using Android.Media;

namespace Cybebex
{
	#region delegates

	public delegate void AcdInfoCallBack(AcdGroupInfo acdgrpinfo);

	public delegate void MenuCallBack(TeltaLix.MobComm.ArrayOfMenus menus);

	public delegate bool AirPlaneModeDelegate();

    public delegate void CallLogitemsCallBack(TeltaLix.OrderedDictionary<long,CallLogItem> citems);

    public delegate void ConnectectionEstablished(IAsyncResult ar);

	public delegate void ConnectionDown(string message);

	/// <summary>
	/// The restart flag travels with the message so the handler can decide whether to reconnect.
	/// </summary>
	public delegate void ConnectionError(bool restart, string message);

	public delegate MVersionInfo ConnectionGetVersionsDelegate();

	public delegate void ConnectionKeepAliveError(string message);

	public delegate void ConnectionLogin(string message);

	public delegate void ConnectionUp(string message);

	public delegate void DebugCallBack(int open, string data);

	public delegate void FastDialCallBack(string extension);

	public delegate void GetReachAbility();


	public delegate MVersionInfo LoggingGetVersionsDelegate();

	public delegate void LocationUpdatedDelegate(Coordinate coordinate);

	#region status

	/// <summary>
	/// Values are explicit and start at 1, running 1 to 14, so 0 matches no property.
	/// </summary>
	public enum LarmStatusProperties
	{
		CancelConfirmed = 1,
		PictureSent = 2,
		Picture2Sent = 3,
		LocationSent = 4,
		TorchOn = 5,
		SmsSent = 6,
		MicroPhoneOn = 7,
		CalledCentral = 8,
		CameraAvailable = 9,
		GPSAvailable = 10,
		Activated = 11,
		HeadPhoneState = 12,
		TimerState = 13,
		SirenState = 14,
	}

	/// <summary>
	/// Values are implicit, 0 for Idle up to 4 for Armed, so reordering the members changes their
	/// numbers.
	/// </summary>
	public enum MPropStates
	{
		Idle,
		Started,
		Confirmed,
		Error,
		Armed
	}

    #endregion

    /// <summary>
    /// Normal is 0, so a default or unset value means the normal profile.
    /// </summary>
    public enum LarmProfileType
	{
		Normal = 0,
		PredetorAlarm = 1
	}
	#endregion
}
