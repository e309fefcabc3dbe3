/*
 * Declares the CI add-by-name call, taking a JSON token and returning a string.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P500.Actuator
{
    public interface IAddCustomCIByNameActuator
    {
        string AddCustomCIByName(JToken param);
    }
}
