/*
 * Contract that adds CAN ports individually or in bulk and deletes a list.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P500.Service
{
    public interface IDataLinkCANPortService
    {
        /// <summary>
        /// Bulk and single adds each pair a request JToken with the port data to add.
        /// </summary>
        void AddPortList(JToken addPortListParam, JArray portJArray);
        void AddPort(JToken addPortParam, JToken portJToken);
        void DeletePortList(string param);
    }
}
