/*
 * Asks a remote task module to synchronize time over a chosen network card by posting that card's
 * id through an event-server client. Startup sends the request and only logs whether it succeeded
 * or failed; nothing is returned to the caller. Dispose clears the client, after which Startup
 * would throw.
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
    /// 时间同步实现类。
    /// </summary>
    [AppUI(Name = "TNTP", Type = typeof(ITNTP))]
    public class TNTPImpl : ITNTP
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
        /// 校对时间。
        /// </summary>
        public void Startup(JToken param)
        {
            // The ScanInterface value is read before anything is logged, so a null param throws
            // before the debug line appears. A missing key sends a null id.
            string networkCardId = param.Value<string>("ScanInterface");

            log.Debug("调用远程任务模块同步时间");

            ServerClient.CreateRequest("/Remoter/NTP/Startup", networkCardId).Success(delegate (object data)
            {
                log.Debug("远程任务模块成功同步时间");

            }).Error(delegate (Exception ex)
            {
                log.Error(ex, "远程任务模块未能成功同步时间");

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
