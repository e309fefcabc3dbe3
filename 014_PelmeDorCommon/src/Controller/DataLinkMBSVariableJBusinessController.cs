/*
 * Sends the JSON array posted to the DeleteVariableList URI under /Business/MBS to the variable
 * service as a whole array; the controller neither iterates over it nor reports a result.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using PelmeDor.Common.Dao;
using PelmeDor.Common.Entity;
using PelmeDor.Common.Service;
using PelmeDor.Common.XML;

namespace PelmeDor.Common.Controller
{
    [AppController("/Business/MBS")]
    public class DataLinkMBSVariableJBusinessController
    {
        [AppResource("DataLinkMBSVariableJBusinessService")]
        public IDataLinkMBSVariableJBusinessService VariableService;
        
        [AppUri("DeleteVariableList")]
        public void DeleteVariableList([AppParameter()] JArray param)
        {
            VariableService.DeleteVariableList(param);
        }
    }
}
