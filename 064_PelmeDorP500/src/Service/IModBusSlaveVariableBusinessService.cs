/*
 * Business contract with one void UpdateVariableList taking a JToken.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P500.Service
{
    public interface IModBusSlaveVariableBusinessService
    {
        void UpdateVariableList(JToken param);
    }
}
