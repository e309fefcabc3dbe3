/*
 * Service contract for COM ports covering add, update, enable, delete and several read variants.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P500.Service
{
    public interface ICOMPortService
    {
        /// <summary>
        /// Returns a string from the add, unlike the void writes that follow.
        /// </summary>
        string AddPort(JToken param);
        void UpdatePort(JToken param);
        /// <summary>
        /// Enable state changes through its own method, separate from the general UpdatePort.
        /// </summary>
        void UpdateEnable(JToken param);
        void DeletePort(string param);
        JToken GetPort(string param);
        /// <summary>
        /// Single-port reads take a plain string id or a JToken carrying type or path criteria.
        /// </summary>
        JToken GetPortByType(JToken param);
        JToken GetPortByPath(JToken param);
        JArray GetPortList(string param);
        /// <summary>
        /// List reads are either by string or filtered by enable state carried in a JToken.
        /// </summary>
        JArray GetPortListByEnable(JToken param);
    }
}
