/*
 * Declares an add that takes request, item and template JSON and returns a string, and a delete
 * that takes one JToken.
 */
using Newtonsoft.Json.Linq;


namespace PelmeDor.Common.Service
{
    public interface IDataLinkSytavikMQTTService
    {

        string AddMQTT(JToken addMQTTParam, JToken mqttJToken, JToken mqttTemplateJToken);
        void DeleteMQTT(JToken param);
    }
}
