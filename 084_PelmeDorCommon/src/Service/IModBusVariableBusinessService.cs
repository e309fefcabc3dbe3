/*
 * Declares one query that maps a string argument to a JArray.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface IModBusVariableBusinessService
    {
        JArray GetVariableList(string param);
    }
}
