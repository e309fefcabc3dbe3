/*
 * Contract whose single method receives a JToken and produces no return value.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P500.Actuator
{
    public interface IAddCPUIOByNameActuator
    {
        void AddCPUIOByName(JToken param);
    }
}
