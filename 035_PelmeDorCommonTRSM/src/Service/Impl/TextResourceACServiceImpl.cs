/*
 * Reads a resource's text back from the .txt file named after its id, using the ResourcePath,
 * optional ProductFamily and Text folder layout that resources are written to. The method returns
 * null when the id or ResourcePath is empty, when the path escapes the Text folder, when the file
 * is missing, or when reading fails. Errors are logged, never thrown.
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
    [AppService(Name = "TextResourceACService", Type = typeof(ITextResourceACService))]
    public class TextResourceACServiceImpl : ITextResourceACService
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
        /// 获取文本资源
        /// </summary>
        /// <param name="param">参数</param>
        /// <returns>资源数据</returns>
        public string GetResource(string param)
        {
            log.Debug("获取文本资源...");
            string result = null;
            // Without an id and ResourcePath, result stays null and no path is built.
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
                // The containment check comes first, so "../x" style ids are refused before any
                // file access.
                if (IsInDirectory(resourceDir, resourceFilePath) && File.Exists(resourceFilePath))
                {
                    try
                    {
                        // An existing but empty file returns "" rather than null, so it stays
                        // distinguishable from a missing one.
                        result = File.ReadAllText(resourceFilePath);
                    }
                    catch (Exception ex)
                    {
                        log.Error(ex, "无法读取文件: Path: " + resourceFilePath);
                    }
                }
            }
            log.Debug("获取完成");
            return result;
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
                // The added separator keeps a sibling folder such as Text2 from counting as Text.
                // Case is ignored, and exceptions give false.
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
