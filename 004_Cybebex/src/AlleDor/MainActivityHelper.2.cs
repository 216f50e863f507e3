namespace AlleDor
{
	public partial class MainActivityHelper
	{
		/// <summary>
		/// Request codes of the activities the main activity starts.
		/// </summary>
		public enum Menu { returnfromimpersonate = 1011 }

		/// <summary>
		/// The main functions fragments report as current (main function ids).
		/// </summary>
		public enum MainFunctions { Undefined = 0, EvvorioMenu = Cybebex.ConfClass.mainfunctionid_hanvisning }
	}
}
