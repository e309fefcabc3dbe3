/*
 * Unpacks a gzip-compressed tar upgrade package into a new GUID-named folder under the user's temp
 * directory. It reads system_update/image/upgrade_package_info as an INI file and returns a
 * JObject with FilePath plus HardwareVersion, HardwareVersionList and SoftwareVersion when the
 * "upgrade package info" section supplies them. Checked failures are logged rather than thrown:
 * goto _OUT returns the current result at once, while goto _Delete and the normal end delete the
 * temp folder before returning. The result is null until the INI file has been loaded.
 */
using ICSharpCode.SharpZipLib.Tar;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.IO.INI;
using System;
using System.IO;

namespace ValriNia.P600.Service.Impl
{
    [AppService(Name = "DataLinkCI610UpgradeFileAService", Type = typeof(IDataLinkCI610UpgradeFileAService))]
    public class DataLinkCI610UpgradeFileAServiceImpl : IDataLinkCI610UpgradeFileAService
    {
        private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();

        public Newtonsoft.Json.Linq.JToken GetFile(string param)
        {
            log.Debug("分析升级文件...");
            Newtonsoft.Json.Linq.JToken resultObject = null;
            if (string.IsNullOrEmpty(param))
                goto _OUT;

            log.Debug("解压缩文件");
            string tempParentPath = null;
            try
            {
                tempParentPath = Path.GetTempPath();
            }
            catch (Exception ex)
            {
                log.Error(ex, "获取当前用户的临时缓存目录路径时发生错误");
                goto _OUT;
            }

            string zipPath = param;
            // A fresh GUID name keeps separate calls from extracting into the same folder.
            string tempIndexDirName = Guid.NewGuid().ToString();
            string TempIndexPath = Path.Combine(tempParentPath, tempIndexDirName);
            if (!Directory.Exists(TempIndexPath))
            {
                try
                {
                    Directory.CreateDirectory(TempIndexPath);
                }
                catch (Exception ex)
                {
                    log.Error(ex, "创建固件升级文件临时解压目录时发生错误: TempIndexPath: {0}", TempIndexPath);
                    goto _OUT;
                }
            }

            Stream fileStream = null;
            Stream gzipStream = null;
            TarArchive tarArchive = null;
            try
            {
                // The file stream feeds GZipInputStream, which feeds the tar reader; an extraction
                // failure is only logged, and the info-file check below then returns null.
                fileStream = File.OpenRead(zipPath);
                gzipStream = new ICSharpCode.SharpZipLib.GZip.GZipInputStream(fileStream);
                tarArchive = TarArchive.CreateInputTarArchive(gzipStream);
                tarArchive.ExtractContents(TempIndexPath);
                tarArchive.Close();
            }
            catch (Exception ex)
            {
                log.Error(ex, "解压缩升级文件时发生错误: ZipPath: {0}", zipPath);
            }
            finally
            {
                // Closes whatever was opened, innermost first, whether extraction succeeded or
                // not.
                if (tarArchive != null)
                    tarArchive.Close();
                if (gzipStream != null)
                {
                    gzipStream.Close();
                }
                if (fileStream != null)
                {
                    fileStream.Close();
                }
            }

            var fileCatalogPath = Path.Combine(TempIndexPath, "system_update");
            var imagePath = Path.Combine(fileCatalogPath, "image");
            var filePath = Path.Combine(imagePath, "upgrade_package_info");
            if (!File.Exists(filePath))
            {
                log.Error("未找到固件升级文件信息");
                goto _OUT;
            }

            // 读取固件信息
            var INIDoc = new INIDocument();
            INIDoc.Load(filePath);
            resultObject = new Newtonsoft.Json.Linq.JObject();
            // FilePath keeps the original package path; from here on the method returns an object
            // even if nothing else is found.
            resultObject["FilePath"] = zipPath;

            // 读取upgrade package info项
            var INIDefault = INIDoc["upgrade package info"];
            // Only the section named "upgrade package info" is read; when it is absent the result
            // holds just FilePath.
            if (INIDefault == null)
            {
                log.Warn("无法从配置文件中获取 upgrade package info 块");
                goto _OUT;
            }

            // 获取固件支持的硬件版本
            var current_hardware_version = INIDefault["hardware_version"];
            if (!string.IsNullOrEmpty(current_hardware_version))
            {
                // Braces and double quotes are stripped and no whitespace is trimmed, so each
                // entry must match a device value exactly. Example: {"A","B"} becomes A,B, giving
                // the list ["A","B"] and the joined string "A;B".
                var _current_hardware_version = current_hardware_version.Replace("{", "").Replace("}", "").Replace("\"", "");
                // A value that is empty after stripping jumps to cleanup and skips the software
                // version as well.
                if (string.IsNullOrEmpty(_current_hardware_version))
                    goto _Delete;

                string[] hardwareVersionList = null;
                string hardwareVersionJoinedString = null;
                // A comma takes precedence over a semicolon: "A,B;C" splits into ["A","B;C"] while
                // the joined string becomes "A;B;C". A value with neither separator becomes a
                // one-entry list.
                if (_current_hardware_version.Contains(","))
                {
                    hardwareVersionList = _current_hardware_version.Split(',');
                    hardwareVersionJoinedString = _current_hardware_version.Replace(",", ";");
                }
                else if (_current_hardware_version.Contains(";"))
                {
                    hardwareVersionList = _current_hardware_version.Split(';');
                    hardwareVersionJoinedString = _current_hardware_version;
                }
                else
                {
                    hardwareVersionList = new string[] { _current_hardware_version };
                    hardwareVersionJoinedString = _current_hardware_version;
                }

                if (hardwareVersionList == null)
                    goto _Delete;

                if (hardwareVersionList.Length < 1)
                    goto _Delete;

                resultObject["HardwareVersion"] = hardwareVersionJoinedString;
                var HardwareVersionList = Newtonsoft.Json.Linq.JArray.FromObject(hardwareVersionList);
                resultObject["HardwareVersionList"] = HardwareVersionList;
            }

            // 获取固件的软件版本号
            var current_software_version = INIDefault["software_version"];
            if (!string.IsNullOrEmpty(current_software_version))
            {
                // Only double quotes are removed here; for example "V1" in quotes is stored as V1.
                var _current_software_version = current_software_version.Replace("\"", "");
                if (string.IsNullOrEmpty(_current_software_version))
                    goto _Delete;

                resultObject["SoftwareVersion"] = _current_software_version;
            }

        _Delete:
            try
            {
                // Deletes the whole temp folder recursively; a failure is logged and the result
                // built so far is still returned.
                Directory.Delete(TempIndexPath, true);
            }
            catch (Exception ex)
            {
                log.Error(ex, "缓存文件删除失败: TempIndexPath: {0}", TempIndexPath);
            }

        _OUT:
            return resultObject;

        }
    }
}
