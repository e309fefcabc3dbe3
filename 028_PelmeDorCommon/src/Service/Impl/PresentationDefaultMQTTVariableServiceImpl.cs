/*
 * Computes how many more default MQTT variables can be added under a publish topic. It asks the
 * database module for the current variable count over the event server and subtracts that count
 * from MQTTConstantClass.MAX_VARIABLE.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using NLog;
using System;

namespace PelmeDor.Common.Service.Impl
{

    /// <summary>
    /// 表示层服务层：默认MQTT变量服务实现
    /// </summary>
    [AppService(Name = "PresentationDefaultMQTTVariableService", Type = typeof(IPresentationDefaultMQTTVariableService))]
    public class PresentationDefaultMQTTVariableServiceImpl : IPresentationDefaultMQTTVariableService
    {

        #region 类成员

        /// <summary>
        /// 日志器实例
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 事件服务器客户端实例
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        #endregion

        #region 类方法

        /// <summary>
        /// 获取还可以添加默认MQTT变量的数量
        /// 参数格式：JSON格式的字符串类型（默认MQTT变量的默认MQTT发布主题的ID）
        /// </summary>
        /// <param name="param">参数</param>
        /// <returns></returns>
        public int GetFreeVariableCount(string param)
        {
            log.Debug("获取还可以添加默认MQTT的数量...");

            // Starts at 0 and changes only if the Success callback assigns it, so a failed request
            // makes the result the full MAX_VARIABLE.
            int count = 0; // 数量

            {
                // 调用数据库模块，获取默认MQTT变量的数量，需要同步等待返回获取结果
                log.Debug("调用数据库模块获取默认MQTT变量的数量");
                ServerClient.CreateRequest("/MQTT/Default/GetVariableCount", param)
                .Success(countObject =>
                {
                    log.Debug("数据库模块成功获取默认MQTT变量的数量");
                    // The cast expects a boxed int; any other boxed type throws inside the
                    // callback.
                    count = (int)(countObject);
                })
                .Error(ex =>
                {
                    log.Error(ex, "数据库模块未能成功获取默认MQTT变量的数量");
                })
                .Request();
            }

            log.Debug("获取完成");

            // For example, with a limit of 100 and a count of 37 the result is 63. A count above
            // the limit gives a negative number, which is returned as is.
            return MQTTConstantClass.MAX_VARIABLE - count;
        }
        #endregion

    }

}
