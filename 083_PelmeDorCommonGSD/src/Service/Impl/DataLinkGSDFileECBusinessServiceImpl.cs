/*
 * Adds a list of GSD files through the file service, then asks the event server's cache module to
 * drop the buffer keyed "GSDDeviceList". Dropping it makes the next device-list read rebuild the
 * list instead of serving a copy that lacks the new files. A failed cache delete is only logged,
 * and the add result is still returned.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using NLog;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;

namespace PelmeDor.Common.GSD.Service.Impl
{
    /// <summary>
    /// GSD文件数据链接E业务服务实现类
    /// </summary>
    [AppService(
            Name = "DataLinkGSDFileECBusinessService",
            Type = typeof(IDataLinkGSDFileECBusinessService)
        )]
    public class DataLinkGSDFileECBusinessServiceImpl : IDataLinkGSDFileECBusinessService
    {
        private readonly static Logger log = LogManager.GetCurrentClassLogger();

        #region 变量

        [AppResource]
        public IEventServerClient ServerClient;

        [AppResource("DataLinkGSDFileECService")]
        public IDataLinkGSDFileECService FileService;

        #endregion

        #region IDataLinkGSDFileECBusinessService 成员

        /// <summary>
        /// 添加GSD文件列表
        /// </summary>
        /// <param name="param">GSD文件列表的添加参数</param>
        /// <returns>GSD文件列表的添加结果</returns>
        public JToken AddFileList(JToken param)
        {
            log.Debug("添加GSD文件列表...");

            // The add runs before the cache delete. A read that lands between the two steps can
            // then only re-cache a list that already holds the new files.
            JToken resultJToken = FileService.AddFileList(param);

            log.Debug("调用缓存模块删除GSD缓存");
            ServerClient.CreateRequest("/GSD/Cacher/DeleteBuffer", "GSDDeviceList")
                    .Success(_ =>
                    {
                        log.Debug("缓存模块成功删除GSD缓存");
                    })
                    .Error(ex =>
                    {
                        log.Error(ex, "缓存模块未能成功删除GSD缓存");
                    })
                    .Request();

            log.Debug("添加完成");
            return resultJToken;
        }

        #endregion
    }
}
