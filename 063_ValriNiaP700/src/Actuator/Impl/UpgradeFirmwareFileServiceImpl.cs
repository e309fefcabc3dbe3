/*
 * Reads the hardware and software versions out of a gzip-compressed tar upgrade package.
 * GetFileInfo starts a TT task that owns a waiting dialog, then runs GetFileInfoInner on the
 * calling thread. GetFileInfoInner uses ExtractTarContents to unpack the archive into a new
 * GUID-named folder under TempDirectory. It then reads one of two files: an INI file named config,
 * or an upgrade_package_info key/value file parsed by LoadConfig. Afterwards it deletes the
 * folder. The result is a JSON object with FilePath, HardwareVersion and SoftwareVersion, or null
 * when neither config file is found.
 */
using ICSharpCode.SharpZipLib.GZip;
using ICSharpCode.SharpZipLib.Tar;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.IO.INI;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ValriNia.Common.TATK;

namespace ValriNia.P700.Actuator.Impl
{
    [AppService(Name = "UpgradeFirmwareFileService", Type = typeof(IUpgradeFirmwareFileService))]
    public class UpgradeFirmwareFileServiceImpl : IUpgradeFirmwareFileService
    {
        #region Member Variables

        private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();

        #endregion Member Variables

        /// <summary>
        /// 临时文件夹
        /// </summary>
        [Mimevan.Tools.App.Local.AppResource("TempDirectory")]
        public string TempDirectory;

        /// <summary>
        /// The task is started before the analysis and its main worker is stopped in the finally
        /// block. The path is wrapped in a JObject under FilePath because GetFileInfoInner reads it
        /// from that key.
        /// </summary>
        public JToken GetFileInfo(string param)
        {
            /// 
            /// Task实例，用于UI界面
            /// 
            ITTInstance ttInstance = new TTInstanceImpl();

            /// 
            /// UI工作者
            /// 
            ITTUIWorker uiWorker = new TTUIWorkerImpl();
            uiWorker.Enable = true;
            // The waiting page is handed to the UI worker as a factory delegate, not as a ready
            // instance.
            uiWorker.OnCreateUI = new Func<Object>(() =>
            {
                return new UpgradeFirmwareFileTaskRunPage();
            });
            ttInstance.UIWorker = uiWorker;

            /// 
            /// 主工作者
            /// 
            ITTMainWorker mainWorker = new TTMainWorkerImpl();
            ttInstance.MainWorker = mainWorker;

            // The task is run before extraction starts. Nothing here waits on it, and analysis
            // continues on this thread.
            ttInstance.Run();

            JToken param1 = new JObject();
            param1["FilePath"] = param;
            try
            {
                return GetFileInfoInner(param1);
            }
            finally
            {
                // Also when GetFileInfoInner throws: the dialog closes and the error goes on to the caller.
                mainWorker.Status = TaskStatusEnum.Stop;
            }
        }

