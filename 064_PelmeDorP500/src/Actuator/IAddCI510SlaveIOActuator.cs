/*
 * Contract for one operation that takes a Json.NET JToken and returns nothing.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P500.Actuator
{
    public interface IAddCI510SlaveIOActuator
    {
        void AddIO(JToken param);
    }
}
