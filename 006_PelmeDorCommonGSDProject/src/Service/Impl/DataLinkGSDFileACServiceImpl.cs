/*
 * Removes a project GSD file by moving it into a timestamped backup rather than deleting it.
 * DeleteFileByName puts the GSD root and the full file path into a context. GetDeleteTarget adds a
 * "BackUp" entry in the same Path/Source/To shape that FileService.GetBackUpTarget produces.
 * Delete then hands the context to FileService.BackUp, which performs the move. If the file does
 * not exist, BackUp has nothing to move.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.IO;
using System.Text;

namespace PelmeDor.Common.GSD.Project.Service.Impl
{
    [AppService(Name = "Project.DataLinkGSDFileACService", Type = typeof(IDataLinkGSDFileACService))]
    public class DataLinkGSDFileACServiceImpl : IDataLinkGSDFileACService
    {
        [AppResource]
        public IEventServerClient ServerClient;

        [AppResource("Project.GSDRootPath")]
        public string GSDRootPath;

        [AppResource("Project.DataLinkGSDFileAAService")]
        public IDataLinkGSDFileAAService FileService;

        #region IDataLinkGSDFileACService 成员实现

        public void DeleteFileByName(string param)
        {
            log.Debug("删除GSD文件...");

            // param is a file name relative to GSDRootPath. If param is a rooted path,
            // Path.Combine returns param unchanged.
            var gsdFilePath = Path.Combine(GSDRootPath, param);

            var contextJToken = new JObject();
            contextJToken["GSDRootPath"] = GSDRootPath;
            contextJToken["FilePath"] = gsdFilePath;

            GetDeleteTarget(contextJToken);

            Delete(contextJToken);

            log.Debug("删除完成");
        }
        #endregion

        #region DeleteFileByName 子方法

        /// <summary>
        /// Uses the same naming as the backup-target stage: "dev.xml" becomes root\BackUp\dev +
        /// stamp + ".backup". Unlike that stage, it does not check here that the file exists;
        /// BackUp checks the source itself.
        /// </summary>
        private void GetDeleteTarget(JToken contextJToken)
        {
            log.Debug("获取GSD文件删除目标...");

            var gsdRootPath = contextJToken.Value<string>("GSDRootPath");
            if (!string.IsNullOrEmpty(gsdRootPath))
            {
                var gsdFilePath = contextJToken.Value<string>("FilePath");
                if (!string.IsNullOrEmpty(gsdFilePath))
                {
                    var backUpPath = Path.Combine(gsdRootPath, "BackUp");

                    var backUpFileName = Path.GetFileNameWithoutExtension(gsdFilePath);
                    var now = DateTime.Now;
                    var stringBuilder = new StringBuilder(backUpFileName);
                    stringBuilder.Append(now.ToString("yyyyMMddHHmmss"));
                    stringBuilder.Append(".backup");
                    backUpFileName = stringBuilder.ToString();

                    var backUpFilePath = Path.Combine(backUpPath, backUpFileName);

                    var gsdBackUpTargetJObject = new JObject();
                    gsdBackUpTargetJObject["Path"] = backUpPath;
                    gsdBackUpTargetJObject["Source"] = gsdFilePath;
                    gsdBackUpTargetJObject["To"] = backUpFilePath;

                    contextJToken["BackUp"] = gsdBackUpTargetJObject;
                }
            }

            log.Debug("获取完成");
        }

        /// <summary>
        /// Relies on the context already holding "BackUp". Without it, FileService.BackUp does
        /// nothing.
        /// </summary>
        public void Delete(JToken contextJToken)
        {
            log.Debug("删除GSD文件...");

            FileService.BackUp(contextJToken);

            log.Debug("删除完成");
        }
        #endregion

        static private NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();
    }
}
