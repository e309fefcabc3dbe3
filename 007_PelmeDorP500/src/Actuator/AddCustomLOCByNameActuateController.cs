/*
 * Exposes AddCustomLOCByName under /Actuator/LOC, forwards its JSON parameter to the
 * AddCustomLOCByNameActuator service and returns that service's string unchanged to the caller.
 */
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.App.Local;
using Newtonsoft.Json.Linq;

namespace PelmeDor.P500.Actuator
{
    [AppController("/Actuator/LOC")]
    public class AddCustomLOCByNameActuateController
    {
        [AppResource("AddCustomLOCByNameActuator")]
        public IAddCustomLOCByNameActuator LOCService;

        [AppUri("AddCustomLOCByName")]
        public string AddCustomLOCByName([AppParameter] JToken param)
        {
            return this.LOCService.AddCustomLOCByName(param);
        }
    }
}
