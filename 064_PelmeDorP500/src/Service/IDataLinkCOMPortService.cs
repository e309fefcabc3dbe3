/*
 * Contract for COM ports on a data link: add single or bulk, update, delete single or bulk.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P500.Service
{
    public interface IDataLinkCOMPortService
    {
        /// <summary>
        /// Each add pairs a request JToken with the port data, a JArray for bulk or a JToken for
        /// one.
        /// </summary>
        void AddPortList(JToken addPortListParam, JArray portJArray);
        void AddPort(JToken addPortParam, JToken portJToken);
        void UpdatePort(JToken param);
        /// <summary>
        /// List deletion takes a string, whereas single deletion takes a JToken.
        /// </summary>
        void DeletePortList(string param);
        void DeletePort(JToken param);
    }
}
