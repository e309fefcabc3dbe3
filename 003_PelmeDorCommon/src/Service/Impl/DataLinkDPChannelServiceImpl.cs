/*
 * Creates, deletes and renames DP channel records by chaining requests through the injected
 * event-server client. AddChannel stores the channel and then looks up its data type size. It
 * inserts a memory variable using that size, turns the variable's absolute address into an offset
 * pair, and registers a global variable with those offsets. Each later request uses a value set in
 * an earlier request's Success callback, so the steps must stay in this order. FlushChannel
 * renames the stored channel and its global variable together, and the list methods loop the
 * single-item methods.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using NLog;
using Newtonsoft.Json.Linq;
using System;

namespace PelmeDor.Common.Service.Impl
{
    /// <summary>
    /// DP通道服务
    /// </summary>
    [AppService(
        Names = new string[] { "DataLinkDPChannelService" },
        Types = new Type[] { typeof(IDataLinkDPChannelService) }
    )]
    public class DataLinkDPChannelServiceImpl : IDataLinkDPChannelService
    {
        // Set by AppResource injection; the channel operations send their requests through it
        // without a null check.
        [AppResource]
        public IEventServerClient ServerClient = null;

        private static Logger log = NLog.LogManager.GetCurrentClassLogger();

        // Adds the channels in array order with the same parent parameters. An exception from
        // AddChannel stops the remaining channels and leaves the earlier ones created, and a null
        // array throws.
        public void AddChannelList(JToken addChannelListParam, JArray channelJArray)
        {
            log.Debug("添加DP通道列表...");
            foreach (JToken channelJToken in channelJArray)
            {
                AddChannel(addChannelListParam, channelJToken);
            }
            log.Debug("添加完成");
        }

        // Returns the channel id from the database step. Parent fields come from addChannelParam
        // and per-channel fields from channelJToken, and each later request uses a value captured
        // by the previous request's Success callback.
        public string AddChannel(JToken addChannelParam, JToken channelJToken)
        {
            log.Debug("添加DP通道...");
            string parentId = addChannelParam.Value<string>("ParentId");
            string parentStorageArea = addChannelParam.Value<string>("StorageArea");
            string parentMBlockId = addChannelParam.Value<string>("ParentMBlockId");
            string parentGGroupId = addChannelParam.Value<string>("ParentGGroupId");
            string parentGGroupName = addChannelParam.Value<string>("ParentGGroupName");
            string parentGVariableName = addChannelParam.Value<string>("ParentGVariableName");
            string parentDescription = addChannelParam.Value<string>("ParentDescription");
            string channelDataType = channelJToken.Value<string>("DataType");
            // Address is reused below as the memory variable's StartIndex.
            ulong channelddress = channelJToken.Value<ulong>("Address");
            string channelSignalType = channelJToken.Value<string>("SignalType");
            string channelIOType = channelJToken.Value<string>("IOType");
            bool channelOPC = channelJToken.Value<bool>("OPC");
            int channelOrderNumber = channelJToken.Value<int>("OrderNumber");
            // Example: ParentGVariableName "Motor1" and OrderNumber 3 give the name "Motor1_CH3",
            // and ParentDescription "Motor" gives "Motor Channel(3)". FlushChannel builds the same
            // two strings, so both formats must change together.
            string channelName = parentGVariableName + "_CH" + channelOrderNumber;
            string channelDescription = parentDescription + " Channel(" + channelOrderNumber + ")";

            log.Debug("调用数据库模块添加DP通道");
            string channelId = null;
            JToken addDPChannelJToken = new JObject();
            addDPChannelJToken["ParentId"] = parentId;
            addDPChannelJToken["Name"] = channelName;
            addDPChannelJToken["SignalType"] = channelSignalType;
            addDPChannelJToken["IOType"] = channelIOType;
            addDPChannelJToken["DataType"] = channelDataType;
            addDPChannelJToken["Address"] = channelddress;
            addDPChannelJToken["OPC"] = channelOPC;
            addDPChannelJToken["OrderNumber"] = channelOrderNumber;
            addDPChannelJToken["Description"] = channelDescription;

            // A failure here is only logged: channelId stays null and the later steps still run,
            // with a null DataId.
            ServerClient.CreateRequest("/DP/AddChannel", addDPChannelJToken)
            .Success((channelIdObject) =>
            {
                log.Debug("数据库模块成功添加DP通道");
                channelId = channelIdObject as string;
            })
            .Error((ex) =>
            {
                log.Error(ex, "数据库模块未能成功添加DP通道");
            })
            .Request();

            log.Debug("获取DP通道的数据类型");
            // size stays 0 unless the reply is a JToken carrying Size. Other replies and request
            // errors throw from the callbacks instead of going on with 0.
            ulong size = 0;

            ServerClient.CreateRequest("/TRSM/GetDataTypeByName", channelDataType)
            .Success((dataTypeObject) =>
            {

                if (dataTypeObject is JToken)
                {
                    log.Debug("成功获取通道的数据类型");
                    JToken dataTypeJOToken = dataTypeObject as JToken;
                    size = dataTypeJOToken.Value<ulong>("Size");
                }
                else
                {
                    throw new NullReferenceException("无法获取通道的数据类型");
                }
            })
            .Error((ex) =>
            {
                throw new Exception("无法获取数据类型", ex);
            })
            .Request();

            log.Debug("调用内存管理模块添加DP通道的内存变量");
            string mVariableId = null;

            // The memory variable is placed in the parent memory block at the channel's own
            // address. It uses the size read from the data type and the parent's storage area, and
            // DataId links it back to the channel record.
            JToken insertMVariableJToken = new JObject();
            insertMVariableJToken["DataId"] = channelId;
            insertMVariableJToken["ParentId"] = parentMBlockId;
            insertMVariableJToken["Size"] = size;
            insertMVariableJToken["StartIndex"] = channelddress;
            insertMVariableJToken["StorageArea"] = parentStorageArea;
            insertMVariableJToken["Category"] = "DP";
            insertMVariableJToken["Description"] = "DP通道变量";

            ServerClient.CreateRequest("/TMMM/InsertVariable", insertMVariableJToken)
            .Success((mVariableIdObject) =>
            {
                log.Debug("内存管理成功模块添加内存变量");
                mVariableId = mVariableIdObject as string;
            })
            .Error((ex) =>
            {
                throw new Exception("内存管理模块未能成功添加内存变量", ex);
            })
            .Request();


            log.Debug("获取通道的内存变量的绝对地址");
            int address = 0;

            // mVariableId from the insert identifies the variable. The reply is unboxed with an
            // int cast, so a boxed value of any other type throws InvalidCastException.
            ServerClient.CreateRequest("/TMMM/Variable/GetAbsoluteAddress", mVariableId)
            .Success((addressObject) =>
            {
                log.Debug("成功获取通道的内存变量的绝对地址");
                address = (int)addressObject;
            })
            .Error((ex) =>
            {
                throw new Exception("无法获取通道的内存变量的绝对地址", ex);
            })
            .Request();

            log.Debug("获取通道全局变量的地址");
            ulong addrOffset = 0;
            ulong bitOffset = 0;

            // Turns the absolute address into the AddrOffset and BitOffset pair that places the
            // global variable.
            ServerClient.CreateRequest("/CALVOMEX/GenerateAddress", address)
            .Success((gVariableAddressObject) =>
             {
                 log.Debug("成功获取通道全局变量的地址");
                 JToken gVariableAddressJToken = gVariableAddressObject as JToken;
                 addrOffset = gVariableAddressJToken.Value<ulong>("AddrOffset");
                 bitOffset = gVariableAddressJToken.Value<ulong>("BitOffset");
             })
            .Error((ex) =>
             {
                 throw new Exception("无法获取通道全局变量的地址", ex);
             })
            .Request();

            log.Debug("调用全局变量模块添加DP通道的全局变量");
            // The global variable reuses the channel name, data type, description and OPC flag,
            // goes under the parent's global group, and carries the offsets from the previous
            // step. The channel, memory variable and global variable all share DataId channelId.
            JToken addGVariableJToken = new JObject();
            addGVariableJToken["DataId"] = channelId;
            addGVariableJToken["GroupId"] = parentGGroupId;
            addGVariableJToken["GroupName"] = parentGGroupName;
            addGVariableJToken["Name"] = channelName;
            addGVariableJToken["DataType"] = channelDataType;
            addGVariableJToken["StorageArea"] = parentStorageArea;
            addGVariableJToken["AddrOffset"] = addrOffset;
            addGVariableJToken["BitOffset"] = bitOffset;
            addGVariableJToken["OPC"] = channelOPC;
            addGVariableJToken["Category"] = "DP";
            addGVariableJToken["Description"] = channelDescription;

            ServerClient.CreateRequest("/CALVOMEX/AddVariable", addGVariableJToken)
            .Success((object _) =>
            {
                log.Debug("全局变量模块成功添加DP通道的全局变量");
            })
            .Error((ex) =>
            {
                log.Error(ex, "全局变量模块未能成功添加DP通道的全局变量");
                // Logged and rethrown, so AddChannel does not return the id after a failed
                // global-variable registration. Records created by the earlier steps are not
                // removed here.
                throw ex;
            })
            .Request();

            log.Debug("添加完成");
            return channelId;
        }

        // param selects which channels the database returns. Each returned item goes to
        // DeleteChannel, which reads its Id.
        public void DeleteChannelList(string param)
        {
            log.Debug("删除DP通道列表...");

            log.Debug("调用数据库模块获取需要删除的通道列表");
            JArray channelJArray = null;

            ServerClient.CreateRequest("/DP/GetChannelList", param)
            .Success((channelListObject) =>
            {
                log.Debug("数据库模块成功获取需要删除的通道列表");
                channelJArray = channelListObject as JArray;
            })
            .Error((ex) =>
            {
                log.Error(ex, "数据库模块未能成功获取需要删除的通道列表");
                throw ex;
            })
            .Request();

            // A non-array reply (null here) or an empty list deletes nothing; a lookup error has
            // already been thrown from its callback.
            if (channelJArray != null && channelJArray.Count > 0)
            {
                foreach (JToken channelJToken in channelJArray)
                {
                    DeleteChannel(channelJToken);
                }
            }
            log.Debug("删除完成");
        }

        // Only the database channel record is deleted; no request is sent here for the memory or
        // global variables that AddChannel created. Errors are logged, not thrown, so a list
        // deletion goes on to the next channel.
        public void DeleteChannel(JToken param)
        {
            log.Debug("删除DP通道...");

            string channelId = param.Value<string>("Id");

            log.Debug("调用数据库模块删除DP通道");

            ServerClient.CreateRequest("/DP/DeleteChannel", channelId)
            .Success((object _) =>
            {
                log.Debug("数据库模块成功删除DP通道");
            })
            .Error((ex) =>
            {
                log.Error(ex, "数据库模块未能成功删除DP通道");
            })
            .Request();

            log.Debug("删除完成");
        }

        // Same ordering and null-array rule as AddChannelList.
        public void FlushChannelList(JToken flushChannelListParam, JArray channelJArray)
        {
            log.Debug("刷新DP通道列表...");
            foreach (JToken channelJToken in channelJArray)
            {
                FlushChannel(flushChannelListParam, channelJToken);
            }
            log.Debug("刷新完成");
        }

        // Rebuilds the name and description with the same formats as AddChannel and writes them to
        // both the channel record and its global variable. Addresses and the memory variable are
        // left as they are.
        public void FlushChannel(JToken flushChannelParam, JToken channelJToken)
        {
            log.Debug("刷新DP通道...");
            string parentGVariableName = flushChannelParam.Value<string>("ParentGVariableName");
            string parentDescription = flushChannelParam.Value<string>("ParentDescription");
            string id = channelJToken.Value<string>("Id");
            int channelOrderNumber = channelJToken.Value<int>("OrderNumber");
            string newChannelName = parentGVariableName + "_CH" + channelOrderNumber;
            string newChannelDescription = parentDescription + " Channel(" + channelOrderNumber + ")";

            log.Debug("调用数据库模块修改DP通道");
            JToken flushChannelJToken = new JObject();
            flushChannelJToken["ChannelId"] = id;
            flushChannelJToken["Name"] = newChannelName;
            flushChannelJToken["Description"] = newChannelDescription;

            ServerClient.CreateRequest("/DP/Channel/UpdateName", flushChannelJToken)
            .Success((_) =>
            {
                log.Debug("数据库模块成功修改DP通道");
            })
            .Error((ex) =>
            {
                throw new Exception("数据库模块未能成功修改DP通道", ex);
            })
            .Request();

            log.Debug("获取DP通道的全局变量");
            JToken gVariableJToken = null;

            // The global variable is found through the channel id that AddChannel stored as its
            // DataId. A missing variable throws instead of reaching the update below.
            ServerClient.CreateRequest("/CALVOMEX/GetVariableByDataId", id)
            .Success((gVariableObject) =>
            {
                gVariableJToken = gVariableObject as JToken;
                if (gVariableJToken != null)
                {
                    log.Debug("成功获取DP通道的全局变量");
                }
                else
                {
                    throw new NullReferenceException("无法获取DP通道的全局变量");
                }
            })
            .Error((ex) =>
            {
                throw new Exception("无法获取DP通道的全局变量", ex);
            })
            .Request();

            log.Debug("修改DP通道的全局变量");
            // The fetched variable object is changed in place and sent back whole, so fields other
            // than Name and Description keep the values returned by the lookup.
            gVariableJToken["Name"] = newChannelName;
            gVariableJToken["Description"] = newChannelDescription;

            ServerClient.CreateRequest("/CALVOMEX/UpdateVariable", gVariableJToken)
            .Success((_) =>
            {
                log.Debug("成功修改DP通道的全局变量");
            })
            .Error((ex) =>
            {
                throw new Exception("无法修改DP通道的全局变量");
            })
            .Request();

            log.Debug("刷新完成");
        }
    }
}
