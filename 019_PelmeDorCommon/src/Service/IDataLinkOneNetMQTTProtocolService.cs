/*
 * Contract to add a protocol from two JSON tokens and to delete protocols by parent id.
 */
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface IDataLinkOneNetMQTTProtocolService
    {
        void AddProtocol(JToken addProtocolParam, JToken protocolJToken);
        void DeleteProtocolByParentId(string param);
    }
}
