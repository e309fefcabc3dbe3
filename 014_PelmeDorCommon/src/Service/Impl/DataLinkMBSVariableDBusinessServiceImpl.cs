/*
 * Exposes single-variable deletion as an app service by passing the id string straight to the
 * DataLinkMBSVariableDService resource.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using NLog;
using Newtonsoft.Json.Linq;
using System;
using PelmeDor.Common.Entity;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "DataLinkMBSVariableDBusinessService", Type = typeof(IDataLinkMBSVariableDBusinessService))]
    public class DataLinkMBSVariableDBusinessServiceImpl : IDataLinkMBSVariableDBusinessService
    {
        /// <summary>
        /// Not assigned in this class; if it is still null when DeleteVariable runs, the call
        /// throws.
        /// </summary>
        [AppResource("DataLinkMBSVariableDService")]
        public IDataLinkMBSVariableDService VariableService;
        //删除一笔变数
        public void DeleteVariable(string param)
        {
            VariableService.DeleteVariable(param);
        }
    }
}
