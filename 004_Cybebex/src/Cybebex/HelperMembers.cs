using TeltaLix;

namespace Cybebex
{
	public static partial class LayoutHelper
	{
		/// <summary>
		/// Colour slots (HexColors) of the parts of a screen, for GetColor.
		/// </summary>
		public static class ClientColorTypes
		{
			public const int MainColor = (int)HexColors.Accent;
			public const int MainColorText = (int)HexColors.White;
		}

		public static class LayoutColor
		{
			public const int CLR_DEFAULT_BACK = (int)HexColors.Background;
			public const int CLR_HighLight = (int)HexColors.AlternativeBackground;
			public const int clr_DefaultWindow = (int)HexColors.Viewport;
		}

		public static class BackgroundColorType
		{
			public const int Base500 = (int)HexColors.Background;
			public const int Base600 = (int)HexColors.AlternativeListBackground;
		}

		public static class ColorType
		{
			public const int HistoryFaded = (int)HexColors.AlternativeBackground;
		}

		/// <summary>
		/// statustype is the swipe item type of status rows; listviews the colour slot of lists.
		/// </summary>
		public enum LayoutTypes { listviews = HexColors.ItemBackgroundColor, statustype = CybebexSwipeItemTypes.StatusRow }

		public enum SwipeActionResult { close = CybebexSwipeActions.Cancel }

		public enum BUTTONS { buttonClose = CybebexSwipeActions.Cancel }

		public const int REMOVE_SWIPE = CybebexSwipeActions.Cancel;
		public const int FAVOURITE_ADD = CybebexSwipeActions.AddCollegueToFavourite;
		public const int FAVOURITE_REMOVE = CybebexSwipeActions.RemoveCollegueFromFavourites;
		public const int CHAT = CybebexSwipeActions.Chat;

		/// <summary>
		/// The size of action bar icons.
		/// </summary>
		public static int GetIconSize()
		{
			return GetIconSize(IconTypes.ActionBar);
		}
	}

	public static partial class AttachmentHelperButtons
	{
		public const int SENDBYMAIL = sendbymail;
		public const int PIN = pin;
		public const int DELETE = deletemess;
		public const int PLAYSTOP = playstopbut;
		public const int ATTACHMENT = openexternal;
		public const int PROFILEPICTURE = userinfo;
	}

	public static partial class MessageBox
	{
		/// <summary>
		/// The actions on a voicemail message.
		/// </summary>
		public enum mtype { delete = CybebexSwipeActions.DeleteVoiceMailMessage, download = CybebexSwipeActions.DownLoadVoiceMailMessage }
	}

	public static partial class IpEvvorio
	{
		/// <summary>
		/// What a command is for (its hanvtyp).
		/// </summary>
		public enum IPOperation { Sundry = 0, GetMessages = 1 }

		/// <summary>
		/// A command whose answer comes back in data. notlog leaves the command out of the log;
		/// notsophonethread, like notonstatusthread, sends it on a command connection. notlog is a
		/// bool? so that calls with plain positional flags (getdirect, fromserver, ...) bind to the
		/// overload above and not to this one.
		/// </summary>
		public static string DoIpEvvorio(string indata, string url, bool popup, int hanvtyp, string desc, ref object data, bool notonstatusthread, bool? notlog, bool notsophonethread)
		{
			if (notlog != true)
				Logging.WriteLogEntry("DoIpEvvorio " + desc + ": " + indata, 0, true);
			return DoIpEvvorio(indata, url, popup, hanvtyp, desc, ref data, false, false, notonstatusthread || notsophonethread, false);
		}
	}

	public partial class HandleRequest
	{
		public static string HandleReq(ref GartaTec.ClientMenu.menu m)
		{
			return HandleReq(ref m, false);
		}

		public static string[] UnmaskData(string data)
		{
			return UnmaskData(data, false);
		}
	}
}
