/*
 * Holds version and device details as strings, and the full constructor fills every field.
 */
namespace TeltaLix
{
    public class MVersionInfo
    {
        public string licenseversion;
        public string bv1;
        public string bv2;
        public string sysversion;
        public string manufacturer;
        public string phonemodel;
        public string runtimeenv;
        public string Name;

        public MVersionInfo() { }

        public MVersionInfo(string _licenseversion,
        string _bv1,
        string _bv2,
        string _manufacturer,
        string _phonemodel,
        string _sysversion,
        string _runtimeenv, string _Name)
        {
            licenseversion = _licenseversion;
            bv1 = _bv1;
            bv2 = _bv2;
            manufacturer = _manufacturer;
            phonemodel = _phonemodel;
            sysversion = _sysversion;
            runtimeenv = _runtimeenv;
            // A blank name is replaced by manufacturer and phonemodel joined with a space. Null
            // parts concatenate as empty, so if both are null the name is a single space.
            if (string.IsNullOrWhiteSpace(_Name))
            {
                _Name = manufacturer + " " + phonemodel;
            }

            Name = _Name;
        }
    }
}
