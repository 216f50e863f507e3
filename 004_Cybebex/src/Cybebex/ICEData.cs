namespace Cybebex
{
    /// <summary>
    /// In-case-of-emergency data of the user, sent with an alarm.
    /// </summary>
    public class ICEData
    {
        public string Name;
        public string MobileNumber;
        public string PersonalNumber;
        public string Email;
        public string MobilePhoneBrand;
        public string MobilePhoneModel;
    }
}
