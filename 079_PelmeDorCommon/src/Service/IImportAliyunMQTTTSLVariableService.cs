/*
 * Declares one operation that takes a JSON token and returns a JSON array.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface IImportAliyunMQTTTSLVariableService
    {
        JArray ImportVariableList(JToken param);
    }
}
