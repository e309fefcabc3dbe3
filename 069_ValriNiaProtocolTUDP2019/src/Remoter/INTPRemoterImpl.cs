/*
 * Declares two remoter contracts: one starts up from a string, the other scans from a string and
 * can shut down.
 */
using System.Net.NetworkInformation;

using Newtonsoft.Json.Linq;


namespace ValriNia.Protocol.TUDP2019.Remoter
{
    public interface INTPRemoter
    {
        void Startup(string param);
    }

    public interface IScanDeviceRemoter
    {
        void Scan(string param);
        void Shutdown();
    }
}
