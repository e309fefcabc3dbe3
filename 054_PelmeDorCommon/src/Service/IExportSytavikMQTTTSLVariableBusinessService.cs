/*
 * Declares one void export that takes its whole input as a JToken.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface IExportSytavikMQTTTSLVariableBusinessService
    {
        void ExportVariableList(JToken param);
    }
}
