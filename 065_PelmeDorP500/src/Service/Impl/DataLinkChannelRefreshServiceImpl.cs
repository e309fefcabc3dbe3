/*
 * Renames every channel under one parent and cascades the rename into each channel's variables.
 * UpdateChannelList loads the channel list for ParentId and calls UpdateChannel on each entry.
 * UpdateChannel builds a name and a description from the parent's values and the channel's
 * OrderNumber. It sends them to the channel helper and to the database, then passes them as the
 * parent values to DataLinkChannelVariableRefreshServiceImpl.UpdateVariableList.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System.Text;

namespace PelmeDor.P500.Service.Impl
{
    [AppService(Name = "DataLinkChannelRefreshService", Type = typeof(IDataLinkChannelRefreshService))]
    public class DataLinkChannelRefreshServiceImpl : IDataLinkChannelRefreshService
    {
        private static Logger log = LogManager.GetCurrentClassLogger();
        #region Event Bus

        [AppResource]
        public IEventServerClient ServerClient;
        
        [AppResource("ChannelCALVOMEXRefreshHelper")]
        public IChannelCALVOMEXRefreshHelper CALVOMEXHelper;
        
        [AppResource("DataLinkChannelVariableRefreshService")]
        public IDataLinkChannelVariableRefreshService VariableService;

        #endregion

        public void UpdateChannelList(JToken param)
        {
            log.Debug("修改通道列表...");
            
            // The same param is later passed whole to UpdateChannel, which also reads ParentName
            // and ParentDescription from it.
            var parentId = param.Value<string>("ParentId");

            log.Debug("调用数据库模块获取需要修改的通道列表");
            JArray channelJArray = null;
            // The channel list is requested with the raw ParentId string as the body.
            // channelJArray stays null unless the Success callback assigns it, and a reply that is
            // not a JArray also leaves it null.
            ServerClient.CreateRequest("/Channel/GetChannelList", parentId)
                .Success(channelListObject => {
                    log.Debug("数据库模块成功获取需要修改的通道列表");
                    channelJArray = channelListObject as JArray;
                })
                .Error(ex => {
                    log.Error(ex, "数据库模块未能成功获取需要修改的通道列表");
                })
                .Request();
            // A missing list and an empty list both end the method without touching any channel.
            if (channelJArray == null) {
                goto END;
            }
            if (channelJArray.Count < 1) {
                goto END;
            }
            foreach (var channelJToken in channelJArray) {
                UpdateChannel(param, channelJToken);
            }
            
            END:
            log.Debug("修改完成");
        }
        public void UpdateChannel(JToken flushChannelParam, JToken channelJToken)
        {
            log.Debug("刷新通道...");

            var parentId = flushChannelParam.Value<string>("ParentId");
            var parentName = flushChannelParam.Value<string>("ParentName");
            var parentDescription = flushChannelParam.Value<string>("ParentDescription");
            
            var channelId = channelJToken.Value<string>("Id");
            // OrderNumber is read as a string and appended as text, so it appears in the name
            // exactly as stored.
            var channelOrderNumber = channelJToken.Value<string>("OrderNumber");

            // For example, ParentName G1 and OrderNumber 3 give G1_CH3. A null ParentName starts
            // an empty builder, which gives _CH3.
            StringBuilder nameBuilder = new StringBuilder(parentName);
            nameBuilder.Append("_CH");
            nameBuilder.Append(channelOrderNumber);
            var channelName = nameBuilder.ToString();

            // For example, ParentDescription Pump A and OrderNumber 3 give Pump A Channel(3).
            StringBuilder descriptionBuilder = new StringBuilder(parentDescription);
            descriptionBuilder.Append(" Channel(");
            descriptionBuilder.Append(channelOrderNumber);
            descriptionBuilder.Append(")");
            var channelDescription = descriptionBuilder.ToString();

            log.Debug("修改通道的全局变量");
            // The id is keyed as DataId for the helper and as ChannelId for the database request
            // below, with the same name and description in both.
            JToken channelCALVOMEXParam = new JObject();
            channelCALVOMEXParam["DataId"] = channelId;
            channelCALVOMEXParam["Name"] = channelName;
            channelCALVOMEXParam["Description"] = channelDescription;
            CALVOMEXHelper.UpdateVariable(channelCALVOMEXParam);

            log.Debug("调用数据库模块修改通道");
            JToken channelDatabaseParam = new JObject();
            channelDatabaseParam["ChannelId"] = channelId;
            channelDatabaseParam["Name"] = channelName;
            channelDatabaseParam["Description"] = channelDescription;
            ServerClient.CreateRequest("/Refresh/Channel/UpdateChannel", channelDatabaseParam)
                .Success(_ => {
                    log.Debug("数据库模块成功修改通道");
                })
                .Error(ex => {
                    log.Error(ex, "数据库模块未能成功修改通道");
                })
                .Request();

            log.Debug("修改通道变量列表");
            // The new channel name and description become the variables' parent values. For
            // example, under G1_CH3 a variable with PreName Temp is renamed G1_CH3_Temp.
            JToken updateVariableParam = new JObject();
            updateVariableParam["ParentId"] = channelId;
            updateVariableParam["ParentName"] = channelName;
            updateVariableParam["ParentDescription"] = channelDescription;
            VariableService.UpdateVariableList(updateVariableParam);

            log.Debug("修改完成");
        }
    }
}
