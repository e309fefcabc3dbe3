/*
 * Deletes GSD files through the injected file service, then asks the cache module to drop the
 * entry keyed GSDDeviceList.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;

namespace PelmeDor.Common.GSD.Service.Impl
{
    [AppService(Name = "DataLinkGSDFileEDBusinessService", Type = typeof(IDataLinkGSDFileEDBusinessService))]
    public class DataLinkGSDFileEDBusinessServiceImpl : IDataLinkGSDFileEDBusinessService
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;
        [AppResource("DataLinkGSDFileEDService")]
        public IDataLinkGSDFileEDService FileService;

        /// <summary>
        /// The cache request is sent after FileService returns, whatever it returned; a cache
        /// failure is only logged and the file service's result is still passed back unchanged.
        /// </summary>
        public JToken DeleteFileList(JToken param)
        {
            log.Debug("删除GSD文件列表...");
            JToken deleteFileListParam = FileService.DeleteFileList(param);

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
            log.Debug("删除完成");
            return deleteFileListParam;
        }
    }
}
