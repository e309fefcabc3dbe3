/*
 * Contract for updating the Sytavik MQTT system variable list from JSON.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Actuator
{
    public interface IUpdateSytavikMQTTSystemVariableListActuator
    {
        void UpdateVariableList(JToken param);
    }
}
