/*
 * Serves AddLOC under /Business/LOC/Custom and passes its JSON parameter to the
 * DataLinkCustomLOCCBusinessService resource, returning nothing to the caller.
 */
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.App.Local;
using PelmeDor.P500.Service;
using Newtonsoft.Json.Linq;

namespace PelmeDor.P500.Controller
{
    [AppController("/Business/LOC/Custom")]
    public class DataLinkCustomLOCCBusinessController
    {
        [AppResource("DataLinkCustomLOCCBusinessService")]
        public IDataLinkCustomLOCCBusinessService LOCService;

        [AppUri("AddLOC")]
        public void AddLOC([AppParameter] JToken param)
        {
            this.LOCService.AddLOC(param);
        }
    }
}
