/*
 * Fetches a memory group by key through /TMMM/GetGroupByKey, with Category set to "LOC" on a copy
 * of the query, and returns the reply or null. In DataLinkLOCDMemoryHelperImpl.AllocGroup the key
 * is a pointer id passed as DataId with StorageArea, and the returned group's Id becomes the
 * parent of the new group list.
 */
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;

namespace PelmeDor.P600.Service.Impl
{
    [AppService(Name = "DataLinkLOCBMemoryHelper", Type = typeof(IDataLinkLOCBMemoryHelper))]
    public class DataLinkLOCBMemoryHelperImpl : IDataLinkLOCBMemoryHelper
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
        public JToken GetGroup(JToken param)
        {
            log.Debug("获取通道控制器的内存分组...");
            JToken groupJToken = null;
            log.Debug("调用内存管理模块获取通道控制器的内存分组");
            JToken clonedParam = param.DeepClone();
            clonedParam["Category"] = "LOC";
            ServerClient.CreateRequest("/TMMM/GetGroupByKey", clonedParam).Success((groupObject) =>
            {
                log.Debug("内存管理模块成功获取通道控制器的内存分组");
                // A non-JToken reply becomes null here and is then reported like a failed request.
                groupJToken = groupObject as JToken;
            }).Error((ex) =>
            {
                log.Error(ex, "内存管理模块未能成功获取通道控制器的内存分组");
            }).Request();
            if (groupJToken == null)
            {
                log.Error("无法获取通道控制器的内存分组");
            }
            log.Debug("获取完成");
            return groupJToken;
        }
    }
}
