/*
 * Registers, removes and rescans DP configuration templates, each tied to an NXD file in the
 * templates folder and to a DP position resource. AddConfig resolves a position, parses the source
 * file with NXDFileParser to count devices, stores the config record, allocates the position to
 * it, adds its devices through DeviceService and, on import, copies the file in after backing up
 * any previous one. DeleteConfig works in reverse: it backs up or deletes the file, frees the
 * position, deletes the devices and then the config record. ScanConfigList feeds every matching
 * file already in the folder back through AddConfig without importing.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using NLog;
using Newtonsoft.Json.Linq;
using System;
using System.IO;
using System.Linq;
using System.Text;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Names = new string[] { "DataLinkDPTemplateConfigService" }, Types = new Type[] { typeof(IDataLinkDPTemplateConfigService) })]
    public class DataLinkDPTemplateConfigServiceImpl : IDataLinkDPTemplateConfigService
    {
        static private Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;
        // Root of the templates folder path that each method rebuilds from the same segments.
        [AppResource("ResourcePath")]
        public string ResourcePath;
        // Path segment under the fixed folder name; together with ResourcePath it decides where
        // NXD files are read, written and scanned.
        [AppResource("ProductFamily")]
        public string ProductFamily;
        // Reads the NXD bytes and extracts the device list whose length becomes DeviceCount.
        [AppResource("DPNXDFileParser")]
        public IDPNXDFileParser NXDFileParser;

        // Receives the parsed devices once the config record exists, and deletes them by config
        // id.
        [AppResource("DataLinkDPTemplateDeviceService")]
        public IDataLinkDPTemplateDeviceService DeviceService;

        // param supplies ParentId, SourceFilePath, an optional PositionName and Import. Returns
        // the new config id, or null when the AddConfig request yields no string id; then no
        // position is allocated, no devices are added and no file is copied.
        public string AddConfig(JToken param)
        {
            log.Debug("添加DP配置模板...");

            string parentId = param.Value<string>("ParentId");
            string sourceFilePath = param.Value<string>("SourceFilePath");
            string positionName = param.Value<string>("PositionName");
            bool import = param.Value<bool>("Import");

            // 文件名(不含扩展名)即配置模板名称
            string name = System.IO.Path.GetFileNameWithoutExtension(sourceFilePath);

            log.Debug("调用数据库模块获取DP配置模板位置");
            JToken positionJToken = null;
            // An empty or missing PositionName asks for any free DP position under the parent; a
            // given name looks up that exact position.
            if (positionName == null || positionName.Length < 1)
            {
                JToken positionParam = new JObject();
                positionParam["ParentId"] = parentId;
                positionParam["Category"] = "DP";
                ServerClient.CreateRequest("/Position/GetFreeResource", positionParam).Success((object positionObject) =>
                {
                    log.Debug("数据库模块成功获取DP配置模板位置");
                    positionJToken = positionObject as JToken;
                }
                ).Error((Exception ex) =>
                {
                    log.Error(ex, "数据库模块未能成功获取DP配置模板位置");
                }
                ).Request();
            }
            else
            {
                JToken positionParam = new JObject();
                positionParam["ParentId"] = parentId;
                positionParam["Category"] = "DP";
                positionParam["Name"] = positionName;
                ServerClient.CreateRequest("/Position/GetResourceByKey", positionParam).Success((object positionObject) =>
                {
                    log.Debug("数据库模块成功获取DP配置模板位置");
                    positionJToken = positionObject as JToken;
                }
                ).Error((Exception ex) =>
                {
                    log.Error(ex, "数据库模块未能成功获取DP配置模板位置");
                }
                ).Request();
            }
            string positionId = positionJToken.Value<string>("Id");
            // positionName is replaced by the stored position's name, so the target file is named
            // after the position, not the source file. Example: a source "D:\in\plant.nxd" placed
            // at position "CONFIG_01" has the record name "plant" but the target file
            // "CONFIG_01.nxd".
            positionName = positionJToken.Value<string>("Name");

            // 在系统有NXD配置文件，如果导入，则复制到NXD配置文件目录下

            // NXDName就是目标模板文件名(带扩展名)
            string nxdName = positionName + ".nxd";
            // 构建模板目录
            string resourcePath = ResourcePath;
            // The folder is ResourcePath/Sytavik/ProductFamily/DP/Templates, built the same way
            // in DeleteConfig and ScanConfigList.
            string sytavikPath = System.IO.Path.Combine(resourcePath, "Sytavik");
            string productFamilyPath = System.IO.Path.Combine(sytavikPath, ProductFamily);
            string dpPath = System.IO.Path.Combine(productFamilyPath, "DP");
            string templatesPath = System.IO.Path.Combine(dpPath, "Templates");
            // 如果模板目录不存在，则创建
            if (!(Directory.Exists(templatesPath)))
            {
                // A failed CreateDirectory is only logged; the method carries on, and later file
                // steps log their own failures.
                try
                {
                    Directory.CreateDirectory(templatesPath);
                }
                catch (Exception ex)
                {
                    log.Error(ex, "无法创建目录：" + templatesPath);
                }
            }
            // The target path is worked out even when Import is false and is stored in the record
            // either way.
            string destFilePath = System.IO.Path.Combine(templatesPath, nxdName);

            string description = "DP Configuration";

            // 从NXD文件获取下表符信息
            JArray deviceList = null;
            // deviceCount stays 0 when the file cannot be read, is empty, or yields no devices,
            // and then DeviceService is not called.
            int deviceCount = 0;
            byte[] nxdFileByteArray = NXDFileParser.GetByteArrayFromFile(sourceFilePath);
            if (nxdFileByteArray != null && nxdFileByteArray.Length > 0)
            {
                deviceList = NXDFileParser.GetDeviceList(nxdFileByteArray);
                if (deviceList != null && deviceList.Count > 0)
                {
                    deviceCount = deviceList.Count;
                }
            }

            log.Debug("调用数据库模块添加DP配置模板");
            string configId = null;
            JToken param2 = new JObject();
            param2["ParentId"] = parentId;
            param2["Name"] = name;
            param2["SourceFilePath"] = sourceFilePath;
            param2["TargeFilePath"] = destFilePath;
            param2["TargeFileName"] = nxdName;
            param2["DeviceCount"] = deviceCount;
            param2["Description"] = description;
            ServerClient.CreateRequest("/DP/Template/AddConfig", param2).Success((object configIdObject) =>
            {
                log.Debug("数据库模块成功添加DP配置模板");
                configId = configIdObject as string;
            }
            ).Error((Exception ex) =>
            {
                log.Error(ex, "数据库模块未能成功添加DP配置模板");
            }
            ).Request();
            // Returning here keeps a failed insert from holding a position or leaving devices and
            // files behind.
            if (configId == null)
            {
                return null;
            }
            log.Debug("调用数据模块分配DP配置模板的位置");
            JToken param3 = new JObject();
            // Binds the resolved position to the new config; a failure is only logged and the
            // remaining steps still run.
            param3["ResourceId"] = positionId;
            param3["DataId"] = configId;
            ServerClient.CreateRequest("/Position/AllocResource", param3).Success((object _) =>
            {
                log.Debug("数据模块成功分配DP配置模板的位置");
            }
            ).Error((Exception ex) =>
            {
                log.Error(ex, "数据模块未能成功分配DP配置模板的位置");
            }
            ).Request();

            if (deviceList != null && deviceList.Count > 0)
            {
                JToken param4 = new JObject();
                // Devices are parented to the config id, so they can only be added after the
                // config record exists.
                param4["ParentId"] = configId;
                DeviceService.AddDeviceList(param4, deviceList);
            }

            // 如果导入NXD文件，复制到文件到NXD文件目录
            if (import)
            {
                // 如果目标NXD文件已存在，复制到备份目录
                if (File.Exists(destFilePath))
                {
                    // The backup is named positionName_yyyyMMddHHmmss.backup in local time, in the
                    // same folder, so two imports within one second produce the same backup name.
                    DateTime nowDateTime = DateTime.Now;
                    StringBuilder backupNameBuilder = new StringBuilder(positionName);
                    backupNameBuilder.Append("_");
                    backupNameBuilder.Append(nowDateTime.ToString("yyyyMMddHHmmss"));
                    backupNameBuilder.Append(".backup");
                    string backupName = backupNameBuilder.ToString();
                    string backupPath = System.IO.Path.Combine(templatesPath, backupName);
                    // 已备份过的文件将不会备份
                    if (File.Exists(backupPath))
                    {
                        // When a backup of that name is already present, the old file is not
                        // moved; the copy below then simply overwrites it.
                        log.Warn("NXD备份文件已存在：" + backupPath);
                    }
                    else
                    {
                        try
                        {
                            File.Move(destFilePath, backupPath);
                        }
                        catch (Exception ex)
                        {
                            log.Error(ex, "无法备份NXD文件：" + destFilePath);
                        }
                    }
                }

                // 复制NXD文件
                try
                {
                    // Overwrite is on, so the copy goes ahead whether or not the backup move
                    // happened.
                    File.Copy(sourceFilePath, destFilePath, true);
                    // Creation and last-write times are both set to one UTC instant, so the placed
                    // file carries a single fresh timestamp.
                    DateTime fileChangeTime = DateTime.UtcNow;
                    File.SetCreationTimeUtc(destFilePath, fileChangeTime);
                    File.SetLastWriteTimeUtc(destFilePath, fileChangeTime);
                }
                catch (Exception ex)
                {
                    log.Error(ex, "无法复制NXD文件");
                }
            }

            log.Debug("添加完成");

            return configId;
        }

        // param is the config id; it fetches the config and is also sent as DataId to look up the
        // config's position.
        public void DeleteConfig(string param)
        {
            log.Debug("删除DP从站配置模板...");

            log.Debug("调用数据库模块获取需要删除的DP配置模板");
            JToken configJToken = null;
            ServerClient.CreateRequest("/DP/Template/GetConfig", param).Success((object configObject) =>
            {
                log.Debug("数据库模块成功获取需要删除的DP配置模板");
                configJToken = configObject as JToken;
            }
            ).Error((Exception ex) =>
            {
                log.Error(ex, "数据库模块未能成功获取需要删除的DP配置模板");
            }
            ).Request();
            // A missing config ends the method before any file, position or device is touched.
            if (configJToken == null)
            {
                log.Warn("无法获取需要删除的DP从站配置模板(没有抛出异常说明数据库中没有此模板，return)");
                return;
            }

            string id = configJToken.Value<string>("Id");
            string parentId = configJToken.Value<string>("ParentId");

            log.Debug("调用数据库模块获取DP配置模板的位置");
            JToken positionJToken = null;
            JToken param2 = new JObject();
            param2["ParentId"] = parentId;
            param2["Category"] = "DP";
            param2["DataId"] = param;
            ServerClient.CreateRequest("/Position/GetResourceByDataId", param2).Success((object positionObject) =>
            {
                log.Debug("数据库模块成功获取DP配置模板的位置");
                positionJToken = positionObject as JToken;
            }
            ).Error((Exception ex) =>
            {
                log.Error(ex, "数据库模块未能成功获取DP配置模板的位置");
            }
            ).Request();
            string positionId = positionJToken.Value<string>("Id");
            string positionName = positionJToken.Value<string>("Name");

            string nxdName = positionName + ".nxd";
            string resourcePath = ResourcePath;
            string sytavikPath = System.IO.Path.Combine(resourcePath, "Sytavik");
            string productFamilyPath = System.IO.Path.Combine(sytavikPath, ProductFamily);
            string dpPath = System.IO.Path.Combine(productFamilyPath, "DP");
            string templatesPath = System.IO.Path.Combine(dpPath, "Templates");
            // 如果模板目录不存在，则创建
            if (!(Directory.Exists(templatesPath)))
            {
                try
                {
                    Directory.CreateDirectory(templatesPath);
                }
                catch (Exception ex)
                {
                    log.Error(ex, "无法创建目录：" + templatesPath);
                }
            }
            string sourceFilePath = System.IO.Path.Combine(templatesPath, nxdName);
            // Unlike AddConfig, an existing file always leaves the folder: it is renamed to a
            // timestamped backup, or deleted outright when a backup with that name already exists.
            if (File.Exists(sourceFilePath))
            {
                // 如果目标NXD文件已存在，复制到备份目录
                DateTime nowDateTime = DateTime.Now;
                StringBuilder backupNameBuilder = new StringBuilder(positionName);
                backupNameBuilder.Append("_");
                backupNameBuilder.Append(nowDateTime.ToString("yyyyMMddHHmmss"));
                backupNameBuilder.Append(".backup");
                string backupName = backupNameBuilder.ToString();
                string backupPath = System.IO.Path.Combine(templatesPath, backupName);
                // 已备份过的文件将不会备份
                if (File.Exists(backupPath))
                {
                    try
                    {
                        File.Delete(sourceFilePath);
                    }
                    catch (Exception ex)
                    {
                        log.Error(ex, "无法删除NXD文件");
                    }
                }
                else
                {
                    try
                    {
                        File.Move(sourceFilePath, backupPath);
                    }
                    catch (Exception ex)
                    {
                        log.Error(ex, "无法备份NXD文件：" + sourceFilePath);
                    }
                }
            }

            log.Debug("调用数据模块释放DP配置模板位置");
            // The order is file, then position release, then devices, then the config record; each
            // step only logs its failure, so later steps still run.
            ServerClient.CreateRequest("/Position/FreeResource", positionId).Success((object _) =>
            {
                log.Debug("数据模块成功释放DP配置模板位置");
            }
            ).Error((Exception ex) =>
            {
                log.Error(ex, "数据模块未能成功释放DP配置模板位置");
            }
            ).Request();

            DeviceService.DeleteDeviceList(id);

            log.Debug("调用数据库模块删除DP配置模板");
            ServerClient.CreateRequest("/DP/Template/DeleteConfig", id).Success((object _) =>
            {
                log.Debug("数据库模块成功删除DP配置模板");
            }
            ).Error((Exception ex) =>
            {
                log.Error(ex, "数据库模块未能成功删除DP配置模板");
            }
            ).Request();

            log.Debug("删除完成");
        }

        // param becomes the ParentId for every file found. Each file goes back through AddConfig
        // with Import false, so no file is copied or backed up; only records, position allocations
        // and devices are created.
        public void ScanConfigList(string param)
        {
            log.Debug("扫描DP配置文件...");

            string resourcePath = ResourcePath;
            string sytavikPath = System.IO.Path.Combine(resourcePath, "Sytavik");
            string productFamilyPath = System.IO.Path.Combine(sytavikPath, ProductFamily);
            string dpPath = System.IO.Path.Combine(productFamilyPath, "DP");
            string templatesPath = System.IO.Path.Combine(dpPath, "Templates");
            // 如果模板目录不存在，则创建
            if (!(Directory.Exists(templatesPath)))
            {
                try
                {
                    Directory.CreateDirectory(templatesPath);
                }
                catch (Exception ex)
                {
                    log.Error(ex, "无法创建目录：" + templatesPath);
                }
            }

            // Only files whose names match CONFIG_*.nxd in the templates folder are picked up.
            string[] filePathArray = Directory.GetFiles(templatesPath, "CONFIG_*.nxd");
            if (filePathArray != null && filePathArray.Length > 0)
            {
                foreach (string filePath in filePathArray)
                {
                    // 文件名(不含扩展名)即配置模板名称
                    string name = System.IO.Path.GetFileNameWithoutExtension(filePath);

                    JToken param2 = new JObject();
                    param2["ParentId"] = param;
                    param2["SourceFilePath"] = filePath;
                    // PositionName is the file's base name, so each file is matched to the
                    // position of the same name and its target path equals its own path. Example:
                    // CONFIG_A.nxd looks up position "CONFIG_A" and targets CONFIG_A.nxd in the
                    // same folder.
                    param2["PositionName"] = name;
                    param2["Import"] = false;
                    AddConfig(param2);
                }
            }

            log.Debug("扫描完成");
        }
    }
}
