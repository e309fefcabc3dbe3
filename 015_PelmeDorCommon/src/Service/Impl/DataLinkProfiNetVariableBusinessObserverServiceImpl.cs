/*
 * Passes variable updates straight to the DataLinkProfiNetVariableObserverService, handing on the
 * same JSON token object.
 */
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;

using System;
using Mimevan.Tools.App.Local;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "DataLinkProfiNetVariableBusinessObserverService",
        Type = typeof(IDataLinkProfiNetVariableBusinessObserverService))]
    public class DataLinkProfiNetVariableBusinessObserverServiceImpl :
        IDataLinkProfiNetVariableBusinessObserverService
    {

        /// <summary>
        /// Never assigned in this class, so UpdateVariable depends on it being set first.
        /// </summary>
        [AppResource("DataLinkProfiNetVariableObserverService")]
        public IDataLinkProfiNetVariableObserverService VariableService;

        public void UpdateVariable(JToken param)
        {
            VariableService.UpdateVariable(param);
        }
    }
}
