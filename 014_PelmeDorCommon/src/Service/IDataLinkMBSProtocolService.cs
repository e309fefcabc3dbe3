/*
 * Declares adding a protocol from a JToken and deleting protocols by a parent id.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface IDataLinkMBSProtocolService
    {
        void AddProtocol(JToken param);

        void DeleteProtocolByParentId(string param);
    }
}
