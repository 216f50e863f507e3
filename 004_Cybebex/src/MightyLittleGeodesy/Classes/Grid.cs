using System;

namespace MightyLittleGeodesy.Classes
{
    /// <summary>
    /// Enum representing different swedish maps.
    /// </summary>
    public enum Grid
    {
        /// <summary>
        /// Older winter maps. Different maps for north and south.
        /// </summary>
        RT90 = 0,
        /// <summary>
        /// Coordinates in latitude and longitude.
        /// </summary>
        WGS84 = 1,
        /// <summary>
        /// Newer winter maps. Same map for whole sweden.
        /// </summary>
        SWEREF99 = 2
    }
}
