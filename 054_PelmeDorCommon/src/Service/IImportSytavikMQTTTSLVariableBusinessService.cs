/*
 * Declares one import that takes a JToken and returns a JToken.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface IImportSytavikMQTTTSLVariableBusinessService
    {
        JToken ImportVariableList(JToken param);
    }
}
