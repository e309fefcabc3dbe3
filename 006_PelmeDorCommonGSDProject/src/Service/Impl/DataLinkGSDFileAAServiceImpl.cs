/*
 * Plans and performs the backup of a project GSD file through a shared JSON context.
 * GetBackUpTarget reads the context's "Install" entry (root "Path" and target "To"). Only when
 * that target file already exists does it write a "BackUp" entry holding the backup folder, the
 * source file and a timestamped destination. BackUp later reads only the "BackUp" entry and moves
 * the source into the backup folder. This means GetBackUpTarget, or any other code that writes
 * "BackUp" in the same shape, must run before BackUp.
 */
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.IO;
using System.Text;

namespace PelmeDor.Common.GSD.Project.Service.Impl
{
    [AppService(Name = "Project.DataLinkGSDFileAAService", Type = typeof(IDataLinkGSDFileAAService))]
    public class DataLinkGSDFileAAServiceImpl : IDataLinkGSDFileAAService
    {
        #region IDataLinkGSDFileAAService 成员实现

        /// <summary>
        /// If "Install", its "To" or its "Path" is missing or empty, the context is left unchanged,
        /// so a later BackUp call does nothing.
        /// </summary>
        public void GetBackUpTarget(JToken contextJToken)
        {
            log.Debug("获取GSD文件备份目标...");

            var backUpTargetJToken = contextJToken["Install"];
            if (backUpTargetJToken != null)
            {
                var targetPath = backUpTargetJToken.Value<string>("To");
                if (!string.IsNullOrEmpty(targetPath))
                {
                    if (!File.Exists(targetPath))
                    {
                        log.Debug("GSD文件安装目标不存在，不需要备份");
                    }
                    else
                    {
                        var gsdRootPath = backUpTargetJToken.Value<string>("Path");
                        if (!string.IsNullOrEmpty(gsdRootPath))
                        {
                            // Backups go into a "BackUp" subfolder of the GSD root given by the
                            // install entry.
                            var backUpPath = Path.Combine(gsdRootPath, "BackUp");

                            // The backup name is the target's name without its extension, followed
                            // by the 14-digit local time stamp, followed by ".backup". For
                            // example, ".../dev.xml" becomes "dev" + stamp + ".backup". Two
                            // backups of the same file within one second therefore get the same
                            // name.
                            var backUpFileName = Path.GetFileNameWithoutExtension(targetPath);
                            var now = DateTime.Now;
                            var stringBuilder = new StringBuilder(backUpFileName);
                            stringBuilder.Append(now.ToString("yyyyMMddHHmmss"));
                            stringBuilder.Append(".backup");
                            backUpFileName = stringBuilder.ToString();

                            var backUpFilePath = Path.Combine(backUpPath, backUpFileName);

                            var gsdBackUpTargetJObject = new JObject();
                            gsdBackUpTargetJObject["Path"] = backUpPath;
                            gsdBackUpTargetJObject["Source"] = targetPath;
                            gsdBackUpTargetJObject["To"] = backUpFilePath;

                            // Replaces any "BackUp" entry already in the context.
                            contextJToken["BackUp"] = gsdBackUpTargetJObject;
                        }
                    }
                }
            }

            log.Debug("获取完成");
        }

        /// <summary>
        /// Does nothing when the context has no "BackUp" entry.
        /// </summary>
        public void BackUp(JToken contextJToken)
        {
            log.Debug("备份GSD文件...");

            var gsdBackUpTargetJToken = contextJToken["BackUp"];
            if (gsdBackUpTargetJToken != null)
            {
                var backUpPathReady = true;
                var backUpPath = gsdBackUpTargetJToken.Value<string>("Path");
                if (!Directory.Exists(backUpPath))
                {
                    try
                    {
                        // If the folder cannot be created, the failure is logged and the delete
                        // and move steps are skipped; nothing is thrown.
                        Directory.CreateDirectory(backUpPath);
                    }
                    catch (Exception ex)
                    {
                        log.Error(ex, "无法创建GSD备份目录: Path: " + backUpPath);
                        backUpPathReady = false;
                    }
                }

                if (backUpPathReady)
                {
                    var backUpFilePath = gsdBackUpTargetJToken.Value<string>("To");
                    // A file already sitting at the destination is deleted first so that the move
                    // has a free destination. If that delete fails, it is only logged and the move
                    // below is still attempted.
                    if (File.Exists(backUpFilePath))
                    {
                        try
                        {
                            File.Delete(backUpFilePath);
                        }
                        catch (Exception ex)
                        {
                            log.Error(ex, "无法删除已存在的GSD备份文件: Path: " + backUpFilePath);
                        }
                    }

                    var gsdFilePath = gsdBackUpTargetJToken.Value<string>("Source");
                    if (File.Exists(gsdFilePath))
                    {
                        try
                        {
                            // The file is moved, not copied, so afterwards it is gone from its
                            // original path. A missing source file is skipped without any log
                            // entry.
                            File.Move(gsdFilePath, backUpFilePath);
                        }
                        catch (Exception ex)
                        {
                            log.Error(ex, "无法备份GSD文件: Source: " + gsdFilePath + " To: " + backUpFilePath);
                        }
                    }
                }
            }

            log.Debug("备份完成");
        }
        #endregion

        static private NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();
    }
}
