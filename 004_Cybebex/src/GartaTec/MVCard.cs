using System.Text;
using TeltaLix;

namespace GartaTec
{
    public static class MVCard
    {
        /// <summary>
        /// A vCard 3.0 of the user: name, company, title, the numbers and the e-mail address.
        /// </summary>
        public static string GetVCFString(MobComm.UserStatus us)
        {
            var sb = new StringBuilder("BEGIN:VCARD\r\nVERSION:3.0\r\n");
            sb.Append("N:" + us.Name + ";;;;\r\nFN:" + us.Name + "\r\n");
            Line(sb, "ORG:", us.Company);
            Line(sb, "TITLE:", us.Title);
            Line(sb, "TEL;TYPE=WORK:", us.Extension);
            Line(sb, "TEL;TYPE=CELL:", us.MobileNumber);
            Line(sb, "TEL;TYPE=CELL:", us.phonenumb_Mobile);
            Line(sb, "TEL;TYPE=WORK:", us.phonenumb_Work);
            Line(sb, "TEL;TYPE=HOME:", us.phonenumb_Home);
            Line(sb, "EMAIL:", us.email);
            return sb.Append("END:VCARD\r\n").ToString();
        }

        static void Line(StringBuilder sb, string key, string value)
        {
            if (!string.IsNullOrWhiteSpace(value))
                sb.Append(key + value + "\r\n");
        }
    }
}
