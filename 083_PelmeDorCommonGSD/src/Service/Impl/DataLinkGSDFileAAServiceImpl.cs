/*
 * Plans and then performs the move of an already installed GSD file into a BackUp folder, working
 * on a shared context JSON object. GetBackUpTarget reads the Install section (Path and To) that an
 * earlier step put into the context. When the installed file exists, it adds a BackUp section with
 * Path, Source and To. BackUp reads that section, creates the folder if needed, clears an old file
 * at the target and moves the source there. GetBackUpTarget must run first, otherwise BackUp finds
 * no section and does nothing.
 */
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using Mimevan.Tools.App.Local;
using System;
using NLog;
using System.IO;
using System.Text;

namespace PelmeDor.Common.GSD.Service.Impl
{
    [AppService(Name = "DataLinkGSDFileAAService", Type = typeof(IDataLinkGSDFileAAService))]
    public class DataLinkGSDFileAAServiceImpl : IDataLinkGSDFileAAService
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 获取备份目标
        /// </summary>
        /// <param name="contextJToken">上下文数据（JSON数据）</param>
        public void GetBackUpTarget(JToken contextJToken)
        {
            log.Debug("获取GSD文件备份目标...");

            JToken installJToken = contextJToken["Install"];
            if (installJToken != null)
            {
                string installToPath = installJToken.Value<string>("To");
                if (!string.IsNullOrEmpty(installToPath))
                {
                    // No BackUp section is written when nothing is installed yet, so the later
                    // BackUp call becomes a no-op.
                    if (!File.Exists(installToPath))
                    {
                        log.Debug("GSD文件安装目标不存在，不需要备份");
                    }
                    else
                    {
                        string installPath = installJToken.Value<string>("Path");
                        if (!string.IsNullOrEmpty(installPath))
                        {
                            // The backup folder sits inside the install folder, so for an install
                            // Path R the folder is R\BackUp.
                            string backUpPath = Path.Combine(installPath, "BackUp");

                            string fileName = Path.GetFileNameWithoutExtension(installToPath);

                            DateTime now = DateTime.Now;
                            StringBuilder sb = new StringBuilder(fileName);
                            // Name example: for a To ending in dev.xml the result is dev, then the
                            // 14 digits of the current local time, then .backup, with no
                            // separator; two backups in the same second get the same name.
                            sb.Append(now.ToString("yyyyMMddHHmmss"));
                            sb.Append(".backup");

                            string backUpFileName = sb.ToString();
                            string backUpTo = Path.Combine(backUpPath, backUpFileName);

                            JToken backUpJToken = new JObject();
                            backUpJToken["Path"] = backUpPath;
                            backUpJToken["Source"] = installToPath;
                            backUpJToken["To"] = backUpTo;

                            contextJToken["BackUp"] = backUpJToken;
                        }
                    }
                }
            }

            log.Debug("获取完成");
        }

        public void BackUp(JToken contextJToken)
        {
            log.Debug("备份GSD文件...");

            JToken backUpJToken = contextJToken["BackUp"];
            if (backUpJToken != null)
            {
                string path = backUpJToken.Value<string>("Path");

                // 检测备份目录是否存在，如果不存在，则创建
                bool pathReady = true;
                if (!Directory.Exists(path))
                {
                    try
                    {
                        Directory.CreateDirectory(path);
                    }
                    catch (Exception ex)
                    {
                        log.Error(ex, "无法创建GSD备份目录: Path: {0}", path);
                        // A folder that cannot be created stops the move; the error is only
                        // logged.
                        pathReady = false;
                    }
                }

                if (pathReady)
                {
                    string backUpTo = backUpJToken.Value<string>("To");

                    // 如果GSD文件备份目标已存在，则尝试删除
                    if (File.Exists(backUpTo))
                    {
                        // File.Move fails when the destination exists, so an earlier backup from
                        // the same second is removed first; if that delete fails, the move below
                        // also fails and is logged.
                        try
                        {
                            File.Delete(backUpTo);
                        }
                        catch (Exception ex)
                        {
                            log.Error(ex, "无法删除已存在的GSD备份文件: Path: {0}", backUpTo);
                        }
                    }

                    string backUpSource = backUpJToken.Value<string>("Source");

                    if (!File.Exists(backUpSource))
                    {
                        log.Debug("需要备份的GSD文件不存在");
                    }
                    else
                    {
                        // 移动GSD文件到备份目录
                        try
                        {
                            File.Move(backUpSource, backUpTo);
                        }
                        catch (Exception ex)
                        {
                            log.Error(ex, "无法备份GSD文件: Source: {0} To: {1}", backUpSource, backUpTo);
                        }
                    }
                }
            }

            log.Debug("备份完成");
        }
    }
}
