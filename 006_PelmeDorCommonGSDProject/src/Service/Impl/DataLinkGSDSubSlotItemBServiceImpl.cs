/*
 * Removes every GSD sub-slot item under a parent Id with a single event server request and passes
 * the Id on unchanged. Success and failure are only logged.
 */
using System;
using NLog;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.App.Local;
using Newtonsoft.Json.Linq;
using Mimevan.Tools.CSS.Local;

namespace PelmeDor.Common.GSD.Project.Service.Impl
{
    /// <summary>
    /// GSD子插槽服务实现类B
    /// </summary>
    [AppService(Name = "Project.DataLinkGSDSubSlotItemBService",
        Type = typeof(IDataLinkGSDSubSlotItemBService))]
    public class DataLinkGSDSubSlotItemBServiceImpl : IDataLinkGSDSubSlotItemBService
    {
        /// <summary>
        /// 全局日志
        /// </summary>
        static private Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// (公共部分)事件服务端客户端
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// 根据父级Id删除GSD子插槽项列表
        /// </summary>
        /// <param name="param">父级Id</param>
        /// <exception cref="ArgumentException">参数错误异常</exception>
        /// <exception cref="InvalidOperationException">调用失败异常</exception>
        public void DeleteItemList(string param)
        {
            log.Debug("删除GSD子插槽项列表...");

            {
                log.Debug("调用数据库模块删除GSD子插槽项列表");
                // Unlike the assign and value deletions, no item list is fetched first and no
                // per-item text references are removed. The whole list goes in one request.
                ServerClient.CreateRequest("/Project/GSD/Sub/Slot/DeleteItemList", param)
                    .Success(_ =>
                    {
                        log.Debug("数据库模块成功删除GSD子插槽项列表");
                    }).Error(ex =>
                    {
                        log.Error(ex, "数据库模块未能成功删除GSD子插槽项列表");
                    }).Request();
            }

            log.Debug("删除完成");

        }
    }
}
