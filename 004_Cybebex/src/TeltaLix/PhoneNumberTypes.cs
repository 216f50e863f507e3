/*
 * Names phone number kinds 0 to 6 and maps each one to a resource key.
 */
namespace TeltaLix
{
    public static class PhoneNumberTypes
    {
        public const int Unknown = 0;
        public const int CybebexMobileNumber = 1;
        public const int MobileNumber = 2;
        public const int CybebexExtension = 3;
        public const int CybebexExtension2 = 4;
        public const int Work = 5;
        public const int Home = 6;

        /// <summary>
        /// Returns a resource key, not translated text, so callers still have to translate it. Both
        /// mobile kinds share "mobilenr". Unknown and any value outside 0 to 6, such as 9, give
        /// "unknownphonenumbertype", so the result is never empty.
        /// </summary>
        public static string GetResStr(int type)
        {
            string ret = string.Empty;

            switch(type)
            {
                case Unknown:
                    ret = "unknownphonenumbertype";
                    break;
                case CybebexMobileNumber:
                    ret = "mobilenr";
                    break;
                case MobileNumber:
                    ret = "mobilenr";
                    break;
                case CybebexExtension:
                    ret = "settingsDefaultExtension";
                    break;
                case CybebexExtension2:
                    ret = "extension2";
                    break;
                case Work:
                    ret = "workphone";
                    break;
                case Home:
                    ret = "homephone";
                    break;
                default:
                    ret = "unknownphonenumbertype";
                    break;
            }

            return ret;
        }
    }
}
