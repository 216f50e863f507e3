/*
 * Reports whether background tasks are enabled: true only when the configuration integer
 * LOCATIONON equals 1, and false for any other value.
 */
using GartaTec;
using Newtonsoft.Json;
using GeoJSON.Net.Feature;
using GeoJSON.Net.Geometry;

namespace Cybebex
{
    #region BGFactory

    public class CybebexBackground
    {
        public static bool BackGroundTasksOn()
        {
            if (ConfClass.GetConfInt2("LOCATIONON") == 1)
            {
                return true;
            }
            else
            {
                return false;
            }



        }
    }
    #endregion
}
