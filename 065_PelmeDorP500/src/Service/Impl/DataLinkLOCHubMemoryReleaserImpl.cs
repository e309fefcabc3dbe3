/*
 * Reverses the hub memory set-up done by the memory helper. FreeGroup finds the controller ID,
 * then releases the hub's input area and then its output area. For each area it finds the LOCHub
 * pointer bound to this hub under the controller, finds the group keyed by that pointer, clears
 * the group and frees the pointer. A lookup that comes back empty ends that branch, so a hub with
 * no memory bound produces log entries but no clear or free requests. Reply values are read right
 * after Request(), which relies on the Success callback having set them by then.
 */
using System;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;

namespace PelmeDor.P500.Service.Impl {


    /// <summary>
    /// The ServerClient field carries an AppResource marker and is not assigned here, so it must be
    /// set before any method runs.
    /// </summary>
    [AppService(Name = "DataLinkLOCHubMemoryReleaser", Type = typeof(IDataLinkLOCHubMemoryReleaser))]
    public class DataLinkLOCHubMemoryReleaserImpl : IDataLinkLOCHubMemoryReleaser {

        // 日志模块客户端
        private static Logger log = LogManager.GetCurrentClassLogger();

        // 事件服务端客户端
        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// 释放通道集线器的内存分组
        /// </summary>
        /// <param name="param">通道集线器ID</param>
        public void FreeGroup(string param) {
            log.Debug("释放通道集线器的内存分组...");
            // 获取控制器设备ID
            log.Debug("获取控制器设备ID");
            // Without a controller ID neither area is touched, since every pointer lookup is
            // scoped by it.
            var cdId = GetCDId();
            if (string.IsNullOrEmpty(cdId)) {
                log.Error("无法获取控制器设备ID");
            } else {
                JToken freeParam = new JObject();
                freeParam["CDId"] = cdId;
                freeParam["HubId"] = param;
                // Input is freed before output. Each area does its own pointer lookup, so a
                // missing input pointer does not stop the output area from being released.
                FreeIMBlock(freeParam);
                FreeQMBlock(freeParam);
            }
            log.Debug("释放完成");
        }

        #region 控制器设备

        /// <summary>
        /// 获取控制器设备ID
        /// </summary>
        /// <returns>控制器设备ID</returns>
        public string GetCDId() {
            log.Debug("获取控制器设备ID...");
            // Same lookup as in the memory helper: a failed request or a reply that is not a
            // JToken leaves the result null.
            string cdId = null;
            // 调用数据库模块获取控制器设备
            log.Debug("调用数据库模块获取控制器设备");
            JToken cdJToken = null;
            ServerClient.CreateRequest("/CPU/GetCPU", null).Success((cdObject) => {
                log.Debug("数据库模块成功获取控制器设备");
                cdJToken = cdObject as JToken;
            }).Error((Exception ex) => {
                log.Error(ex, "数据库模块未能成功获取控制器设备");
            }).Request();
            if (cdJToken == null) {
                log.Error("无法获取控制器设备");
            } else {
                cdId = cdJToken.Value<string>("Id");
            }
            log.Debug("获取完成");
            return cdId;
        }

        /// <summary>
        /// 获取通道集线器的内存分组指针ID
        /// </summary>
        /// <param name="param">参数 - 父级ID + 数据ID + 内存区域</param>
        /// <returns>通道集线器的内存分组指针ID</returns>
        public string GetPointerId(JToken param) {
            log.Debug("获取通道集线器的内存分组指针ID...");
            string pointerId = null;
            var parentId = param.Value<string>("ParentId");
            var dataId = param.Value<string>("DataId");
            var storageArea = param.Value<string>("StorageArea");
            // 调用内存管理模块获取通道集线器的内存分组指针
            log.Debug("调用内存管理模块获取通道集线器的内存分组指针");
            JToken pointerJToken = null;
            // Unlike the helper's free-pointer lookup, this request adds DataId set to the hub ID.
            // It therefore finds the pointer already bound to this hub, not a free one.
            JToken getParam = new JObject();
            getParam["ParentId"] = parentId;
            getParam["DataId"] = dataId;
            getParam["StorageArea"] = storageArea;
            getParam["PointerType"] = "LOCHub";
            ServerClient.CreateRequest("/TMMM/GetPointerByDataId", getParam).Success((pointerObject) => {
                log.Debug("内存管理模块成功获取通道集线器的内存分组指针");
                pointerJToken = pointerObject as JToken;
            }).Error((Exception ex) => {
                log.Error(ex, "内存管理模块未能成功获取通道集线器的内存分组指针");
            }).Request();
            if (pointerJToken == null) {
                log.Error("无法获取通道集线器的内存分组指针");
            } else {
                pointerId = pointerJToken.Value<string>("Id");
            }
            log.Debug("获取完成");
            return pointerId;
        }

