/*
 * Picks which port-update path handles a request by looking at which identifiers it carries. A
 * non-empty PortId goes to the A service. Otherwise a non-empty ParentId goes to
 * UpdatePortByParentId on the B service. With neither, the request goes to the C service, which
 * looks up the controller's id and then calls UpdatePortByParentId on the same B resource.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;

namespace PelmeDor.Common.Service.Impl
{
    /// <summary>
    /// ProfiNet控制器设备端口传输服务实现
    /// </summary>
    [AppService(Name = "TransportProfiNetCPUETHPortDService", Type = typeof(ITransportProfiNetCPUETHPortDService))]
    public class TransportProfiNetCPUETHPortDServiceImpl : ITransportProfiNetCPUETHPortDService
    {
        /// <summary>
        /// 日志记录器
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// ProfiNet控制器设备端口传输A服务
        /// </summary>
        [AppResource("TransportProfiNetCPUETHPortAService")]
        public ITransportProfiNetCPUETHPortAService ETHAService;

        /// <summary>
        /// ProfiNet控制器设备端口传输B服务
        /// </summary>
        [AppResource("TransportProfiNetCPUETHPortBService")]
        public ITransportProfiNetCPUETHPortBService ETHBService;

        /// <summary>
        /// ProfiNet控制器设备端口传输C服务
        /// </summary>
        [AppResource("TransportProfiNetCPUETHPortCService")]
        public ITransportProfiNetCPUETHPortCService ETHCService;

        /// <summary>
        /// 修改端口
        /// </summary>
        /// <param name="param">参数</param>
        public void UpdatePort(JToken param)
        {
            log.Debug("修改PROFINET控制器设备的网络端口...");
            string portId = param.Value<string>("PortId");
            // PortId is checked first, so a request carrying both PortId and ParentId always takes
            // the A path and its ParentId is not used here.
            if (!string.IsNullOrEmpty(portId))
            {
                ETHAService.UpdatePort(param);
            }
            else
            {
                string parentId = param.Value<string>("ParentId");
                // Null and empty ParentId are treated alike, and both fall through to the C
                // service's controller lookup.
                if (!string.IsNullOrEmpty(parentId))
                {
                    ETHBService.UpdatePortByParentId(param);
                }
                else
                {
                    ETHCService.UpdatePort(param);
                }
            }

            // This line is logged on every path, including the C path when no controller exists
            // and nothing is updated.
            log.Debug("修改完成");
        }
    }
}
