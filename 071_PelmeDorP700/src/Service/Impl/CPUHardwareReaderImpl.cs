/*
 * Reads CPU descriptions from XML files under the application's Hardware/P700 folder, inside a
 * subfolder named by the version from VersionSelecter when one is set. GetCPUList returns the file
 * names without their extension, and GetCPUByName loads one such file and converts its root
 * element through CPUXmlReader. A name from the list can therefore be passed back to get that
 * CPU's details. Both methods rebuild the folder path on every call, so they follow whatever
 * version is enabled at that moment.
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
    [AppService(Names = new String[] { "CPUHardwareReader" },
            Types = new Type[] { typeof(ICPUHardwareReader) })]
    public class CPUHardwareReaderImpl : ICPUHardwareReader
    {

        [AppResource("CPUXmlReader")]
        public ICPUXmlReader CPUXmlReader;

        [AppResource("HardwareVersionSelecter")]
        public IHardwareVersionSelecter VersionSelecter;

        public JArray GetCPUList()
        {
            JArray back = null;
            String baseDirectory = AppDomain.CurrentDomain.BaseDirectory;
            String hardwareDirectory = Path.Combine(baseDirectory, "Hardware");
            String p700Directory = Path.Combine(hardwareDirectory, "P700");
            // A null or empty version leaves the path at Hardware/P700/CPU. A version such as V2
            // gives Hardware/P700/V2/CPU.
            String enabledVersion = VersionSelecter.GetEnableVersion();
            if (enabledVersion != null && enabledVersion.Length > 0)
            {
                p700Directory = Path.Combine(p700Directory, enabledVersion);
            }
            String cpuDirectory = Path.Combine(p700Directory, "CPU");
            if (Directory.Exists(cpuDirectory))
            {
                String[] fileNames = Directory.GetFiles(cpuDirectory, "*.xml");
                if (fileNames != null && fileNames.Length > 0)
                {
                    List<String> cpuList = new List<String>();
                    foreach (String value in fileNames)
                    {
                        String name = Path.GetFileNameWithoutExtension(value);
                        // A file named only .xml gives an empty name and is left out of the list.
                        if (name != null && name.Length > 0)
                        {
                            cpuList.Add(name);
                        }
                    }
                    if (cpuList.Count > 0)
                    {
                        back = JArray.FromObject(cpuList);
                    }
                }
            }
            if (back != null && back.Count > 0)
            {
                return back;
            }
            // Null covers three cases: the CPU folder is missing, it holds no XML files, or no
            // file gave a usable name. Callers never receive an empty array.
            return null;
        }

        public JToken GetCPUByName(String param)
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
            String cpuDirectory = Path.Combine(p700Directory, "CPU");
            // The name is used as given with .xml appended, so it must match a file name without
            // its extension. For example, X looks for CPU/X.xml.
            String filePath = Path.Combine(cpuDirectory, param + ".xml");
            if (File.Exists(filePath))
            {
                XmlDocument xmlDocument = new XmlDocument();
                // A missing file returns null, but a malformed file makes Load throw, and that
                // exception is not caught here.
                xmlDocument.Load(filePath);
                XmlElement xmlElement = xmlDocument.DocumentElement;
                back = CPUXmlReader.ToView(xmlElement);
            }
            return back;
        }

    }

}
