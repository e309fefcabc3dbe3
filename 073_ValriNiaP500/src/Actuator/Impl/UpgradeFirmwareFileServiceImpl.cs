/*
 * Reads a gzip-compressed tar upgrade package and returns its hardware and firmware versions as
 * JSON. GetFileInfo starts a task whose UI worker shows a waiting page, then calls
 * GetFileInfoInner. GetFileInfoInner extracts the archive into a new GUID-named folder under
 * TempDirectory, reads the INI file named config inside the package's top folder, and deletes the
 * extraction folder. EnsureEntryInside is attached to the archive's progress event and rejects
 * entry paths that resolve outside that folder. The result is null whenever the config file cannot
 * be found.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.IO.INI;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.IO;
using System.Windows.Forms;
using ValriNia.Common.TATK;
using ICSharpCode.SharpZipLib.GZip;
using ICSharpCode.SharpZipLib.Tar;

namespace ValriNia.P500.Actuator.Impl
{
    [AppService(Name = "UpgradeFirmwareFileService", Type = typeof(IUpgradeFirmwareFileService))]
    public class UpgradeFirmwareFileServiceImpl : IUpgradeFirmwareFileService
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Base folder for extraction; it must be set before use, because Path.Combine throws on
        /// null.
        /// </summary>
        [AppResource("TempDirectory")]
        public string TempDirectory;


        public JToken GetFileInfo(string param)
        {
            ITTInstance tt = new TTInstanceImpl();
            ITTUIWorker uiWorker = new TTUIWorkerImpl();

            uiWorker.Enable = true;
            // A new waiting page is built each time the UI worker asks for one.
            uiWorker.OnCreateUI = delegate
            {
                return new UpgradeFirmwareFileTaskRunPage();
            };

            tt.UIWorker = uiWorker;

            ITTMainWorker mainWorker = new TTMainWorkerImpl();
            tt.MainWorker = mainWorker;

            tt.Run();


            JToken p = new JObject();
            // Wrapped under FilePath because GetFileInfoInner reads the path from that key.
            p["FilePath"] = param;
            try
            {
                return this.GetFileInfoInner(p);
            }
            finally
            {
                // The main worker is marked completed once analysis returns or throws, so the dialog
                // covers the whole extraction and closes before the error goes on to the caller.
                mainWorker.Status = TaskStatusEnum.Stop;
            }
        }

        private JToken GetFileInfoInner(JToken param)
        {
            log.Debug("分析升级文件...");
            JToken info = null;

            log.Debug("解压缩文件");
            String upgradeFilePath = param.Value<string>("FilePath");

            // A fresh GUID folder per call keeps separate analyses from sharing or overwriting
            // each other's extracted files.
            string guid = Guid.NewGuid().ToString();
            string tempPath = Path.Combine(TempDirectory, guid);
            if (!Directory.Exists(tempPath))
            {
                Directory.CreateDirectory(tempPath);
            }

            // Declared outside the try so the finally block can close whatever was opened before a
            // failure.
            Stream inStream = null;
            Stream gzipStream = null;
            TarArchive tarArchive = null;

            try
            {
                using (inStream = File.OpenRead(upgradeFilePath))
                {
                    using (gzipStream = new GZipInputStream(inStream))
                    {

                        tarArchive = TarArchive.CreateInputTarArchive(gzipStream);
                        // Each entry passes through EnsureEntryInside; an exception there stops
                        // ExtractContents and lands in the catch below.
                        tarArchive.ProgressMessageEvent += (archive, entry, message) => EnsureEntryInside(tempPath, entry);
                        tarArchive.ExtractContents(tempPath);
                        tarArchive.Close();
                    }
                }
            }
            catch (Exception e)
            {
                log.Error(e, "解压缩升级文件时发生错误");
            }
            finally
            {
                if (tarArchive != null)
                    tarArchive.Close();
                if (gzipStream != null)
                {
                    gzipStream.Close();
                }
                if (inStream != null)
                {
                    inStream.Close();
                }
            }

            string upgradeFileName = Path.GetFileName(upgradeFilePath);
            if (upgradeFileName != null && upgradeFileName.Length > 0)
            {
                // Example: fw_2.tar.gz gives fw_2, so the config is read from tempPath, then fw_2,
                // then config; every .tar.gz occurrence in the name is removed.
                upgradeFileName = upgradeFileName.Replace(".tar.gz", "");
                string configFilePath = Path.Combine(tempPath, upgradeFileName, "config");
                if (File.Exists(configFilePath))
                {
                    INIDocument doc = new INIDocument();
                    doc.Load(configFilePath);

                    // The result exists only when config was found, and it always carries the
                    // original path.
                    info = new JObject();
                    info["FilePath"] = upgradeFilePath;

                    IINISection infoINISection = doc["Info"];
                    if (infoINISection != null)
                    {
                        // For example, {A,B} becomes A;B.
                        info["HardwareVersion"] = infoINISection["HARDWARE_VERSION"].Replace("{", "").Replace("}", "").Replace(",", ";");
                        // Double quotes are stripped, so "1.0" becomes 1.0.
                        info["SoftwareVersion"] = infoINISection["FIRMWARE_VERSION"].Replace("\"", "");
                    }
                    else
                    {
                        log.Warn("无法从配置文件中获取Info块");
                    }
                }
                else
                {
                    log.Warn("无法获取解压后的配置文件");
                }
            }
            
            // Cleanup runs on every path that reaches here; a failed delete is only logged.
            try
            {
                Directory.Delete(tempPath, true);
            }
            catch (Exception e)
            {
                log.Error(e, "缓存文件删除失败");
            }

            return info;
        }

        private static void EnsureEntryInside(string baseDirectory, TarEntry entry)
        {
            if (entry == null || string.IsNullOrEmpty(entry.Name))
                return;

            // Normalized to exactly one trailing separator, so the prefix test cannot match a
            // sibling folder such as abc2 for a root named abc.
            string root = Path.GetFullPath(baseDirectory).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            string name = entry.Name.Replace('/', Path.DirectorySeparatorChar);
            // Rooted entry names are made relative, so /etc/x is treated as etc/x below the root.
            if (Path.IsPathRooted(name))
                name = name.Substring(Path.GetPathRoot(name).Length);

            string target = Path.GetFullPath(Path.Combine(root, name));
            // The added separator lets an entry that resolves to the root itself, such as ./,
            // pass, while ../x resolves above the root and is rejected.
            string targetDir = target.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            if (!targetDir.StartsWith(root, StringComparison.OrdinalIgnoreCase))
                throw new InvalidDataException("升级文件中的条目路径超出解压目录: " + entry.Name);
        }

    }
}
