/*
 * Exposes AddCustomCIByName under /Actuator/CI, hands its JSON parameter to the service registered
 * as AddCustomCIByNameActuator and returns that service's string unchanged.
 */
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.App.Local;
using Newtonsoft.Json.Linq;

namespace PelmeDor.P500.Actuator
{
    [AppController("/Actuator/CI")]
    public class AddCustomCIByNameActuateController
    {
        [AppResource("AddCustomCIByNameActuator")]
        public IAddCustomCIByNameActuator CIService;

        [AppUri("AddCustomCIByName")]
        public string AddCustomCIByName([AppParameter] JToken param)
        {
            return this.CIService.AddCustomCIByName(param);
        }
    }
}
