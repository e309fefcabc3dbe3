/*
 * Clears one PLC storage area. It first finds the area's memory block in the memory manager, then
 * deletes every variable group stored under the area's parent and name, and finally asks the
 * memory manager to clear that block. The block lookup comes first, so a missing block throws
 * before anything is deleted.
 */
using Mimevan.Tools;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using NLog;
using System;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name="TransportSiemensPLCStorageAreaService", Type=typeof(ITransportSiemensPLCStorageAreaService))]
    public class TransportSiemensPLCStorageAreaServiceImpl: ITransportSiemensPLCStorageAreaService
    {
        static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;

        [AppResource("TransportSiemensPLCVariableGroupService")]
        public ITransportSiemensPLCVariableGroupService GroupService;


        /// <summary>
        /// The param must supply the area's Id, ParentId and Name.
        /// </summary>
        public void ClearArea(JToken param)
        {
            log.Debug("清理西门子PLC存储区域...");
            string areaId = param.Value<string>("Id");
            string parentId = param.Value<string>("ParentId");
            string name = param.Value<string>("Name");

            log.Debug("调用内存管理模块获取PLC存储区域的内存分组");
            JToken mBlockJToken = null;
            JToken getGroupParam = new JObject();
            // The block is found by its data id plus the fixed "M3"/"PLC" keys. These are the same
            // keys the group service uses when it appends group memory blocks.
            getGroupParam["DataId"] = areaId;
            getGroupParam["StorageArea"] = "M3";
            getGroupParam["Category"] = "PLC";
            ServerClient.CreateRequest("/TMMM/GetGroupByKey", getGroupParam)
                .Success(mBlockObject =>
                {
                    log.Debug("内存管理模块成功获取PLC存储区域的内存分组");
                    mBlockJToken = mBlockObject as JToken;
                })
                .Error(ex =>
                {
                    log.Error(ex, "内存管理模块未能成功获取PLC存储区域的内存分组");
                })
                .Request();
            // Throws when the lookup fails or returns nothing, including when the request errors,
            // because the error callback only logs.
            if (mBlockJToken == null) { throw new NullReferenceException("无法获取PLC存储区域的内存分组"); }
            string mBlockId = mBlockJToken.Value<string>("Id");

            JToken deleteGroupListParam = new JObject();
            deleteGroupListParam["ParentId"] = parentId;
            // Groups are matched by the area Name, the same value the presentation service stores
            // as a group's StorageArea when it creates one.
            deleteGroupListParam["StorageArea"] = name;
            GroupService.DeleteGroupList(deleteGroupListParam);

            log.Debug("调用内存管理模块清理PLC存储区域的内存分组");
            string clearGroupParam = mBlockId;
            // A failure to clear is only logged, and the method still finishes normally after the
            // groups have been deleted.
            ServerClient.CreateRequest("/TMMM/ClearGroup", clearGroupParam)
                .Success(_ =>
                {
                    log.Debug("内存管理模块成功清理PLC存储区域的内存分组");
                })
                .Error(ex =>
                {
                    log.Error(ex, "内存管理模块未能成功清理PLC存储区域的内存分组");
                })
                .Request();

            log.Debug("清理完成");
        }
    }
}
