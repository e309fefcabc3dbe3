/*
 * Creates and deletes DI510 data-link channels by coordinating the database, the memory helper,
 * the global-variable helper and the channel variable service. Adding a channel runs in a fixed
 * order. The database record yields the channel ID, and that ID becomes the DataId of a reserved
 * memory variable. The memory variable's AddrOffset and BitOffset feed the global variable, and
 * the channel's variable list is added last under the channel ID. The variable list comes from the
 * request, or from the config module when the request's list is absent or empty. Deleting fetches
 * a module's channels and removes each channel's variables before its record.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Text;
using System.Text.RegularExpressions;
using PelmeDor.P500.Service;
namespace PelmeDor.P500.Service.Impl
{
    /// <summary>
    /// 服务引导实现类
    /// </summary>
    [AppServiceAttribute(Name = "DataLinkDI510ChannelService", Type = typeof(IDataLinkDI510ChannelService))]
    public class DataLinkDI510ChannelServiceImpl : IDataLinkDI510ChannelService
    {
        #region 私有的字段
        private static Logger log = LogManager.GetCurrentClassLogger();
        #endregion
        #region 公开的字段
        /// <summary>
        /// 事件服务器客户端
        /// </summary>
        [AppResourceAttribute]
        public IEventServerClient ServerClient;
        /// <summary>
        /// 数据链路通道内存变量帮助器
        /// </summary>
        [AppResourceAttribute("DataLinkChannelMemoryHelper")]
        public IDataLinkChannelMemoryHelper MemoryHelper;
        /// <summary>
        ///  数据链路通道全局变量管理器帮助器
        /// </summary>
        [AppResourceAttribute("DataLinkChannelCALVOMEXHelper")]
        public IDataLinkChannelCALVOMEXHelper CALVOMEXHelper;
        /// <summary>
        /// 数据链路通道变量服务
        /// </summary>
        [AppResourceAttribute("DataLinkChannelVariableService")]
        public IDataLinkChannelVariableService VariableService;
        #endregion
        #region 公开的方法
        /// <summary>
        /// 添加通道列表
        /// </summary>
        /// <param name="addChannelListParam">请求Json对象参数</param>
        /// <param name="channelJArray">请求的通道Json数组</param>
        public void AddChannelList(JToken addChannelListParam, JArray channelJArray)
        {
            log.Debug("添加DI510通道列表...");
            //检测数组有效性
            if (channelJArray == null)
            {
                goto _end;
            }
            if (channelJArray.Count < 1)
            {
                goto _end;
            }
            // Each channel is added on its own. AddChannel's returned ID is discarded, so a failed
            // channel shows only in the log and the loop moves on to the next one.
            foreach (JToken channelJToken in channelJArray)
            {
                //遍历数组添加通道
                AddChannel(addChannelListParam, channelJToken);
            }
        _end:
            log.Debug("添加完成");
        }
        /// <summary>
        /// 添加通道
        /// </summary>
        /// <param name="addChannelParam">请求Json对象参数</param>
        /// <param name="channelJToken">请求的通道Json对象</param>
        /// <returns>添加的通道ID</returns>
        public string AddChannel(JToken addChannelParam, JToken channelJToken)
        {
            log.Debug("添加DI510通道...");
            //解析添加通道参数
            string ParentId = addChannelParam.Value<string>("ParentId");
            // ModuleType and IOType are used later to fetch the variable list from the config
            // module. StorageArea is sent to both the memory variable and the global variable.
            string ModuleType = addChannelParam.Value<string>("ModuleType");
            string ParentName = addChannelParam.Value<string>("ParentName");
            string ParentDescription = addChannelParam.Value<string>("ParentDescription");
            string MBlockId = addChannelParam.Value<string>("MBlockId");
            string GGroupId = addChannelParam.Value<string>("GGroupId");
            string GGroupName = addChannelParam.Value<string>("GGroupName");
            string StorageArea = addChannelParam.Value<string>("StorageArea");
            string SignalType = addChannelParam.Value<string>("SignalType");
            string IOType = addChannelParam.Value<string>("IOType");
            //解析添加通道JSON对象参数
            string Name = channelJToken.Value<string>("Name");
            string DataType = channelJToken.Value<string>("DataType");
            string ChannelType = channelJToken.Value<string>("ChannelType");
            bool OPC = channelJToken.Value<bool>("OPC");
            // OrderNumber builds the default name and is also stored on the channel record.
            int OrderNumber = channelJToken.Value<int>("OrderNumber");
            //获取请求的通道变量JSON数组
            JArray variableJArray = channelJToken["VariableList"] as JArray;
            //生成默认通道名称
            string ChannelName = string.Empty;
            // ChannelDescription is not assigned again, so every Description sent below is an
            // empty string.
            string ChannelDescription = string.Empty;
            // The default name is ParentName + "_CH" + OrderNumber; for example, ParentName DI1
            // and OrderNumber 2 give DI1_CH2.
            StringBuilder stringBuilder = new StringBuilder(ParentName);
            stringBuilder.Append("_CH");
            stringBuilder.Append(OrderNumber.ToString());
            ChannelName = stringBuilder.ToString();
            //检测通道名称有效性
            if (string.IsNullOrEmpty(Name))
            {
                //没有指定名称
            }
            else if (Regex.IsMatch(Name, "^CH[0-7]$"))
            {
                //指定的是默认的通道简称
            }
            else if (Name == ChannelName)
            {
                //指定的是默认的通道全称
            }
            else if (Name == ChannelName.Substring(4))
            {
                //指定的是默认的通道简称
            }
            else
            {
                // Name replaces the default only when it matches none of the default forms: empty,
                // CH0 to CH7, the full default name, or the default with its first four characters
                // removed (DI1_CH2 becomes CH2). In every other case, such as Name Pump,
                // ChannelName becomes Name.
                ChannelName = Name;
            }
            //通知数据库模块添加通道
            string channelId = null;
            log.Debug("调用数据库模块添加通道");
            // The Name key carries the resolved ChannelName, not the raw Name from the request.
            JToken AddChannelParams = new JObject();
            AddChannelParams["ParentId"] = ParentId;
            AddChannelParams["Name"] = ChannelName;
            AddChannelParams["SignalType"] = SignalType;
            AddChannelParams["IOType"] = IOType;
            AddChannelParams["DataType"] = DataType;
            AddChannelParams["ChannelType"] = ChannelType;
            AddChannelParams["OPC"] = OPC;
            AddChannelParams["OrderNumber"] = OrderNumber;
            AddChannelParams["Description"] = ChannelDescription;
            // The new ID arrives through the Success callback. An error, or a reply that is not a
            // string, leaves channelId null.
            ServerClient.CreateRequest("/Channel/AddChannel", AddChannelParams).
                Success(delegate (object channelIdObject)
                {
                    log.Debug("数据库模块成功添加通道");
                    channelId = channelIdObject as string;
                }).
                Error(delegate (Exception ex)
                {
                    log.Error(ex, "数据库模块未能成功添加通道");
                }).Request();
            //如果添加通道成功,则继续添加通道的内存变量和全局变量
            if (string.IsNullOrEmpty(channelId))
            {
                // Without an ID nothing else is attempted, and the method returns null.
                log.Error("无法添加通道");
                goto _end;
            }
            //通知内存管理帮助器添加通道的内存变量
            log.Debug("添加通道的内存变量");
            JToken memoryVariableAddressJToken = null;//添加的通道的内存变量的地址的Json对象
            JToken addMemoryVariableParam = new JObject();
            // The memory variable is placed under the module's memory block (MBlockId) and points
            // back to the channel through DataId.
            addMemoryVariableParam["ParentId"] = MBlockId;
            addMemoryVariableParam["DataId"] = channelId;
            addMemoryVariableParam["DataType"] = DataType;
            addMemoryVariableParam["StorageArea"] = StorageArea;
            addMemoryVariableParam["Description"] = ChannelDescription;
            memoryVariableAddressJToken = MemoryHelper.AddVariable(addMemoryVariableParam);
            // From here on, a failure does not remove the channel record already added, and the
            // method still returns its non-empty ID.
            if (memoryVariableAddressJToken == null)
            {
                log.Error("无法添加通道的内存变量");
                goto _end;
            }
            // Both offsets from the reserved memory variable are copied into the global variable,
            // together with the same StorageArea.
            int AddrOffset = memoryVariableAddressJToken.Value<int>("AddrOffset");
            int BitOffset = memoryVariableAddressJToken.Value<int>("BitOffset");
            //通知全局变量管理帮助器添加通道的全局变量
            log.Debug("添加通道的全局变量");
            JToken addGlobalVariableParam = new JObject();
            addGlobalVariableParam["DataId"] = channelId;
            addGlobalVariableParam["GroupId"] = GGroupId;
            addGlobalVariableParam["GroupName"] = GGroupName;
            addGlobalVariableParam["Name"] = ChannelName;
            addGlobalVariableParam["DataType"] = DataType;
            addGlobalVariableParam["StorageArea"] = StorageArea;
            addGlobalVariableParam["AddrOffset"] = AddrOffset;
            addGlobalVariableParam["BitOffset"] = BitOffset;
            addGlobalVariableParam["OPC"] = OPC;
            addGlobalVariableParam["Description"] = ChannelDescription;
            // The helper's result is not checked, so the variable list is added whether or not
            // this step succeeded.
            CALVOMEXHelper.AddVariable(addGlobalVariableParam);
            //如果参数中JSON数组为空,则通知配置模块获取指定类型的通道变量列表
            if (variableJArray == null || variableJArray.Count < 1)
            {
                //调用配置模块获取通道变量列表
                log.Debug("调用配置模块获取通道变量列表");
                // Only a list that is absent or empty triggers this lookup; a VariableList that is
                // missing or is not a JSON array was read as null above. A supplied list is used
                // as it is.
                JToken getVariableListParams = new JObject();
                getVariableListParams["ModuleType"] = ModuleType;
                getVariableListParams["IOType"] = IOType;
                getVariableListParams["ChannelType"] = ChannelType;
                // A failed lookup or a non-array reply keeps variableJArray null, and the checks
                // below then skip the variable step.
                ServerClient.CreateRequest("/Config/Channel/GetVariableList", getVariableListParams).
                    Success(delegate (object variableListObject)
                    {
                        log.Debug("配置模块成功获取通道变量列表");
                        variableJArray = variableListObject as JArray;
                    }).
                    Error(delegate (Exception ex)
                    {
                        log.Error(ex, "配置模块未能成功获取通道变量列表");
                    }).Request();
            }
            //如果通道变量JSON数组有效,且变量数量大于0,则通知变量服务添加指定通道变量
            if (variableJArray == null)
            {
                goto _end;
            }
            if (variableJArray.Count < 1)
            {
                goto _end;
            }
            log.Debug("添加通道变量列表");
            // The variables are parented to the new channel ID, with the resolved channel name as
            // ParentName.
            JToken addVariableListParams = new JObject();
            addVariableListParams["ParentId"] = channelId;
            addVariableListParams["ModuleType"] = ModuleType;
            addVariableListParams["IOType"] = IOType;
            addVariableListParams["ChannelType"] = ChannelType;
            addVariableListParams["ParentName"] = ChannelName;
            addVariableListParams["Description"] = ChannelDescription;
            addVariableListParams["GGroupId"] = GGroupId;
            addVariableListParams["GGroupName"] = GGroupName;
            VariableService.AddVariableList(addVariableListParams, variableJArray);
        _end:
            log.Debug("添加完成");
            // The result is null only if the database step failed. Otherwise it is the channel ID,
            // even when a later step failed.
            return channelId;
        }
        /// <summary>
        /// 删除通道列表
        /// </summary>
        /// <param name="param">模块ID</param>
        public void DeleteChannelList(string param)
        {
            log.Debug("删除DI510通道列表...");
            log.Debug("调用数据库模块获取需要删除的通道列表");
            JArray channelJArray = null;
            // The module ID is sent as the request body. A failed request or a non-array reply
            // leaves channelJArray null, and nothing is deleted.
            ServerClient.CreateRequest("/Channel/GetChannelList", param).
                Success(delegate (object channelListObject)
                {
                    log.Debug("数据库模块成功获取需要删除的通道列表");
                    channelJArray = channelListObject as JArray;
                }).
                Error(delegate (Exception ex)
                {
                    log.Error(ex, "数据库模块未能成功获取需要删除的通道列表");
                }).Request();
            //遍历数组删除通道
            if (channelJArray == null)
            {
                goto _end;
            }
            if (channelJArray.Count < 1)
            {
                goto _end;
            }
            foreach (JToken channelJToken in channelJArray)
            {
                // Each entry must carry the channel's Id field, which DeleteChannel reads.
                DeleteChannel(channelJToken);
            }
        _end:
            log.Debug("删除完成");
        }
        /// <summary>
        /// 删除通道
        /// </summary>
        /// <param name="param">请求Json对象参数</param>
        public void DeleteChannel(JToken param)
        {
            log.Debug("删除DI510通道...");
            // This Id keys both deletions. The variable list goes first, while the channel record
            // still exists, and the record deletion below runs without checking that call.
            string Id = param.Value<string>("Id");
            //删除通道的通道变量列表
            VariableService.DeleteVariableList(Id);
            //调用数据库模块删除通道
            log.Debug("调用数据库模块删除通道");
            // Success and failure are only logged; the method returns nothing in either case.
            ServerClient.CreateRequest("/Channel/DeleteChannel", Id).
                Success(delegate (object _)
                {
                    log.Debug("数据库模块成功删除通道");
                }).
                Error(delegate (Exception ex)
                {
                    log.Error(ex, "数据库模块未能成功删除通道");
                }).Request();
            log.Debug("删除完成");
        }
        #endregion
    }
}
