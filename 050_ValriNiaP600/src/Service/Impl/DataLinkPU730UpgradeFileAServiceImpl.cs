/*
 * Inspects a firmware upgrade package given as a .tar.gz path. It unpacks the archive into a new
 * GUID-named folder under the user's temporary directory, reads the upgrade_package_info INI file
 * from system_update/image, and returns the package path with its hardware and software versions
 * as JSON. GetFile drives the whole flow and calls ExtractTarEntries for the unpacking, which
 * writes only entries that resolve inside the temporary folder. Failures before the INI file is
 * found return null; after that, an object holding at least FilePath is returned.
 */
using System;
using System.IO;

using NLog;

using Mimevan.Tools.Bus;
using Mimevan.Tools.Bus.Local;

using Newtonsoft.Json.Linq;

using ValriNia.P600.Service;
using ValriNia.P600.Service.Impl;

using ICSharpCode.SharpZipLib.GZip;
using ICSharpCode.SharpZipLib.Tar;
using ValriNia.P600.IO.INI;
using Mimevan.Tools.IO.INI;

namespace ValriNia.P600.Service.Impl
{
    [AppService(Name = "DataLinkPU730UpgradeFileAService", Type = typeof(IDataLinkPU730UpgradeFileAService))]
    public class DataLinkPU730UpgradeFileAServiceImpl : IDataLinkPU730UpgradeFileAService
    {

        //日志记录
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Errors while unpacking are logged but do not stop the method; it continues and fails
        /// only if the info file is then missing.
        /// </summary>
        public JToken GetFile(string param)
        {
            log.Debug("分析升级文件...");

            JToken retValue = null;

            //判断
            if (string.IsNullOrEmpty(param)) { goto RETURN_VALUE; }

            //解压缩升级文件
            log.Debug("解压缩文件");
            string tempPath = null;
            try
            {

                tempPath = Path.GetTempPath();
            }
            catch (Exception ex)
            {
                log.Error(ex, "获取当前用户的临时缓存目录路径时发生错误");
                {
                    goto RETURN_VALUE;
                }
            }


            string zipPath = param;
            // A new GUID on each call gives every call its own extraction folder.
            string tempFileName = Guid.NewGuid().ToString();

            string tempIndexPath = Path.Combine(tempPath, tempFileName);

            //获取临时文件存放目录
            if (!Directory.Exists(tempIndexPath))
            {
                try
                {
                    Directory.CreateDirectory(tempIndexPath);
                }
                catch (Exception ex)
                {
                    log.Error(ex, "创建固件升级文件临时解压目录时发生错误: TempIndexPath: {0}", tempIndexPath);

                    goto RETURN_VALUE;

                }

            }

            //解压
            Stream inStream = null;
            Stream gzipStream = null;

            try
            {
                inStream = File.OpenRead(zipPath);
                // Both streams are closed in the finally block, the gzip wrapper first and then
                // the file stream, whether or not extraction threw.
                gzipStream = new GZipInputStream(inStream);
                ExtractTarEntries(gzipStream, tempIndexPath);

            }
            catch (Exception ex)
            {
                log.Error(ex, "解压缩升级文件时发生错误: ZipPath: {0}", zipPath);

            }
            finally
            {
                if (gzipStream != null)
                {
                    gzipStream.Close();
                }
                if (inStream != null)
                {
                    inStream.Close();
                }
            }

            // For update.tar.gz this gives update. A path with no file name part, or a name that
            // is exactly .tar.gz, ends the call with null.
            string tarFileName = Path.GetFileName(zipPath);
            if (string.IsNullOrEmpty(tarFileName)) { goto RETURN_VALUE; }

            tarFileName = tarFileName.Replace(".tar.gz", "");
            if (string.IsNullOrEmpty(tarFileName)) { goto RETURN_VALUE; }

            //拼接
            string systemUpdatePath = Path.Combine(tempIndexPath, ("system_update"));
            string imagePath = Path.Combine(systemUpdatePath, ("image"));
            string infoFileName = Path.Combine(imagePath, ("upgrade_package_info"));
            if (!File.Exists(infoFileName))
            {
                log.Error("未找到固件升级文件信息");
                goto RETURN_VALUE;
            }

            //加载配置文件
            ValriNia.P600.IO.INI.INIDocument iniDocument = new ValriNia.P600.IO.INI.INIDocument();
            iniDocument.Load(infoFileName);

            // From here on the result is non-null, and later steps only add fields to it.
            retValue = new JObject();
            retValue["FilePath"] = zipPath;

            //获取默认块
            IINISection section = iniDocument[0];
            if (section == null)
            {
                log.Warn("无法从配置文件中获取默认块");
                goto FLAG_END;
            }

            //获取硬件版本列表
            string hardwareVersion = section["hardware_version"];
            if (string.IsNullOrEmpty(hardwareVersion)) { goto FLAG_BEGIN_01; }

            //处理数据
            string hardwareVersion2 = hardwareVersion.Replace("{", "");
            hardwareVersion2 = hardwareVersion2.Replace("}", "");
            hardwareVersion2 = hardwareVersion2.Replace("\"", "");
            if (string.IsNullOrEmpty(hardwareVersion2)) { goto FLAG_BEGIN_01; }

            string[] versionArray = null;
            string hardwareVersion3 = null;
            // A comma list is split on commas and rewritten with semicolons, so V1,V2 gives
            // HardwareVersion V1;V2 and HardwareVersionList ["V1","V2"]. A semicolon list is split
            // as it stands, and a single value becomes a one-item list.
            if (hardwareVersion2.Contains(","))
            {
                versionArray = hardwareVersion2.Split(',');
                hardwareVersion3 = hardwareVersion2.Replace(",", ";");

            }
            else if (hardwareVersion2.Contains(";"))
            {
                versionArray = hardwareVersion2.Split(';');
                hardwareVersion3 = hardwareVersion2;

            }
            else
            {
                versionArray = new string[] { hardwareVersion2 };
                hardwareVersion3 = hardwareVersion2;

            }
            if (versionArray == null) { goto FLAG_BEGIN_01; }
            if (versionArray.Length < 1) { goto FLAG_BEGIN_01; }

            retValue["HardwareVersion"] = hardwareVersion3;
            JArray jActorList = JArray.FromObject(versionArray);
            retValue["HardwareVersionList"] = jActorList;

        FLAG_BEGIN_01:;


            //获取软件版本
            string softwareVersion = section["software_version"];
            if (string.IsNullOrEmpty(softwareVersion)) { goto FLAG_BEGIN_02; }

            //处理数据
            string softwareVersion2 = softwareVersion.Replace("\"", "");
            if (string.IsNullOrEmpty(softwareVersion2)) { goto FLAG_BEGIN_02; }

            retValue["SoftwareVersion"] = softwareVersion2;

        FLAG_BEGIN_02:;

            //删除临时文件
            try
            {
                // Deletes the whole extraction folder recursively. A failure is logged and does
                // not change the returned object.
                Directory.Delete(tempIndexPath, true);

            }
            catch (Exception ex)
            {
                log.Error(ex, "缓存文件删除失败: TempIndexPath: {0}", tempIndexPath);

            }

        FLAG_END:;

        RETURN_VALUE:;

            return retValue;

        }

