/*
 * Declares one operation that takes a JSON token and returns a JSON token.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface IAnalyseAddModBusVariableBusinessService
    {
        JToken AnalyseAddVariable(JToken param);
    }
}
