/*
 * Deletes the .txt file for a resource id from the same ResourcePath, optional ProductFamily and
 * Text folder layout that the writer uses. Missing input, a path outside the Text folder or an
 * absent file leads to no action. A failed delete is only logged, so the caller never sees an
 * error.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.IO;

namespace PelmeDor.Common.TRSM.Service.Impl
{
    /// <summary>
    /// 文本应用服务实现
    /// </summary>
    [AppService(Name = "TextResourceABService", Type = typeof(ITextResourceABService))]
    public class TextResourceABServiceImpl : ITextResourceABService
    {
        /// <summary>
        /// 日志
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();
        
        /// <summary>
        /// 资源路径
        /// </summary>
        [AppResource("ResourcePath")]
        public string ResourcePath;

        /// <summary>
        /// 产品族Id
        /// </summary>
        [AppResource("ProductFamily")]
        public string ProductFamily;
        
        /// <summary>
        /// 删除文本资源
        /// </summary>
        /// <param name="param">参数</param>
        public void DeleteResource(string param)
        {
            log.Debug("删除文本资源...");
            // Both the id and ResourcePath must be non-empty; otherwise the method only logs its
            // start and end.
            if (!string.IsNullOrEmpty(param) && !string.IsNullOrEmpty(ResourcePath))
            {
                string resourcePath = ResourcePath;
                if (!string.IsNullOrEmpty(ProductFamily))
                {
                    resourcePath = Path.Combine(ResourcePath, ProductFamily);
                }
                string resourceDir = Path.Combine(resourcePath, "Text");
                string resourceName = param + ".txt";
                string resourceFilePath = Path.Combine(resourceDir, resourceName);
                // IsInDirectory runs before File.Exists, so an id such as "../x" is refused before
                // the file system is queried. A file that does not exist is skipped silently.
                if (IsInDirectory(resourceDir, resourceFilePath) && File.Exists(resourceFilePath))
                {
                    try
                    {
                        // A locked or protected file leaves the resource in place, and the error
                        // only reaches the log.
                        File.Delete(resourceFilePath);
                    }
                    catch (Exception ex)
                    {
                        log.Error(ex, "无法删除文件: Path: " + resourceFilePath);
                    }
                }
            }
            log.Debug("删除完成");
        }

        /// <summary>
        /// 判断文件路径是否位于目录内
        /// </summary>
        /// <param name="dir">目录</param>
        /// <param name="filePath">文件路径</param>
        /// <returns>是否位于目录内</returns>
        private static bool IsInDirectory(string dir, string filePath)
        {
            try
            {
                // Appending a separator keeps a sibling folder such as Text2 from matching Text.
                // Case is ignored, and an exception from GetFullPath yields false.
                string baseDir = Path.GetFullPath(dir).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
                string fullPath = Path.GetFullPath(filePath);
                return fullPath.StartsWith(baseDir, StringComparison.OrdinalIgnoreCase);
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
