/*
 * Resolves a GSD file name against the configured root folder and returns the combined path
 * without checking that the file exists.
 */
using System.IO;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using NLog;

namespace PelmeDor.Common.GSD.Service.Impl
{
    [AppService(Name = "GSDFileACHardwareService", Type = typeof(IGSDFileACHardwareService))]
    public class GSDFileACHardwareServiceImpl : IGSDFileACHardwareService
    {
        [AppResource("GSDRootPath")]
        public string GSDRootPath;

        public string GetFilePath(string param)
        {
            log.Debug("获取GSD文件路径...");

            string path = null;

            // If param is already an absolute path, Path.Combine returns it unchanged and the root
            // is dropped.
            path = Path.Combine(GSDRootPath, param);

            log.Debug("获取完成");
            return path;
        }

        private static Logger log = LogManager.GetCurrentClassLogger();
    }
}
