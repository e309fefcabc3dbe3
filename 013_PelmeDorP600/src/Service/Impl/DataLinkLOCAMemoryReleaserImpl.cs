/*
 * Finds the pointer already tied to a data id through the event server's /TMMM/GetPointerByDataId
 * request, with PointerType set to "LOC", and returns the reply or null.
 * DataLinkLOCEMemoryReleaserImpl.FreeGroup calls it first with its own param and stops when it
 * gets null.
 */
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;

namespace PelmeDor.P600.Service.Impl
{

    [AppService(Name = "DataLinkLOCAMemoryReleaser", Type = typeof(IDataLinkLOCAMemoryReleaser))]
    public class DataLinkLOCAMemoryReleaserImpl : IDataLinkLOCAMemoryReleaser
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

        public JToken GetPointer(JToken param)
        {
            log.Debug("获取通道控制器的内存分组指针...");
            JToken pointerJToken = null;
            log.Debug("调用内存管理模块获取通道控制器的内存分组指针");
            // Cloning keeps PointerType out of the caller's object, which FreeGroup passes
            // straight through.
            JToken clonedParam = param.DeepClone();
            clonedParam["PointerType"] = "LOC";
            ServerClient.CreateRequest("/TMMM/GetPointerByDataId", clonedParam).Success((pointerObject) =>
            {
                log.Debug("内存管理模块成功获取通道控制器的内存分组指针");
                pointerJToken = pointerObject as JToken;
            }).Error((ex) =>
            {
                log.Error(ex, "内存管理模块未能成功获取通道控制器的内存分组指针");
            }).Request();
            // Covers both a logged request error and a reply that the as cast turned into null.
            if (pointerJToken == null)
            {
                log.Error("无法获取通道控制器的内存分组指针");
            }
            log.Debug("获取完成");
            return pointerJToken;
        }
    }
}
