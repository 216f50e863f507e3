/*
 * Endpoint subclass whose constructor takes only the MIPAdress type; all behavior is IPEndPoint's.
 */
using System.Net;

namespace Cybebex
{
    public class MIPEndPoint :IPEndPoint
    {
        public MIPEndPoint(MIPAdress ipadress, int port)
            : base(ipadress,  port)
        { 
        }
    }
}
