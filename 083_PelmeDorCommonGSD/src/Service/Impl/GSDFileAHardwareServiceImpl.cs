/*
 * Loads one GSD XML file from a full path and turns its root element into a JSON view through the
 * injected profile reader. The path is checked first. The document is then parsed with external
 * resolution turned off, and the gsd and xsi prefixes are bound. The root and the namespace
 * manager then go to ToView. Any failure yields null, with an error logged.
 */
using System;
using System.IO;
using System.Xml;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using NLog;
using PelmeDor.Common.GSD.XML;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.GSD.Service.Impl
{
    [AppService(Name = "GSDFileAHardwareService", Type = typeof(IGSDFileAHardwareService))]
    public class GSDFileAHardwareServiceImpl : IGSDFileAHardwareService
    {
        public JToken GetFile(string param)
        {
            log.Debug("获取GSD文件...");

            JToken view = null;

            if(String.IsNullOrEmpty(param))
            {
                log.Error("无法获取GSD文件路径");
            }
            else if(!File.Exists(param))
            {
                log.Error("无法获取指定的GSD文件: Path: {0}", param);
            }
            else
            {
                XmlDocument doc = new XmlDocument();
                // A null resolver stops the parser from fetching external DTDs or entities while
                // loading.
                doc.XmlResolver = null;

                try
                {
                    doc.Load(param);
                }
                catch (Exception ex)
                {
                    // Execution continues after a failed load; the document then has no root
                    // element, so view stays null.
                    log.Error(ex, "GSD文件加载失败");
                }

                XmlNamespaceManager namespaceManager = new XmlNamespaceManager(doc.NameTable);
                namespaceManager.AddNamespace("gsd", "http://www.profibus.com/GSDML/2003/11/DeviceProfile");
                namespaceManager.AddNamespace("xsi", "http://www.w3.org/2001/XMLSchema-instance");

                XmlNode rootNode = doc.DocumentElement;
                if (rootNode != null)
                {
                    view = ProfileXmlReader.ToView(rootNode, namespaceManager);
                }
            }

            log.Debug("获取完成");
            return view;
        }


        [AppResource("GSDISO15745ProfileXmlReader")]
        public IGSDISO15745ProfileXmlReader ProfileXmlReader;


        private static Logger log = LogManager.GetCurrentClassLogger();
    }
}
