/*
 * Declares updating variables either one at a time as a JToken or together as a JArray.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface ITransportMBSVariableBusinessService
    {
        void UpdateVariable(JToken param);

        void UpdateVariableList(JArray param);
    }
}
