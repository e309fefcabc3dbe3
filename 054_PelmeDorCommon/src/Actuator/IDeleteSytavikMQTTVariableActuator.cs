/*
 * Contract for deleting one Sytavik MQTT variable identified by a string parameter.
 */
namespace PelmeDor.Common.Actuator
{
    public interface IDeleteSytavikMQTTVariableActuator
    {
        void DeleteVariable(string param);
    }
}
