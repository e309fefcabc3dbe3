/*
 * Declares the LOC add-by-name call, taking a JSON token and returning a string.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P500.Actuator
{
    public interface IAddCustomLOCByNameActuator
    {
        string AddCustomLOCByName(JToken param);
    }
}
