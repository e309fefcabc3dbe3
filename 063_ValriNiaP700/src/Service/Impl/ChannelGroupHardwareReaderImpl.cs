/*
 * Lists and loads channel group definitions stored as one XML file per group in
 * <base>/Hardware/P700/V2/IO. GetGroupList returns the file names without extension.
 * GetGroupByName loads the named file and hands its root element to the injected
 * ChannelGroupXmlReader, which turns it into JSON.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using ValriNia.P700.XML;

namespace ValriNia.P700.Service.Impl
{
    [AppService(Names = new string[] { "ChannelGroupHardwareReader" }, Types = new Type[] { typeof(IChannelGroupHardwareReader) })]
    public class ChannelGroupHardwareReaderImpl : IChannelGroupHardwareReader
    {
        [Mimevan.Tools.App.Local.AppResource("ChannelGroupXmlReader")]
        public IChannelGroupXmlReader GroupXmlReader;

        public JArray GetGroupList()
        {
            JArray result = null;

            string baseDir = AppDomain.CurrentDomain.BaseDirectory;
            string hardwareDir = System.IO.Path.Combine(baseDir, "Hardware");
            string p700Dir = System.IO.Path.Combine(hardwareDir, "P700");
            string v2Dir = System.IO.Path.Combine(p700Dir, "V2");
            string filedirpath = System.IO.Path.Combine(v2Dir, "IO");

            if (System.IO.Directory.Exists(filedirpath))
            {
                // Only files directly in the IO folder that match *.xml are listed; subfolders are
                // not searched.
                string[] filenames = System.IO.Directory.GetFiles(filedirpath, "*.xml");
                if (null != filenames && filenames.Length > 0)
                {
                    List<String> array = new List<String>();
                    foreach (string filename in filenames)
                    {
                        string name = System.IO.Path.GetFileNameWithoutExtension(filename);
                        if (null != name && name.Length > 0)
                        {
                            array.Add(name);
                        }
                    }

                    if (array.Count > 0)
                    {
                        result = JArray.FromObject(array);
                    }
                }
            }

            // A missing folder or no matching files gives null, never an empty array.
            if (null != result && result.Count > 0)
            {
                return result;
            }
            else
            {
                return null;
            }
        }

        public JToken GetGroupByName(string param)
        {
            JToken group = null;

            string baseDir = AppDomain.CurrentDomain.BaseDirectory;
            string hardwareDir = System.IO.Path.Combine(baseDir, "Hardware");
            string p700Dir =System.IO.Path.Combine(hardwareDir , "P700");
            string v2Dir = System.IO.Path.Combine(p700Dir , "V2");
            string filedirpath = System.IO.Path.Combine(v2Dir, "IO");
            // Example: param A1 gives .../IO/A1.xml. A param such as ..\..\x resolves outside the
            // IO folder, fails the prefix check below, and returns null without opening anything.
            string filepath = System.IO.Path.Combine(filedirpath, param + ".xml");
            // The trailing separator keeps a sibling folder such as IO2 from passing the prefix
            // test.
            string rootPath = System.IO.Path.GetFullPath(filedirpath).TrimEnd(System.IO.Path.DirectorySeparatorChar, System.IO.Path.AltDirectorySeparatorChar) + System.IO.Path.DirectorySeparatorChar;
            if (!System.IO.Path.GetFullPath(filepath).StartsWith(rootPath, StringComparison.OrdinalIgnoreCase))
            {
                return group;
            }

            if (System.IO.File.Exists(filepath))
            {
                XmlDocument xmlDoc = new XmlDocument();
                // With no resolver, external DTDs or entities referenced by the file are not
                // fetched.
                xmlDoc.XmlResolver = null;
                xmlDoc.Load(filepath);

                XmlNode groupNode = xmlDoc.DocumentElement;
                // The JSON shape comes entirely from the reader's ToView; a name with no file
                // never reaches it and returns null.
                group = GroupXmlReader.ToView(groupNode);
            }

            return group;
        }
    }
}
