/*
 * Contract for adding an MQTT entry from JSON and returning its id string.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Actuator
{
    public interface IAddSytavikMQTTActuator
    {
        string AddMQTT(JToken param);
    }
}
