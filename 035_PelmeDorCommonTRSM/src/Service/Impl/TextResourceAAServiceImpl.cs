/*
 * Writes a text resource to a .txt file named after its id, placed in a Text folder under
 * ResourcePath, with an optional ProductFamily subfolder in between. Every failure only logs and
 * returns, so nothing is thrown to the caller. Failures include missing inputs, a directory that
 * cannot be created, a file path that leaves the Text folder, and a failed write. IsInDirectory is
 * the guard that stops ids such as "../x" from writing outside that folder.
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
    [AppService(Name = "TextResourceAAService", Type = typeof(ITextResourceAAService))]
    public class TextResourceAAServiceImpl : ITextResourceAAService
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
        /// 添加文本资源
        /// </summary>
        /// <param name="resourceId">资源Id</param>
        /// <param name="dataStr">资源数据</param>
        public void AddResource(string resourceId, string dataStr)
        {
            log.Debug("添加文本资源...");
            // The id, the data and ResourcePath must all be non-empty. Otherwise nothing is
            // written and only the start and end messages are logged.
            if (!string.IsNullOrEmpty(resourceId) && !string.IsNullOrEmpty(dataStr) && !string.IsNullOrEmpty(ResourcePath))
            {
                string resourcePath = ResourcePath;
                if (!string.IsNullOrEmpty(ProductFamily))
                {
                    resourcePath = Path.Combine(ResourcePath, ProductFamily);
                }
                // With ResourcePath "/data", ProductFamily "pf" and id "abc", the file is
                // /data/pf/Text/abc.txt. With no ProductFamily, it is /data/Text/abc.txt.
                string resourceDir = Path.Combine(resourcePath, "Text");
                if (!Directory.Exists(resourceDir))
                {
                    try
                    {
                        Directory.CreateDirectory(resourceDir);
                    }
                    catch (Exception ex)
                    {
                        log.Error(ex, "无法创建目录: Path: " + resourceDir);
                        log.Debug("添加完成");
                        // Returning early skips the write because the target folder does not
                        // exist.
                        return;
                    }
                }
                string resourceName = resourceId + ".txt";
                string resourceFilePath = Path.Combine(resourceDir, resourceName);
                // An id of "../x" resolves to /data/pf/x.txt. A rooted id replaces the whole path
                // in Path.Combine. Both fail this check and are refused.
                if (!IsInDirectory(resourceDir, resourceFilePath))
                {
                    log.Error("资源文件不在资源目录内: Path: " + resourceFilePath);
                    log.Debug("添加完成");
                    return;
                }
                try
                {
                    // An existing file with the same id is replaced by the new text.
                    File.WriteAllText(resourceFilePath, dataStr);
                }
                catch (Exception ex)
                {
                    log.Error(ex, "无法写入文件: Path: " + resourceFilePath);
                }
            }
            log.Debug("添加完成");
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
                // The trailing separator stops a sibling such as /data/pf/Text2/a.txt from passing
                // as inside /data/pf/Text. The comparison ignores case, and any exception from
                // GetFullPath, such as one for invalid characters, counts as outside.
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
