namespace TeltaLix
{
	public partial class MainFunction
	{
		public enum Menu { tabbar = MainFunctionLocation.TAB }

		public enum MainFunctionID {
			Collegues = MainFunctionConstants.COLLEGUES, Functions = MainFunctionConstants.FUNCHOLDER,
			Hanvisning = MainFunctionConstants.PBXFUNCTIONS, Sessions = MainFunctionConstants.SESSIONS
		}
	}

	public partial class MainFunctions
	{
		public enum func { LoneWorker = MainFunctionConstants.LONEWORKER }
	}

	public partial class CallLogItem
	{
		/// <summary>
		/// Where a call log item comes from (Type): the phone's own log, the server's log, the
		/// desk phone.
		/// </summary>
		public enum CallLogType { NoConnectedCall = TeltaLix.CallLogType.LOCALTELEPHONE, ConnectedCall = TeltaLix.CallLogType.MCBLOG, LocalTelephone = TeltaLix.CallLogType.REMOTEPBX }

		public enum CallLogDirection {
			Incoming = CallLogDirections.INCOMING, Outgoing = CallLogDirections.OUTGOING,
			Missed = CallLogDirections.MISSED, NoAnswer = CallLogDirections.NOANSWER
		}

		/// <summary>
		/// What the number called is (callednumbertype).
		/// </summary>
		public enum CallLogEntity { Direct = CallLogNumberType.CYBEBEXUSER }
	}
}
