/*
 * Adds the channels of a data link, each in three dependent steps. First it stores the channel
 * record through /Channel/AddChannel to get its id. Next it reserves a memory variable through
 * DataLinkChannelMemoryHelper to get address and bit offsets. Last it registers a global variable
 * with the id, name and offsets through DataLinkChannelCALVOMEXHelper. A step that yields nothing
 * ends work on that channel and leaves the earlier steps in place. AddChannelList runs AddChannel
 * once per entry.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Linq;
using System.Text;

namespace PelmeDor.P500.Service.Impl
{
    [AppService(Name = "DataLinkDefaultChannelAService", Type = typeof(IDataLinkDefaultChannelAService))]
    public class DataLinkDefaultChannelAServiceImpl : IDataLinkDefaultChannelAService
    {
        /// <summary>
        /// 日志操作对象
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// AddChannel reads AddrOffset and BitOffset from the result of MemoryHelper.AddVariable
        /// and treats null as failure.
        /// </summary>
        [AppResource("DataLinkChannelMemoryHelper")]
        public IDataLinkChannelMemoryHelper MemoryHelper;

        [AppResource("DataLinkChannelCALVOMEXHelper")]
        public IDataLinkChannelCALVOMEXHelper CALVOMEXHelper;

        /// <summary>
        /// 添加通道列表
        /// </summary>
        /// <param name="addChannelListParam">json对象，添加通道列表所需的参数，参见response.json</param>
        /// <param name="channelJArray">json数组，包含要添加的通道列表信息，参见response.json</param>
        public void AddChannelList(JToken addChannelListParam, JArray channelJArray)
        {
            log.Debug("添加通道列表...");

            // A null or empty array adds nothing, and the ids AddChannel returns are discarded.
            if (channelJArray == null || channelJArray.Count < 1)
            {
                log.Debug("添加完成");

                return;
            }

            foreach (var channelJToken in channelJArray)
            {
                AddChannel(addChannelListParam, channelJToken);
            }

            log.Debug("添加完成");
        }

        /// <summary>
        /// 添加通道
        /// </summary>
        /// <param name="addChannelParam">json对象，添加通道所需的参数，参见response.json</param>
        /// <param name="channelJToken">json对象，要添加的通道信息，参见response.json</param>
        /// <returns>通道ID</returns>
        public string AddChannel(JToken addChannelParam, JToken channelJToken)
        {
            log.Debug("添加通道...");
            
            string channelId = null;

            // MBlockId and StorageArea feed only the memory variable; GGroupId and GGroupName feed
            // only the global variable.
            string parentId = addChannelParam.Value<string>("ParentId");
            string parentName = addChannelParam.Value<string>("ParentName");
            string parentDescription = addChannelParam.Value<string>("ParentDescription");
            string mBlockId = addChannelParam.Value<string>("MBlockId");
            string gGroupId = addChannelParam.Value<string>("GGroupId");
            string gGroupName= addChannelParam.Value<string>("GGroupName");
            string storageArea = addChannelParam.Value<string>("StorageArea");
            string signalType = addChannelParam.Value<string>("SignalType");
            string ioType = addChannelParam.Value<string>("IOType");

            string name = channelJToken.Value<string>("Name");
            string dataType = channelJToken.Value<string>("DataType");
            string channelType = channelJToken.Value<string>("ChannelType");
            bool opc = channelJToken.Value<bool>("OPC");
            int orderNumber = channelJToken.Value<int>("OrderNumber");

            string nameValue = string.Empty;
            string descriptionValue = string.Empty;

            // The default name is ParentName + "_CH" + OrderNumber, so "M01" and 3 give "M01_CH3".
            StringBuilder channelNameBuffer = new StringBuilder(parentName);
            channelNameBuffer.Append("_CH");
            channelNameBuffer.Append(orderNumber.ToString());

            nameValue = channelNameBuffer.ToString();

            // The entry's Name replaces the default only when it is non-empty, is not CH0 to CH7,
            // and differs from both the default and the default minus its first four characters.
            // With default "M01_CH3", Name "CH3" or "M01_CH3" keeps "M01_CH3", while "Pump" gives
            // "Pump". Substring(4) yields the bare CHn only when ParentName has three characters.
            if (!string.IsNullOrEmpty(name) && !System.Text.RegularExpressions.Regex.IsMatch(name, "^CH[0-7]$"))
            {
                if (name != nameValue && name != nameValue.Substring(4))
                {
                    nameValue = name;
                }
            }
            
            log.Debug("调用数据库模块添加通道");

            JToken addChannelJToken = new JObject();
            addChannelJToken["ParentId"] = parentId;
            addChannelJToken["Name"] = nameValue;
            addChannelJToken["SignalType"] = signalType;
            addChannelJToken["IOType"] = ioType;
            addChannelJToken["DataType"] = dataType;
            addChannelJToken["ChannelType"] = channelType;
            addChannelJToken["OPC"] = opc;
            addChannelJToken["OrderNumber"] = orderNumber;
            // descriptionValue keeps its empty-string start value, so all three records get an
            // empty Description.
            addChannelJToken["Description"] = descriptionValue;

            ServerClient.CreateRequest("/Channel/AddChannel", addChannelJToken)
                .Success((channelIdObject) => {
                    
                    log.Debug("数据库模块成功添加通道");

                    channelId = channelIdObject as string;
                })
                .Error((ex) => {

                    log.Error(ex, "数据库模块未能成功添加通道");
                })
                .Request();

            // Without a channel id there is nothing to attach variables to, so the method returns
            // null.
            if (string.IsNullOrEmpty(channelId))
            {
                log.Error("无法添加通道");

                log.Debug("添加完成");

                return channelId;
            }
            
            log.Debug("添加通道的内存变量");

            JToken variableJToken = null;

            JToken addVariableParam = new JObject();
            addVariableParam["ParentId"] = mBlockId;
            // The memory variable's parent is the memory block MBlockId, not the channel's parent,
            // and DataId links it to the channel.
            addVariableParam["DataId"] = channelId;
            addVariableParam["DataType"] = dataType;
            addVariableParam["StorageArea"] = storageArea;
            addVariableParam["Description"] = descriptionValue;

            variableJToken = MemoryHelper.AddVariable(addVariableParam);
            // On null the channel stays in the database without a global variable, and its id is
            // still returned.
            if (variableJToken == null)
            {
                log.Error("无法添加通道的内存变量");

                log.Debug("添加完成");

                return channelId;
            }

            int addrOffset = variableJToken.Value<int>("AddrOffset");
            int bitOffset = variableJToken.Value<int>("BitOffset");

            log.Debug("添加通道的全局变量");

            JToken addTGVariableParam = new JObject();
            addTGVariableParam["DataId"] = channelId;
            addTGVariableParam["GroupId"] = gGroupId;
            addTGVariableParam["GroupName"] = gGroupName;
            addTGVariableParam["Name"] = nameValue;
            addTGVariableParam["DataType"] = dataType;
            addTGVariableParam["StorageArea"] = storageArea;
            addTGVariableParam["AddrOffset"] = addrOffset;
            addTGVariableParam["BitOffset"] = bitOffset;
            addTGVariableParam["OPC"] = opc;
            addTGVariableParam["Description"] = descriptionValue;

            // The helper only logs its errors, so the channel id is returned whether or not the
            // global variable was created.
            CALVOMEXHelper.AddVariable(addTGVariableParam);
            
            log.Debug("添加完成");

            return channelId;
        }
    }
}
