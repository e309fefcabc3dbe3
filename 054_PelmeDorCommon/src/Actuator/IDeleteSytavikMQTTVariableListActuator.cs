/*
 * Contract for deleting several Sytavik MQTT variables passed as a JArray.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Actuator
{
    public interface IDeleteSytavikMQTTVariableListActuator
    {
        void DeleteVariableList(JArray param);
    }
}
