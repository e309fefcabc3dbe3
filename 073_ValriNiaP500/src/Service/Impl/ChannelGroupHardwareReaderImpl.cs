/*
 * Reads P500 IO hardware group definitions from XML files in MULTIPROG/Hardware/P500/IO, located
 * under the parent of the application's base directory. One method lists group names taken from
 * the file names. The other loads the first file matching a name prefix and turns its root element
 * into a JSON view through the injected XML reader. Both methods compute the folder the same way,
 * so moving it means changing both.
 */
using Mimevan.Tools.App.Local;
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using ValriNia.P500.XML;
using Mimevan.Tools.Bus.Local;
using NLog;
using Newtonsoft.Json.Linq;

namespace ValriNia.P500.Service.Impl
{
    [AppService(Names = new string[] { "ChannelGroupHardwareReader" }, Types = new Type[] { typeof(IChannelGroupHardwareReader) })]
    public class ChannelGroupHardwareReaderImpl : IChannelGroupHardwareReader
    {
        [AppResource("ChannelGroupXmlReader")]
        public IChannelGroupXmlReader GroupXmlReader;

        public JArray GetGroupList()
        {
            JArray data = null;
            // The folder is resolved from the parent of the base directory: a base of /opt/app/bin
            // gives /opt/app/MULTIPROG/Hardware/P500/IO.
            DirectoryInfo dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            string p = dir.Parent.FullName;
            string path = Path.Combine(p, "MULTIPROG", "Hardware", "P500", "IO");

            if (Directory.Exists(path))
            {
                string[] filePaths = Directory.GetFiles(path, "*.xml");

                if (filePaths != null && filePaths.Length > 0)
                {
                    List<string> names = new List<string>();

                    foreach (string filePath in filePaths)
                    {
                        string fileName = Path.GetFileNameWithoutExtension(filePath);

                        // Names that come out empty, such as a file named only .xml, are skipped.
                        if (fileName != null && fileName.Length > 0)
                        {
                            names.Add(fileName);
                        }

                    }

                    if (names.Count > 0)
                    {
                        data = JArray.FromObject(names);
                    }
                }
            }

            // A missing folder, no XML files or no usable names all end in null rather than an
            // empty array, so callers must handle null.
            if (data != null && data.Count > 0)
            {
                return data;
            }
            else
            {
                return null;
            }
            
        }

        public JToken GetGroupByName(string param)
        {
            JToken data = null;
            DirectoryInfo dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            string p = dir.Parent.FullName;
            string path = Path.Combine(p, "MULTIPROG", "Hardware", "P500", "IO");

            // The name acts as a prefix pattern, so param IO matches IO.xml and also IO_2.xml, and
            // only the first file returned is used. GetFiles throws DirectoryNotFoundException if
            // the folder is absent.
            string[] files = Directory.GetFiles(path, param + "*.xml");
            if (files != null && files.Length > 0)
            {
                XmlDocument xml = new XmlDocument();
                xml.Load(files[0]);
                XmlNode node = xml.DocumentElement;

                // Conversion of the root node is left entirely to the group XML reader. When no
                // file matches, the result stays null.
                data = this.GroupXmlReader.ToView(node);
            }

            return data;
        }

    }
}
