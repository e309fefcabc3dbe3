/*
 * Reserves input and output memory groups for one channel hub through the event server client.
 * AllocMemory looks up the controller device ID, then runs AllocIMBlock and AllocQMBlock with that
 * ID and the hub ID. Each block method asks the memory manager for a free LOCHub pointer under the
 * controller in its storage area and binds it to the hub. It then finds the group keyed by that
 * pointer and passes the group ID to the LOC predistribution service. Every request stores its
 * reply from a Success callback into a local variable, so the null checks that follow depend on
 * the callback having run before Request() returns.
 */
using System;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;

namespace PelmeDor.P500.Service.Impl {


    /// <summary>
    /// Both public fields carry AppResource markers and are never assigned in this class, so they
    /// have to be filled before any method is called.
    /// </summary>
    [AppService(Name = "DataLinkLOCHubMemoryHelper", Type = typeof(IDataLinkLOCHubMemoryHelper))]
    public class DataLinkLOCHubMemoryHelperImpl : IDataLinkLOCHubMemoryHelper {

        // 日志模块客户端
        private static Logger log = LogManager.GetCurrentClassLogger();

        // 事件服务端客户端
        [AppResource]
        public IEventServerClient ServerClient;

        // 数据链接模块通道控制器内存预分配服务客户端
        [AppResource("LOCMemoryPredistributionService")]
        public ILOCMemoryPredistributionService LOCService;

        /// <summary>
        /// 分配通道集线器的内存分组
        /// </summary>
        /// <param name="param">通道集线器ID</param>
        public void AllocMemory(string param) {
            log.Debug("分配通道集线器的内存分组...");
            // 获取控制器设备ID
            log.Debug("获取控制器设备ID");
            // If the controller lookup fails, nothing at all is allocated, because both areas need
            // the controller ID as the parent of their pointers.
            var cdId = GetCDId();
            if (string.IsNullOrEmpty(cdId)) {
                log.Error("无法获取控制器设备ID");
            } else {
                // One object feeds both block methods; they only read CDId and HubId from it and
                // never write to it.
                JToken allocParam = new JObject();
                allocParam["CDId"] = cdId;
                allocParam["HubId"] = param;
                log.Debug("分配通道集线器的输入内存分组");
                AllocIMBlock(allocParam);
                log.Debug("分配通道集线器的输出内存分组");
                AllocQMBlock(allocParam);
            }
            // This message is logged even when the controller ID was missing.
            log.Debug("分配完成");
        }

        #region 控制器设备

        /// <summary>
        /// 获取控制器设备ID
        /// </summary>
        /// <returns>控制器设备ID</returns>
        public string GetCDId() {
            log.Debug("获取控制器设备ID...");
            // Returns null on any failure: an error reply, a reply that is not a JToken, or a
            // reply without an Id.
            string cdId = null;
            // 调用数据库模块获取控制器设备
            log.Debug("调用数据库模块获取控制器设备");
            JToken cdJToken = null;
            // The request has no payload; the reply is kept only if it is a JToken, otherwise
            // cdJToken stays null.
            ServerClient.CreateRequest("/CPU/GetCPU", null).Success((cdObject) => {
                log.Debug("数据库模块成功获取控制器设备");
                cdJToken = cdObject as JToken;
            }).Error((Exception ex) => {
                log.Error(ex, "数据库模块未能成功获取控制器设备");
            }).Request();
            if (cdJToken == null) {
                log.Error("无法获取控制器设备");
            } else {
                // On a JObject without an Id key this yields null, the same value callers get on
                // failure.
                cdId = cdJToken.Value<string>("Id");
            }
            log.Debug("获取完成");
            return cdId;
        }

        #endregion

        #region 通道集线器内存指针

