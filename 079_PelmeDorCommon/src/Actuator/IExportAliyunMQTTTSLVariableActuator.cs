/*
 * Declares one operation that takes a JSON token and returns nothing.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Actuator
{
    public interface IExportAliyunMQTTTSLVariableActuator
    {
        void ExportVariableList(JToken param);
    }
}
