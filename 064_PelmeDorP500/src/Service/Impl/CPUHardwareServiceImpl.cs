/*
 * Finds controller hardware definitions stored as XML files in the Hardware/P500/CPU folder under
 * the application base directory. The constructor sets that folder once. GetCPUList returns the
 * file names without extension. GetCPU loads the file with a given name and hands its root element
 * to the injected CPUXmlReader to build a JSON view. Both return null when the folder, file or
 * content is missing, and GetCPU logs bad or missing files.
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
    [AppService(Name = "CPUHardwareService", Type = typeof(ICPUHardwareService))]
    public class CPUHardwareServiceImpl:ICPUHardwareService
    {
        private static Logger log = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Holds the folder both lookups search; it is public, so it can be changed after the
        /// constructor sets it.
        /// </summary>
        public string DevicePath = null;

        [AppResource("CPUXmlReader")]
        public ICPUXmlReader CPUXmlReader;

        public JArray GetCPUList()
        {
            log.Debug("获取控制器设备名称列表...");
            JArray jarr = null;
            // A missing folder skips the scan and ends in a null result, not an exception.
            if (Directory.Exists(DevicePath))
            {
                string[] files = Directory.GetFiles(DevicePath, "*.xml");
                if (files != null && files.Length > 0)
                {
                    List<string> nameList = new List<string>();
                    string deviceName = null;
                    foreach (string file in files)
                    {
                        deviceName = Path.GetFileNameWithoutExtension(file);
                        // A file named just ".xml" has an empty name once the extension is
                        // stripped, and is skipped.
                        if (string.IsNullOrEmpty(deviceName))
                        {
                            continue;
                        }
                        nameList.Add(deviceName);
                    }
                    // The name list becomes a JSON array of strings, e.g. ["A","B"] for A.xml and
                    // B.xml.
                    if (nameList.Count > 0)
                    {
                        jarr = JArray.FromObject(nameList);
                    }
                }
            }
            log.Debug("获取完成");
            if (jarr != null && jarr.Count > 0)
            {
                return jarr;
            }
            else
            {
                return null;
            }
        }

        public JToken GetCPU(string param)
        {
            log.Debug("根据设备名称获取控制器设备...");
            JToken view = null;
            // E.g. param "A" resolves to BaseDirectory/Hardware/P500/CPU/A.xml.
            string fileName = param + ".xml";
            string path = Path.Combine(DevicePath, fileName);
            if (File.Exists(path))
            {
                XmlDocument xmlDoc = new XmlDocument();
                // Load errors and errors thrown by ToView are logged and swallowed, leaving view
                // null.
                try
                {
                    xmlDoc.Load(path);
                    XmlNode root = xmlDoc.DocumentElement;
                    // A document without a root element also yields null, with no log entry.
                    if (root != null)
                    {
                        view = CPUXmlReader.ToView(root);
                    }
                }
                catch (Exception err)
                {
                    log.Error(err, "控制器设备配置文件不合法："+path);
                }
            }
            else
            {
                log.Error("控制器设备不存在："+param);
            }
            log.Debug("获取完成");
            return view;
        }


        public CPUHardwareServiceImpl()
        {
            // Built with three Path.Combine steps, which insert separators between the parts.
            string binPath = AppDomain.CurrentDomain.BaseDirectory;
            string devPath = Path.Combine(binPath, "Hardware");
            string p500Path = Path.Combine(devPath, "P500");
            string dPath = Path.Combine(p500Path, "CPU");
            DevicePath = dPath;
            log.Debug("控制器设备硬件配置文件目录：" + DevicePath);
        }

    }
}
