/*
 * Enums for message box button sets, button captions and results.
 */
namespace Cybebex
{
	public enum MessageBoxButton
	{
		OK = 0,
		OKCancel = 1,
		YesNo = 2,
		YesNoCancel = 3,
		Toast = 4,
		None = 5
	}

	public enum MessageBoxButtonText
	{
		Ok = 0,
		Cancel = 1,
		Yes = 2,
		No = 3
	}

	public enum MessageBoxResult
	{
		/// <summary>
		/// Results number from None at 0, so they differ from the button set values.
		/// </summary>
		None = 0,
		OK = 1,
		Cancel = 2,
		Yes = 3,
		No = 4
	}
}