        /// <summary>
        /// 解压tar内容到目标目录，目录之外的条目不写入
        /// </summary>
        private static void ExtractTarEntries(Stream gzipStream, string destinationPath)
        {
            // Normalising to a full path with exactly one trailing separator makes the prefix test
            // exact, so a root of /tmp/abc/ does not match a sibling such as /tmp/abcd/x.
            string destinationRoot = Path.GetFullPath(destinationPath).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;

            TarInputStream tarStream = new TarInputStream(gzipStream);
            TarEntry entry;
            while ((entry = tarStream.GetNextEntry()) != null)
            {
                // Tar entry names use forward slashes; they are converted to the local separator
                // before combining.
                string entryName = entry.Name.Replace('/', Path.DirectorySeparatorChar);
                string entryPath = Path.GetFullPath(Path.Combine(destinationRoot, entryName));
                // GetFullPath resolves .. segments, so an entry like ../x lands outside the root,
                // fails this test and is skipped with a warning. An absolute entry name replaces
                // the root in Combine and fails the test the same way.
                if (!entryPath.StartsWith(destinationRoot, StringComparison.OrdinalIgnoreCase))
                {
                    log.Warn("升级文件条目位于解压目录之外，已跳过: EntryName: {0}", entry.Name);
                    continue;
                }

                if (entry.IsDirectory)
                {
                    Directory.CreateDirectory(entryPath);
                    continue;
                }

                string parentPath = Path.GetDirectoryName(entryPath);
                if (!string.IsNullOrEmpty(parentPath))
                {
                    // Parent folders are created on demand because a file entry may come before
                    // its directory entry or have none.
                    Directory.CreateDirectory(parentPath);
                }

                // File.Create overwrites an existing file with the same name, so a later duplicate
                // entry wins.
                using (FileStream outStream = File.Create(entryPath))
                {
                    tarStream.CopyEntryContents(outStream);
                }
            }
        }

    }

}
