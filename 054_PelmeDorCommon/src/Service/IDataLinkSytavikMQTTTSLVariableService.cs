/*
 * Declares one void list update that takes its whole input as a JToken.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface IDataLinkSytavikMQTTTSLVariableService
    {
        void UpdateVariableList(JToken param);
    }
}