        /// <summary>
        /// 获取获取通道集线器内存块的ID
        /// </summary>
        /// <param name="param">参数 - 指针ID + 内存区域</param>
        /// <returns>获取通道集线器内存块的ID</returns>
        public string GetGroupId(JToken param) {
            log.Debug("获取获取通道集线器内存块的ID...");
            string blockId = null;
            var pointerId = param.Value<string>("PointerId");
            var storageArea = param.Value<string>("StorageArea");
            // 调用内存管理模块获取通道集线器的内存分组
            log.Debug("调用内存管理模块获取通道集线器的内存分组");
            JToken blockJToken = null;
            JToken getParam = new JObject();
            // As in the helper, the pointer ID goes under the key DataId with Category LOCHub,
            // matching how the group was found at allocation time.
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

        /// <summary>
        /// 释放通道集线器的内存分组指针
        /// </summary>
        /// <param name="param">指针ID</param>
        public void FreePointer(string param) {
            log.Debug("释放通道集线器的内存分组指针...");
            // 调用内存管理模块释放通道集线器的内存分组指针
            log.Debug("调用内存管理模块释放通道集线器的内存分组指针");
            // The bare pointer ID string is the payload, not a JSON object.
            ServerClient.CreateRequest("/TMMM/FreePointer", param).Success((_) => {
                log.Debug("内存管理模块成功释放通道集线器的内存分组指针");
            }).Error((Exception ex) => {
                log.Error(ex, "内存管理模块未能成功释放通道集线器的内存分组指针");
            }).Request();
            log.Debug("释放完成");
        }

        /// <summary>
        /// 清空通道集线器的内存分组
        /// </summary>
        /// <param name="param">分组ID</param>
        public void ClearGroup(string param) {
            log.Debug("清空通道集线器的内存分组...");
            // 调用数据库模块清空通道集线器的内存分组
            log.Debug("调用数据库模块清空通道集线器的内存分组");
            // The payload is the bare group ID string.
            ServerClient.CreateRequest("/TMMM/ClearGroup", param).Success((_) => {
                log.Debug("数据库模块成功清空通道集线器的内存分组");
            }).Error((Exception ex) => {
                log.Error(ex, "数据库模块未能成功清空通道集线器的内存分组");
            }).Request();
            log.Debug("清空完成");
        }

        /// <summary>
        /// 释放通道集线器的输入内存分组
        /// </summary>
        /// <param name="param">释放数据</param>
        public void FreeIMBlock(JToken param) {
            log.Debug("释放通道集线器的输入内存分组...");
            var cdId = param.Value<string>("CDId");
            var hubId = param.Value<string>("HubId");
            // 获取通道集线器的输入内存分组指针
            log.Debug("获取通道集线器的输入内存分组指针");
            JToken pointerParam = new JObject();
            pointerParam["ParentId"] = cdId;
            pointerParam["DataId"] = hubId;
            pointerParam["StorageArea"] = "I";
            var pointerId = GetPointerId(pointerParam);
            // A null or empty pointer ID means nothing is bound to this hub in area I, so neither
            // a clear nor a free request is sent.
            if (!string.IsNullOrEmpty(pointerId)) {
                // 获取通道集线器的输入内存分组ID
                log.Debug("获取通道集线器的输入内存分组ID");
                JToken blockParam = new JObject();
                blockParam["PointerId"] = pointerId;
                blockParam["StorageArea"] = "I";
                // The group is found through the pointer, so this lookup has to come before the
                // pointer is freed.
                var blockId = GetGroupId(blockParam);
                if (!string.IsNullOrEmpty(blockId)) {
                    ClearGroup(blockId);
                }
                // Runs whether or not a group was found, so a bound pointer without a group is
                // still freed.
                FreePointer(pointerId);
            }
            log.Debug("释放完成");
        }

        /// <summary>
        /// 释放通道集线器的输出内存分组
        /// </summary>
        /// <param name="param">释放数据</param>
        public void FreeQMBlock(JToken param) {
            log.Debug("释放通道集线器的输出内存分组...");
            var cdId = param.Value<string>("CDId");
            var hubId = param.Value<string>("HubId");
            // 获取通道集线器的输出内存分组指针
            log.Debug("获取通道集线器的输出内存分组指针");
            // Same sequence as FreeIMBlock with storage area Q.
            JToken pointerParam = new JObject();
            pointerParam["ParentId"] = cdId;
            pointerParam["DataId"] = hubId;
            pointerParam["StorageArea"] = "Q";
            var pointerId = GetPointerId(pointerParam);
            if (!string.IsNullOrEmpty(pointerId)) {
                // 获取通道集线器的输出内存分组ID
                log.Debug("获取通道集线器的输出内存分组ID");
                JToken blockParam = new JObject();
                blockParam["PointerId"] = pointerId;
                blockParam["StorageArea"] = "Q";
                var blockId = GetGroupId(blockParam);
                if (!string.IsNullOrEmpty(blockId)) {
                    ClearGroup(blockId);
                }
                FreePointer(pointerId);
            }
            log.Debug("释放完成");
        }

        #endregion

    }
}
