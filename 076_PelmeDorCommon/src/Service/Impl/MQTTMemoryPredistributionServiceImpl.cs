/*
 * Reserves memory for an MQTT data link in two requests through the event server client.
 * Predistribution calls AddPointer with ParentId to create a pointer of type MQTT in storage area
 * M3. If an ID is returned, it calls AddGroup to append a group under BlockId whose DataId is that
 * pointer ID. Both requests only log their failures, so nothing is thrown to the caller.
 */
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.App.Local;
using Newtonsoft.Json.Linq;
using Mimevan.Tools.CSS.Local;
using NLog;

namespace PelmeDor.Common.Service.Impl
{
    /// <summary>
    ///     MQTT 数据链路内存预分配任务服务实现
    /// </summary>
    [AppService(Name = "MQTTMemoryPredistributionService", Type = typeof(IMQTTMemoryPredistributionService))]
    public class MQTTMemoryPredistributionServiceImpl : IMQTTMemoryPredistributionService
    {
        // 日志记录器
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        ///     MQTT数据链路内存预分配任务服务对象
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        ///     预分配MQTT内存
        /// </summary>
        /// <param name="param">
        ///     <code>
        ///     {
        ///                         "ParentId":"4d5b0942-a208-4640-8cd7-b73af8b6565e",
        ///                         "BlockId":"abc03231-bc72-4a77-84da-1f33af88fecb"
        ///                      }
        ///    </code>
        /// </param>
        public void Predistribution(JToken param)
        {
            log.Debug("预分配MQTT的内存分组...");
            // 1- 参数分析
            var parentId = param.Value<string>("ParentId");
            // A missing key gives null here, and the null is passed on unchanged: ParentId to
            // AddPointer, BlockId to AddGroup.
            var blockId = param.Value<string>("BlockId");
            // 2- 添加MQTT内存分组
            log.Debug("添加MQTT内存分组指针");
            var pointerId = AddPointer(parentId);
            // A null or empty ID means the pointer request failed or its reply was not a string;
            // the group step is then skipped.
            if (string.IsNullOrEmpty(pointerId))
            {
                log.Error("无法添加MQTT内存分组指针");
            }
            else
            {
                // 3- 添加 MQTT 内存分组
                log.Debug("添加MQTT内存分组");
                JToken request_group = new JObject();
                // AddGroup reads PointerId and ParentId, so the block ID is stored under ParentId
                // and becomes the group's parent.
                request_group["PointerId"] = pointerId;
                request_group["ParentId"] = blockId;
                AddGroup(request_group);
            }

            log.Debug("预分配完成");
        }

        /// <summary>
        ///     添加MQTT指针
        /// </summary>
        /// <returns>返回MQTT内存分组指针ID</returns>
        /// <param name="param">MQTT内存区域ID</param>
        public string AddPointer(string param)
        {
            log.Debug("添加MQTT内存分组指针...");
            // 1- 返回MQTT内存分组指针ID标识
            string PointerId = null;

            // 2- RPC调用内存管理模块添加MQTT的内存分组指针
            log.Debug("调用内存管理模块添加MQTT的内存分组指针");
            JToken request = new JObject();
            request["ParentId"] = param;
            request["StorageArea"] = "M3";
            request["PointerType"] = "MQTT";
            request["OrderNumber"] = 0;
            request["Description"] = "MQTT内存分组指针";
            // The local PointerId is assigned only inside the Success callback. It keeps its
            // initial null when the Error callback runs.
            ServerClient.CreateRequest("/TMMM/AddPointer", request).Success(pointerIdObject =>
            {
                // The reply is converted with as string, so a numeric or object reply leaves the
                // returned ID null.
                log.Debug("内存管理模块成功添加MQTT的内存分组指针");
                //变量返回值
                PointerId = pointerIdObject as string;
            }).Error(ex => { log.Error(ex, "内存管理模块未能成功添加MQTT的内存分组指针"); }).Request();

            // 3- 返回
            log.Debug("添加完成");
            return PointerId;
        }

        /// <summary>
        ///     添加MQTT内存分组
        /// </summary>
        /// <param name="param">MQTT内存分组对象</param>
        public void AddGroup(JToken param)
        {
            log.Debug("添加MQTT的内存分组...");

            // 1- 获取参数
            var pointerId = param.Value<string>("PointerId");
            var parentId = param.Value<string>("ParentId");

            // 2- 调用内存管理模块添加 MQTT 的内存分组
            log.Debug("调用内存管理模块添加MQTT的内存分组");
            JToken memoryParams = new JObject();
            memoryParams["ParentId"] = parentId;
            // Sending the pointer ID as DataId links the appended group to the pointer made by
            // AddPointer.
            memoryParams["DataId"] = pointerId;
            memoryParams["StorageArea"] = "M3";
            memoryParams["Category"] = "MQTT";
            // Size and MinSize are the same value, 8, written as unsigned 64-bit integers.
            memoryParams["Size"] = 8ul;
            memoryParams["MinSize"] = 8ul;
            memoryParams["Description"] = "MQTT内存分组";
            ServerClient.CreateRequest("/TMMM/AppendGroup", memoryParams).Success(_ =>
            {
                log.Debug("内存管理模块成功添加MQTT内存分组");
            }).Error(ex => { log.Error(ex, "内存管理模块未能成功添加MQTT内存分组"); }).Request();

            // 3- 返回
            log.Debug("添加完成");
        }
    }
}
