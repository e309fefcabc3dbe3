/*
 * Creates and deletes DP channel template records through ServerClient requests. AddChannelList
 * applies one shared parent parameter to every channel in a list, and AddChannel sends one
 * /DP/Template/AddChannel request per channel. DeleteChannelList fetches the channels for a key
 * and deletes each by its id. Results set inside Success callbacks are read after Request()
 * returns.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using NLog;
using Newtonsoft.Json.Linq;
using System;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Names = new string[] { "DataLinkDPTemplateChannelService" }, Types = new Type[] { typeof(IDataLinkDPTemplateChannelService) })]
    public class DataLinkDPTemplateChannelServiceImpl : IDataLinkDPTemplateChannelService
    {
        static private Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;

        // Each channel gets the same parent id, signal type, IO type and naming prefix from
        // addChannelListParam; the ids returned by AddChannel are dropped.
        public void AddChannelList(JToken addChannelListParam, JArray channelJArray)
        {
            log.Debug("添加DP通道模板列表...");

            foreach (JToken channelJToken in channelJArray)
            {
                AddChannel(addChannelListParam, channelJToken);
            }

            log.Debug("添加完成");
        }

        // Returns the stored channel id, or null if the request fails or the reply is not a
        // string.
        public string AddChannel(JToken addChannelParam, JToken channelJToken)
        {
            log.Debug("添加DP通道模板...");

            string parentId = addChannelParam.Value<string>("ParentId");

            string parentGVariableName = addChannelParam.Value<string>("ParentGVariableName");
            string parentDescription = addChannelParam.Value<string>("ParentDescription");
            // SignalType and IOType are read from the list-level parameter, not from the channel
            // token, so all channels added in one list share them.
            string signalType = addChannelParam.Value<string>("SignalType");
            string ioType = addChannelParam.Value<string>("IOType");

            string dataType = channelJToken.Value<string>("DataType");
            UInt64 address = channelJToken.Value<UInt64>("Address");
            int orderNumber = channelJToken.Value<int>("OrderNumber");

            // Example: ParentGVariableName "M1" with OrderNumber 2 gives the name "M1_CH2" and the
            // description parentDescription + " Channel(2)", so the channel order number doubles
            // as the suffix.
            string name = parentGVariableName + "_CH" + orderNumber.ToString();
            string description = parentDescription + " Channel(" + orderNumber.ToString() + ")";

            log.Debug("调用数据库模块添加DP通道模板");
            string channelId = null;
            JToken param = new JObject();
            param["ParentId"] = parentId;
            param["Name"] = name;
            param["SignalType"] = signalType;
            param["IOType"] = ioType;
            param["DataType"] = dataType;
            param["Address"] = address;
            // Every channel template is stored with OPC set to false.
            param["OPC"] = false;
            param["OrderNumber"] = orderNumber;
            param["Description"] = description;
            ServerClient.CreateRequest("/DP/Template/AddChannel", param).Success((object channelIdObject) =>
            {
                log.Debug("数据库模块成功添加DP通道模板");
                channelId = channelIdObject as string;
            }
            ).Error((Exception ex) =>
            {
                log.Error(ex, "数据库模块未能成功添加DP通道模板");
            }
            ).Request();

            log.Debug("添加完成");

            return channelId;
        }

        // param goes unchanged to /DP/Template/GetChannelList; a failed request, a reply that is
        // not an array, or an empty list deletes nothing.
        public void DeleteChannelList(string param)
        {
           log.Debug("删除DP通道列表...");

            log.Debug("调用数据库模块获取需要删除的DP通道模板列表");
            JArray channelJArray = null;
            ServerClient.CreateRequest("/DP/Template/GetChannelList", param).Success((object channelListObject) =>
            {
                log.Debug("数据库模块成功获取需要删除的DP通道模板列表");
                channelJArray = channelListObject as JArray;
            }
            ).Error((Exception ex) =>
            {
                log.Error(ex, "数据库模块未能成功获取需要删除的DP通道模板列表");
            }
            ).Request();

            if (channelJArray != null && channelJArray.Count > 0)
            {
                foreach (JToken channelJToken in channelJArray)
                {
                    DeleteChannel(channelJToken);
                }
            }

            log.Debug("删除完成");
        }

        // Reads "Id" from the fetched channel record and deletes it; success is silent and only
        // failures are logged.
        public void DeleteChannel(JToken param)
        {
            log.Debug("删除DP通道模板...");
            
            string id = param.Value<string>("Id");

            log.Debug("调用数据库模块删除DP通道模板");
            ServerClient.CreateRequest("/DP/Template/DeleteChannel", id).Success((object _) =>
            {
            }
            ).Error((Exception ex) =>
            {
                log.Error(ex, "调用数据库模块未能成功删除DP通道模板");
            }
            ).Request();

            log.Debug("删除完成");
        }
    }
}
