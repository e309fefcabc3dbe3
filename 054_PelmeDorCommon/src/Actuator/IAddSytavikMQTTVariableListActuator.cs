/*
 * Contract for adding Sytavik MQTT variables in bulk and returning their ids as a JArray.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Actuator
{
    public interface IAddSytavikMQTTVariableListActuator
    {
        JArray AddVariableList(JToken param);
    }
}
