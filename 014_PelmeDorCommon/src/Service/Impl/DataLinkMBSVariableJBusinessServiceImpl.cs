/*
 * Exposes deletion of a variable list as an app service by passing the JArray straight to the
 * DataLinkMBSVariableJService resource.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using NLog;
using Newtonsoft.Json.Linq;
using System;
using PelmeDor.Common.Entity;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "DataLinkMBSVariableJBusinessService", Type = typeof(IDataLinkMBSVariableJBusinessService))]
    public class DataLinkMBSVariableJBusinessServiceImpl : IDataLinkMBSVariableJBusinessService
    {
        /// <summary>
        /// Not assigned in this class; if it is still null when DeleteVariableList runs, the call
        /// throws.
        /// </summary>
        [AppResource("DataLinkMBSVariableJService")]
        public IDataLinkMBSVariableJService VariableService;
        //删除变数列表数据
        public void DeleteVariableList(JArray param)
        {
            VariableService.DeleteVariableList(param);
        }
    }
}
