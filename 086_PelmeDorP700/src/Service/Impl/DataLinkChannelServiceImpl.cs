/*
 * Creates, renames and edits data-link channels by chaining requests through an event-server
 * client. Each channel is made of a database record, a memory variable, a global variable and, for
 * AI modules, a status variable. AddChannel fills in defaults, then goes from channel record to
 * data-type size, memory variable, absolute address, global address and global variable, each step
 * feeding its result into the next. FlushChannelList and FlushChannel rebuild names and
 * descriptions from the parent and push them to all of a channel's records. UpdateChannel1 and
 * UpdateChannel2 read a channel back, overwrite chosen fields and copy the shared ones onto its
 * global variable. Every Error handler throws, so a failed step stops the method and later
 * requests are not sent.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using NLog;
using System;

namespace PelmeDor.P700.Service.Impl
{
    /// <summary>
    /// Exposed under the service name "DataLinkChannelService" and as IDataLinkChannelService. The
    /// class has no constructor and never assigns its two AppResource fields itself, so every
    /// method needs them set before it is called.
    /// </summary>
    [AppService(Names = new string[] { "DataLinkChannelService" }, Types = new Type[] { typeof(IDataLinkChannelService) })]
    public class DataLinkChannelServiceImpl : IDataLinkChannelService
    {
        // Shared by all instances. Progress is logged at Debug; Error is used only when a flush
        // finds no channels.
        private static Logger log = LogManager.GetCurrentClassLogger();

        // Every server request in this class goes through this client, so a null here makes the
        // first request of any method throw.
        [AppResource]
        public IEventServerClient ServerClient;

        // Used only for AI module channels, to add or flush the channel's status variable.
        [AppResource("DataLinkChannelStatusVariableService")]
        public IDataLinkChannelStatusVariableService ChannelStatusVariableService;

        // Calls AddChannel with the same parent param for each entry, in array order, and discards
        // the returned ids. An exception from one entry stops the loop, so later entries are not
        // added, while channels already added stay as they are.
        public void AddChannelList(JToken param, JArray addChannelListParam)
        {
            log.Debug("添加通道列表...");

            foreach (JToken addChannelParam in addChannelListParam)
            {
                AddChannel(param, addChannelParam);
            }

            log.Debug("添加完成");
        }

        public string AddChannel(JToken param, JToken channelJToken)
        {
            log.Debug("添加通道...");

            // Set by the AddChannel request's Success callback and returned at the end. It stays
            // null if that result is not a string.
            string channelId = null;

            // Parent-level settings come from param and are shared by every channel added from one
            // list; per-channel values come from channelJToken below.
            string parentId = param.Value<string>("ParentId");
            string parentName = param.Value<string>("ParentName");
            string parentDescription = param.Value<string>("ParentDescription");
            string moduleCategory = param.Value<string>("ModuleCategory");
            string moduleType = param.Value<string>("ModuleType");
            string signalType = param.Value<string>("SignalType");
            string ioType = param.Value<string>("IOType");
            string storageArea = param.Value<string>("StorageArea");
            string gGroupId = param.Value<string>("GGroupId");
            string gGroupName = param.Value<string>("GGroupName");
            string channelMBlockId = param.Value<string>("ChannelMBlockId");
            string channelStatusMBlockId = param.Value<string>("ChannelStatusMBlockId");
            string name = channelJToken.Value<string>("Name");
            string dataType = channelJToken.Value<string>("DataType");
            string channelType = channelJToken.Value<string>("ChannelType");
            string waveFilter = channelJToken.Value<string>("WaveFilter");
            string lowerLimit = channelJToken.Value<string>("LowerLimit");
            string upperLimit = channelJToken.Value<string>("UpperLimit");
            bool opc = channelJToken.Value<bool>("OPC");
            int orderNumber = channelJToken.Value<int>("OrderNumber");
            string description = channelJToken.Value<string>("Description");
            // May be absent; for AI modules a default status variable spec is built further down.
            JToken channelStatusVariableJToken = channelJToken["ChannelStatusVariable"];

            // A name equal to this plain default, for example "CH3" for order number 3, is treated
            // as not set.
            string defaultName = "CH" + orderNumber.ToString();

            // Missing, empty or default names become the parent name plus a two-digit order.
            // Parent "M1" with order 3 gives "M1_CH03", and order 12 gives "M1_CH12". PadLeft
            // never truncates, so order 123 gives "M1_CH123".
            if (name == null || name.Length < 1 || name == defaultName)
            {
                string orderNumberString = orderNumber.ToString().PadLeft(2, '0');
                name = parentName + "_CH" + orderNumberString;
            }

            if (description == null || description.Length < 1)
            {
                // With parent description "Rack A" and order 3 this gives "Rack A Channel(3)",
                // with no zero padding.
                description = parentDescription + " Channel(" + orderNumber.ToString() + ")";
            }

            log.Debug("调用数据库模块添加通道");

            // The database request body. ParentId, Name, SignalType, IOType, DataType,
            // ChannelType, OPC, OrderNumber and Description are always sent; WaveFilter and the
            // limits depend on the module.
            JToken addChannelParam = new JObject();
            addChannelParam["ParentId"] = parentId;
            addChannelParam["Name"] = name;
            addChannelParam["SignalType"] = signalType;
            addChannelParam["IOType"] = ioType;
            addChannelParam["DataType"] = dataType;
            addChannelParam["ChannelType"] = channelType;
            // Only module type "5" sends WaveFilter, with a missing or empty value defaulting to
            // "0"; other module types omit the key.
            if (moduleType == "5")
            {
                if (waveFilter == null || waveFilter.Length < 1)
                {
                    waveFilter = "0";
                }
                addChannelParam["WaveFilter"] = waveFilter;
            }
            // Only AI modules send LowerLimit and UpperLimit; for other categories the limits in
            // channelJToken are ignored.
            if (moduleCategory == "AI")
            {
                // The channel type lookup runs when either limit is missing, but it fills only the
                // missing one. A caller that gives LowerLimit "0" and no upper limit keeps "0" and
                // takes the channel type's upper limit.
                if (lowerLimit == null || lowerLimit.Length < 1 || upperLimit == null || upperLimit.Length < 1)
                {
                    log.Debug("获取通道类型");

                    JToken channelTypeJToken = null;

                    JToken getChannelTypeParam = new JObject();
                    getChannelTypeParam["ModuleType"] = moduleType;
                    getChannelTypeParam["IOType"] = ioType;
                    getChannelTypeParam["ChannelType"] = channelType;

                    // The lookup is keyed by module type, IO type and channel type. Its result is
                    // read from channelTypeJToken right after Request(), so this code relies on
                    // the Success callback having run by then; every later request in this file
                    // follows the same pattern.
                    ServerClient.CreateRequest("/ChannelType/GetChannelType", getChannelTypeParam)
                        .Success(
                            delegate (object channelTypeObject)
                            {
                                log.Debug("成功通道类型");
                                channelTypeJToken = channelTypeObject as JToken;
                            }
                        )
                        .Error(
                            delegate (Exception ex)
                            {
                                throw new Exception("无法获取通道类型", ex);
                            }
                        )
                        .Request();

                    // If the lookup yields no JToken, the missing limits stay null or empty and
                    // are sent that way.
                    if (channelTypeJToken != null)
                    {
                        string channelTypeLowerLimit = channelTypeJToken.Value<string>("LowerLimit");
                        string channelTypeUpperLimit = channelTypeJToken.Value<string>("UpperLimit");

                        if (lowerLimit == null || lowerLimit.Length < 1)
                        {
                            lowerLimit = channelTypeLowerLimit;
                        }

                        if (upperLimit == null || upperLimit.Length < 1)
                        {
                            upperLimit = channelTypeUpperLimit;
                        }
                    }
                }

                addChannelParam["LowerLimit"] = lowerLimit;
                addChannelParam["UpperLimit"] = upperLimit;
            }
            addChannelParam["OPC"] = opc;
            addChannelParam["OrderNumber"] = orderNumber;
            addChannelParam["Description"] = description;

            // The id returned here becomes the DataId that links the memory variable and the
            // global variable below to this channel.
            ServerClient.CreateRequest("/Channel/AddChannel", addChannelParam)
                .Success(
                    delegate (object channelIdObject)
                    {
                        log.Debug("数据库模块成功添加通道");
                        channelId = channelIdObject as string;
                    }
                )
                .Error(
                    delegate (Exception ex)
                    {
                        throw new Exception("数据库模块未能成功添加通道", ex);
                    }
                )
                .Request();

            log.Debug("获取通道的数据类型");

            // Holds the Size reported for the channel's data type and is passed unchanged as the
            // memory variable's Size. A null data-type result throws instead of leaving this at 0.
            ulong size = 0;

            ServerClient.CreateRequest("/TRSM/GetDataTypeByName", dataType)
                .Success(
                    delegate (object dataTypeObject)
                    {
                        JToken dataTypeJToken = dataTypeObject as JToken;
                        if (dataTypeJToken != null)
                        {
                            log.Debug("成功获取通道的数据类型");

                            size = dataTypeJToken.Value<ulong>("Size");
                        }
                        else
                        {
                            throw new NullReferenceException("无法获取通道的数据类型");
                        }
                    }
                )
                .Error(
                    delegate (Exception ex)
                    {
                        throw new Exception("无法获取数据类型", ex);
                    }
                )
                .Request();

            log.Debug("调用内存管理模块添加内存变量");

            string mVariableId = null;

            // The memory variable goes under the channel memory block from param, in the same
            // storage area, with category "Channel" and the channel's description.
            JToken appendMVarParam = new JObject();
            appendMVarParam["DataId"] = channelId;
            appendMVarParam["ParentId"] = channelMBlockId;
            appendMVarParam["Size"] = size;
            appendMVarParam["StorageArea"] = storageArea;
            appendMVarParam["Category"] = "Channel";
            appendMVarParam["Description"] = description;

            ServerClient.CreateRequest("/TMMM/AppendVariable", appendMVarParam)
                .Success(
                    delegate (object mVariableIdObject)
                    {
                        log.Debug("内存管理成功模块添加内存变量");
                        mVariableId = mVariableIdObject as string;
                    }
                )
                .Error(
                    delegate (Exception ex)
                    {
                        throw new Exception("内存管理模块未能成功添加内存变量", ex);
                    }
                )
                .Request();

            log.Debug("获取通道的内存变量的绝对地址");

            // The unboxing cast below needs the result to be a boxed int; any other type,
            // including a boxed long, throws InvalidCastException.
            int address = 0;

            ServerClient.CreateRequest("/TMMM/Variable/GetAbsoluteAddress", mVariableId)
                .Success(
                    delegate (object addressObject)
                    {
                        log.Debug("成功获取通道的内存变量的绝对地址");

                        address = (int)addressObject;
                    }
                )
                .Error(
                    delegate (Exception ex)
                    {
                        throw new Exception("无法获取通道的内存变量的绝对地址", ex);
                    }
                )
                .Request();

            log.Debug("获取通道全局变量的地址");
            // The absolute address of the memory variable is turned into the AddrOffset and
            // BitOffset that the global variable is created with.
            int addrOffset = 0;
            int bitOffset = 0;

            ServerClient.CreateRequest("/CALVOMEX/GenerateAddress", address)
                .Success(
                    delegate (object gVariableAddressObject)
                    {
                        log.Debug("成功获取通道全局变量的地址");

                        JToken gVariableAddressJToken = gVariableAddressObject as JToken;
                        addrOffset = gVariableAddressJToken.Value<int>("AddrOffset");
                        bitOffset = gVariableAddressJToken.Value<int>("BitOffset");
                    }
                )
                .Error(
                    delegate (Exception ex)
                    {
                        throw new Exception("无法获取通道全局变量的地址", ex);
                    }
                )
                .Request();

            log.Debug("调用全局变量模块添加通道的全局变量");

            // The global variable shares the channel id as DataId, along with its final name, data
            // type, OPC flag and description. FlushChannel and the update methods later find it by
            // that DataId.
            JToken addGVariableParam = new JObject();
            addGVariableParam["DataId"] = channelId;
            addGVariableParam["GroupId"] = gGroupId;
            addGVariableParam["GroupName"] = gGroupName;
            addGVariableParam["Name"] = name;
            addGVariableParam["DataType"] = dataType;
            addGVariableParam["StorageArea"] = storageArea;
            addGVariableParam["AddrOffset"] = addrOffset;
            addGVariableParam["BitOffset"] = bitOffset;
            addGVariableParam["OPC"] = opc;
            addGVariableParam["Category"] = "Channel";
            addGVariableParam["Description"] = description;

            ServerClient.CreateRequest("/CALVOMEX/AddVariable", addGVariableParam)
                .Success(
                    delegate (object _)
                    {
                        log.Debug("全局变量模块成功添加通道的全局变量");
                    }
                )
                .Error(
                    delegate (Exception ex)
                    {
                        throw new Exception("全局变量模块未能成功添加通道的全局变量", ex);
                    }
                )
                .Request();

            // AI channels also get a status variable whose parent is the new channel. With no
            // ChannelStatusVariable entry, the default is a BOOL with the channel's IO type and
            // OPC off.
            if (moduleCategory == "AI")
            {
                log.Debug("添加通道故障标志变量");

                if (channelStatusVariableJToken == null)
                {
                    channelStatusVariableJToken = new JObject();
                    channelStatusVariableJToken["DataType"] = "BOOL";
                    channelStatusVariableJToken["IOType"] = ioType;
                    channelStatusVariableJToken["OPC"] = false;
                }

                // Carries the channel status memory block as ParentMBlockId, plus the same global
                // group and storage area as the channel.
                JToken param1 = new JObject();
                param1["ParentId"] = channelId;
                param1["ParentName"] = name;
                param1["ParentDescription"] = description;
                param1["GGroupId"] = gGroupId;
                param1["GGroupName"] = gGroupName;
                param1["ParentMBlockId"] = channelStatusMBlockId;
                param1["StorageArea"] = storageArea;

                ChannelStatusVariableService.AddVariable(param1, channelStatusVariableJToken);
            }

            log.Debug("添加完成");

            // Reached only after every step, including the status variable for AI channels, has
            // succeeded.
            return channelId;
        }

        // Re-derives names for all channels under param's ParentId. The same param is passed to
        // FlushChannel, which reads ParentName, ParentDescription and ModuleCategory from it.
        public void FlushChannelList(JToken param)
        {
            log.Debug("刷新通道列表...");

            string parentId = param.Value<string>("ParentId");

            log.Debug("调用数据库模块获取通道列表");

            JArray channelJArray = null;

            ServerClient.CreateRequest("/Channel/GetChannelList", parentId)
                .Success(
                    delegate (object channelListObject)
                    {
                        log.Debug("数据库模块成功获取通道列表");

                        channelJArray = channelListObject as JArray;
                    }
                )
                .Error(
                    delegate (Exception ex)
                    {
                        throw new Exception("数据库模块未能成功成功获取通道列表", ex);
                    }
                )
                .Request();

            // A null or empty list is logged as an error and the method returns normally, so
            // callers get no exception for a parent without channels.
            if (channelJArray != null && channelJArray.Count > 0)
            {
                foreach (JToken channelJToken in channelJArray)
                {
                    log.Debug("刷新通道");
                    FlushChannel(param, channelJToken);
                }
            }
            else
            {
                log.Error("无法获取需要刷新的通道列表");
            }

            log.Debug("刷新完成");
        }

        // Any custom name or description is overwritten, because both are rebuilt the way
        // AddChannel builds its defaults. Order number 7 under parent "M1" with description "Rack
        // A" becomes "M1_CH07" and "Rack A Channel(7)".
        public void FlushChannel(JToken param, JToken channelJToken)
        {
            log.Debug("刷新通道...");

            string parentId = param.Value<string>("ParentId");
            string parentName = param.Value<string>("ParentName");
            string parentDescription = param.Value<string>("ParentDescription");
            string moduleCategory = param.Value<string>("ModuleCategory");
            string moduleType = param.Value<string>("ModuleType");
            string channelId = channelJToken.Value<string>("Id");
            int orderNumber = channelJToken.Value<int>("OrderNumber");

            string orderNumberString = orderNumber.ToString().PadLeft(2, '0');
            string name = parentName + "_CH" + orderNumberString;
            string description = parentDescription + " Channel(" + orderNumber.ToString() + ")";

            log.Debug("调用数据库模块修改通道");

            // channelJToken is changed in place, so the caller's token, such as an entry of
            // FlushChannelList's array, also ends up with the new name and description.
            channelJToken["Name"] = name;
            channelJToken["Description"] = description;

            ServerClient.CreateRequest("/Channel/UpdateChannel", channelJToken)
                .Success(
                    delegate (object _)
                    {
                        log.Debug("数据库模块成功修改通道");
                    }
                )
                .Error(
                    delegate (Exception ex)
                    {
                        throw new Exception("数据库模块未能成功修改通道", ex);
                    }
                )
                .Request();

            log.Debug("获取通道的全局变量");

            JToken gVariableJToken = null;

            // The global variable is found by the channel id it was created with as DataId. A null
            // result throws, because the next step writes into it.
            ServerClient.CreateRequest("/CALVOMEX/GetVariableByDataId", channelId)
                .Success(
                    delegate (object gVariableObject)
                    {
                        gVariableJToken = gVariableObject as JToken;
                        if (gVariableJToken != null)
                        {
                            log.Debug("成功获取通道的全局变量");
                        }
                        else
                        {
                            throw new NullReferenceException("无法获取通道的全局变量");
                        }
                    }
                )
                .Error(
                    delegate (Exception ex)
                    {
                        throw new Exception("无法获取通道的全局变量", ex);
                    }
                )
                .Request();

            log.Debug("修改通道的全局变量");

            // Only Name and Description change; the rest of the fetched variable is sent back as
            // it was.
            gVariableJToken["Name"] = name;
            gVariableJToken["Description"] = description;

            ServerClient.CreateRequest("/CALVOMEX/UpdateVariable", gVariableJToken)
                .Success(
                    delegate (object _)
                    {
                        log.Debug("成功修改通道的全局变量");
                    }
                )
                .Error(
                    delegate (Exception ex)
                    {
                        throw new Exception("无法修改通道的全局变量");
                    }
                )
                .Request();

            // The status variable is flushed with the channel id as its parent, so it picks up the
            // channel's new name and description. AddChannel creates status variables only for AI
            // channels, so other categories have none to flush.
            if (moduleCategory == "AI")
            {
                log.Debug("刷新通道故障标志变量");
                JToken param1 = new JObject();
                param1["ParentId"] = channelId;
                param1["ParentName"] = name;
                param1["ParentDescription"] = description;

                ChannelStatusVariableService.FlushVariable(param1);
            }

            log.Debug("刷新完成");
        }

        // Sets ChannelType, WaveFilter, LowerLimit, UpperLimit and OPC from param on the stored
        // channel. A key missing from param is written as null rather than keeping the stored
        // value. Only OPC is copied to the global variable, since the global variable created by
        // AddChannel has no type, filter or limit fields.
        public void UpdateChannel1(JToken param)
        {
            log.Debug("修改通道1...");

            string channelId = param.Value<string>("ChannelId");
            string channelType = param.Value<string>("ChannelType");
            string waveFilter = param.Value<string>("WaveFilter");
            string lowerLimit = param.Value<string>("LowerLimit");
            string upperLimit = param.Value<string>("UpperLimit");
            bool opc = param.Value<bool>("OPC");

            log.Debug("调用数据库模块获取需要修改的通道");

            // Read back so that the update request sends the full stored channel with only the
            // five fields changed.
            JToken channelJToken = null;

            ServerClient.CreateRequest("/Channel/GetChannel", channelId)
                .Success(
                    delegate (object channelObject)
                    {
                        log.Debug("数据库模块成功获取需要修改的通道");

                        channelJToken = channelObject as JToken;
                    }
                )
                .Error(
                    delegate (Exception ex)
                    {
                        throw new Exception("数据库模块未能成功获取需要修改的通道", ex);
                    }
                )
                .Request();

            log.Debug("调用数据库模块修改通道");

            channelJToken["ChannelType"] = channelType;
            channelJToken["WaveFilter"] = waveFilter;
            channelJToken["LowerLimit"] = lowerLimit;
            channelJToken["UpperLimit"] = upperLimit;
            channelJToken["OPC"] = opc;

            ServerClient.CreateRequest("/Channel/UpdateChannel", channelJToken)
                .Success(
                    delegate (object _)
                    {
                        log.Debug("数据库模块成功修改通道");
                    }
                )
                .Error(
                    delegate (Exception ex)
                    {
                        throw new Exception("数据库模块未能成功修改通道", ex);
                    }
                )
                .Request();

            log.Debug("获取通道的全局变量");

            // Found by DataId, the channel id that AddChannel gave the global variable.
            JToken gVariableJToken = null;

            ServerClient.CreateRequest("/CALVOMEX/GetVariableByDataId", channelId)
                .Success(
                    delegate (object gVariableObject)
                    {
                        log.Debug("成功获取通道的全局变量");

                        gVariableJToken = gVariableObject as JToken;
                    }
                )
                .Error(
                    delegate (Exception ex)
                    {
                        throw new Exception("无法获取通道的全局变量", ex);
                    }
                )
                .Request();

            log.Debug("修改通道的全局变量");

            // Name and description are left untouched here; UpdateChannel2 changes those.
            gVariableJToken["OPC"] = opc;

            ServerClient.CreateRequest("/CALVOMEX/UpdateVariable", gVariableJToken)
                .Success(
                    delegate (object _)
                    {
                        log.Debug("成功修改通道的全局变量");
                    }
                )
                .Error(
                    delegate (Exception ex)
                    {
                        throw new Exception("未能成功修改通道的全局变量", ex);
                    }
                )
                .Request();

            log.Debug("修改完成");
        }

        // Changes the name, OPC and description on the channel record and on its global variable,
        // which keeps them in step.
        public void UpdateChannel2(JToken param)
        {
            log.Debug("修改通道2...");

            // A Name or Description key missing from param is written as null onto both the
            // channel and its global variable.
            string channelId = param.Value<string>("ChannelId");
            string name = param.Value<string>("Name");
            bool opc = param.Value<bool>("OPC");
            string description = param.Value<string>("Description");

            log.Debug("调用数据库模块获取需要修改的通道");

            JToken channelJToken = null;

            ServerClient.CreateRequest("/Channel/GetChannel", channelId)
                .Success(
                    delegate (object channelObject)
                    {
                        log.Debug("数据库模块成功获取需要修改的通道");

                        channelJToken = channelObject as JToken;
                    }
                )
                .Error(
                    delegate (Exception ex)
                    {
                        throw new Exception("数据库模块未能成功获取需要修改的通道", ex);
                    }
                )
                .Request();

            log.Debug("调用数据库模块修改通道");

            // The channel record is updated first, then the global variable. If the second update
            // fails, the channel record keeps the new values.
            channelJToken["Name"] = name;
            channelJToken["OPC"] = opc;
            channelJToken["Description"] = description;

            ServerClient.CreateRequest("/Channel/UpdateChannel", channelJToken)
                .Success(
                    delegate (object _)
                    {
                        log.Debug("数据库模块成功修改通道");
                    }
                )
                .Error(
                    delegate (Exception ex)
                    {
                        throw new Exception("数据库模块未能成功修改通道");
                    }
                )
                .Request();

            log.Debug("获取通道的全局变量");

            // Found by DataId, the channel id set when AddChannel created the variable. Unlike
            // FlushChannel, a null result is not checked before the fields are written below.
            JToken gVariableJToken = null;

            ServerClient.CreateRequest("/CALVOMEX/GetVariableByDataId", channelId)
                .Success(
                    delegate (object gVariableObject)
                    {
                        log.Debug("成功获取通道的全局变量");

                        gVariableJToken = gVariableObject as JToken;
                    }
                )
                .Error(
                    delegate (Exception ex)
                    {
                        throw new Exception("无法获取通道的全局变量", ex);
                    }
                )
                .Request();

            log.Debug("修改通道的全局变量");

            gVariableJToken["Name"] = name;
            gVariableJToken["OPC"] = opc;
            gVariableJToken["Description"] = description;

            ServerClient.CreateRequest("/CALVOMEX/UpdateVariable", gVariableJToken)
                .Success(
                    delegate (object _)
                    {
                        log.Debug("成功修改通道的全局变量");
                    }
                )
                .Error(
                    delegate (Exception ex)
                    {
                        throw new Exception("未能成功修改通道的全局变量", ex);
                    }
                )
                .Request();

            log.Debug("修改完成");
        }
    }
}
