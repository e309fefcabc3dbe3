/*
 * Passes a single JSON token to the injected ModBus COM port service's UpdateCOM. The controller
 * returns nothing and does no checks of its own.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.P700.Service;

namespace PelmeDor.P700.Controller
{
    [AppController("/Business/ModBus/COM")]
    public class ModBusCOMPortBusinessController
    {

        [AppResource("ModBusCOMPortBusinessService")]
        public IModBusCOMPortBusinessService COMService;

        [AppUri("UpdateCOM")]
        public void UpdateCOM([AppParameter] JToken param)
        {
            COMService.UpdateCOM(param);
        }

    }

}
