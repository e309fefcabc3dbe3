/*
 * Service contract for CAN ports offering add, update and delete alongside single and list reads.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P500.Service
{
    public interface ICANPortService
    {
        void AddPort(JToken param);
        void UpdatePort(JToken param);
        /// <summary>
        /// Single and list deletion are separate methods, both keyed by a string.
        /// </summary>
        void DeletePort(string param);
        void DeletePortList(string param);
        JToken GetPort(string param);
        /// <summary>
        /// Reads return a JToken for one port and a JArray for a list.
        /// </summary>
        JArray GetPortList(string param);
    }
}
