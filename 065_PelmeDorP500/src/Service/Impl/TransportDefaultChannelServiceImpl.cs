/*
 * Updates channels and keeps the OPC flag of their global variables in step. For each channel
 * object it sends the whole object to /Channel/UpdateChannel. If that reports no error, it sends
 * the ChannelId as DataId, with the OPC value, to TransportChannelCALVOMEXHelper.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Linq;

namespace PelmeDor.P500.Service.Impl
{
    [AppService(Name = "TransportDefaultChannelService", Type = typeof(ITransportDefaultChannelService))]
    public class TransportDefaultChannelServiceImpl : ITransportDefaultChannelService
    {
        /// <summary>
        /// 日志操作对象
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;

        [AppResource("TransportChannelCALVOMEXHelper")]
        public ITransportChannelCALVOMEXHelper CALVOMEXHelper;

        /// <summary>
        /// 修改通道列表
        /// </summary>
        /// <param name="param">json数组，包含的是要修改的通道对象的数据对象数组，参见response.json</param>
        public void UpdateChannelList(JArray param)
        {
            log.Debug("修改通道列表...");

            // A null or empty array does nothing.
            if (param == null || param.Count < 1)
            {
                log.Debug("修改完成");

                return;
            }

            // An exception from UpdateChannel stops the loop. Later channels in the array are not
            // updated, while earlier ones stay updated.
            foreach (var channelObject in param)
            {
                UpdateChannel(channelObject);
            }

            log.Debug("修改完成");
        }

        /// <summary>
        /// 修改通道
        /// </summary>
        /// <param name="param">json对象，要修改的通道对象的数据对象，参见response.json</param>
        public void UpdateChannel(JToken param)
        {
            log.Debug("修改通道...");

            // ChannelId and OPC are read up front for the global variable update; the full param,
            // including any other fields, goes to the database.
            string channelId = param.Value<string>("ChannelId");
            bool opc = param.Value<bool>("OPC");
            
            log.Debug("调用数据库模块修改通道");

            Exception updateError = null;

            ServerClient.CreateRequest("/Channel/UpdateChannel", param)
                .Success((slaveObject) =>
                {
                    log.Debug("数据库模块成功修改通道");
                })
                .Error((ex) =>
                {
                    log.Error(ex, "数据库模块未能成功修改通道");
                    // The error is kept and rethrown after Request, wrapped in
                    // InvalidOperationException, so callers see a failed database update.
                    updateError = ex;
                })
                .Request();

            if (updateError != null)
            {
                throw new InvalidOperationException("数据库模块未能成功修改通道", updateError);
            }

            log.Debug("修改通道的全局变量");

            JToken updateOPCParam = new JObject();
            updateOPCParam["DataId"] = channelId;
            updateOPCParam["OPC"] = opc;
            
            // Runs only after the database update succeeded, so the global variable follows the channel.
            CALVOMEXHelper.UpdateOPC(updateOPCParam);

            log.Debug("修改完成");
        }
    }
}