        /// <summary>
        /// 获取可用的通道集线器的内存分组指针ID
        /// </summary>
        /// <param name="param">参数 - 父级ID + 内存区域</param>
        /// <returns>通道集线器的内存分组指针ID</returns>
        public string GetFreePointerId(JToken param) {
            log.Debug("获取可用的通道集线器的内存分组指针ID...");
            string pointerId = null;
            var parentId = param.Value<string>("ParentId");
            var storageArea = param.Value<string>("StorageArea");
            // 调用内存管理模块获取可用的通道集线器的内存分组指针
            log.Debug("调用内存管理模块获取可用的通道集线器的内存分组指针");
            JToken pointerJToken = null;
            JToken getParam = new JObject();
            getParam["ParentId"] = parentId;
            getParam["StorageArea"] = storageArea;
            getParam["PointerType"] = "LOCHub";
            ServerClient.CreateRequest("/TMMM/GetFreePointer", getParam).Success((pointerObject) => {
                log.Debug("内存管理模块成功获取可用的通道集线器的内存分组指针");
                pointerJToken = pointerObject as JToken;
            }).Error((Exception ex) => {
                log.Error(ex, "内存管理模块未能成功获取可用的通道集线器的内存分组指针");
            }).Request();
            if (pointerJToken == null) {
                log.Error("无法获取可用的通道集线器的内存分组指针");
            } else {
                // The caller treats a null or empty ID as no free pointer and skips the rest of
                // that area.
                pointerId = pointerJToken.Value<string>("Id");
            }
            log.Debug("获取完成");
            return pointerId;
        }

        #endregion

        #region 通道集线器内存分组

        /// <summary>
        /// 获取通道集线器的内存分组ID
        /// </summary>
        /// <param name="param">参数 - 指针ID + 内存区域</param>
        /// <returns>通道集线器的内存分组ID</returns>
        public string GetGroupId(JToken param) {
            log.Debug("获取通道集线器的内存分组ID...");
            string blockId = null;
            var pointerId = param.Value<string>("PointerId");
            var storageArea = param.Value<string>("StorageArea");
            // 调用内存管理模块获取通道集线器的内存分组
            log.Debug("调用内存管理模块获取通道集线器的内存分组");
            JToken blockJToken = null;
            JToken getParam = new JObject();
            getParam["DataId"] = pointerId;
            getParam["StorageArea"] = storageArea;
            getParam["Category"] = "LOCHub";
            ServerClient.CreateRequest("/TMMM/GetGroupByKey", getParam).Success((blockObject) => {
                log.Debug("内存管理模块成功获取通道集线器的内存分组");
                blockJToken = blockObject as JToken;
            }).Error((Exception ex) => {
                log.Error(ex, "内存管理模块未能成功获取通道集线器的内存分组");
            }).Request();
            if (blockJToken == null) {
                log.Error("无法获取通道集线器的内存分组");
            } else {
                blockId = blockJToken.Value<string>("Id");
            }
            log.Debug("获取完成");
            return blockId;
        }

        #endregion

        #region 通道集线器内存配置

        /// <summary>
        /// 分配通道集线器的内存分组指针
        /// </summary>
        /// <param name="param">指针及内存信息</param>
        public void AllocPointer(JToken param) {
            log.Debug("分配通道集线器的内存分组指针...");
            // 调用内存管理模块分配通道集线器的内存分组指针
            log.Debug("调用内存管理模块分配通道集线器的内存分组指针");
            // The param object is forwarded unchanged, with PointerId and DataId set by the
            // caller. Nothing is returned, so the caller goes on to the group lookup whatever the
            // outcome.
            ServerClient.CreateRequest("/TMMM/AllocPointer", param).Success((_) => {
                log.Debug("内存管理模块成功分配通道集线器的内存分组指针");
            }).Error((Exception ex) => {
                log.Error(ex, "内存管理模块未能成功分配通道集线器的内存分组指针");
            }).Request();
            log.Debug("分配完成");
        }

