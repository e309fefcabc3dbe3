/*
 * Fetches the Ethernet port list for one parent ID through the event server client and returns the
 * JSON array from the reply. Request errors are only logged. A failed request, a payload that is
 * not a JArray and an empty array all return null.
 */
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using PelmeDor.P500.Service;

namespace PelmeDor.P500.Builder.Impl
{
    /// <summary>
    /// ETH端口编译器实现类
    /// </summary>
    [AppServiceAttribute(Name = "ETHPortBuilder", Type = typeof(IETHPortBuilder))]
    public class ETHPortBuilderImpl : IETHPortBuilder
    {
        /// <summary>
        /// 日志对象
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 后台服务客户端
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// 编译LAN端口，根据父ID
        /// </summary>
        /// <param name="param">参数：父ID</param>
        /// <returns>可空JArray列表</returns>
        public JArray GetPortList(string param)
        {
            log.Debug("获取网络端口列表...");
            // Remains null unless the Success callback runs and its payload casts to JArray.
            JArray portJArray = null;

            #region 调用数据库模块获取端口列表
            log.Debug("调用数据库模块获取网络端口列表");
            ServerClient.CreateRequest("/ETH/GetPortList", param).
                Success(delegate (object portListObject)
                {
                    log.Debug("数据库模块成功获取网络端口列表");
                    portJArray = portListObject as JArray;
                }).Error(delegate (Exception ex)
                {
                    log.Error(ex, "数据库模块未能成功获取网络端口列表");
                }).Request();
            #endregion

            log.Debug("获取完成");
            // Empty replies are folded into null. For example, [] from the server returns null, so
            // callers can test for null alone.
            if (portJArray != null && portJArray.Count > 0)
            {
                return portJArray;
            }
            else
            {
                return null;
            }
        }
    }
}
