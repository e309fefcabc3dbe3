/*
 * Contract whose only method takes a JToken and returns nothing.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P500.Actuator
{
    public interface IUpdateCI510SlaveDeviceActuator
    {
        void UpdateDevice(JToken param);
    }
}
