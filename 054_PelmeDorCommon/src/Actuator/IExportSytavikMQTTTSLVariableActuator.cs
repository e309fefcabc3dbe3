/*
 * Contract for exporting the Sytavik MQTT TSL variable list from a JSON parameter, with no return
 * value.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Actuator
{
    public interface IExportSytavikMQTTTSLVariableActuator
    {
        void ExportVariableList(JToken param);
    }
}
