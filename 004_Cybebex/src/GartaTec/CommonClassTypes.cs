/*
 * Declares shared contracts: delegates that pass raw audio bytes or an online flag, a
 * street-address lookup in synchronous and asynchronous forms, and a choice between socket and
 * HTTP connections.
 */
using System.Threading.Tasks;

namespace GartaTec
{
    public delegate void AudioStreamCallback(byte[] data);

    public delegate void AudioStreamOnlineCallBack(bool online);

    public interface MGeoLookup
    {
        Task<string> GetStreetAdressAsync(string userid, double latitude, double longitude);
        string GetStreetAdress(string userid, double latitude, double longitude);
    }

    public enum StatusConnectionType
    {
        Socket = 0,
        Http = 1,
    }
}
