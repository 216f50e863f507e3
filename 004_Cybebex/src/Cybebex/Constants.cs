/*
 * Holds shared constants: alarm request kinds, color key names, numeric color ids read through
 * LayoutHelper.GetColor, one-character command codes, response strings and small message and
 * picker type ids.
 */
namespace Cybebex
{
	/// <summary>
	/// Explicit values from 1 to 5; 0 is not a request type.
	/// </summary>
	public enum AlRequestType
	{
		AlarmInitial = 1,
		AlarmLocationUpdate = 2,
		AlarmPhotoUpdate = 3,
		AlarmCancel = 4,
		AlarmBatteryLevelUpdate = 5
	}

	/// <summary>
	/// String keys whose value equals the constant's name.
	/// </summary>
	public static class AppColors
	{
		public const string backgroundColor = "backgroundColor";
		public const string textColor = "textColor";
		public const string altbackgroundColor = "altbackgroundColor";
		public const string alt2Color = "alt2Color";
		public const string tintColor = "tintColor";
	}

	/// <summary>
	/// Consecutive ids 0 to 32; Sessions passes ViewBackGround and ViewBackGround2 to
	/// LayoutHelper.GetColor.
	/// </summary>
	public static class ColorTypes
	{
		public const int TintColor = 0;
		public const int PickerViewBackground = 1;
		public const int ViewBackGround = 2;
		public const int ViewBackGround2 = 3;
		public const int TrackingBackgroundColor = 4;
		public const int SectionIndexColor = 5;
		public const int ButtonHighLite = 6;
		public const int TextColor = 7;
		public const int TextColor2 = 8;
		public const int TableCellBackground = 9;
		public const int TableCellBackgroundBorder = 10;
		public const int SectionBackground = 11;
		public const int ButtonBottomColor = 12;
		public const int TextColor3 = 13;
		public const int ButtonBottomBorder = 14;
		public const int TableCellBackground2 = 15;
		public const int TableCellSeparatorColor = 16;
		public const int BubbleLeftcolor = 17;
		public const int BubbleRightcolor = 18;
		public const int DeviceButtonsBackGround = 19;
		public const int BubbleLeftTextColor = 20;
		public const int BubbleRightTextColor = 21;
		public const int BubbleNameTextColor = 22;
		public const int BubbleLeftDrawable = 23;
		public const int BubbleRightDrawable = 24;
		public const int InfoPopupBackgroundColor = 25;
		public const int InfoPopupTextColor = 26;
		public const int MainHeaderBackground = 27;
		public const int TextColorInverse = 28;
		public const int ViewBackGroundInverse = 29;
		public const int ViewBackGroundWhiteBlue = 30;
		public const int ViewBackGroundInLoneWorkerSession = 31;
		public const int ViewBackGroundInEmergency = 32;
	}

	public enum CommandSocketRequestType
	{
		Direct = 0,
		Backgroud = 1
	}

	/// <summary>
	/// Each command is one character, letters and digits; Nothing is a space.
	/// </summary>
	public static class Commands
	{
		public const char Nothing = ' ';
		public const char StartMex = 's';
		public const char Webview = 'r';
		public const char DtmfHangup = 'h';
		public const char DtmfOngoing = 'g';
		public const char DtmfNotHangup = 'a';
		public const char DebugOnOff = 'd';
		public const char MinStatus = 'f';
		public const char StopMex = 'e';
		public const char OpenWebPage = 'z';
		public const char TestConnection = 't';
		public const char GetAllConfigData = 'i';
		public const char GetSpecConfval = 'k';
		public const char UpdateConfig = 'u';
		public const char SwitchConfig = 'j';
		public const char Minimize = 'm';
		public const char Call = 'c';
		public const char GetIMEI = 'l';
		public const char SupportMenu = 'v';
		public const char EndMenuObject = 'x';
		public const char SaveConfig = 'y';
		public const char EditConfig = 'b';
		public const char SendLogdata = 'o';
		public const char About = 'p';
		public const char ShowLogfile = 'q';
		public const char SendSms = 'n';
		public const char ShowWebPage = 'z';
		public const char Hangupcall = '1';
		public const char SystemLoginOut = '2';
		public const char DtmfHangupRemove = '3';
		public const char SendSmsRemove = '4';
		public const char IPEvvorio = '5';
		public const char IPEvvorioRemove = '6';
		public const char Totalview = '7';
		public const char StoreLogdataSD = '8';
		public const char CallNumberHangup = 'w';
		public const char CallNumberHangupRemove = '9';
	}

	/// <summary>
	/// Sessions compares a response with OK through string.Equals, which is ordinal and
	/// case-sensitive, so "ok" or "OK " counts as a failure and is toasted.
	/// </summary>
	public static class HandlereqResp
	{
		public const string OK = "OK";
		public const string NOK = "NOK";
		public const string SHOWCOLLEGUES = "SHOWCOLLEGUES";
	}

	/// <summary>
	/// Int constants rather than enums, so any int can be passed where these are expected.
	/// </summary>
	public static class InternalPickerStat
	{
		public const int Nothing = 0;
		public const int PhoneNumbers = 1;
	}

	public static class CybebexMessageTypes
	{
		public const int UNKNOWN = 0;
		public const int INTERNALMESSAGE = 1;
		public const int PBXVOICEMAIL = 2;
	}
}
