/*
 * Passes a channel edit on to two modules: the global-variable module through
 * /CALVOMEX/Observer/UpdateVariable and the database module through
 * /Observer/Channel/UpdateChannel. UpdateChannel reads the channel fields once from the incoming
 * JSON and builds a separate request body for each target. The variable update is issued before
 * the database update, and the Error callback of each request only logs.
 */
using System;
using Mimevan.Tools.App;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using NLog;

namespace PelmeDor.P600.Service.Impl
{
    /// <summary>
    /// 通道的监听服务
    /// </summary>
    [AppService(Name = "DataLinkChannelObserverService", Type = typeof(IDataLinkChannelObserverService))]
    public class DataLinkChannelObserverServiceImpl : IDataLinkChannelObserverService
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// CSS客户端
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        #region 修改通道

        /// <summary>
        /// 修改通道
        /// </summary>
        /// <param name="param">通道</param>
        public void UpdateChannel(JToken param)
        {
            log.Debug("修改通道...");

            // No field is validated here. A missing string key reads as null and a missing OPC key
            // as false, and these values are forwarded as they are.
            string channelId = param.Value<string>("ChannelId"); //通道ID
            string channelName = param.Value<string>("Name"); //通道名称
            bool opc = param.Value<bool>("OPC"); //OPC
            string defaultValue = param.Value<string>("DefaultValue"); //默认值
            string description = param.Value<string>("Description"); //描述

            #region 调用全局变量管理模块修改变量

            log.Debug("调用全局变量管理模块修改变量");

            // The variable record uses DataId as its key, filled with the channel ID, and is the
            // only one of the two requests that carries DefaultValue.
            JToken updateVariableParam = new JObject();
            updateVariableParam["DataId"] = channelId;
            updateVariableParam["Name"] = channelName;
            updateVariableParam["OPC"] = opc;
            updateVariableParam["DefaultValue"] = defaultValue;
            updateVariableParam["Description"] = description;
            ServerClient.CreateRequest("/CALVOMEX/Observer/UpdateVariable", updateVariableParam).Success(_ =>
            {
                log.Debug("全局变量管理模块成功修改变量");
            }).Error(ex =>
            {
                log.Error(ex, "全局变量管理模块未能成功修改变量");
            }).Request();

            #endregion

            #region 调用数据库模块修改通道

            log.Debug("调用数据库模块修改通道");

            // The database request uses ChannelId as its key and sends Name, OPC and Description
            // but no DefaultValue.
            JToken locMonitorHandlerParam = new JObject();
            locMonitorHandlerParam["ChannelId"] = channelId;
            locMonitorHandlerParam["Name"] = channelName;
            locMonitorHandlerParam["OPC"] = opc;
            locMonitorHandlerParam["Description"] = description;
            ServerClient.CreateRequest("/Observer/Channel/UpdateChannel", locMonitorHandlerParam).Success(_ =>
            {
                log.Debug("数据库模块成功修改通道");
            }).Error(ex =>
            {
                log.Error(ex, "数据库模块未能成功修改通道");
            }).Request();

            #endregion

            log.Debug("修改完成");
        }

        #endregion
    }
}
