/*
 * Contract for updating several Sytavik MQTT variables passed as a JArray.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Actuator
{
    public interface IUpdateSytavikMQTTVariableListActuator
    {
        void UpdateVariableList(JArray param);
    }
}
