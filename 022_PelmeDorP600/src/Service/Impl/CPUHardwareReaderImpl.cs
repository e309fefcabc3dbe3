/*
 * Finds CPU hardware description files on disk and turns one of them into a view token. Both
 * methods build the folder Hardware/P600/<version>/CPU under the application base directory. The
 * version comes from the injected version selecter on every call, and the version level is skipped
 * when it is null or empty. The list method returns file names; the lookup loads one XML file and
 * passes its root element to the injected XML reader.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.P600.XML;
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;

namespace PelmeDor.P600.Service.Impl
{

    [AppService(Name = "CPUHardwareReader", Type = typeof(ICPUHardwareReader))]
    public class CPUHardwareReaderImpl : ICPUHardwareReader
    {

        [AppResource("CPUXmlReader")]
        public ICPUXmlReader DeviceXmlReader;

        [AppResource("HardwareVersionSelecter")]
        public IHardwareVersionSelecter VersionSelecter;

        public JArray GetDeviceList()
        {
            JArray array = null;
            string rootDir = AppDomain.CurrentDomain.BaseDirectory;
            string projectDir = Path.Combine(rootDir, "Hardware");
            string deviceDir = Path.Combine(projectDir, "P600");
            // With HardwareVersionSelecterImpl, this call can also send a request to save a
            // default version when none is stored.
            string version = VersionSelecter.GetEnableVersion();
            if ( version != null && version.Length > 0)
            {
                deviceDir = Path.Combine(deviceDir, version);
            }
            string cpuDir = Path.Combine(deviceDir, "CPU");
            if (Directory.Exists(cpuDir))
            {
                string[] cpuFiles = Directory.GetFiles(cpuDir, "*.xml");
                if (cpuFiles != null && cpuFiles.Length > 0)
                {
                    List<string> cpuList = new List<string>();
                    foreach (string file in cpuFiles)
                    {
                        String fileName = Path.GetFileNameWithoutExtension(file);
                        if (fileName != null && fileName.Length > 0)
                        {
                            cpuList.Add(fileName);
                        }
                    }
                    if (cpuList.Count > 0)
                    {
                        array = JArray.FromObject(cpuList);
                    }
                }
            }
            // A missing folder, no files or no usable names all yield null.
            if (array != null && array.Count > 0)
            {
                return array;
            }
            return null;
        }

        public JToken GetDeviceByName(string param)
        {
            JToken data = null;
            string rootDir = AppDomain.CurrentDomain.BaseDirectory;
            string projectDir = Path.Combine(rootDir, "Hardware");
            string deviceDir = Path.Combine(projectDir, "P600");
            string version = VersionSelecter.GetEnableVersion();
            if (version != null && version.Length > 0)
            {
                deviceDir = Path.Combine(deviceDir, version);
            }
            string cpuDir = Path.Combine(deviceDir, "CPU");
            // The name gets .xml appended, which mirrors how GetDeviceList strips it. A missing
            // file returns null without loading anything.
            string filePath = Path.Combine(cpuDir, param + ".xml");
            if (File.Exists(filePath))
            {
                XmlDocument doc = new XmlDocument();
                doc.Load(filePath);
                XmlNode rootNode = doc.DocumentElement;
                data = DeviceXmlReader.ToView(rootNode);
            }
            return data;
        }

    }

}
