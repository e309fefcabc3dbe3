/*
 * Exposes variable-list export as an app service by passing the JSON token straight to the
 * ExportMBSVariableService resource.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using NLog;
using Newtonsoft.Json.Linq;
using System;
using PelmeDor.Common.Entity;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "ExportMBSVariableBusinessService", Type = typeof(IExportMBSVariableBusinessService))]
    public class ExportMBSVariableBusinessServiceImpl : IExportMBSVariableBusinessService
    {
        /// <summary>
        /// Not assigned in this class; if it is still null when ExportVariableList runs, the call
        /// throws.
        /// </summary>
        [AppResource("ExportMBSVariableService")]
        public IExportMBSVariableService VariableService;

        //变数交流业务
        //汇出变数清单
        public void ExportVariableList(JToken param)
        {
            VariableService.ExportVariableList(param);
        }
    }
}
