/*
 * Subclass of IPAddress built from a long or raw address bytes, with helpers that rebuild
 * IPAddress values, from an array or from text, as this subtype. Both helpers copy through
 * GetAddressBytes, so a 4-byte IPv4 or 16-byte IPv6 address keeps its family.
 */
using System;
using System.Linq;
using System.Net;

namespace Cybebex
{
    public class MIPAdress : IPAddress
    {

        public MIPAdress(long newAdress)
            : base(newAdress)
        {
        }

        public MIPAdress(byte[] newAdress)
            : base(newAdress)
        {
        }

        static public MIPAdress[] AddMultiple(IPAddress[] adrr)
        {

            // A null array gives null rather than an empty array.
            if (adrr != null)
            {
                int number = adrr.Count();
                MIPAdress[] madrr = new MIPAdress[number];

                for (int j = 0; j < number; j++)
                {
                    madrr[j] = new MIPAdress(adrr[j].GetAddressBytes());
                }

                return madrr;
            }
            else
                return null;
        }

        /// <summary>
        /// Hides IPAddress.Parse; malformed text throws from IPAddress.Parse before any copy is
        /// made.
        /// </summary>
        new static public MIPAdress Parse(string ipString)
        {
            IPAddress ip = IPAddress.Parse(ipString);

            return new MIPAdress(ip.GetAddressBytes());

        }
    }
}
