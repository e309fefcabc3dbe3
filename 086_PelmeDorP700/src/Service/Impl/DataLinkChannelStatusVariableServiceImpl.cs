/*
 * Keeps a channel status (fault flag) variable in step across several remote modules, all reached
 * through one event-server client. AddVariable chains six requests: it creates the database
 * record, reads the data type's size, appends a memory variable under a memory block, reads that
 * variable's absolute address, turns the address into a byte and bit offset, and registers a
 * global variable with them. Each step feeds the next through locals set inside Success callbacks,
 * so the steps must keep this order. FlushVariable renames the database record and its global
 * variable from the parent's name and description, while UpdateVariable edits the database record
 * alone.
 */
using System;
using System.Diagnostics;

using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;


using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using NLog;
using System.Runtime.CompilerServices;

namespace PelmeDor.P700.Service.Impl
{
    /// <summary>
    /// Publishes the class under one service name and one interface type, so callers can look it up
    /// by either.
    /// </summary>
    [AppService(Names = new string[] { "DataLinkChannelStatusVariableService" }, Types = new Type[] { typeof(IDataLinkChannelStatusVariableService) })]
    public class DataLinkChannelStatusVariableServiceImpl : IDataLinkChannelStatusVariableService
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        // Every remote call in the three methods goes through this client, so it must be set
        // before any of them runs.
        [AppResource]
        public IEventServerClient ServerClient;

