/*
 * Passes a JSON array of COM port entries to the injected service's UpdateCOMList. The controller
 * returns nothing and does no checks of its own.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.P700.Service;

namespace PelmeDor.P700.Controller
{
    [AppController("/Business/COMPort")]
    public class COMPortBusinessController
    {

        [AppResource("COMPortBusinessService")]
        public ICOMPortBusinessService COMService;

        [AppUri("UpdateCOMList")]
        public void UpdateCOMList([AppParameter] JArray param)
        {
            COMService.UpdateCOMList(param);
        }

    }

}
