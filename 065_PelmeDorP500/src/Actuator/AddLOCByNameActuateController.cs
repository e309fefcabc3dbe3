/*
 * Forwards 'AddLOCByName' under '/Actuator/LOC' to the injected AddLOCByNameActuator service,
 * passing the JSON parameter through and returning its string result unchanged.
 */
using Newtonsoft.Json.Linq;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;

namespace PelmeDor.P500.Actuator
{
    [AppController("/Actuator/LOC")]
    public class AddLOCByNameActuateController
    {
        [AppResource("AddLOCByNameActuator")]
        public IAddLOCByNameActuator LOCService;

        [AppUri("AddLOCByName")]
        public string AddLOCByName([AppParameter]JToken param)
        {
            return LOCService.AddLOCByName(param);
        }
    }
}
