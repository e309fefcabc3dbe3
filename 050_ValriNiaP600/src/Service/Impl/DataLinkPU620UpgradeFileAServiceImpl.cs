/*
 * Unpacks a .tar.gz upgrade package into a new GUID-named folder under the temp directory and
 * reads system_update/image/upgrade_package_info as an INI file. It returns a JObject holding
 * FilePath and, when the first INI section supplies them, HardwareVersion, HardwareVersionList and
 * SoftwareVersion. Checked failures are logged: goto _OUT returns the current result at once,
 * while goto _Delete and the normal end remove the temp folder first. The result stays null until
 * the INI file has been loaded, and is non-null from then on.
 */
using ICSharpCode.SharpZipLib.Tar;
using Mimevan.Tools.Bus.Local;
using System;
using System.IO;
using ValriNia.P600.IO.INI;

namespace ValriNia.P600.Service.Impl
{
    [AppService(Name = "DataLinkPU620UpgradeFileAService", Type = typeof(IDataLinkPU620UpgradeFileAService))]
    public class DataLinkPU620UpgradeFileAServiceImpl : IDataLinkPU620UpgradeFileAService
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
            // Each call gets its own GUID-named folder, so separate calls never extract into the
            // same place.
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
                // The file stream feeds GZipInputStream, which feeds the tar reader; a failure
                // here is only logged, and the checks below end the method because the info file
                // is not there.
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
                // Closes the opened readers from the innermost outward, on success and on failure
                // alike.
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

            // The package's file name must be non-empty both as it is and after removing
            // ".tar.gz". A path ending in a separator, or a file named exactly ".tar.gz", returns
            // null here, while "fw.tar.gz" becomes "fw".
            string fileNameWithoutExtension = Path.GetFileName(zipPath);
            if (string.IsNullOrEmpty(fileNameWithoutExtension))
                goto _OUT;

            fileNameWithoutExtension = fileNameWithoutExtension.Replace(".tar.gz", "");
            if (string.IsNullOrEmpty(fileNameWithoutExtension))
                goto _OUT;

            var fileCatalogPath = Path.Combine(TempIndexPath, "system_update");
            var imagePath = Path.Combine(fileCatalogPath, "image");
            var filePath = Path.Combine(imagePath, "upgrade_package_info");
            // Without the info file the result stays null, so callers get nothing back.
            if (!File.Exists(filePath))
            {
                log.Error("未找到固件升级文件信息");
                goto _OUT;
            }

            // 读取固件信息
            var INIDoc = new INIDocument();
            INIDoc.Load(filePath);
            resultObject = new Newtonsoft.Json.Linq.JObject();
            // FilePath records the package path as given; once set, the method returns an object
            // even if no version data is found.
            resultObject["FilePath"] = zipPath;

            // 读取default项
            var INIDefault = INIDoc[0];
            // The first section is taken by position, whatever its name; if there is none the
            // result carries only FilePath.
            if (INIDefault == null)
            {
                log.Warn("无法从配置文件中获取默认块");
                goto _OUT;
            }

            // 获取固件支持的硬件版本
            var current_hardware_version = INIDefault["hardware_version"];
            if (!string.IsNullOrEmpty(current_hardware_version))
            {
                // Braces and double quotes are removed without trimming spaces, so entries are
                // compared exactly. Example: {"A","B"} becomes A,B, the list ["A","B"] and the
                // joined "A;B".
                var _current_hardware_version = current_hardware_version.Replace("{", "").Replace("}", "").Replace("\"", "");
                // An empty value after stripping goes straight to cleanup, so the software version
                // is not read either.
                if (string.IsNullOrEmpty(_current_hardware_version))
                    goto _Delete;

                string[] hardwareVersionList = null;
                string hardwareVersionJoinedString = null;
                // Commas win over semicolons: "A,B;C" yields ["A","B;C"] but the joined string
                // "A;B;C". Without a separator the whole value is a single entry.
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
                // Only double quotes are stripped from the software version.
                var _current_software_version = current_software_version.Replace("\"", "");
                if (string.IsNullOrEmpty(_current_software_version))
                    goto _Delete;

                resultObject["SoftwareVersion"] = _current_software_version;
            }

        _Delete:
            try
            {
                // Recursive removal of the temp folder; if it fails the error is logged and the
                // result is returned anyway.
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
