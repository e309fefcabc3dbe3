/*
 * Builds one LOC JSON object from several event-server requests and a module builder. It first
 * fetches the LOC by parent id, then uses that record's Id as the key for the ethernet list, the
 * serial port list and the module list, so the first request must succeed before the others. Each
 * later part is attached only when it is a non-empty array. A request error is rethrown as an
 * Exception that wraps the original.
 */
using System;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using NLog;
using Newtonsoft.Json.Linq;

namespace PelmeDor.P700.Builder.Impl
{
    /// <summary>
    /// Registered under the name LOCBuilder for the ILOCBuilder type.
    /// </summary>
    [AppServiceAttribute(Names = new string[] { "LOCBuilder" }, Types = new Type[] { typeof(ILOCBuilder) })]
    public class LOCBuilderImpl : ILOCBuilder
    {
        /// <summary>
        /// 定义日志处理器
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 定义事件服务器客户端，用于调用数据库插件
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// 定义模块组构造器，用于创建模块组
        /// </summary>
        [AppResource("ChannelGroupBuilder")]
        public IChannelGroupBuilder ModuleBuilder;

        /// <summary>
        /// 根据指定的父ID，获取IOC
        /// </summary>
        /// <param name="param">父ID</param>
        /// <returns>LOC</returns>
        public JToken GetLOCByParentId(string param)
        {
            log.Debug("调用数据库模块获取本地通道控制器");
            //从数据库获取LOC
            JToken locJToken = null;
            // The result is read only after Request() returns, so the code relies on the Success
            // callback having run by then; a result that is not a JToken leaves locJToken null,
            // and the indexer below then throws.
            ServerClient.CreateRequest("/LOC/GetIOCByParentId", param)
                .Success(locObject =>
                {
                    log.Debug("数据库模块成功获取本地通道控制器");
                    locJToken = locObject as JToken;
                })
                .Error(ex =>
                {
                    throw new Exception("数据库模块未能成功获取本地通道控制器", ex);
                })
            .Request();

            locJToken["PositionName"] = "0";

            string serverId = locJToken.Value<string>("Id");

            //从数据库获取LOC网络配置
            log.Debug("调用数据库模块获取网络配置列表");

            JArray ethJArray = null;
            ServerClient.CreateRequest("/ETHProtocol/GetProtocolList", serverId)
                .Success(ethListObject =>
                {
                    log.Debug("数据库模块成功获取网络配置列表");
                    ethJArray = ethListObject as JArray;
                })
                .Error(ex =>
                {
                    throw new Exception("数据库模块未能成功获取网络配置列表", ex);
                })
            .Request();

            // A missing or empty list adds no ETHList key at all, so readers must treat an absent
            // key as having no ethernet configuration.
            if (ethJArray != null && ethJArray.Count > 0)
            {
                locJToken["ETHList"] = ethJArray;
            }

            //从数据库获取LOC串行端口配置
            log.Debug("调用数据库模块获取串行端口配置列表");

            JArray comJArray = null;
            ServerClient.CreateRequest("/LOCCOMProtocol/GetProtocolList", serverId)
                .Success(comListObject =>
                {
                    log.Debug("数据库模块成功获取串行端口配置列表");
                    comJArray = comListObject as JArray;
                })
                .Error(ex =>
                {
                    throw new Exception("数据库模块未能成功获取串行端口配置列表", ex);
                })
            .Request();

            if (comJArray != null && comJArray.Count > 0)
            {
                locJToken["COMList"] = comJArray;
            }

            //组装模块列表
            JArray moduleJArray = ModuleBuilder.GetModuleList(serverId);

            if (moduleJArray != null && moduleJArray.Count > 0)
            {
                // Count equals the module array length, so three modules give Count 3; with no
                // modules neither key is set.
                locJToken["Count"] = moduleJArray.Count;
                locJToken["ModuleList"] = moduleJArray;
            }

            return locJToken;
        }
    }
}
