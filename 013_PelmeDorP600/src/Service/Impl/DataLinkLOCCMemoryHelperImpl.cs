/*
 * Sends the given param unchanged to /TMMM/AllocPointer and only logs whether it succeeded.
 * DataLinkLOCDMemoryHelperImpl.AllocGroup calls it with PointerId and DataId, and only after both
 * the free pointer and its group were found.
 */
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;

namespace PelmeDor.P600.Service.Impl
{

    [AppService(Name = "DataLinkLOCCMemoryHelper", Type = typeof(IDataLinkLOCCMemoryHelper))]
    public class DataLinkLOCCMemoryHelperImpl : IDataLinkLOCCMemoryHelper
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

        public void AllocPointer(JToken param)
        {
            log.Debug("分配通道控制器的内存分组指针...");
            log.Debug("调用内存管理模块分配通道控制器的内存分组指针");
            // Unlike the lookups, no PointerType is added and the caller's object is sent as is;
            // errors are not reported back.
            ServerClient.CreateRequest("/TMMM/AllocPointer", param).Success((_) =>
            {
                log.Debug("内存管理模块成功分配通道控制器的内存分组指针");
            }).Error((ex) =>
            {
                log.Error(ex, "内存管理模块未能成功分配通道控制器的内存分组指针");
            }).Request();
            log.Debug("分配完成");
        }
    }
}
