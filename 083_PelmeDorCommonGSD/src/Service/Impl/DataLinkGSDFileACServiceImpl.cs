/*
 * Removes an installed GSD file by moving it into the root folder's BackUp directory rather than
 * erasing it. DeleteFile joins the given file name to GSDRootPath. GetDeleteTarget writes a BackUp
 * section naming that file as Source and a timestamped file in BackUp as To. Delete hands the
 * context to the file backup service's BackUp, which performs the move.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.IO;
using System.Text;

namespace PelmeDor.Common.GSD.Service.Impl
{
    [AppService(Name = "DataLinkGSDFileACService", Type = typeof(IDataLinkGSDFileACService))]
    public class DataLinkGSDFileACServiceImpl : IDataLinkGSDFileACService
    {
        [AppResource("GSDRootPath")]
        public string GSDRootPath;

        [AppResource("DataLinkGSDFileAAService")]
        public IDataLinkGSDFileAAService FileService;

        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 删除GSD文件，将文件移动到备份目录
        /// </summary>
        /// <param name="param">GSD文件名（String类型）</param>
        public void DeleteFile(string param)
        {
            log.Debug("删除GSD文件...");

            JToken contextJToken = new JObject();

            // GSD文件路径
            string filePath = Path.Combine(GSDRootPath, param);

            // The parameter is a bare file name; for dev.xml and root R, FilePath is R\dev.xml.
            contextJToken["FilePath"] = filePath;

            // 获取GSD文件备份目标
            GetDeleteTarget(contextJToken);

            // 删除GSD文件
            Delete(contextJToken);

            log.Debug("删除完成");
        }

        /// <summary>
        /// 获取GSD文件删除目标
        /// </summary>
        /// <param name="contextJToken">上下文数据（JSON输入输出参数）</param>
        private void GetDeleteTarget(JToken contextJToken)
        {
            log.Debug("获取GSD文件删除目标...");

            string filePath = contextJToken.Value<string>("FilePath");
            // Unlike the install-time backup, the target is built whether or not the file exists;
            // BackUp later logs a missing source and moves nothing.
            if (!string.IsNullOrEmpty(filePath))
            {
                // 文件名
                string fileName = Path.GetFileNameWithoutExtension(filePath);

                string backUpPath = Path.Combine(GSDRootPath, "BackUp");
                DateTime now = DateTime.Now;
                StringBuilder sb = new StringBuilder(fileName);
                sb.Append(now.ToString("yyyyMMddHHmmss"));
                // Same naming as the install-time backup: dev.xml becomes dev, then the 14-digit
                // local time stamp, then .backup.
                sb.Append(".backup");
                string backUpFileName = sb.ToString();
                string backUpTo = Path.Combine(backUpPath, backUpFileName);

                JToken backUpJToken = new JObject();
                backUpJToken["Path"] = backUpPath;
                backUpJToken["Source"] = filePath;
                backUpJToken["To"] = backUpTo;

                contextJToken["BackUp"] = backUpJToken;
            }

            log.Debug("获取完成");
        }

        /// <summary>
        /// 删除GSD文件
        /// </summary>
        /// <param name="contextJToken">上下文数据（JSON数据）</param>
        public void Delete(JToken contextJToken)
        {
            // Every effect, including folder creation and replacing a backup from the same second,
            // comes from BackUp.
            log.Debug("删除GSD文件...");

            // 备份
            FileService.BackUp(contextJToken);

            log.Debug("删除完成");
        }
    }
}
