/*
 * Declares AddLOCByName: JSON parameters in, a string result out.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P500.Actuator
{
    public interface IAddLOCByNameActuator
    {
        string AddLOCByName(JToken param);
    }
}
