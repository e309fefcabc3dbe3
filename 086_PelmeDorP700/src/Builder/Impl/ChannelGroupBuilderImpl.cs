/*
 * Assembles a full description of each extension module. GetModuleList fetches the module list and
 * hands every module to GetModule. GetModule resolves the module's memory address through three
 * chained /TMMM requests: pointer by data id, then group by key, then absolute address. It writes
 * the start byte into AddrIn, AddrOut or AddrOffset, then asks the injected ChannelBuilder for the
 * module's channels and attaches them. Each request is keyed by the previous reply, so their order
 * cannot change. Entries are edited in place and also receive their list position as OrderNumber.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;

namespace PelmeDor.P700.Builder.Impl
{
    /// <summary>
    /// P700智能IOC模块构建实现
    /// </summary>
    [AppService(
        Names = new string[] { "ChannelGroupBuilder" },
        Types = new Type[] { typeof(IChannelGroupBuilder) }
    )]
    public class ChannelGroupBuilderImpl : IChannelGroupBuilder
    {
        /// <summary>
        /// 通信客户端，连接至数据库控制器
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// 扩展通道构建器
        /// </summary>
        [AppResource("ChannelBuilder")]
        public IChannelBuilder ChannelBuilder;

        // 日志记录器
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 获取扩展模块列表
        /// </summary>
        /// <param name="param">扩展模块查询条件</param>
        /// <returns>扩展模块列表</returns>
        public JArray GetModuleList(string param)
        {
            //获取智能IOC模块列表 ->获取模块中的通道列表

            log.Debug("调用数据库模块获取扩展模块列表");
            // Stays null when the reply is missing or not a JArray, and the method then returns
            // null.
            JArray groupJArray = null;
            ServerClient.CreateRequest("/ChannelGroupView/GetGroupList", param)
                .Success((groupListObject) =>
                {
                    log.Debug("数据库模块成功获取扩展模块列表");
                    groupJArray = groupListObject as JArray;
                })
                .Error((ex) =>
                {
                    throw new Exception("数据库模块未能成功获取扩展模块列表", ex);
                })
                .Request();
            if (groupJArray != null && groupJArray.Count > 0)
            {
                for (int i = 0; i < groupJArray.Count; i++)
                {
                    JToken ChannelGroupInfo = groupJArray[i];
                    GetModule(ChannelGroupInfo);
                    // OrderNumber is the zero-based index in the reply, so the first module gets 0
                    // and the third gets 2.
                    ChannelGroupInfo["OrderNumber"] = i;
                }
                return groupJArray;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// 获取智能IOC模块
        /// </summary>
        /// <param name="param">IOC模块</param>
        /// <returns>装配完整的IOC模块</returns>
        public JToken GetModule(JToken param)
        {
            string groupId = param.Value<string>("Id");
            string module_pid = param.Value<string>("ParentId");
            string category = param.Value<string>("Category");
            string area = "M3";
            if (category == "AI" || category == "DI")
            {
                area = "I";
            }
            else if (category == "AO" || category == "DO")
            {
                area = "Q";
            }
            else
            {
                area = "M3";
            }

            #region ******************************************获取扩展模块的内存分组

            log.Debug("获取扩展模块的内存分组指针");
            // The pointer is looked up by the module's parent Id, the chosen area, the fixed
            // pointer type IOModule and the module Id as DataId.
            string mPointerId = null;
            JToken mPointerDataId = new JObject();
            mPointerDataId["ParentId"] = module_pid;
            mPointerDataId["StorageArea"] = area;
            mPointerDataId["PointerType"] = "IOModule";
            mPointerDataId["DataId"] = groupId;
            ServerClient.CreateRequest("/TMMM/GetPointerByDataId", mPointerDataId)
                .Success((mPointerObject) =>
                {
                    log.Debug("成功获取扩展模块的内存分组指针");
                    JToken mPointer = mPointerObject as JToken;
                    mPointerId = mPointer.Value<string>("Id");
                })
                .Error((ex) =>
                {
                    throw new Exception("无法获取扩展模块的内存分组指针", ex);
                })
                .Request();
            log.Debug("获取扩展模块的内存分组");
            string mBlockId = null;
            JToken mGroupKey = new JObject();
            // The group is keyed by the pointer Id found above, so this request must follow the
            // pointer lookup.
            mGroupKey["DataId"] = mPointerId;
            mGroupKey["StorageArea"] = area;
            mGroupKey["Category"] = "IOModule";
            ServerClient.CreateRequest("/TMMM/GetGroupByKey", mGroupKey)
                .Success((mBlockObject) =>
                {
                    log.Debug("成功获取扩展模块的内存分组");
                    JToken mBlock = mBlockObject as JToken;
                    mBlockId = mBlock.Value<string>("Id");
                })
                .Error((ex) =>
                {
                    throw new Exception("无法获取扩展模块的内存分组", ex);
                })
                .Request();

            log.Debug("获取扩展模块内存分组的绝对地址");
            // The reply is unboxed straight to int, which needs a boxed int; any other boxed type
            // throws an InvalidCastException.
            int address = 0;
            ServerClient.CreateRequest("/TMMM/Group/GetAbsoluteAddress", mBlockId)
                .Success((addressObject) =>
                {
                    log.Debug("成功获取扩展模块内存分组的绝对地址");
                    address = (int)addressObject;
                })
                .Error((ex) =>
                {
                    throw new Exception("无法获取扩展模块内存分组的绝对地址", ex);
                })
                .Request();
            // Integer division by 8 drops the remainder, so address 100 gives start byte 12 and
            // address 7 gives 0.
            int startbyte = address / 8;
            if (area == "I")
            {
                param["AddrIn"] = startbyte;
                param["AddrOut"] = 0;
            }
            else if (area == "Q")
            {
                param["AddrIn"] = 0;
                param["AddrOut"] = startbyte;
            }
            else
            {
                param["AddrOffset"] = startbyte;
            }

            #endregion

            // Channels are looked up by the module Id. A null or empty result leaves ChannelList
            // unset on the entry.
            JArray channelJArray = ChannelBuilder.GetChannelList(groupId);
            if (channelJArray != null && channelJArray.Count > 0)
            {
                param["ChannelList"] = channelJArray;
            }

            return param;
        }
    }
}
