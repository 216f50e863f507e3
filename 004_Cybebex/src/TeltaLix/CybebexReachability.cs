
/*
 * Names connection states 0 to 2 and turns them into translated text.
 */
namespace TeltaLix
{
    public class CybebexReachability
    {
        public const int NotReachable = 0;
        public const int Wifi = 1;
        public const int Operator = 2;

        /// <summary>
        /// Known states map to translation keys. Any other value returns untranslated English with
        /// the number appended, for example 7 gives "Unknown connection: 7".
        /// </summary>
        public static string ToString(int reach)
        {
            switch (reach)
            {
                case NotReachable:
                    return Cybebex.StringExtensions.translate("gennointernet");
                case Wifi:
                    return Cybebex.StringExtensions.translate("genconnectwifi");
                case Operator:
                    return Cybebex.StringExtensions.translate("genconnectoperator");
                default:
                    return "Unknown connection: " + reach;
            }

        }
    }
}
