/*
 * Exposes adding a list of variables as an app service, forwarding the JSON token and returning
 * the service's JArray unchanged.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using NLog;
using Newtonsoft.Json.Linq;
using System;
using PelmeDor.Common.Entity;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "DataLinkMBSVariableHBusinessService", Type = typeof(IDataLinkMBSVariableHBusinessService))]
    public class DataLinkMBSVariableHBusinessServiceImpl : IDataLinkMBSVariableHBusinessService
    {
        /// <summary>
        /// Not assigned in this class; if it is still null when AddVariableList runs, the call
        /// throws.
        /// </summary>
        [AppResource("DataLinkMBSVariableHService")]
        public IDataLinkMBSVariableHService VariableService;
        public JArray AddVariableList(JToken param)
        {
            return VariableService.AddVariableList(param);
        }
    }
}
