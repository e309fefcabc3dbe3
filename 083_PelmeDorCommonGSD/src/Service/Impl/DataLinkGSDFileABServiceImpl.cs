/*
 * Installs a GSD file by copying it into the configured GSD root folder, after moving any
 * installed file of the same name aside. AddFile builds a context JSON holding FilePath, and
 * GetInstallTarget adds an Install section. The file backup service then adds and executes a
 * BackUp section before Install copies the file. The context object is the only state passed
 * between these steps.
 */
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using Mimevan.Tools.App.Local;
using System;
using NLog;
using System.IO;

namespace PelmeDor.Common.GSD.Service.Impl
{
    [AppService(Name = "DataLinkGSDFileABService", Type = typeof(IDataLinkGSDFileABService))]
    public class DataLinkGSDFileABServiceImpl : IDataLinkGSDFileABService
    {
        /// <summary>
        /// Install folder for every file; a source path is installed as this folder combined with
        /// the source's file name.
        /// </summary>
        [AppResource("GSDRootPath")]
        public string GSDRootPath;

        [AppResource("DataLinkGSDFileAAService")]
        public IDataLinkGSDFileAAService FileService;

        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 添加GSD文件
        /// </summary>
        /// <param name="param">GSD文件路径（String类型）</param>
        public void AddFile(string param)
        {
            log.Debug("添加GSD文件...");

            // A null, empty or non-existing path skips everything and only logs start and end.
            if (!string.IsNullOrEmpty(param) && File.Exists(param))
            {
                JToken contextJToken = new JObject();
                contextJToken["FilePath"] = param;

                // 获取GSD文件安装目标
                GetInstallTarget(contextJToken);
                JToken installJToken = contextJToken["Install"];
                if (installJToken != null)
                {
                    // When To is non-empty and differs from the source, the old file is backed up
                    // and then Install copies the new one. This order matters because the backup
                    // moves the old file out of the root before the copy writes the same name.
                    string installTo = installJToken.Value<string>("To");

                    // Installing a file onto itself is refused, because the backup step would move
                    // the source away before the copy.
                    if (installTo == param)
                    {
                        // 不允许源GSD文件和安装后的路径相同
                        log.Warn("需要GSD文件源路径和GSD文件目标路径相同，拒绝安装");
                    }
                    else if (!string.IsNullOrEmpty(installTo))
                    {
                        // 获取GSD文件备份目标
                        FileService.GetBackUpTarget(contextJToken);
                        // 备份GSD文件
                        FileService.BackUp(contextJToken);
                        // 安装GSD文件
                        Install(contextJToken);
                    }
                }
            }

            log.Debug("添加完成");
        }

        /// <summary>
        /// 获取GSD文件的安装目标
        /// </summary>
        /// <param name="contextJToken">上下文数据（JSON数据）</param>
        private void GetInstallTarget(JToken contextJToken)
        {
            log.Debug("获取GSD文件的安装目标...");

            string filePath = contextJToken.Value<string>("FilePath");
            if (!string.IsNullOrEmpty(filePath))
            {
                // Example: FilePath C:\in\dev.xml with root R gives Install Path R, Source
                // C:\in\dev.xml and To R\dev.xml.
                string fileName = Path.GetFileName(filePath);

                // 要安装到的目录
                string installPath = GSDRootPath;
                // 要安装到的路径
                string installTo = Path.Combine(installPath, fileName);

                JToken installJToken = new JObject();
                installJToken["Path"] = installPath;
                installJToken["Source"] = filePath;
                installJToken["To"] = installTo;

                contextJToken["Install"] = installJToken;
            }

            log.Debug("获取完成");
        }

        /// <summary>
        /// 安装GSD文件
        /// </summary>
        /// <param name="contextJToken">上下文数据（JSON数据）</param>
        private void Install(JToken contextJToken)
        {
            log.Debug("安装GSD文件...");

            JToken installJToken = contextJToken["Install"];
            if (installJToken != null)
            {
                string path = installJToken.Value<string>("Path");

                // 检测GSD根目录是否存在，如果不存在，则创建
                bool pathReady = true;
                if (!Directory.Exists(path))
                {
                    try
                    {
                        Directory.CreateDirectory(path);
                    }
                    catch (Exception ex)
                    {
                        log.Error(ex, "无法创建GSD根目录: Path: {0}", path);
                        // If the root folder cannot be created the copy is skipped; the error is
                        // only logged.
                        pathReady = false;
                    }
                }

                if (pathReady)
                {
                    string to = installJToken.Value<string>("To");
                    string source = installJToken.Value<string>("Source");

                    if (!File.Exists(source))
                    {
                        log.Debug("需要安装的GSD文件不存在");
                    }
                    else
                    {
                        // 复制GSD文件到安装目录
                        try
                        {
                            // Overwrite is true, so a file still at the target, for instance after
                            // a failed backup move, is replaced.
                            File.Copy(source, to, true);
                        }
                        catch (Exception ex)
                        {
                            log.Error(ex, "无法安装GSD文件: Source: {0} To: {1}", source, to);
                        }
                    }
                }
            }

            log.Debug("安装完成");
        }
    }
}
