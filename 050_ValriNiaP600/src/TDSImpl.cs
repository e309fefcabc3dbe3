/*
 * Forwards device-scan start and stop commands to a remote task module through an event-server
 * client; the class does no scanning itself. Startup sends the chosen network card id, and
 * Shutdown sends no payload. Both methods only log the outcome in their callbacks and return
 * nothing to the caller. Dispose clears the client, so calling either method afterwards throws a
 * NullReferenceException.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.UI.Local;
using NLog;
using System;
using Newtonsoft.Json.Linq;

namespace ValriNia.P600
{
    /// <summary>
    /// 设备搜索实现类。
    /// </summary>
    [AppUI(Name = "TDS", Type = typeof(ITDS))]
    public class TDSImpl : ITDS
    {
        #region 变量

        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;

        #endregion

        #region 操作
        /// <summary>
        /// 扫描类型。
        /// </summary>
        public string ScanType
        {
            get
            {
                return "Network";
            }
        }

        /// <summary>
        /// 扫描协议。
        /// </summary>
        public string ScanProtocol
        {
            get
            {
                return "TDCP2024";
            }
        }

        /// <summary>
        /// 开始扫描。
        /// </summary>
        public void Startup(JToken param)
        {
            log.Debug("调用远程任务模块扫描设备");

            // param must be non-null. Its ScanInterface value, which is null if the key is absent,
            // is sent as the request payload.
            string networkCardId = param.Value<string>("ScanInterface");
            ServerClient.CreateRequest("/Remoter/DeviceScan/Startup", networkCardId).Success(delegate (object res)
            {
                log.Debug("远程任务模块成功扫描设备");

            }).Error(delegate (Exception ex)
            {
                log.Error(ex, "远程任务模块未能成功扫描设备");

            }).Request();
        }

        /// <summary>
        /// 停止扫描。
        /// </summary>
        public void Shutdown(JToken param)
        {
            log.Debug("调用远程任务模块停止扫描设备");

            // Stopping sends a null payload, so the request is not tied to the interface that was
            // passed to Startup.
            ServerClient.CreateRequest("/Remoter/DeviceScan/Shutdown", null).Success(delegate (object res)
            {
                log.Debug("远程任务模块成功停止扫描设备");

            }).Error(delegate (Exception ex)
            {
                log.Error(ex, "远程任务模块未能成功停止扫描设备");

            }).Request();
        }

        /// <summary>
        /// 销毁资源。
        /// </summary>
        public void Dispose()
        {
            ServerClient = null;
        }
        #endregion
    }
}
