/*
 * Lists custom CPU hardware files in the configured folder by name, and loads one by name into
 * JSON through the injected CPU reader, using the whole root element as the device node. Names
 * omit the .xml extension, so GetCPUList output can be fed to GetCPU. Empty or failed results come
 * back as null.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using PelmeDor.P500.XML;

namespace PelmeDor.P500.Service.Impl
{
    /// <summary>
    /// 自定义控制器设备硬件服务实现
    /// </summary>
    [AppService(Name = "CustomCPUHardwareService", Type = typeof(ICustomCPUHardwareService))]
    public class CustomCPUHardwareServiceImpl : ICustomCPUHardwareService
    {
        [AppResource("CustomCPUPath")]
        public string CustomCPUPath;

        [AppResource("CPUXmlReader")]
        public ICPUXmlReader CPUXmlReader;

        [AppResource("CPUXmlWriter")]
        public ICPUXmlWriter CPUXmlWriter;

        private static Logger log = LogManager.GetCurrentClassLogger();

        public JArray GetCPUList()
        {
            log.Debug("获取控制器设备名称列表...");
            JArray retVal = null;
            if (!Directory.Exists(this.CustomCPUPath))
            {
                log.Warn("控制器设备存储目录不存在：" + this.CustomCPUPath);
            }
            else
            {
                // Only top-level files are read, in the order Directory.GetFiles gives. A file
                // named just ".xml" yields an empty name and is dropped.
                var arrayFile = Directory.GetFiles(this.CustomCPUPath, "*.xml");
                if (arrayFile == null || arrayFile.Length < 1)
                {
                    log.Warn("无法获取任何控制器设备名称");
                }
                else
                {
                    var fileNameList = new List<string>();
                    foreach (var file in arrayFile)
                    {
                        var fileName = Path.GetFileNameWithoutExtension(file);
                        if (fileName != null && fileName.Length > 0)
                        {
                            fileNameList.Add(fileName);
                        }
                    }
                    if (fileNameList.Count > 0)
                    {
                        retVal = JArray.FromObject(fileNameList);
                    }
                }
            }
            log.Debug("获取完成");
            // Null rather than an empty array when no names were collected.
            if (retVal != null && retVal.Count > 0)
                return retVal;
            return null;
        }

        public JToken GetCPU(string param)
        {
            log.Debug("根据名称获取控制器设备...");
            JToken retVal = null;
            var fileName = param + ".xml";
            // A name like "../x", or a rooted path, makes the combined path fall outside the
            // folder, and IsInsideFolder rejects it before any access.
            var filePath = Path.Combine(this.CustomCPUPath, fileName);
            if (!IsInsideFolder(this.CustomCPUPath, filePath) || !File.Exists(filePath))
            {
                log.Error("控制器设备不存在：" + param);
            }
            else
            {
                var xmlDoc = new XmlDocument();
                // Load and ToView share one try, so malformed XML and reader exceptions are both
                // logged and leave the result null.
                try
                {
                    xmlDoc.Load(filePath);
                    var xmlNode = xmlDoc.DocumentElement;
                    if (xmlNode != null)
                    {
                        retVal = CPUXmlReader.ToView(xmlNode);
                    }
                }
                catch(Exception ex)
                {
                    log.Error(ex, "控制器设备硬件配置文件不合法：" + filePath);
                }
            }
            log.Debug("获取完成");
            return retVal;
        }

        private static bool IsInsideFolder(string folder, string filePath)
        {
            try
            {
                // An empty folder setting resolves to the current directory. The appended
                // separator stops "cpu2" passing as inside "cpu", the comparison ignores case, and
                // any path exception returns false.
                var basePath = Path.GetFullPath(string.IsNullOrEmpty(folder) ? "." : folder);
                if (!basePath.EndsWith(Path.DirectorySeparatorChar.ToString()))
                    basePath += Path.DirectorySeparatorChar;
                return Path.GetFullPath(filePath).StartsWith(basePath, StringComparison.OrdinalIgnoreCase);
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
