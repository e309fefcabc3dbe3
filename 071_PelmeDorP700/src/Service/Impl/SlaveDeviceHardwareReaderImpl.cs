/*
 * Reads slave device descriptions from XML files in the LOC folder under the application's
 * Hardware/P700 folder, inside a subfolder named by VersionSelecter's enabled version when one is
 * set. GetDeviceList returns the file names without their extension. GetDeviceByName loads the
 * matching file and hands its LOC child element to DeviceXmlReader. Both methods rebuild the
 * folder path on every call, so they follow whatever version is enabled at that moment.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.DataBase;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using PelmeDor.P700.Dao;
using PelmeDor.P700.Entity;
using PelmeDor.P700.XML;

namespace PelmeDor.P700.Service.Impl
{
    [AppService(Names = new String[] { "SlaveDeviceHardwareReader" },
            Types = new Type[] { typeof(ISlaveDeviceHardwareReader) })]
    public class SlaveDeviceHardwareReaderImpl : ISlaveDeviceHardwareReader
    {

        [AppResource("SlaveDeviceXmlReader")]
        public ISlaveDeviceXmlReader DeviceXmlReader;

        [AppResource("HardwareVersionSelecter")]
        public IHardwareVersionSelecter VersionSelecter;

        public JArray GetDeviceList()
        {
            JArray back = null;
            String baseDirectory = AppDomain.CurrentDomain.BaseDirectory;
            String hardwareDirectory = Path.Combine(baseDirectory, "Hardware");
            String p700Directory = Path.Combine(hardwareDirectory, "P700");
            String enabledVersion = VersionSelecter.GetEnableVersion();
            if (enabledVersion != null && enabledVersion.Length > 0)
            {
                // For example, a version of V2 gives Hardware/P700/V2/LOC. A null or empty version
                // gives Hardware/P700/LOC.
                p700Directory = Path.Combine(p700Directory, enabledVersion);
            }
            String deviceDirectory = Path.Combine(p700Directory, "LOC");
            if (Directory.Exists(deviceDirectory))
            {
                String[] fileNames = Directory.GetFiles(deviceDirectory, "*.xml");
                if (fileNames != null && fileNames.Length > 0)
                {
                    List<String> deviceList = new List<String>();
                    foreach (String value in fileNames)
                    {
                        String name = Path.GetFileNameWithoutExtension(value);
                        // A file named only .xml gives an empty name and is skipped.
                        if (name != null && name.Length > 0)
                        {
                            deviceList.Add(name);
                        }
                    }
                    if (deviceList.Count > 0)
                    {
                        back = JArray.FromObject(deviceList);
                    }
                }
            }
            if (back != null && back.Count > 0)
            {
                return back;
            }
            // Null is returned when the LOC folder is missing, holds no XML files, or yields no
            // usable name. An empty array is never returned.
            return null;
        }

        public JToken GetDeviceByName(String param)
        {
            JToken back = null;
            String baseDirectory = AppDomain.CurrentDomain.BaseDirectory;
            String hardwareDirectory = Path.Combine(baseDirectory, "Hardware");
            String p700Directory = Path.Combine(hardwareDirectory, "P700");
            String enabledVersion = VersionSelecter.GetEnableVersion();
            if (enabledVersion != null && enabledVersion.Length > 0)
            {
                p700Directory = Path.Combine(p700Directory, enabledVersion);
            }
            String deviceDirectory = Path.Combine(p700Directory, "LOC");
            // The name must match a file name without its extension. For example, D maps to
            // LOC/D.xml. A name with no such file gives null.
            String filePath = Path.Combine(deviceDirectory, param + ".xml");
            if (File.Exists(filePath))
            {
                XmlDocument xmlDocument = new XmlDocument();
                // A malformed file makes Load throw, and that exception is not caught here.
                xmlDocument.Load(filePath);
                XmlElement xmlElement = xmlDocument.DocumentElement;
                // SelectSingleNode takes the first child element of the root named LOC. If there
                // is none, it returns null, and that null is what reaches DeviceXmlReader.ToView.
                XmlNode hardwareElement = xmlElement.SelectSingleNode("LOC");
                back = DeviceXmlReader.ToView(hardwareElement);
            }
            return back;
        }

    }

}
