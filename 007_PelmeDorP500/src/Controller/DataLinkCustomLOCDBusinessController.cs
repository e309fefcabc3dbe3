/*
 * Serves AddCustomLOCByName under /Business/LOC, matching the path the LOC actuator requests, and
 * returns the service's string, which that actuator keeps as its id.
 */
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.App.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.P500.Service;

namespace PelmeDor.P500.Controller
{
    [AppController("/Business/LOC")]
    public class DataLinkCustomLOCDBusinessController
    {
        [AppResource("DataLinkCustomLOCDBusinessService")]
        public IDataLinkCustomLOCDBusinessService LOCService;

        [AppUri("AddCustomLOCByName")]
        public string AddCustomLOCByName([AppParameter] JToken param)
        {
            return LOCService.AddCustomLOCByName(param);
        }
    }
}
