/*
 * Looks up a free pointer through the event server's /TMMM/GetFreePointer request, with
 * PointerType set to "LOC", and returns the reply or null. DataLinkLOCDMemoryHelperImpl.AllocGroup
 * calls it first, passing ParentId and StorageArea.
 */
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;

namespace PelmeDor.P600.Service.Impl
{

    [AppService(Name = "DataLinkLOCAMemoryHelper", Type = typeof(IDataLinkLOCAMemoryHelper))]
    public class DataLinkLOCAMemoryHelperImpl : IDataLinkLOCAMemoryHelper
    {

        /// <summary>
        /// 日志工具
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 事件服务器客户端
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        public JToken GetFreePointer(JToken param)
        {
            log.Debug("获取可用的通道控制器内存分组指针...");
            JToken pointerJToken = null;
            log.Debug("调用内存管理模块获取可用的通道控制器内存分组指针");
            // DeepClone lets PointerType be added without writing it into the caller's param
            // object.
            JToken clonedParam = param.DeepClone();
            clonedParam["PointerType"] = "LOC";
            ServerClient.CreateRequest("/TMMM/GetFreePointer", clonedParam).Success((pointerObject) =>
            {
                log.Debug("内存管理模块成功获取可用的通道控制器内存分组指针");
                // A reply that is not a JToken becomes null through the as cast, and is then
                // handled like a failed lookup.
                pointerJToken = pointerObject as JToken;
            }).Error((ex) =>
            {
                log.Error(ex, "内存管理模块未能成功获取可用的通道控制器内存分组指针");
            }).Request();
            // Null here covers both a logged request error and a non-JToken reply; the caller gets
            // null and must check it.
            if (pointerJToken == null)
            {
                log.Error("无法获取可用的通道控制器内存分组指针");
            }
            log.Debug("获取完成");
            return pointerJToken;
        }
    }
}
