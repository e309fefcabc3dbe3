/*
 * Returns the list of unused GSD files by passing the call straight to the injected file B
 * service.
 */
using System;
using Newtonsoft.Json.Linq;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;

namespace PelmeDor.Common.GSD.Project.Service.Impl
{
    /// <summary>
    /// 传输自动配置的GSD文件服务实现
    /// </summary>
    [AppService(Name = "Project.TransportGSDFileBBusinessService", Type = typeof(ITransportGSDFileBBusinessService))]
    public class TransportGSDFileBBusinessServiceImpl : ITransportGSDFileBBusinessService
    {
        /// <summary>
        /// 传输自动配置的GSD文件B服务
        /// </summary>
        [AppResource("Project.TransportGSDFileBService")]
        public ITransportGSDFileBService FileService;

        /// <summary>
        /// 获取未使用的文件列表
        /// </summary>
        /// <returns>未使用的文件列表的JSON</returns>
        public JArray GetUnusedFileList()
        {
            // No logging, caching or null handling here; the file service's result, including
            // null, goes back unchanged.
            return FileService.GetUnusedFileList();
        }
    }
}
