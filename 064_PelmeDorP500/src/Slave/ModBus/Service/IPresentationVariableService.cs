/*
 * Contract with one void UpdateVariableList taking a JToken.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P500.Slave.ModBus.Service
{
    public interface IPresentationVariableService
    {
        void UpdateVariableList(JToken param);
    }
}
