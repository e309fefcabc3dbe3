using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.IO;
using System.Linq;
using System.Xml;
using PelmeDor.P500.XML;

namespace PelmeDor.P500.Service.Impl
{
    /// <summary>
    /// The channel group (extension module) catalogue: &lt;exe dir&gt;\Hardware\P500\IO\&lt;name&gt;.xml, each root
    /// element one module node as truboot.xml holds it (DO, DI, AO, AI or HP, with its channels).
    /// </summary>
    [AppService(Name = "ChannelGroupHardwareService", Type = typeof(IChannelGroupHardwareService))]
    public class ChannelGroupHardwareServiceImpl : IChannelGroupHardwareService
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        public string GroupPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Hardware", "P500", "IO");

        [AppResource("ChannelGroupXmlReader")]
        public IChannelGroupXmlReader GroupXmlReader;

        /// <summary>
        /// The file names without .xml; null when there are none.
        /// </summary>
        public JArray GetGroupList()
        {
            if (!Directory.Exists(GroupPath))
                return null;
            var names = Directory.GetFiles(GroupPath, "*.xml").Select(Path.GetFileNameWithoutExtension).OrderBy(n => n).ToList();
            return names.Count > 0 ? JArray.FromObject(names) : null;
        }

        /// <summary>
        /// Null for a name outside the folder, a missing file or one that doesn't parse.
        /// </summary>
        public JToken GetGroup(string param)
        {
            var filePath = Path.GetFullPath(Path.Combine(GroupPath, param + ".xml"));
            if (!filePath.StartsWith(Path.GetFullPath(GroupPath) + Path.DirectorySeparatorChar) || !File.Exists(filePath))
            {
                log.Error("扩展模块不存在：" + param);
                return null;
            }
            try
            {
                var xmlDoc = new XmlDocument();
                xmlDoc.Load(filePath);
                return GroupXmlReader.ToView(xmlDoc.DocumentElement);
            }
            catch (Exception ex)
            {
                log.Error(ex, "扩展模块硬件配置文件不合法：" + filePath);
                return null;
            }
        }
    }
}
