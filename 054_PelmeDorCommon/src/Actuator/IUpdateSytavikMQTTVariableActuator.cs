/*
 * Contract for updating one Sytavik MQTT variable described by JSON.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Actuator
{
    public interface IUpdateSytavikMQTTVariableActuator
    {
        void UpdateVariable(JToken param);
    }
}
