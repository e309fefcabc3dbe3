/*
 * Passes a JSON array of Ethernet port entries to the injected service's UpdateETHList. The
 * controller returns nothing and does no checks of its own.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.P700.Service;

namespace PelmeDor.P700.Controller
{
    [AppController("/Business/ETHPort")]
    public class ETHPortBusinessController
    {

        [AppResource("ETHPortBusinessService")]
        public IETHPortBusinessService ETHService;

        [AppUri("UpdateETHList")]
        public void UpdateETHList([AppParameter] JArray param)
        {
            ETHService.UpdateETHList(param);
        }

    }

}
