/*
 * Applies a batch of default MQTT variable edits by passing each array element in turn to
 * transport service B's UpdateVariable. Elements are processed one at a time in array order, and
 * each element's outcome is left to that service.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using TorvoLin;

namespace PelmeDor.Common.Service.Impl
{

    /// <summary>
    /// 传输层服务层C：默认MQTT变量服务实现
    /// </summary>
    [AppService(Name = "TransportDefaultMQTTVariableCService", Type = typeof(ITransportDefaultMQTTVariableCService))]
    public class TransportDefaultMQTTVariableCServiceImpl : ITransportDefaultMQTTVariableCService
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

        /// <summary>
        /// 默认MQTT变量传输层B服务层实例
        /// </summary>
        [AppResource("TransportDefaultMQTTVariableBService")]
        public ITransportDefaultMQTTVariableBService VariableService;

        #endregion

        #region 类方法

        /// <summary>
        /// 修改默认MQTT变量数组
        /// 参数格式：JSON格式的数组，元素格式：{
        ///     Id: 默认MQTT变量ID,
        ///     Name: 变量名,
        ///     DataType: 数据类型（Bool、Int16、UInt16、Int32、UInt32、Int64、UInt64、Float32、Float64）并按此类型存取,
        ///     IOType: IO类型,
        ///     OPC: 绑定OPC,
        ///     Description: 描述
        ///}
        /// </summary>
        /// <param name="param">参数</param>
        /// <returns></returns>
        public void UpdateVariableList(JArray param)
        {
            log.Debug("修改默认MQTT变量列表...");

            do
            {
                // 无效数据，退出
                if (param == null)
                {
                    // A null array does nothing; only the start and completion are logged.
                    break;
                }

                // 存在一些默认MQTT变量
                if (param.Count > 0)
                {
                    // Each element needs the keys transport service B reads: Id, Name, DataType,
                    // IOType, OPC and Description. An element that fails is logged there and the
                    // loop continues, but an exception thrown by B ends the loop.
                    foreach (JToken variableJToken in param)
                    {
                        VariableService.UpdateVariable(variableJToken);
                    }
                }
            } while (false);

            // Empty and null arrays reach this line without any update, so it does not imply
            // anything was changed.
            log.Debug("修改完成");
        }
        #endregion

    }

}
