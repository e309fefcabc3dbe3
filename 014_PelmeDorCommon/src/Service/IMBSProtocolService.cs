/*
 * Declares add, update, delete and get operations for a protocol, where every operation except add
 * is keyed by a parent id.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface IMBSProtocolService
    {
        /// <summary>
        /// Adding a protocol returns a string, unlike the update and delete methods, which return
        /// nothing.
        /// </summary>
        string AddProtocol(JToken param);

        void UpdateProtocolByParentId(JToken param);

        void DeleteProtocolByParentId(string param);

        JToken GetProtocolByParentId(string param);
    }
}
