/*
 * Declares DeleteLOC, which takes a string parameter and returns nothing.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P500.Actuator
{
    public interface IDeleteLOCActuator
    {
        void DeleteLOC(string param);
    }
}
