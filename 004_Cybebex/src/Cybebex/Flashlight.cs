/*
 * Implements IFlashlight with an empty Set, so switching the flashlight does nothing.
 */
using TeltaLix;
using GartaTec;
using Android.Hardware;
using Android.Content;

namespace Cybebex
{
	public class Flashlight: IFlashlight
	{
		public Flashlight ()
		{
		}

		#region IFlashlight implementation

		public void Set (bool on)
		{
		}

		#endregion

	}

}
