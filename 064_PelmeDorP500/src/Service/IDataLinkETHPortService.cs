/*
 * Contract for ETH ports on a data link: single and bulk add and update, plus list deletion.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P500.Service
{
    public interface IDataLinkETHPortService
    {
        /// <summary>
        /// Each add pairs a request JToken with the port data, a JArray for bulk or a JToken for
        /// one.
        /// </summary>
        void AddPortList(JToken addPortListParam, JArray portJArray);
        void AddPort(JToken addPortParam, JToken portJToken);
        /// <summary>
        /// Bulk update takes a JArray directly, while single update takes a JToken.
        /// </summary>
        void UpdatePortList(JArray param);
        void UpdatePort(JToken param);
        void DeletePortList(string param);
    }
}
