/*
 * Loads a GSD file by its name from the GSDRootPath folder. The name is joined to that root and
 * the file must exist; the GSDFileAHardwareService resource then reads it, and the result is
 * tagged with the requested name. An empty name or a missing file yields null instead of an
 * exception.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using NLog;
using Newtonsoft.Json.Linq;
using System;
using System.IO;

namespace PelmeDor.Common.GSD.Service.Impl
{
    [AppService(Name = "GSDFileABHardwareService", Type = typeof(IGSDFileABHardwareService))]
    public class GSDFileABHardwareServiceImpl : IGSDFileABHardwareService
    {
        [AppResource("GSDRootPath")]
        public String GSDRootPath;

        [AppResource("GSDFileAHardwareService")]
        public IGSDFileAHardwareService FileService;

        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 获取指定的DataSource
        /// </summary>
        public JToken GetFileByName(String param)
        {
            log.Debug("获取GSD文件...");
            JToken file = null;
            // A null or empty name is skipped without any log entry, so null is returned and the
            // service is never called.
            if (String.IsNullOrEmpty(param))
            {
            }
            else
            {
                // If the name is already an absolute path, Path.Combine returns it unchanged and
                // GSDRootPath plays no part.
                String path = Path.Combine(GSDRootPath, param);
                if(!File.Exists(path))
                {
                    log.Error("无法获取指定的GSD文件: Path: {0}", path);
                }
                else
                {
                    file = FileService.GetFile(path);
                    if (file != null)
                        file["Name"] = param;
                }
            }
            log.Debug("获取完成");
            return file;
        }
    }
}
