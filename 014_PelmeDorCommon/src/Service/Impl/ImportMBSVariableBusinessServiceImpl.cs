/*
 * Exposes variable-list import as an app service, forwarding the JSON token and returning the
 * service's JArray unchanged.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using NLog;
using Newtonsoft.Json.Linq;
using System;
using PelmeDor.Common.Entity;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "ImportMBSVariableBusinessService", Type = typeof(IImportMBSVariableBusinessService))]
    public class ImportMBSVariableBusinessServiceImpl : IImportMBSVariableBusinessService
    {
        /// <summary>
        /// Not assigned in this class; if it is still null when ImportVariableList runs, the call
        /// throws.
        /// </summary>
        [AppResource("ImportMBSVariableService")]
        public IImportMBSVariableService VariableService;

        //变数交流业务
        //汇入变数清单
        public JArray ImportVariableList(JToken param)
        {
            return VariableService.ImportVariableList(param);
        }
    }
}
