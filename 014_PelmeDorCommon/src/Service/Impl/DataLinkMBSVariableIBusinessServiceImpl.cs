/*
 * Exposes adding one variable as an app service, forwarding the JSON token and returning the
 * string the service produces.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using NLog;
using Newtonsoft.Json.Linq;
using System;
using PelmeDor.Common.Entity;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "DataLinkMBSVariableIBusinessService", Type = typeof(IDataLinkMBSVariableIBusinessService))]
    public class DataLinkMBSVariableIBusinessServiceImpl : IDataLinkMBSVariableIBusinessService
    {
        /// <summary>
        /// Not assigned in this class; if it is still null when AddVariable runs, the call throws.
        /// </summary>
        [AppResource("DataLinkMBSVariableIService")]
        public IDataLinkMBSVariableIService VariableService;
        //新增一笔变数
        public String AddVariable(JToken param)
        {
            return VariableService.AddVariable(param);
        }
    }
}
