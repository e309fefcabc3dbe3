/*
 * Contract implemented by ImportDPTemplateConfigActuatorImpl; AddConfig returns a config id or
 * null.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Actuator
{
    public interface IImportDPTemplateConfigActuator
    {
        string AddConfig(JToken param);
    }
}
