/*
 * Declares operations to add, update, delete and fetch protocols, taking JSON tokens or strings;
 * delete and fetch also have variants that select by a parent string.
 */
using Newtonsoft.Json.Linq;
using System;

namespace PelmeDor.Common.Service
{
    public interface IZallanexMQTTProtocolService
    {
        string AddProtocol(JToken param);
        void UpdateProtocol(JToken param);
        void DeleteProtocol(String param);
        void DeleteProtocolByParentId(String param);
        JToken GetProtocol(String param);
        JToken GetProtocolByParentId(String param);
    }
}
