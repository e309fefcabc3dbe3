/*
 * Deletes a custom channel controller by name by renaming its .xml file under CustomLOCPath to a
 * timestamped .backup copy. DeleteLOC rejects names whose path would leave the folder and does
 * nothing when no file of that name exists. Errors from moving or deleting are caught and logged.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.IO;
using System.Text;
using PelmeDor.P500.Service;

namespace PelmeDor.P500.Service.Impl
{
    /// <summary>
    /// 自定义通道控制器业务服务数据链接服务
    /// </summary>
    [AppService(Name = "DataLinkCustomLOCBService", Type = typeof(IDataLinkCustomLOCBService))]

    public class DataLinkCustomLOCBServiceImpl : IDataLinkCustomLOCBService
    {
        /// <summary>
        /// 日志记录器
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 自定义通道控制器存放路径
        /// </summary>

        [AppResource("CustomLOCPath")]
        public string CustomLOCPath;
        /// <summary>
        /// 删除自定义的通道控制器
        /// </summary>
        /// <param name="param">通道控制器名称</param>
        public void DeleteLOC(string param)
        {
            log.Debug("删除自定义通道控制器...");
            string filename = param + ".xml";
            string filepath = Path.Combine(CustomLOCPath, filename);
            // The folder is not created here; if it is missing, File.Exists below is false and the
            // method only logs.
            if (!IsInsideFolder(CustomLOCPath, filepath))
            {
                log.Error("无效的通道控制器名称：" + param);
                return;
            }
            // A missing file is not treated as an error: the method skips straight to its final
            // log line.
            if (File.Exists(filepath))
            {
                DateTime now = DateTime.Now;
                StringBuilder newFileName = new StringBuilder(param);
                newFileName.Append("_");
                newFileName.Append(now.ToString("yyyyMMddHHmmss"));
                newFileName.Append(".backup");
                string newFileNameString = newFileName.ToString();
                string newFilePath = Path.Combine(CustomLOCPath, newFileNameString);
                if (!IsInsideFolder(CustomLOCPath, newFilePath))
                {
                    log.Error("无效的通道控制器名称：" + param);
                    return;
                }
                if (File.Exists(newFilePath))
                {
                    // A backup from the same second already exists, so the file is deleted without
                    // a new backup, and the existing backup is left as it is.
                    log.Warn("文件备份已存在：" + newFilePath);
                    try
                    {
                        File.Delete(filepath);
                    }
                    catch (Exception ex)
                    {
                        log.Error(ex, "无法删除文件：" + filepath);
                    }
                }
                else
                {
                    try
                    {
                        // The rename is what removes the .xml file, so a failed move leaves the
                        // controller in place.
                        File.Move(filepath, newFilePath);
                    }
                    catch (Exception ex)
                    {
                        log.Error(ex, "无法备份文件：" + filepath);
                    }
                }
            }
            log.Debug("删除完成");
        }

        /// <summary>
        /// 判断路径是否位于指定目录之内
        /// </summary>
        private static bool IsInsideFolder(string folder, string path)
        {
            try
            {
                // An empty folder means the current directory. The appended separator stops a
                // sibling folder that shares the prefix from matching, and any exception counts as
                // outside.
                string root = Path.GetFullPath(string.IsNullOrEmpty(folder) ? "." : folder);
                if (!root.EndsWith(Path.DirectorySeparatorChar.ToString()))
                {
                    root += Path.DirectorySeparatorChar;
                }
                return Path.GetFullPath(path).StartsWith(root, StringComparison.OrdinalIgnoreCase);
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
