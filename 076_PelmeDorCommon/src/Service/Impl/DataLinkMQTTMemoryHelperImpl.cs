/*
 * Reserves a memory group for an MQTT entry through three memory-management requests made in
 * order. AllocMemory takes a free pointer for the parent from /TMMM/GetFreePointer and binds that
 * pointer to the entry's Id with /TMMM/AllocPointer. It then reads the group keyed by the pointer
 * Id from /TMMM/GetGroupByKey. Each step turns a failure into a logged error and a null or false
 * result, so AllocMemory returns either the group Id or null. The step methods are public, but
 * AllocPointer and GetGroupId expect a pointer Id such as GetFreePointerId returns.
 */
using Newtonsoft.Json.Linq;
using NLog;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;

namespace PelmeDor.Common.Service.Impl
{

    [AppService(Name = "DataLinkMQTTMemoryHelper", Type = typeof(IDataLinkMQTTMemoryHelper))]
    public class DataLinkMQTTMemoryHelperImpl : IDataLinkMQTTMemoryHelper
    {

        // ---------- 交互对象定义 ----------

        // 服务客户端 - 事件服务端
        [AppResource]
        public IEventServerClient ServerClient;

        // ---------- 字段定义 ----------

        // 日志实体对象
        private static Logger log = LogManager.GetCurrentClassLogger();

        // ---------- 方法定义 ----------

        // 分配MQTT内存分组
        public string AllocMemory(JToken param)
        {
            log.Debug("分配MQTT内存分组...");

            // 创建返回值
            string result = null;

            // 校验参数
            string parentId = param.Value<string>("ParentId");
            // ParentId is sent to GetFreePointerId, and MQTTId becomes the DataId bound to the
            // pointer.
            string mqttId = param.Value<string>("MQTTId");

            // 调用获取可用的MQTT内存分组指针ID
            log.Debug("获取可用的MQTT内存分组指针ID");
            string pointerId = GetFreePointerId(parentId);
            // A null or empty result stops the chain here: no pointer is bound and null is
            // returned.
            if (string.IsNullOrEmpty(pointerId))
            {
                log.Error("无法获取可用的MQTT内存分组指针ID");
            }
            else
            {
                // 调用分配MQTT内存分组指针
                log.Debug("分配MQTT内存分组指针");
                JToken allocPointerParam = new JObject();
                allocPointerParam["PointerId"] = pointerId;
                allocPointerParam["DataId"] = mqttId;
                // Step 2 binds the pointer to the entry through DataId. The group is looked up by
                // pointer Id afterwards, so this order must stay. A failed bind is logged,
                // and no group Id is returned.
                if (!AllocPointer(allocPointerParam))
                {
                    log.Error("无法分配MQTT内存分组指针");
                }
                else
                {
                    // 调用获取MQTT内存分组ID
                    log.Debug("获取MQTT内存分组ID");
                    // Example: pointer Id "p1" bound to entry "m1" leads to GetGroupByKey with
                    // DataId "p1". The group's Id becomes the result, or null if that lookup fails
                    // after the pointer has already been bound.
                    result = GetGroupId(pointerId);
                }
            }

            // ---------- 分配完成 ----------
            log.Debug("分配完成");

            // 返回结果
            return result;
        }

        // 获取可用的MQTT内存分组指针ID
        public string GetFreePointerId(string param)
        {
            log.Debug("获取可用的MQTT内存分组指针ID...");

            // 创建返回值
            string result = null;

            // 调用内存管理模块获取可用的MQTT内存分组指针
            log.Debug("调用内存管理模块获取可用的MQTT内存分组指针");
            JToken pointerJToken = null;
            JToken getFreePointerParam = new JObject();
            getFreePointerParam["ParentId"] = param;
            // StorageArea and PointerType are fixed, so this helper only ever asks for M3 pointers
            // of type MQTT.
            getFreePointerParam["StorageArea"] = "M3";
            getFreePointerParam["PointerType"] = "MQTT";
            ServerClient
                .CreateRequest("/TMMM/GetFreePointer", getFreePointerParam)
                .Success(pointerObject =>
                {
                    log.Debug("内存管理模块成功获取可用的MQTT内存分组指针");
                    pointerJToken = pointerObject as JToken;
                })
                .Error(ex =>
                {
                    log.Error(ex, "内存管理模块未能成功获取可用的MQTT内存分组指针");
                })
                .Request();
            // The result is the Id field of the pointer; a pointer without an Id also gives null.
            if (pointerJToken == null)
            {
                log.Error("无法获取可用的MQTT内存分组指针");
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
      
        // 分配MQTT内存分组指针
        public bool AllocPointer(JToken param)
        {
            log.Debug("分配MQTT内存分组指针...");

            // 调用内存管理模块分配MQTT内存分组指针
            log.Debug("调用内存管理模块分配MQTT内存分组指针");
            // allocated becomes true only in the Success callback. The response body is ignored,
            // and any other outcome returns false.
            bool allocated = false;
            ServerClient
                .CreateRequest("/TMMM/AllocPointer", param)
                .Success(_ =>
                {
                    log.Debug("内存管理模块成功分配MQTT内存分组指针");
                    allocated = true;
                })
                .Error(ex =>
                {
                    log.Error(ex, "内存管理模块未能成功分配MQTT内存分组指针");
                })
                .Request();

            // ---------- 分配完成 ----------
            log.Debug("分配完成");
            return allocated;
        }
        
        // 获取MQTT内存分组ID
        public string GetGroupId(string param)
        {
            log.Debug("获取MQTT内存分组ID...");

            // 创建返回值
            string result = null;

            // 调用内存管理模块获取MQTT内存分组指针的MQTT分组
            log.Debug("调用内存管理模块获取MQTT内存分组");
            JToken blockJToken = null;
            JToken getGroupParam = new JObject();
            // The group is keyed by the pointer Id under DataId, with Category instead of
            // PointerType. DataLinkMQTTMemoryReleaserImpl.GetGroupId sends the same request, so
            // both must stay in step to reach the same group.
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
            if (blockJToken == null)
            {
                log.Error("无法获取MQTT内存分组");
            }
            else
            {
                // 获取分组ID
                result = blockJToken.Value<string>("Id");
            }

            // ---------- 获取完成 ----------
            log.Debug("获取完成");

            // 返回结果
            return result;
        }        
        
    }

}
