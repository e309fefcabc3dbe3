/*
 * Reads the IO folder of the enabled hardware version, either listing the module names found there
 * or loading one module's XML file and passing its root element to the group XML reader to build a
 * JSON view. Both methods build the same folder path from the application base directory, the
 * Hardware and P700 folders, the optional version from the version selector, and IO. So for a
 * given enabled version they always look in the same place. The two fields start null and are not
 * assigned in this class.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.P700.XML;

namespace PelmeDor.P700.Service.Impl
{
    [AppService(Types = new Type[] { typeof(IChannelGroupHardwareReader) }, Names = new string[] { "ChannelGroupHardwareReader" })]
    public class ChannelGroupHardwareReaderImpl : IChannelGroupHardwareReader
    {       
        [AppResource("ChannelGroupXmlReader")]
        public IChannelGroupXmlReader GroupXmlReader = null;

        [AppResource("HardwareVersionSelecter")]
        public IHardwareVersionSelecter VersionSelecter = null;
        // Lists module names from the file names, without extension, of the XML files in
        // <base>/Hardware/P700/<version>/IO. This is a different root from the Sytavik/Data path
        // used for ChannelTypes.xml. With no enabled version, the IO folder directly under P700 is
        // read.
        public JArray GetGroupList()
        {
            // Stays null unless at least one file name is collected, so a missing folder, an empty
            // folder and a folder with no XML files all return null rather than an empty array.
            JArray jArray = null;
            string baseDir = AppDomain.CurrentDomain.BaseDirectory;
            string hwDir = Path.Combine(baseDir, "Hardware");
            string dataDir = Path.Combine(hwDir, "P700");

            string version = VersionSelecter.GetEnableVersion();
            if (version!=null && version.Length>0)
            {
                dataDir = Path.Combine(dataDir, version);
            }
            string ioDir = Path.Combine(dataDir, "IO");

            if (Directory.Exists(ioDir))
            {
                // Names are kept in the order the file system returns them; no sorting is done.
                string[] xmlFiles = Directory.GetFiles(ioDir, "*.xml");
                if (xmlFiles!=null && xmlFiles.Length>0)
                {
                    List<string> moduleList = new List<string>();
                    foreach (var item in xmlFiles)
                    {
                        string moduleItem = Path.GetFileNameWithoutExtension(item);
                        if (moduleItem!=null&& moduleItem.Length>0)
                        {
                            moduleList.Add(moduleItem);
                        }
                    }
                    if (moduleList.Count>0)
                    {
                        jArray = JArray.FromObject(moduleList);
                    }
                }
            }
            if(jArray!=null&& jArray.Count>0)
            {
                return jArray;
            }            
            return null;
        }

        public JToken GetGroupByName(string param)
        {
            JToken jToken = null;

            string baseDir = AppDomain.CurrentDomain.BaseDirectory;
            string hwDir = Path.Combine(baseDir, "Hardware");
            string dataDir = Path.Combine(hwDir, "P700");
            string version = VersionSelecter.GetEnableVersion();
            if (version != null && version.Length > 0)
            {
                dataDir = Path.Combine(dataDir, version);
            }
            string ioDir = Path.Combine(dataDir, "IO");
            // The name is appended as given, so any folder parts in it are resolved by GetFullPath
            // before the check below; for example "../Other" resolves to Other.xml beside the IO
            // folder.
            string xmlCfg = Path.GetFullPath(Path.Combine(ioDir, param+ ".xml"));
            // The IO folder is normalised to end in exactly one separator, so the prefix test
            // below cannot match a sibling folder such as IO2.
            string ioRoot = Path.GetFullPath(ioDir).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;

            // Only a file that resolves inside the IO folder and exists is loaded, otherwise null
            // is returned. Malformed XML makes Load throw, and the exception is not caught here.
            if (xmlCfg.StartsWith(ioRoot, StringComparison.OrdinalIgnoreCase) && File.Exists(xmlCfg))
            {
                XmlDocument cfgDoc = new XmlDocument();
                cfgDoc.Load(xmlCfg);
                XmlNode cfgNode = cfgDoc.DocumentElement;
                jToken = GroupXmlReader.ToView(cfgNode);
            }
            return jToken;
        }
    }
}
