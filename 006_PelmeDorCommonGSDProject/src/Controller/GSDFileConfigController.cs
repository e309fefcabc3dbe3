/*
 * Exposes two read-only queries, the GSD text list and the GSD root path, by calling the
 * FileService field with no arguments. It sits under /Config/Project/GSD, so its GetFileList is a
 * different endpoint from the GetFileList of the file controller under /Project/GSD, and it calls
 * a different service interface.
 */
using Mimevan.Tools.CSS;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.App.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.GSD.Project.Service;

namespace PelmeDor.Common.GSD.Project.Controller
{
    /// <summary>
    /// GSD文件配置控制器
    /// </summary>
    [AppController("/Config/Project/GSD", Description = "GSD文件配置控制器")]
    public class GSDFileConfigController
    {
        /// <summary>
        /// GSD文件配置服务
        /// </summary>
        [AppResource("Project.GSDFileConfigService", Description ="GSD文件配置服务")]
        public IGSDFileConfigService FileService;

        /// <summary>
        /// 获取文本列表
        /// </summary>
        /// <returns>GSD文本列表</returns>
        [AppUri("GetFileList", Description = "获取文本列表")]
        public JArray GetFileList()
        {
            return FileService.GetFileList();
        }

        /// <summary>
        /// 获取GSD的完整根目录
        /// </summary>
        /// <returns>GSD的完整根目录</returns>
        [AppUri("GetGSDRootPath", Description = "获取GSD的完整根目录")]
        public string GetGSDRootPath()
        {
            return FileService.GetGSDRootPath();
        }
    }
}
