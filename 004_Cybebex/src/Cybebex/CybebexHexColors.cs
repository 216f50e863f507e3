/*
 * Four named colors as six-digit RGB hex strings without a leading '#'.
 */
namespace Cybebex
{
    public class CybebexHexColors
    {
        public const string Red = "FF0000";
        public const string Blue = "0000FF";
        public const string Gray = "C0C0C0";
        public const string Green = "00FF00";
    }
}
