/*
 * Declares one operation that takes a JSON token and returns a JSON array.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Actuator
{
    public interface IImportAliyunMQTTTSLVariableActuator
    {
        JArray ImportVariableList(JToken param);
    }
}