        /// <summary>
        /// Returns null unless a config file is found after extraction. Errors from opening or
        /// unpacking the archive are logged and swallowed, so a missing or corrupt archive yields
        /// null rather than an exception.
        /// </summary>
        private JToken GetFileInfoInner(JToken param)
        {
            log.Debug("分析升级文件...");

            JToken result = null;

            log.Debug("解压缩文件");
            string filePath = param.Value<string>("FilePath");
            // 随机生成文件夹
            string filedirname = Guid.NewGuid().ToString();
            // A fresh GUID folder per call keeps repeated or concurrent analyses from sharing
            // extracted files. It also lets the whole folder be removed at the end.
            string filedir = Path.Combine(TempDirectory, filedirname);
            if (!Directory.Exists(filedir))
            {
                Directory.CreateDirectory(filedir);
            }

            Stream inStream = null;
            Stream gzipStream = null;
            try
            {
                using (inStream = File.OpenRead(filePath))
                {
                    using (gzipStream = new GZipInputStream(inStream))
                    {
                        // Extraction stops part way if an entry path leaves filedir. The
                        // InvalidDataException is logged by the catch below, and whatever was
                        // extracted so far is still searched.
                        ExtractTarContents(gzipStream, filedir);
                    }
                }
            }
            catch (Exception ex)
            {
                log.Error(ex, "解压缩升级文件时发生错误");
            }
            finally
            {
                // 内层的先关闭，外层后关闭
                if (null != gzipStream) gzipStream.Close();
                if (null != inStream) inStream.Close();
            }

            // 获取文件名，去除.tar.gz后缀，即为对应的解压后的文件夹
            string filename = Path.GetFileName(filePath);
            // Example: C:\pkg\fw_1.2.tar.gz gives the folder name fw_1.2. Every .tar.gz occurrence
            // in the name is removed, and a name with another extension such as .tgz is used
            // unchanged.
            if (null != filename && filename.Length > 0)
            {
                filename = filename.Replace(".tar.gz", "");
                string extendedDir = Path.Combine(filedir, filename);
                // 首先查看一下是否有配置文件
                string configDir = Path.Combine(extendedDir, "config");
                // configDir names a file: the INI file config inside the package's own folder.
                // File.Exists returns false if that path is a directory.
                if (File.Exists(configDir))
                {
                    INIDocument doc = new INIDocument();
                    doc.Load(configDir);

                    result = new JObject();
                    result["FilePath"] = filePath;
                    // Only the [Info] section is read. Without it, the result still carries
                    // FilePath but no version fields.
                    IINISection section = doc["Info"];
                    if (null != section)
                    {
                        // Example: {A1,B2} becomes A1;B2, with the braces dropped and commas
                        // turned into semicolons. The firmware version only loses its double
                        // quotes.
                        result["HardwareVersion"] = section["HARDWARE_VERSION"].Replace("{", "").Replace("}", "").Replace(",", ";");
                        result["SoftwareVersion"] = section["FIRMWARE_VERSION"].Replace("\"", "");
                    }
                    else
                    {
                        log.Warn("无法从配置文件中获取Info块");
                    }
                }
                else
                {
                    // Second layout, tried only when the first config file is absent. It looks for
                    // system_update/image/upgrade_package_info directly under filedir, not under
                    // the package-named folder.
                    string systemUpdateDir = Path.Combine(filedir, "system_update");
                    string imageDir = Path.Combine(systemUpdateDir, "image");
                    string configPath = Path.Combine(imageDir, "upgrade_package_info");

                    if (System.IO.File.Exists(configPath))
                    {
                        Dictionary<String, String> dict = LoadConfig(configPath);
                        // An empty file gives null and a comment-only file gives an empty
                        // dictionary. Both are treated as a missing Info block and leave result
                        // null.
                        if (null != dict && dict.Count > 0)
                        {
                            result = new JObject();
                            result["FilePath"] = filePath;
                            String hv;
                            // A missing key leaves hv null, so HardwareVersion is written as a
                            // JSON null instead of being omitted. The same holds for sv below.
                            dict.TryGetValue("hardware_version", out hv);
                            if (!string.IsNullOrEmpty(hv))
                            {
                                hv = hv.Replace("\"", "");
                            }
                            result["HardwareVersion"] = hv;
                            String sv;
                            dict.TryGetValue("software_version", out sv);
                            if (!string.IsNullOrEmpty(sv))
                            {
                                sv = sv.Replace("\"", "");
                            }
                            result["SoftwareVersion"] = sv;
                        }
                        else
                        {
                            log.Warn("无法从配置文件中获取Info块");
                        }
                    } else
                    {
                        log.Warn("无法获取解压后的配置文件");
                    }
                }
            }

            // 临时文件删除
            try
            {
                // Reached after both layouts and after a failed extraction. A delete failure is
                // only logged and does not change the returned result.
                Directory.Delete(filedir, true);
            }
            catch (Exception ex)
            {
                log.Error(ex, "缓存文件删除失败");
            }

            return result;
        }

