/*
 * Passes the JSON token sent to the AddVariable URI under /Business/MBS to the variable service
 * and returns the string the service produces, without inspecting either.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.Service;

namespace PelmeDor.Common.Controller
{
    [AppController("/Business/MBS")]
    public class DataLinkMBSVariableIBusinessController
    {
        [AppResource("DataLinkMBSVariableIBusinessService")]
        public IDataLinkMBSVariableIBusinessService VariableService;
        
        [AppUri("AddVariable")]
        public string AddVariable([AppParameter()] JToken param)
        {
            return VariableService.AddVariable(param);
        }
    }
}
