using Android.Support.V4.App;

namespace Cybebex
{
    /// <summary>
    /// The activity that hosts VideoViewFragment, which casts its Activity to this type.
    /// </summary>
    public class CybebexActivity : FragmentActivity
    {
    }
}