        // Returns the database id of the new variable; the same id becomes the DataId of the
        // memory and global variables, which ties the three records together.
        public string AddVariable(JToken param, JToken channelStatusVariableParam)
        {
            log.Debug("添加通道故障标志变量...");

            // 获取参数
            string parentId = param.Value<string>("ParentId");
            string parentName = param.Value<string>("ParentName");
            string parentDescription = param.Value<string>("ParentDescription");
            string ggroupId = param.Value<string>("GGroupId");
            string ggroupName = param.Value<string>("GGroupName");
            string parentMBlockId = param.Value<string>("ParentMBlockId");
            string storageArea = param.Value<string>("StorageArea");

            // 变量信息
            string name = channelStatusVariableParam.Value<string>("Name");
            string dataType = channelStatusVariableParam.Value<string>("DataType");

            string iotype = channelStatusVariableParam.Value<string>("IOType");
            bool opc = channelStatusVariableParam.Value<bool>("OPC");
            string description = channelStatusVariableParam.Value<string>("Description");
            // A missing or empty name falls back to the parent's name plus "_S", so ParentName
            // "CH1" gives "CH1_S"; FlushVariable uses the same rule.
            if (name == null || name.Length < 1)
            {
                name = parentName + "_S";
            }
            // With ParentDescription "Input 3" the default becomes "Input 3 Channel Fault Flag
            // Variable".
            if (description == null || description.Length < 1)
            {
                description = parentDescription + " Channel Fault Flag Variable";
            }

            // 调用数据库模块添加变量
            log.Debug("调用数据库模块添加通道故障标志变量");
            // Set only inside the Success callback and read after Request(), so later steps depend
            // on the callback having run by then; a non-string result leaves it null through the
            // as cast.
            string variableId = null;
            JToken param1 = new JObject();
            param1["ParentId"] = parentId;
            param1["Name"] = name;
            param1["DataType"] = dataType;
            param1["IOType"] = iotype;
            param1["OPC"] = opc;
            param1["Description"] = description;
            // The database record gets only the descriptive fields; storage and address data go to
            // the memory and global modules below.
            ServerClient.CreateRequest("/ChannelStatusVariable/AddVariable", param1)
                .Success(variableIdObject =>
                {
                    log.Debug("数据库模块成功添加通道故障标志变量");
                    variableId = variableIdObject as string;
                })
                .Error(ex =>
                {
                    throw new Exception("通道故障标志变量添加失败", ex);
                })
                .Request();

            // 获取变量的数据类型
            log.Debug("获取变量的数据类型");
            // Size in the data type's units, taken from the "Size" field of the type record found
            // by dataType's name; it is sent on to the memory module.
            ulong size = 0;
            ServerClient.CreateRequest("/TRSM/GetDataTypeByName", dataType)
                .Success(dataTypeObject =>
                {
                    // Any result that is not a JToken is treated as a missing type and throws
                    // rather than leaving size at 0.
                    if (dataTypeObject is JToken dataTypeJToken)
                    {
                        log.Debug("成功获取变量的数据类型");
                        size = dataTypeJToken.Value<ulong>("Size");
                    }
                    else
                    {
                        throw new NullReferenceException("无法获取变量的数据类型");
                    }
                })
                .Error(ex =>
                {
                    throw new Exception("获取变量的数据类型时发生错误", ex);
                })
                .Request();

            // 调用内存管理模块添加内存变量
            log.Debug("调用内存管理模块添加变量的内存变量");
            string mVariableId = null;
            JToken param2 = new JObject();
            // The memory variable is placed under ParentMBlockId rather than ParentId, and is
            // linked back to the database record through DataId.
            param2["ParentId"] = parentMBlockId;
            param2["DataId"] = variableId;
            param2["StorageArea"] = storageArea;
            // "ChannelStatus" is sent here and again as the global variable's Category.
            param2["Category"] = "ChannelStatus";
            param2["Size"] = size;
            param2["Description"] = description;
            ServerClient.CreateRequest("/TMMM/AppendVariable", param2)
                .Success(mVariableIdObject =>
                {
                    log.Debug("内存管理模块成功添加变量的内存变量");
                    mVariableId = mVariableIdObject as string;
                })
                .Error(ex =>
                {
                    throw new Exception("无法添加变量的内存变量", ex);
                })
                .Request();


            log.Debug("调用内存管理模块获取内存变量的绝对地址");
            int address = 0;
            ServerClient.CreateRequest("/TMMM/Variable/GetAbsoluteAddress", mVariableId)
                .Success(addressObject =>
                {
                    log.Debug("内存管理模块成功获取内存变量的绝对地址");
                    // Unboxing requires the result to be a boxed int; any other numeric type makes
                    // the cast throw inside the callback.
                    address = (int)addressObject;
                })
                .Error(ex =>
                {
                    throw new Exception("无法获取内存变量的绝对地址", ex);
                })
                .Request();


            // 调用全局变量模块
            log.Debug("调用全局变量模块获取全局变量的地址");
            int addrOffset = 0;
            int bitOffset = 0;
            // The absolute address from the step above goes in, and a JSON object with AddrOffset
            // and BitOffset comes back, for example AddrOffset 12 and BitOffset 3.
            ServerClient.CreateRequest("/CALVOMEX/GenerateAddress", address)
                .Success(gVariableAddressObject =>
                {
                    log.Debug("全局变量模块成功获取全局变量的地址");
                    JToken gVariableAddress = gVariableAddressObject as JToken;
                    addrOffset = gVariableAddress.Value<int>("AddrOffset");
                    bitOffset = gVariableAddress.Value<int>("BitOffset");
                })
                .Error(ex =>
                {
                    throw new Exception("无法生成变量的全局变量的地址", ex);
                })
                .Request();

            // 调用全局变量模块添加全局变量
            log.Debug("调用全局变量模块添加通道故障标志变量的全局变量");
            // FlushVariable later finds this global variable by DataId = variableId.
            JToken param3 = new JObject();
            // Repeats the database fields and adds the storage area and both offsets, so the
            // global variable carries the full location of the flag.
            param3["DataId"] = variableId;
            param3["GroupId"] = ggroupId;
            param3["GroupName"] = ggroupName;
            param3["Name"] = name;
            param3["DataType"] = dataType;
            param3["StorageArea"] = storageArea;
            param3["AddrOffset"] = addrOffset;
            param3["BitOffset"] = bitOffset;
            param3["OPC"] = opc;
            param3["Category"] = "ChannelStatus";
            param3["Description"] = description;
            ServerClient.CreateRequest("/CALVOMEX/AddVariable", param3)
                .Success(_ =>
                {
                    log.Debug("全局变量模块成功添加通道故障标志变量的全局变量");
                })
                .Error(ex =>
                {
                    throw new Exception("全局变量模块未能成功添加通道故障标志变量的全局变量", ex);
                })
                .Request();

            // 更新完毕
            log.Debug("添加完成");
            // The id is returned only after all five later requests have been made.
            return variableId;
        }

