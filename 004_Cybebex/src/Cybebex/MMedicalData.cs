/*
 * Partial IMedicalData implementation whose constructor here does nothing.
 */
using TeltaLix;
using Android.Locations;

using GartaTec;

namespace Cybebex
{
	public partial class MMedicalData: IMedicalData
	{
		public MMedicalData()
		{

		}
	}



}
