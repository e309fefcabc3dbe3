/*
 * Contract for importing a TSL variable list and returning the resulting JSON token.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Actuator
{
    public interface IImportSytavikMQTTTSLVariableActuator
    {
        JToken ImportVariableList(JToken param);
    }
}
