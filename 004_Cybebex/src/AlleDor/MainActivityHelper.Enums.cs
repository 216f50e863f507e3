namespace AlleDor
{
	public partial class MainActivityHelper
	{
		/// <summary>
		/// Request codes of the activities the main activity starts: returnfromimpersonate is the form
		/// (FormInput) that answers with the menu's name and response.
		/// </summary>
		public enum Menu { returnfromimpersonate = Cybebex.LayoutHelper.GUIRequestCodes.FormInput }

		/// <summary>
		/// The main functions fragments report as current (main function ids).
		/// </summary>
		public enum MainFunctions { Undefined = 0, EvvorioMenu = Cybebex.ConfClass.mainfunctionid_hanvisning }
	}
}
