/*
 * Fetches the CAN port list for one parent ID by sending a request through the injected event
 * server client, then returns the JSON array from the reply. A failed request is only logged, not
 * thrown. Both a failed request and an empty array come back as null, so callers only need to
 * handle one "nothing" value.
 */
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using PelmeDor.P500.Service;
using PelmeDor.Common.Builder;

namespace PelmeDor.P500.Builder.Impl
{
    /// <summary>
    /// CAN端口编译器实现类
    /// </summary>
    [AppServiceAttribute(Name = "CANPortBuilder", Type = typeof(ICANPortBuilder))]
    public class CANPortBuilderImpl : ICANPortBuilder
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
        /// 编译CAN端口，根据父ID
        /// </summary>
        /// <param name="param">参数：父ID</param>
        /// <returns>可空JArray列表</returns>
        public JArray GetPortList(string param)
        {
            log.Debug("获取控制器域网端口列表...");

            log.Debug("调用数据库模块获取控制器域网端口列表");
            // Starts as null. An error callback, or a Success payload that is not a JArray (the
            // as-cast yields null), leaves it null.
            JArray portJArray = null;
            // The result is read only after Request() returns, so this method relies on the
            // Success callback having assigned portJArray by then.
            ServerClient.CreateRequest("/CAN/GetPortList", param).
                Success(delegate (object portListObject)
                {
                    log.Debug("数据库模块成功获取控制器域网端口列表");
                    portJArray = portListObject as JArray;
                }).Error(delegate (Exception ex)
                {
                    log.Error(ex, "数据库模块未能成功获取控制器域网端口列表");
                }).Request();
            log.Debug("获取完成");

            // An empty reply is folded into null. For example, a server reply of [] makes this
            // method return null rather than an empty array.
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
