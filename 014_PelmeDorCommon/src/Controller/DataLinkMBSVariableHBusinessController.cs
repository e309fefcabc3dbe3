/*
 * Hands the JSON token sent to the AddVariableList URI of /Business/MBS to the variable service
 * and returns the service's JArray unchanged; no validation or conversion happens here.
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
    public class DataLinkMBSVariableHBusinessController
    {
        /// <summary>
        /// Not set anywhere in this class; AddVariableList depends on it being filled first.
        /// </summary>
        [AppResource("DataLinkMBSVariableHBusinessService")]
        public IDataLinkMBSVariableHBusinessService VariableService;
        
        [AppUri("AddVariableList")]
        public JArray AddVariableList([AppParameter()] JToken param)
        {
            return VariableService.AddVariableList(param);
        }
    }
}