        // Finds the record through ParentId, then rebuilds its name and description from the
        // parent's values, replacing any custom text given when it was added.
        public void FlushVariable(JToken param)
        {
            log.Debug("刷新通道故障标志变量...");

            // 获取参数
            string parentId = param.Value<string>("ParentId");
            string parentName = param.Value<string>("ParentName");
            string parentDescription = param.Value<string>("ParentDescription");

            // 变量数据
            log.Debug("调用数据库模块获取通道故障标志变量");
            JToken variableJToken = null;
            ServerClient.CreateRequest("/ChannelStatusVariable/GetVariableByParentId", parentId)
                .Success(variableObject =>
                {
                    log.Debug("数据库模块成功获取获取通道故障标志变量");
                    variableJToken = variableObject as JToken;
                })
                .Error(ex =>
                {
                    throw new Exception("数据库模块未能成功获取获取通道故障标志变量", ex);
                })
                .Request();

            // Same formula as the defaults in AddVariable, so a renamed parent "CH2" turns the
            // flag into "CH2_S".
            string name = parentName + "_S";
            string description = parentDescription + " Channel Fault Flag Variable";

            // 更新数据库模块
            log.Debug("调用数据库模块修改通道故障标志变量");
            // The fetched token is changed in place and sent back whole, so fields not set here
            // keep the values just read.
            variableJToken["Name"] = name;
            variableJToken["Description"] = description;

            ServerClient.CreateRequest("/ChannelStatusVariable/UpdateVariable", variableJToken)
                .Success(e =>
                {
                    log.Debug("数据库模块成功修改通道故障标志变量");
                })
                .Error(ex =>
                {
                    throw new Exception("数据库模块未能成功修改通道故障标志变量", ex);
                })
                .Request();

            log.Debug("调用全局变量模块获取全局变量");
            JToken gVariableJToken = null;
            // The database record's Id is the DataId used when the global variable was registered
            // in AddVariable.
            string dataId = variableJToken.Value<string>("Id");
            ServerClient.CreateRequest("/CALVOMEX/GetVariableByDataId", dataId)
                .Success(gVariableObject =>
                {
                    log.Debug("全局变量模块成功获取全局变量");
                    gVariableJToken = gVariableObject as JToken;
                })
                .Error(ex =>
                {
                    throw new Exception("无法获取全局变量", ex);
                })
                .Request();

            log.Debug("调用全局变量模块修改全局变量");
            // The global variable gets the same name and description as the database record,
            // keeping both modules consistent after a parent rename.
            gVariableJToken["Name"] = name;
            gVariableJToken["Description"] = description;

            ServerClient.CreateRequest("/CALVOMEX/UpdateVariable", gVariableJToken)
                .Success(e =>
                {
                    log.Debug("全局变量模块成功修改全局变量");
                })
                .Error(ex =>
                {
                    throw new Exception("全局变量模块未能成功修改全局变量", ex);
                })
                .Request();

            // 刷新完毕
            log.Debug("刷新完成");
        }

        // Changes name, OPC flag and description on the database record only; the memory and
        // global variables are not contacted here.
        public void UpdateVariable(JToken param)
        {
            log.Debug("修改通道故障标志变量...");

            // 获取参数
            string variableId = param.Value<string>("VariableId");
            string name = param.Value<string>("Name");
            bool opc = param.Value<bool>("OPC");
            string description = param.Value<string>("Description");


            log.Debug("获取需要修改的通道故障标志变量");
            JToken variableJToken = null;
            // The record is fetched first so that the update at the end sends back every field,
            // not just the three being changed.
            ServerClient.CreateRequest("/ChannelStatusVariable/GetVariable", variableId)
                .Success(variableObject =>
                {
                    log.Debug("数据库模块成功获取需要修改的通道故障标志变量");
                    variableJToken = variableObject as JToken;
                })
                .Error(ex =>
                {
                    throw new Exception("无法获取通道故障标志变量", ex);
                })
                .Request();

            // 修改通道故障标志变量数据
            log.Debug("修改通道故障标志变量");
            // Each of the three fields is written from param as given; unlike AddVariable, no
            // default name or description is filled in.
            variableJToken["Name"] = name;
            variableJToken["OPC"] = opc;
            variableJToken["Description"] = description;

            ServerClient.CreateRequest("/ChannelStatusVariable/UpdateVariable", variableJToken)
                .Success(e =>
                {
                    log.Debug("成功修改通道故障标志变量");
                })
                .Error(ex =>
                {
                    throw new Exception("无法修改通道故障标志变量", ex);
                })
                .Request();


            // 修改完毕
            log.Debug("修改完成");
        }
    }
}