        /// <summary>
        /// 分配通道集线器的输入内存分组
        /// </summary>
        /// <param name="param">分配数据</param>
        public void AllocIMBlock(JToken param) {
            log.Debug("分配通道集线器的输入内存分组...");
            var cdId = param.Value<string>("CDId");
            var hubId = param.Value<string>("HubId");
            // 获取可用的通道集线器的输入内存分组指针
            log.Debug("获取可用的通道集线器的输入内存分组指针");
            // The pointer is searched under the controller in storage area I, the input area.
            JToken pointerParam = new JObject();
            pointerParam["ParentId"] = cdId;
            pointerParam["StorageArea"] = "I";
            var inputPointerId = GetFreePointerId(pointerParam);
            if (string.IsNullOrEmpty(inputPointerId)) {
                log.Error("无法获取可用的通道集线器的输入内存分组指针");
            } else {
                // 分配通道集线器的输入内存分组指针
                log.Debug("分配通道集线器的输入内存分组指针");
                // Binds the free pointer to the hub: DataId carries the hub ID.
                JToken pointerAllocParam = new JObject();
                pointerAllocParam["PointerId"] = inputPointerId;
                pointerAllocParam["DataId"] = hubId;
                AllocPointer(pointerAllocParam);
                // 获取通道集线器的输入内存分组
                log.Debug("获取通道集线器的输入内存分组");
                JToken getParam = new JObject();
                getParam["PointerId"] = inputPointerId;
                getParam["StorageArea"] = "I";
                // The group is looked up by the pointer just bound, so this step has to follow the
                // binding.
                var inputBlockId = GetGroupId(getParam);
                if (string.IsNullOrEmpty(inputBlockId)) {
                    log.Error("无法获取通道集线器的输入内存分组");
                } else {
                    // 预分配通道控制器的输入内存分组
                    log.Debug("预分配通道控制器的输入内存分组");
                    // Runs only when both the pointer and the group lookups produced IDs. If the
                    // group lookup returns null, the pointer stays bound to the hub and no
                    // predistribution happens.
                    JToken locAllocParam = new JObject();
                    locAllocParam["HubId"] = hubId;
                    locAllocParam["BlockId"] = inputBlockId;
                    locAllocParam["StorageArea"] = "I";
                    LOCService.Predistribution(locAllocParam);
                }
            }
            log.Debug("分配完成");
        }

        /// <summary>
        /// 分配通道集线器的输出内存分组
        /// </summary>
        /// <param name="param">分配数据</param>
        public void AllocQMBlock(JToken param) {
            log.Debug("分配通道集线器的输出内存分组...");
            var cdId = param.Value<string>("CDId");
            var hubId = param.Value<string>("HubId");
            // 获取可用的通道集线器的输出内存分组指针
            log.Debug("获取可用的通道集线器的输出内存分组指针");
            // Follows AllocIMBlock step for step with storage area Q instead of I; a change to one
            // flow has to be repeated in the other to keep the two areas alike.
            JToken pointerParam = new JObject();
            pointerParam["ParentId"] = cdId;
            pointerParam["StorageArea"] = "Q";
            var outputPointerId = GetFreePointerId(pointerParam);
            if (string.IsNullOrEmpty(outputPointerId)) {
                log.Error("无法获取可用的通道集线器的输出内存分组指针");
            } else {
                // 分配通道集线器的输出内存分组指针
                log.Debug("分配通道集线器的输出内存分组指针");
                JToken pointerAllocParam = new JObject();
                pointerAllocParam["PointerId"] = outputPointerId;
                pointerAllocParam["DataId"] = hubId;
                AllocPointer(pointerAllocParam);
                // 获取通道集线器的输出内存分组
                log.Debug("获取通道集线器的输出内存分组");
                JToken getParam = new JObject();
                getParam["PointerId"] = outputPointerId;
                getParam["StorageArea"] = "Q";
                var outputBlockId = GetGroupId(getParam);
                if (string.IsNullOrEmpty(outputBlockId)) {
                    log.Error("无法获取通道集线器的输出内存分组");
                } else {
                    // 预分配通道控制器的输出内存分组
                    log.Debug("预分配通道控制器的输出内存分组");
                    // Predistribution receives the hub, the output group and area Q, the same
                    // three keys the input flow sends.
                    JToken locAllocParam = new JObject();
                    locAllocParam["HubId"] = hubId;
                    locAllocParam["BlockId"] = outputBlockId;
                    locAllocParam["StorageArea"] = "Q";
                    LOCService.Predistribution(locAllocParam);
                }
            }
            log.Debug("分配完成");
        }

        #endregion

    }
}
