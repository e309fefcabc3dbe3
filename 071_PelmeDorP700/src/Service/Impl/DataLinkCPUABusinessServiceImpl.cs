/*
 * Passes an add-controller request straight to DataLinkCPUAService without opening a transaction
 * or logging anything of its own.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.DataBase;
using Newtonsoft.Json.Linq;
using NLog;
using System;

namespace PelmeDor.P700.Service.Impl
{
    /// <summary>
    /// 控制器<br/>
    /// </summary>
    [AppService(Name = "DataLinkCPUABusinessService",
                  Type = typeof(IDataLinkCPUABusinessService))]
    public class DataLinkCPUABusinessServiceImpl : IDataLinkCPUABusinessService
    {

        [AppResource("DataLinkCPUAService")]
        public IDataLinkCPUAService CPUService;

        /// <summary>
        /// 添加控制器<br/>
        /// </summary>
        public void AddCPU(JToken param)
        {
            // param reaches the service unchanged, and whatever the service throws goes straight
            // to the caller.
            CPUService.AddCPU(param);
        }

    }
}
