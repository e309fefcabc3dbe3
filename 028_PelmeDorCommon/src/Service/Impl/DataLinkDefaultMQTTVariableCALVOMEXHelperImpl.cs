/*
 * Registers a default MQTT variable with the global variable module. The caller's JSON is
 * deep-cloned, stamped with fixed StorageArea and Category values, and sent to the add-variable
 * route over the event server. The outcome is only logged and nothing is returned to the caller.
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
    /// 数据链接服务层：默认MQTT变量全局变量管理模块辅助器实现
    /// </summary>
    [AppService(Name = "DataLinkDefaultMQTTVariableCALVOMEXHelper", Type = typeof(IDataLinkDefaultMQTTVariableCALVOMEXHelper))]
    public class DataLinkDefaultMQTTVariableCALVOMEXHelperImpl : IDataLinkDefaultMQTTVariableCALVOMEXHelper
    {

        #region 字段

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

        #region 方法

        /// <summary>
        /// 添加默认MQTT变量的全局变量
        /// 参数格式：JSON格式：{
        ///     DataId: 数据ID，
        ///     Name: 变量名称，
        ///     DataType: 数据类型（Bool、Int16、UInt16、Int32、UInt32、Int64、UInt64、Float32、Float64）并按此类型存取，
        ///     OPC: 绑定OPC,
        ///     Description: 描述
        /// }
        /// </summary>
        /// <param name="param">参数</param>
        /// <returns></returns>
        public void AddVariable(JToken param)
        {
            log.Debug("添加默认MQTT变量的全局变量...");

            {
                // 调用全局变量模块，添加MQTT变量的全局变量，无需等待返回添加状态

                log.Debug("调用全局变量模块添加MQTT变量的全局变量");

                // DeepClone leaves the caller's param unchanged; writing StorageArea and Category
                // directly would add them to the object the caller passed in.
                JToken variableJToken = param.DeepClone(); // 默认MQTT变量的全局变量

                // Any StorageArea or Category already in param is overwritten. Every variable
                // added through this helper therefore gets M3 and the DefaultMQTT category,
                // whatever the caller sent.
                variableJToken["StorageArea"] = "M3"; // 存储区域固定为【M3】
                variableJToken["Category"] = "DefaultMQTT"; // 默认MQTT变量的全局变量类别

                // 默认MQTT变量
                ServerClient.CreateRequest("/CALVOMEX/AddVariable", variableJToken)
                .Success(_ =>
                {
                    log.Debug("全局变量模块成功添加MQTT变量的全局变量");
                })
                .Error(ex =>
                {
                    // The caller is not told the add failed; transport service A, for example,
                    // calls this as its last step and checks nothing afterwards.
                    log.Error(ex, "全局变量模块未能成功添加MQTT变量的全局变量");
                })
                .Request();
            }

            log.Debug("添加完成");
        }
        #endregion

    }

}
