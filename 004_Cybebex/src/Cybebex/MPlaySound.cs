/*
 * Implements IPlaySound with empty LoopSound and PlaySound methods, so no sound is played or
 * looped.
 */
using TeltaLix;
using GartaTec;
using Android.Media;
using Android.Content;
using Android.Content.Res;

namespace Cybebex
{
	public class MPlaySound: IPlaySound
	{
		public MPlaySound ()
		{
		}

		#region IPlaySound implementation

		public void LoopSound (string soundname,bool start)
		{
		}

		public void PlaySound (string soundname)
        {
        }
        #endregion


    }

}
