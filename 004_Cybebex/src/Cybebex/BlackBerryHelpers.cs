using Android.Views;

namespace Cybebex
{
    /// <summary>
    /// Layout corrections for BlackBerry devices; other devices are left as they are.
    /// </summary>
    public static class BlackBerryHelpers
    {
        public static void SetBlackBerryToolbarHeight(ref View view)
        {
            if (!DeviceData.IsBlackberry || view == null)
                return;
            view.SetPadding(0, 0, 0, LayoutHelper.rowheight);
        }
    }
}
