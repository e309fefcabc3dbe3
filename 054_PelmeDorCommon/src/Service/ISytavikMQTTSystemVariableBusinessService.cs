/*
 * Declares one void list update that takes its whole input as a JToken.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface ISytavikMQTTSystemVariableBusinessService
    {
        void UpdateVariableList(JToken param);
    }
}
