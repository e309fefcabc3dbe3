/*
 * Service contract for ETH ports with several update variants, enable toggling, deletions and
 * filtered reads.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P500.Service
{
    public interface IETHPortService
    {
        void AddPort(JToken param);
        /// <summary>
        /// Three update entry points exist: a general one and two numbered variants, each taking a
        /// JToken.
        /// </summary>
        void UpdatePort(JToken param);
        void UpdatePort1(JToken param);
        void UpdatePort2(JToken param);
        /// <summary>
        /// Enable state is changed separately from the port updates.
        /// </summary>
        void UpdateEnable(JToken param);
        void DeletePort(string param);
        /// <summary>
        /// Single and list deletion are separate, both keyed by a string.
        /// </summary>
        void DeletePortList(string param);
        JToken GetPort(string param);
        JArray GetPortList(string param);
        /// <summary>
        /// List reads are by string, or filtered by enable state or type name carried in a JToken.
        /// </summary>
        JArray GetPortListByEnable(JToken param);
        JArray GetPortListByTypeName(JToken param);
    }
}
