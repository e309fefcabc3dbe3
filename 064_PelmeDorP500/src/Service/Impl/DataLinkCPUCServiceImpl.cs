/*
 * Adds a controller device by name. It fetches the device's full JSON description from the
 * hardware configuration module and hands it to the DataLinkCPUAService. That service's AddCPU
 * creates the device and its children and returns the new ID. A failed request is logged, not
 * thrown, so the null check after the request is what stops the method.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using NLog;
using Newtonsoft.Json.Linq;
using System;

namespace PelmeDor.P500.Service.Impl
{
    [AppService(Name = "DataLinkCPUCService", Type = typeof(IDataLinkCPUCService))]
    public class DataLinkCPUCServiceImpl : IDataLinkCPUCService
    {
        #region 全局日志对象
        private static Logger log = LogManager.GetCurrentClassLogger();
        #endregion

        #region 远程服务客户端

        [AppResource]
        public IEventServerClient ServerClient;

        #endregion

        #region 服务代理

        /// <summary>
        /// Resolved by name to the DataLinkCPUAService, which does the actual creation.
        /// </summary>
        [AppResource("DataLinkCPUAService")]
        public IDataLinkCPUAService CPUService;

        #endregion

        #region 业务方法

        /// <summary>
        /// 根据名称添加控制器设备
        /// </summary>
        /// <param name="param">控制器设备名称</param>
        /// <returns></returns>
        public string AddCPUByName(string param)
        {
            log.Debug("添加控制器设备...");

            log.Debug("调用硬件配置模块获取控制器设备");

            JToken deviceJToken = null;

            ServerClient.CreateRequest("/Hardware/CPU/GetCPU", param)
                        .Success((object deviceObject) => {
                            log.Debug("硬件配置模块成功获取控制器设备");
                            deviceJToken = deviceObject as JToken;
                        })
                        .Error((Exception ex) => {
                            log.Error(ex, "硬件配置模块未能成功获取控制器设备");
                            return;
                        })
                        .Request();

            // A failed request and a result that is not a JToken both leave deviceJToken null and
            // raise NullReferenceException. AddCPU may throw its own errors after this point.
            if (null == deviceJToken)
            {
                throw new NullReferenceException("无法获取需要添加的控制器设备");
            }

            string cpuId = CPUService.AddCPU(deviceJToken);

            log.Debug("添加完成");

            return cpuId;
        }

        #endregion

    }
}
