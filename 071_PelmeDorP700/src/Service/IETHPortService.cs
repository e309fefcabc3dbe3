/*
 * Declares adding and updating ETH ports, including their IP address and enable state, plus
 * deleting and reading ports by string key.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P700.Service
{
    /// <summary>
    /// ETH口服务。
    /// </summary>
    public interface IETHPortService
    {
        void AddPort(JToken param);
        void UpdatePort(JToken param);
        void UpdateIPAddress(JToken param);
        void UpdateEnable(JToken param);
        void DeletePortList(string param);

        JToken GetPort(string param);
        JArray GetPortList(string param);
        /// <summary>
        /// IP addresses can also be updated by parent id, apart from the per-port update declared
        /// above.
        /// </summary>
        void UpdateIPAddressByParentId(JToken param);
    }
}
