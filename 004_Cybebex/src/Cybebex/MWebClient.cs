/*
 * WebClient subclass with no added behavior; the constructor just calls the base one.
 */
using System.Net;

namespace Cybebex
{
    public class MWebClient : WebClient
    {
        public MWebClient()
            : base()
        {
        }
    }
}
