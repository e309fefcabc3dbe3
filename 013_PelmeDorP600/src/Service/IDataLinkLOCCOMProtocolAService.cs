/*
 * Contract that pairs a void method taking a parameter token and a JSON array with a method that
 * takes two tokens and returns a string.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P600.Service
{
    public interface IDataLinkLOCCOMProtocolAService
    {
        void AddProtocolList(JToken addProtocolListParam, JArray protocolJArray);

        string AddProtocol(JToken addProtocolParam, JToken protocolJToken);
    }
}
