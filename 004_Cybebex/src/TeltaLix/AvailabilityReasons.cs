/*
 * Maps availability reason codes to display decisions and text. The integer constants say why a
 * user or device is not available. The two ShouldHaveAvailabilityColor checks take a tab-button id
 * from MobComm.TabButtonEnum and decide whether that device box or status row shows the
 * availability color. GetDescription turns a reason code into text through
 * Cybebex.StringExtensions.translate. All three methods depend only on their arguments and share
 * no state.
 */
namespace TeltaLix
{
    public static class AvailabilityReasons
    {
        public const int UNKNOWN = 0; //Could not find available
        public const int DEVICE = 1; //This is a device
        public const int OUTOFSERVICE = 2; //User is Out of service
        public const int FORWARDDND = 3; //Call Forward or DND
        public const int OFFHOOK = 4; //Off hook
        public const int CALBUSY = 5; //CalendarBusy
        public const int PRESENCEDND = 6; //Presence DND
        public const int PRESENCEBUSY = 7; //Presence Busy
        public const int SOUNDLOW = 8; //Noise level is above max noise level or quiet level is under max quiet level
        public const int BATTERYLOW = 9; //Battery level it under max level
        public const int EMERGENCYMANUAL = 10; //User initiated emergency situtation
        public const int EMERGENCYDIAL = 11; //Emergency detected phonenumber dialed
        public const int EMERGENCYORIENTATION = 12; //Emergency device orientation
        public const int EMERGENCYFAILEDCHECKIN = 13; //Lone worker check in failed
        public const int EMERGENCYFAILEDCHECKOUT = 14; //Lone worker check out failed

        /// <summary>
        /// Returns true only when availability is not 1 and the reason is the one tied to the box:
        /// MCB4 with BATTERYLOW, MCB10 with OFFHOOK, MCB3 with SOUNDLOW. Example: deviceboxid MCB4,
        /// reason 9 and availability 0 give true, but the same call with availability 1 gives false
        /// whatever the reason. Any other box id or pairing falls through to false.
        /// </summary>
        public static bool DeviceBoxShouldHaveAvailabilityColor(int deviceboxid, int availabilityreason, int availability)
        {
            if (availability != 1)
            {
                if (deviceboxid == (int)MobComm.TabButtonEnum.MCB4 && availabilityreason == AvailabilityReasons.BATTERYLOW)
                {
                    return true;
                }
                else if (deviceboxid == (int)MobComm.TabButtonEnum.MCB10 && availabilityreason == AvailabilityReasons.OFFHOOK)
                {
                    return true;
                }
                else if (deviceboxid == (int)MobComm.TabButtonEnum.MCB3 && availabilityreason == AvailabilityReasons.SOUNDLOW)
                {
                    return true;
                }
            }

            return false;

        }
        /// <summary>
        /// Follows the same pattern for status rows. When availability is not 1, MCB2 pairs with
        /// FORWARDDND, MCB4 with CALBUSY, and MCB1 with either presence reason (6 or 7). MCB4
        /// appears in both methods with different reasons, so CALBUSY colors the MCB4 status row
        /// but not the MCB4 device box.
        /// </summary>
        public static bool StatusRowShouldHaveAvailabilityColor(int deviceboxid, int availabilityreason, int availability)
        {
            if (availability != 1)
            {

                if (deviceboxid == (int)MobComm.TabButtonEnum.MCB2 && availabilityreason == AvailabilityReasons.FORWARDDND)
                {
                    return true;
                }
                else if (deviceboxid == (int)MobComm.TabButtonEnum.MCB4 && availabilityreason == AvailabilityReasons.CALBUSY)
                {
                    return true;
                }
                else if (deviceboxid == (int)MobComm.TabButtonEnum.MCB1 && (availabilityreason == AvailabilityReasons.PRESENCEBUSY || availabilityreason == AvailabilityReasons.PRESENCEDND))
                {
                    return true;
                }
            }

            return false;

        }

        public static string GetDescription(int av)
        {
            // Every case below assigns ret, so this empty starting value is never what the method
            // returns.
            string ret = "";

            switch (av)
            {

                // The literal 1 equals DEVICE. This case returns fixed English text instead of a
                // translated key.
                case 1:
                    ret = "This is a device and has no Availablity properties";
                    break;
                case AvailabilityReasons.OUTOFSERVICE:
                    ret = Cybebex.StringExtensions.translate("avreasonooutos");
                    break;
                case AvailabilityReasons.FORWARDDND:
                    ret = Cybebex.StringExtensions.translate("avreasonforward");
                    break;
                case AvailabilityReasons.OFFHOOK:
                    ret = Cybebex.StringExtensions.translate("avreasoninacall");
                    break;
                case AvailabilityReasons.CALBUSY:
                    ret = Cybebex.StringExtensions.translate("avreasoncalendar");
                    break;
                case AvailabilityReasons.PRESENCEDND:
                    ret = Cybebex.StringExtensions.translate("avreasonpresencednd");
                    break;
                case AvailabilityReasons.PRESENCEBUSY:
                    ret = Cybebex.StringExtensions.translate("avreasonpresencebusy");
                    break;
                case AvailabilityReasons.SOUNDLOW:
                    ret = Cybebex.StringExtensions.translate("avreasonphonesound");
                    break;
                case AvailabilityReasons.BATTERYLOW:
                    ret = Cybebex.StringExtensions.translate("avreasonbattery");
                    break;
                case AvailabilityReasons.EMERGENCYMANUAL:
                    ret = Cybebex.StringExtensions.translate("avreasonemergencymanual");
                    break;
                case AvailabilityReasons.EMERGENCYDIAL:
                    ret = Cybebex.StringExtensions.translate("avreasonemergencydial");
                    break;
                case AvailabilityReasons.EMERGENCYORIENTATION:
                    ret = Cybebex.StringExtensions.translate("avreasonemergencyorientation");
                    break;
                case AvailabilityReasons.EMERGENCYFAILEDCHECKIN:
                    ret = Cybebex.StringExtensions.translate("avreasonemergencyfailedcheckin");
                    break;
                case AvailabilityReasons.EMERGENCYFAILEDCHECKOUT:
                    ret = Cybebex.StringExtensions.translate("avreasonemergencyfailedcheckout");
                    break;
                // UNKNOWN and every code not listed above, including negative or out-of-range
                // values, share this translation key, so an unexpected code gets the same
                // description as UNKNOWN.
                case AvailabilityReasons.UNKNOWN:
                default:
                    ret = Cybebex.StringExtensions.translate("absentdefaultremovepresence");
                    break;
            }

            return ret;
        }
    }

}
