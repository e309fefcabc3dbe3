/*
 * Resolves a GSD file name to a path under the configured GSDRootPath. Any name that would point
 * outside that folder is rejected by throwing ArgumentException.
 */
using System;
using Newtonsoft.Json.Linq;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using NLog;
using System.IO;

namespace PelmeDor.Common.GSD.Project.Service.Impl
{
    /// <summary>
    /// GSD数据链路内部引用的硬件配置模块的接口实现
    /// </summary>
    [AppService(Name = "Project.GSDFileAHardwareService", Type = typeof(IGSDFileAHardwareService))]
    public class GSDFileAHardwareServiceImpl : IGSDFileAHardwareService
    {
        /// <summary>
        /// GSD文件文件夹绝对路径
        /// </summary>
        [AppResource("Project.GSDRootPath")]
        public string GSDRootPath;

        /// <summary>
        /// 获取GSD文件路径
        /// </summary>
        public string GetFilePathByName(string param)
        {
            var filePath = Path.Combine(GSDRootPath, param);
            // Example: root /gsd with ../x resolves to /x, which fails the prefix test and throws.
            if (!IsInsideRoot(GSDRootPath, filePath))
            {
                throw new ArgumentException("GSD文件不在GSD文件夹内", nameof(param));
            }
            return filePath;
        }

        /// <summary>
        /// 判断路径是否位于GSD文件夹内
        /// </summary>
        private static bool IsInsideRoot(string rootPath, string filePath)
        {
            var root = Path.GetFullPath(string.IsNullOrEmpty(rootPath) ? "." : rootPath);
            // Appending the separator stops a sibling such as /gsd2/a from passing the prefix test
            // for root /gsd.
            if (!root.EndsWith(Path.DirectorySeparatorChar.ToString()))
            {
                root += Path.DirectorySeparatorChar;
            }
            var fullPath = Path.GetFullPath(filePath);
            // The comparison ignores case, and an empty root is taken as the current directory.
            return fullPath.StartsWith(root, StringComparison.OrdinalIgnoreCase);
        }
    }
}
