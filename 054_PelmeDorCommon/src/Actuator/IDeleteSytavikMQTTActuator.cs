/*
 * Contract for deleting an MQTT entry identified by a string parameter.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Actuator
{
    public interface IDeleteSytavikMQTTActuator
    {
        void DeleteMQTT(string param);
    }
}
