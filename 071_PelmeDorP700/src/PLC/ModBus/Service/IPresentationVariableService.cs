/*
 * Service contract for updating a variable list from a JSON token.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P700.PLC.ModBus.Service
{
    public interface IPresentationVariableService
    {
        void UpdateVariableList(JToken param);
    }    
}
