/*
 * Forwards a delete-variable request under the /Business/MBS controller path to the variable
 * service, passing the string parameter through unchanged and returning nothing to the caller.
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
    public class DataLinkMBSVariableDBusinessController
    {
        /// <summary>
        /// Never assigned in this class, so it must be populated before DeleteVariable runs.
        /// </summary>
        [AppResource("DataLinkMBSVariableDBusinessService")]
        public IDataLinkMBSVariableDBusinessService VariableService;
        
        [AppUri("DeleteVariable")]
        public void DeleteVariable([AppParameter()] string param)
        {
            VariableService.DeleteVariable(param);
        }
    }
}
