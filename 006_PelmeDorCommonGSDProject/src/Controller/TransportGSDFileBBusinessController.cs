/*
 * Exposes GetUnusedFileList under /Business/Project/GSD. It takes no argument and returns the
 * FileService field's JArray unchanged.
 */
using Mimevan.Tools.CSS;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.App.Local;
using PelmeDor.Common.GSD.Project.Service;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.GSD.Project.Controller
{
    /// <summary>
    /// 模块参数传输GSD文件表(B端)业务控制器
    /// </summary>
    [AppController("/Business/Project/GSD", Description = "模块参数传输GSD文件表(B端)业务控制器")]
    public class TransportGSDFileBBusinessController
    {
        /// <summary>
        /// 文件表(B端)业务
        /// </summary>
        [AppResource("Project.TransportGSDFileBBusinessService", Description ="文件表(B端)业务")]
        public ITransportGSDFileBBusinessService FileService;

        /// <summary>
        /// 获取GSD文件表(B端)列表
        /// </summary>
        /// <returns>文件表(B端)列表</returns>
        [AppUri("GetUnusedFileList", Description = "获取GSD文件表(B端)列表")]
        public JArray GetUnusedFileList()
        {
            // The endpoint name says unused files while the descriptions say a file table list;
            // which files are selected is decided entirely inside the service.
            return FileService.GetUnusedFileList();
        }
    }
}
