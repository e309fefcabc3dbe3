/*
 * Contract for adding one Sytavik MQTT variable from JSON and returning its id.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Actuator
{
    public interface IAddSytavikMQTTVariableActuator
    {
        string AddVariable(JToken param);
    }
}