        /// <summary>
        /// Writes each entry of the already decompressed tar stream under destDir. The tar reader
        /// is not disposed here; the using blocks in GetFileInfoInner own the underlying streams.
        /// </summary>
        private static void ExtractTarContents(Stream stream, string destDir)
        {
            // The trailing separator stops the prefix check below from accepting a sibling folder.
            // Example: with destDir C:\T\g1, the path C:\T\g10\f starts with C:\T\g1 but not with
            // C:\T\g1\.
            string rootPath = Path.GetFullPath(destDir).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            TarInputStream tarIn = new TarInputStream(stream);
            TarEntry entry;
            while (null != (entry = tarIn.GetNextEntry()))
            {
                // Tar names use '/', so they are converted to the local separator. Leading
                // separators are trimmed, so an entry named /etc/x is placed at etc/x under
                // rootPath.
                string name = entry.Name.Replace('/', Path.DirectorySeparatorChar).TrimStart(Path.DirectorySeparatorChar);
                // An entry made only of separators, such as '/', has nothing left to create and is
                // skipped.
                if (name.Length == 0)
                {
                    continue;
                }
                string target = Path.GetFullPath(Path.Combine(rootPath, name));
                // GetFullPath resolves '..' first, so an entry like ../../x lands outside rootPath
                // and aborts the whole extraction. The comparison ignores case.
                if (!target.StartsWith(rootPath, StringComparison.OrdinalIgnoreCase))
                {
                    throw new InvalidDataException("Invalid entry path in archive: " + entry.Name);
                }
                if (entry.IsDirectory)
                {
                    Directory.CreateDirectory(target);
                    continue;
                }
                // Parent folders are created on demand because an archive need not list directory
                // entries before the files inside them.
                string parent = Path.GetDirectoryName(target);
                if (!string.IsNullOrEmpty(parent) && !Directory.Exists(parent))
                {
                    Directory.CreateDirectory(parent);
                }
                // File.Create truncates an existing file, so a later entry with the same name
                // replaces an earlier one.
                using (FileStream outStream = File.Create(target))
                {
                    tarIn.CopyEntryContents(outStream);
                }
            }
        }

        /// <summary>
        /// Parses a plain key/value text file into a dictionary and returns null for an empty file.
        /// File.ReadAllText sits outside the try, so an unreadable file throws to the caller.
        /// </summary>
        public Dictionary<string, string> LoadConfig(string filePath)
        {
            string searchText = File.ReadAllText(filePath);
            Dictionary<String, String> result = null;
            if (null == searchText || searchText.Length <= 0)
            {
                return result;
            }

            StringReader strReader = new StringReader(searchText);
            try
            {
                string line = strReader.ReadLine();
                result = new Dictionary<String, String>();
                while (null != line)
                {
                    string aline = line.Trim();
                    if (aline.Length > 0)
                    {
                        char firstChar = aline[0];
                        // Whole-line comments start with # or ; and are checked after trimming.
                        if (firstChar != '#' && firstChar != ';')
                        {
                            string tline = aline;

                            // 将#及其后面存在的数值删除
                            if (aline.Contains("#"))
                            {
                                // Only # starts an inline comment. For example, a = b # note
                                // becomes a = b, while a trailing ; stays in the value.
                                int commentIndex = aline.IndexOf("#");
                                tline = aline.Substring(0, commentIndex).Trim();
                            }

                            if (null != tline && tline.Length > 0)
                            {
                                string name = null;
                                string value = null;

                                // The first = takes precedence over any colon: a:b=c gives name
                                // a:b and value c. Only a line without = is split at its first
                                // colon, so key: v gives key and v.
                                if (tline.Contains("="))
                                {
                                    int index = tline.IndexOf("=");
                                    name = tline.Substring(0, index).Trim();
                                    value = tline.Substring(index + 1).Trim();
                                }
                                else if (tline.Contains(":"))
                                {
                                    int index = tline.IndexOf(":");
                                    name = tline.Substring(0, index).Trim();
                                    value = tline.Substring(index + 1).Trim();
                                }
                                else
                                {
                                    // A line with neither separator becomes a name with a null
                                    // value.
                                    name = tline;
                                }

                                if (null != name && name.Length > 0)
                                {
                                    // A repeated name makes Add throw. The empty catch then ends
                                    // parsing, and the entries read so far are returned.
                                    result.Add(name, value);
                                }
                            }
                        }
                    }
                    line = strReader.ReadLine();
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                if (null != strReader) {
                    strReader.Close();
                    strReader.Dispose();
                }
            }
            return result;
        }
    }
}
