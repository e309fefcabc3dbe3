/*
 * Declares one operation that takes a JSON token and returns nothing.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface IExportAliyunMQTTTSLVariableService
    {
        void ExportVariableList(JToken param);
    }
}
