/*
 * Serves DeleteLOC under /Business/LOC/Custom and passes its string parameter to the
 * DataLinkCustomLOCBBusinessService resource, returning nothing to the caller.
 */
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.App.Local;
using PelmeDor.P500.Service;

namespace PelmeDor.P500.Controller
{
    [AppController("/Business/LOC/Custom")]
    public class DataLinkCustomLOCBBusinessController
    {
        [AppResource("DataLinkCustomLOCBBusinessService")]
        public IDataLinkCustomLOCBBusinessService LOCService;

        [AppUri("DeleteLOC")]
        public void DeleteLOC([AppParameter] string param)
        {
            this.LOCService.DeleteLOC(param);
        }
    }
}
