/*
 * Releases the memory group of an MQTT entry, the reverse of
 * DataLinkMQTTMemoryHelperImpl.AllocMemory. FreeMemory finds the pointer bound to the entry's Id
 * with /TMMM/GetPointerByDataId and looks up the group keyed by that pointer Id. It clears the
 * group with /TMMM/ClearGroup and finally frees the pointer with /TMMM/FreePointer. Failed lookups
 * and requests are only logged, and FreeMemory returns nothing, so callers cannot tell a partial
 * release from a full one.
 */
using Newtonsoft.Json.Linq;
using NLog;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;

namespace PelmeDor.Common.Service.Impl
{

    [AppService(Name = "DataLinkMQTTMemoryReleaser", Type = typeof(IDataLinkMQTTMemoryReleaser))]
    public class DataLinkMQTTMemoryReleaserImpl : IDataLinkMQTTMemoryReleaser
    {

        // ---------- 交互对象定义 ----------

        // 服务客户端 - 事件服务端
        [AppResource]
        public IEventServerClient ServerClient;

        // ---------- 字段定义 ----------

        // 日志实体对象
        private static Logger log = LogManager.GetCurrentClassLogger();

        // ---------- 方法定义 ----------

        // 释放MQTT内存分组
        public void FreeMemory(JToken param)
        {
            log.Debug("释放MQTT内存分组...");

            // 调用获取MQTT内存分组指针ID
            log.Debug("获取MQTT内存分组指针ID");
            // Without a pointer, nothing is cleared or freed, and the call ends after logging.
            string pointerId = GetPointerId(param);
            if (string.IsNullOrEmpty(pointerId))
            {
                log.Error("无法获取MQTT内存分组指针ID");
            }
            else
            {
                // 调用获取MQTT内存分组ID
                log.Debug("获取MQTT内存分组ID");
                // The group lookup needs the pointer Id, so it runs while the pointer is still
                // held. FreePointer comes last and runs even when no group was found. For example,
                // a pointer bound to entry "m1" with no matching group is still released, without
                // any ClearGroup call.
                string groupId = GetGroupId(pointerId);
                if (string.IsNullOrEmpty(groupId))
                {
                    log.Error("无法获取MQTT内存分组ID");
                }
                else
                {
                    // 调用清空MQTT内存分组
                    ClearGroup(groupId);
                }

                // ---------- 释放MQTT内存分组指针 ----------
                FreePointer(pointerId);
            }

            // ---------- 释放完成 ----------
            log.Debug("释放完成");
        }

        // 获取MQTT分组指针ID
        public string GetPointerId(JToken param)
        {
            log.Debug("调用MQTT内存分组指针ID...");

            // 创建结果对象
            string result = null;

            // 校验参数
            string parentId = param.Value<string>("ParentId");
            // MQTTId is sent as DataId, matching what AllocMemory bound to the pointer. It goes
            // together with ParentId and the fixed M3 area and MQTT type that were used when the
            // pointer was taken.
            string mqttId = param.Value<string>("MQTTId");

            // 调用内存管理模块获取MQTT内存分组指针
            log.Debug("调用内存管理模块获取MQTT内存分组指针");
            JToken pointerJToken = null;
            JToken getPointerByMQTTIdParam = new JObject();
            getPointerByMQTTIdParam["ParentId"] = parentId;
            getPointerByMQTTIdParam["DataId"] = mqttId;
            getPointerByMQTTIdParam["StorageArea"] = "M3";
            getPointerByMQTTIdParam["PointerType"] = "MQTT";
            ServerClient
                .CreateRequest("/TMMM/GetPointerByDataId", getPointerByMQTTIdParam)
                .Success(pointerObject =>
                {
                    log.Debug("内存管理模块成功获取MQTT内存分组指针");
                    pointerJToken = pointerObject as JToken;
                })
                .Error(ex =>
                {
                    log.Error(ex, "内存管理模块未能成功获取MQTT内存分组指针");
                })
                .Request();
            if (pointerJToken == null)
            {
                log.Error("无法获取MQTT内存分组指针");
            }
            else
            {
                // 获取参数
                result = pointerJToken.Value<string>("Id");
            }

            // ---------- 获取完成 ----------
            log.Debug("获取完成");

            // 返回结果
            return result;
        }

        // 释放MQTT内存分组指针
        public void FreePointer(string param)
        {
            log.Debug("释放MQTT内存分组指针...");

            // 调用内存管理模块释放MQTT内存分组指针
            log.Debug("调用内存管理模块释放MQTT内存分组指针");
            // param is the pointer Id string itself, sent as the request body; a failure is logged
            // and otherwise ignored.
            ServerClient
                .CreateRequest("/TMMM/FreePointer", param)
                .Success(_ =>
                {
                    log.Debug("内存管理模块成功释放MQTT内存分组指针");
                })
                .Error(ex =>
                {
                    log.Error(ex, "内存管理模块未能成功释放MQTT内存分组指针");
                })
                .Request();

            // ---------- 释放完成 ----------
            log.Debug("释放完成");
        }

        // 获取MQTT分组ID
        public string GetGroupId(string param)
        {
            log.Debug("获取MQTT内存分组ID...");

            // 创建结果对象
            string result = null;

            // 调用内存管理模块获取MQTT内存分组指针的MQTT分组
            log.Debug("调用内存管理模块获取MQTT内存分组");
            JToken blockJToken = null;
            JToken getGroupParam = new JObject();
            // This is the same request as DataLinkMQTTMemoryHelperImpl.GetGroupId: the pointer Id
            // goes under DataId, with StorageArea M3 and Category MQTT. Keep the two in step so
            // that release reaches the group that allocation returned.
            getGroupParam["DataId"] = param;
            getGroupParam["StorageArea"] = "M3";
            getGroupParam["Category"] = "MQTT";
            ServerClient
                .CreateRequest("/TMMM/GetGroupByKey", getGroupParam)
                .Success(blockObject =>
                {
                    log.Debug("内存管理模块成功获取MQTT内存分组");
                    blockJToken = blockObject as JToken;
                })
                .Error(ex =>
                {
                    log.Error(ex, "内存管理模块未能成功获取MQTT内存分组");
                })
                .Request();
            // The group Id is the Id field of the response; any other outcome leaves null, which
            // FreeMemory treats as no group.
            if (blockJToken == null)
            {
                log.Error("无法获取MQTT内存分组");
            }
            else
            {
                // 获取MQTT分组ID
                result = blockJToken.Value<string>("Id");
            }

            // ---------- 获取完成 ----------
            log.Debug("获取完成");

            // 返回结果
            return result;
        }

        // 清空MQTT内存分组
        public void ClearGroup(string param)
        {
            log.Debug("清空MQTT内存分组...");

            // 调用内存管理模块清空MQTT内存分组
            log.Debug("调用内存管理模块清空MQTT内存分组");
            // param is the group Id string. Whether ClearGroup succeeded does not affect the
            // FreePointer call that follows in FreeMemory.
            ServerClient
                .CreateRequest("/TMMM/ClearGroup", param)
                .Success(_ =>
                {
                    log.Debug("内存管理模块成功清空MQTT内存分组");
                })
                .Error(ex =>
                {
                    log.Error(ex, "内存管理模块未能成功清空MQTT内存分组");
                })
                .Request();

            // ---------- 清空完成 ----------
            log.Debug("清空完成");
        }

    }

}
