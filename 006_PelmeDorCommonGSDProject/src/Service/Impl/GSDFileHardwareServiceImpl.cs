/*
 * Loads a GSD file's content by sending its path to the /Hardware/GSD/GetFile request on the event
 * server client. The name is first joined to GSDRootPath and checked to stay inside it. The reply
 * is then tagged with the requested name. Out-of-folder names, request errors and replies that are
 * not a JToken all end in a null result, which is logged but not thrown.
 */
using System;
using System.IO;
using Newtonsoft.Json.Linq;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using NLog;

namespace PelmeDor.Common.GSD.Project.Service.Impl
{
    /// <summary>
    /// GSD数据链路内部引用的硬件配置模块的接口实现
    /// </summary>
    [AppService(Name = "Project.GSDFileHardwareService", Type = typeof(IGSDFileHardwareService))]
    public class GSDFileHardwareServiceImpl : IGSDFileHardwareService
    {
        /// <summary>
        /// 日志
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 事件服务端客户端接口
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;


        /// <summary>
        /// GSD文件文件夹绝对路径
        /// </summary>
        [AppResource("Project.GSDRootPath")]
        public string GSDRootPath;

        /// <summary>
        /// 获取GSD文件内容
        /// </summary>
        public JToken GetFileByName(string param)
        {
            log.Debug("获取项目的GSD文件...");
            var retObject = default(JToken);
            var filePath = Path.Combine(GSDRootPath, param);
            // A path outside the root is logged and yields null rather than an exception.
            if (!IsInsideRoot(GSDRootPath, filePath))
            {
                log.Error("GSD文件不在GSD文件夹内: {0}", param);
                return retObject;
            }

            log.Debug("调用硬件配置模块获取GSD文件");
            ServerClient.CreateRequest("/Hardware/GSD/GetFile", filePath)
            .Success(fileObject =>
            {
                log.Debug("硬件配置模块成功获取GSD文件");
                // retObject is assigned only here, and a reply that is not a JToken becomes null
                // through the as cast.
                retObject = fileObject as JToken;
            })
            .Error(ex =>
            {
                log.Error(ex, "硬件配置模块未能成功获取GSD文件");
            })
            .Request();

            // The null check after Request() relies on the Success callback having run by then. On
            // the error path retObject stays null.
            if (retObject != null)
            {
                // Name holds the caller's relative name, not the full path that was sent to the
                // hardware module.
                retObject["Name"] = param;
            }

            log.Debug("获取完成");
            return retObject;
        }

        /// <summary>
        /// 判断路径是否位于GSD文件夹内
        /// </summary>
        private static bool IsInsideRoot(string rootPath, string filePath)
        {
            // Same containment test as in the path service: the separator is appended so a sibling
            // folder with a longer name does not pass.
            var root = Path.GetFullPath(string.IsNullOrEmpty(rootPath) ? "." : rootPath);
            if (!root.EndsWith(Path.DirectorySeparatorChar.ToString()))
            {
                root += Path.DirectorySeparatorChar;
            }
            var fullPath = Path.GetFullPath(filePath);
            return fullPath.StartsWith(root, StringComparison.OrdinalIgnoreCase);
        }
    }
}
