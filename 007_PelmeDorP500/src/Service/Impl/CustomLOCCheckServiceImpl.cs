/*
 * Answers whether a custom channel controller name is already taken by looking for a same-named
 * .xml file in the CustomLOCPath folder. CheckRepeat first makes sure the folder exists. It then
 * builds the file path from the name and uses IsInsideFolder to reject any name whose full path
 * would leave the folder. Only then does it test whether the file exists.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.IO;

namespace PelmeDor.P500.Service.Impl
{
    /// <summary>
    /// 自定义通道控制器业务服务数据检查服务
    /// </summary>
    [AppService(Name = "CustomLOCCheckService", Type = typeof(ICustomLOCCheckService))]

    public class CustomLOCCheckServiceImpl : ICustomLOCCheckService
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
        /// 检查通道控制器名称是否重复
        /// </summary>
        /// <param name="param">需要检查的通道控制器名称</param>
        /// <returns>true/false（通道控制器名称重复/未重复）</returns>
        public bool CheckRepeat(string param)
        {
            log.Debug("检查通道控制器名称是否重复...");
            bool rs = false;
            // Creating the folder is best effort: a failure is logged and the check goes on, and
            // File.Exists then simply reports false.
            if (!Directory.Exists(CustomLOCPath))
            {
                try
                {
                    Directory.CreateDirectory(CustomLOCPath);
                }
                catch (Exception ex)
                {
                    log.Error(ex, "无法创建目录：" + CustomLOCPath);
                }
            }
            string filename = param + ".xml";
            string filepath = Path.Combine(CustomLOCPath, filename);
            // A name such as "..\x" or an absolute path resolves outside the folder; it is logged
            // and answered with false, the same value as a free name.
            if (!IsInsideFolder(CustomLOCPath, filepath))
            {
                log.Error("无效的通道控制器名称：" + param);
                return rs;
            }
            rs = File.Exists(filepath);
            log.Debug("检查完成");
            return rs;
        }

        /// <summary>
        /// 判断路径是否位于指定目录之内
        /// </summary>
        private static bool IsInsideFolder(string folder, string path)
        {
            try
            {
                // An empty folder means the current directory. Any exception during path
                // resolution, such as one caused by invalid characters, makes the path count as
                // outside.
                string root = Path.GetFullPath(string.IsNullOrEmpty(folder) ? "." : folder);
                if (!root.EndsWith(Path.DirectorySeparatorChar.ToString()))
                {
                    // The trailing separator keeps a sibling such as C:\Data\LOC2\a.xml from
                    // passing as inside C:\Data\LOC.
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
