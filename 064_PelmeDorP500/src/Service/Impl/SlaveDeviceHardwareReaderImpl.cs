/*
 * Reads the built-in slave device hardware files from "Hardware\P500\Slave" under the application
 * base directory and exposes them as JSON. Listing returns the XML file names; lookup by name
 * loads one file and passes the root's SLAVE child to the injected reader. The folder is derived
 * again on each call, and nothing is ever written.
 */
namespace PelmeDor.P500.Service.Impl
{
    using System;
    using System.Collections.Generic;
    using System.Xml;
    using Mimevan.Tools.App.Local;
    using Mimevan.Tools.Bus.Local;
    using Mimevan.Tools.CSS.Local;
    using Newtonsoft.Json.Linq;
    using System.IO;
    using PelmeDor.P500.XML;

    /// <summary>
    /// Registered under one name and one interface, given as single-element arrays.
    /// </summary>
    [AppService(
        Names = new string[] { "SlaveDeviceHardwareReader" },
        Types = new Type[] { typeof(ISlaveDeviceHardwareReader) })]
    public class SlaveDeviceHardwareReaderImpl : ISlaveDeviceHardwareReader
    {
        // Converts the SLAVE node of a hardware file into its JSON view.
        [AppResource("SlaveDeviceXmlReader")]
        public ISlaveDeviceXmlReader DeviceXmlReader;

        // Returns the file name, without extension, of each "*.xml" file in the slave folder. The
        // result is null when the folder is missing or no names are found.
        public JArray GetDeviceList()
        {
            JArray arrElement = null;

            // 获取当前应用程序所在目录
            String rootPath = AppDomain.CurrentDomain.BaseDirectory;

            // 获取Hardware目录
            String hardwareDir = Path.Combine(rootPath, "Hardware");

            // 获取P500设备目录
            String p500Dir = Path.Combine(hardwareDir, "P500");

            // 获取从站设备目录
            String slaveDir = Path.Combine(p500Dir, "Slave");

            // 判断目录是否存在
            if (Directory.Exists(slaveDir))
            {
                // 获取目录下的所有硬件配置文件

                string[] filePathArray = Directory.GetFiles(slaveDir, "*.xml");

                // A folder with no XML files falls through, and the method returns null.
                if (filePathArray != null
                    && filePathArray.Length != 0)
                {
                    List<String> listDevice = new List<String>();

                    foreach (string filePath in filePathArray)
                    {
                        // 获取文件名
                        string fileName = Path.GetFileNameWithoutExtension(filePath);

                        // Empty names are skipped, so every listed entry can be passed back to
                        // GetDeviceByName.
                        if (fileName != null
                            && fileName.Length > 0)
                        {
                            listDevice.Add(fileName);
                        }
                    }

                    if (listDevice.Count > 0)
                    {
                        arrElement = JArray.FromObject(listDevice);
                    }
                }
            }

            // Null stands for "no devices"; an empty array is never returned.
            if (arrElement != null && arrElement.Count > 0)
            {
                return arrElement;
            }

            return null;
        }

        // For example, param "PPI" reads "<base>\Hardware\P500\Slave\PPI.xml". A name outside the
        // folder, or a missing file, returns null. Load is not wrapped in try, so malformed XML
        // throws to the caller. A file without a SLAVE child passes null to the reader.
        public JToken GetDeviceByName(String param)
        {
            JToken elemement = null;

            // 获取当前应用程序所在目录
            String rootPath = AppDomain.CurrentDomain.BaseDirectory;

            // 获取Hardware目录
            String hardwareDir = Path.Combine(rootPath, "Hardware");

            // 获取P500设备目录
            String p500Dir = Path.Combine(hardwareDir, "P500");

            // 获取从站设备目录
            String slaveDir = Path.Combine(p500Dir, "Slave");

            // 获取从站设备硬件配置文件
            String filePath = Path.Combine(slaveDir, param + ".xml");

            // 判断文件是否存在
            if (IsInsideFolder(slaveDir, filePath) && File.Exists(filePath))
            {
                // 创建XML文档
                XmlDocument document = new XmlDocument();

                // 加载硬件配置文件
                document.Load(filePath);

                // 获取SLAVE节点
                XmlNode nodeSlave = document.DocumentElement.SelectSingleNode("SLAVE");

                // 将XML节点解析成JSON
                elemement = DeviceXmlReader.ToView(nodeSlave);
            }

            // Null unless the file was found inside the slave folder.
            return elemement;
        }

        // Same check as in the custom CI service: both paths are made absolute, the folder gets
        // one trailing separator, and a case-insensitive prefix test follows. Unresolvable paths
        // return false.
        private static Boolean IsInsideFolder(String folder, String filePath)
        {
            try
            {
                String folderPath = Path.GetFullPath(folder).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
                return Path.GetFullPath(filePath).StartsWith(folderPath, StringComparison.OrdinalIgnoreCase);
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
