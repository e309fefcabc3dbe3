/*
 * Declares adding and deleting ETH protocols, updating IP addresses with or without the enable
 * state, and listing protocols by string key.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P700.Service
{
    /// <summary>
    /// ETH口(协议）服务。
    /// </summary>
    public interface IETHProtocolService
    {
        string AddProtocol(JToken param);
        void UpdateIPAddress(JToken param);

        void DeleteProtocol(string param);
        void UpdateIPAddressAndEnable(JToken param);
        JArray GetProtocolList(string param);


    }
}
