/*
 * Declares one update of a protocol, keyed by a parent id carried in a JToken.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface ITransportMBSProtocolService
    {
        void UpdateProtocolByParentId(JToken param);
    }
}
