using System.Xml.Serialization;

namespace TeltaLix
{
	/// <summary>
	/// Marks the data items the app keeps in its lists (call log items).
	/// </summary>
	public interface ICybebexData
	{
	}

	/// <summary>
	/// The impersonation list the server sends to administrators: resellers, their
	/// installations and licences.
	/// </summary>
	[XmlRoot("ArrayOfImeis")]
	public class ArrayOfImeis
	{
		[XmlElement("reseller")]
		public ArrayOfImeisReseller[] reseller;
	}

	/// <summary>
	/// Availability values (UserStatus.Available) that pick the colour of a status line.
	/// </summary>
	public enum Availability
	{
		CybebexUserAvailable = MobComm.CybebexStatus.NotApplicable,
		NotAvailable = MobComm.CybebexStatus.NotAvailable,
		Available = MobComm.CybebexStatus.Available,
		Meeting = MobComm.CybebexStatus.OutOfOffice,
		Disabled = MobComm.CybebexStatus.NotAvailableForChat
	}

	public enum MapProvider { GoogleMaps = CybebexMapProvider.DEFAULT, MapBox = CybebexMapProvider.MAPBOX }

	/// <summary>
	/// UserStatus.UserType values of list rows that are not persons.
	/// </summary>
	public static class UserType
	{
		public const int Section = 30;
		public const int Publicschat = 31;
	}

	/// <summary>
	/// Colour slots (HexColors) for LayoutHelper.GetColor.
	/// </summary>
	public static class Colors
	{
		public const int BackGround = (int)Cybebex.HexColors.Background;
		public const int FunctionBackGround = (int)Cybebex.HexColors.Background;
		public const int BlackAbs = (int)Cybebex.HexColors.ListBackground_Inverted;
	}

	public static class Colours
	{
		public const int BackgroundColour = (int)Cybebex.HexColors.AlternativeBackground;
	}

	public static class MobisColor
	{
		public const int appback = (int)Cybebex.HexColors.MainHeaderBackground;
	}
}
