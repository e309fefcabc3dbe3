/*
 * Returns a CPU record from PresentationCPUAService for the given parameter, without opening a
 * transaction or logging.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.DataBase;
using Newtonsoft.Json.Linq;
using NLog;
using System;

namespace PelmeDor.P700.Service.Impl
{
    /// <summary>
    /// CPU<br/>
    /// </summary>
    [AppService(Name = "PresentationCPUABusinessService",
                  Type = typeof(IPresentationCPUABusinessService))]
    public class PresentationCPUABusinessServiceImpl : IPresentationCPUABusinessService
    {

        [AppResource("PresentationCPUAService")]
        public IPresentationCPUAService CPUService;

        /// <summary>
        /// 获取CPU<br/>
        /// </summary>
        public JToken GetCPU(String param)
        {
            // The JToken comes straight from the service; any exception it throws reaches the
            // caller unchanged.
            return CPUService.GetCPU(param);
        }

    }
}
