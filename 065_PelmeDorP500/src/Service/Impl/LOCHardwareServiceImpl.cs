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
    /// The loop controller catalogue: &lt;exe dir&gt;\Hardware\P500\LOC\&lt;name&gt;.xml, each holding a LOC node
    /// as the custom LOC files do.
    /// </summary>
    [AppService(Name = "LOCHardwareService", Type = typeof(ILOCHardwareService))]
    public class LOCHardwareServiceImpl : ILOCHardwareService
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        public string LOCPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Hardware", "P500", "LOC");

        [AppResource("LOCXmlReader")]
        public ILOCXmlReader LOCXmlReader;

        /// <summary>
        /// The file names without .xml; null when there are none.
        /// </summary>
        public JArray GetLOCList()
        {
            if (!Directory.Exists(LOCPath))
                return null;
            var names = Directory.GetFiles(LOCPath, "*.xml").Select(Path.GetFileNameWithoutExtension).OrderBy(n => n).ToList();
            return names.Count > 0 ? JArray.FromObject(names) : null;
        }

        /// <summary>
        /// Null for a name outside the folder, a missing file or one that doesn't parse.
        /// </summary>
        public JToken GetLOC(string param)
        {
            var filePath = Path.GetFullPath(Path.Combine(LOCPath, param + ".xml"));
            if (!filePath.StartsWith(Path.GetFullPath(LOCPath) + Path.DirectorySeparatorChar) || !File.Exists(filePath))
            {
                log.Error("通道控制器不存在：" + param);
                return null;
            }
            try
            {
                var xmlDoc = new XmlDocument();
                xmlDoc.Load(filePath);
                var locNode = xmlDoc.DocumentElement.SelectSingleNode("LOC");
                return locNode == null ? null : LOCXmlReader.ToView(locNode);
            }
            catch (Exception ex)
            {
                log.Error(ex, "通道控制器硬件配置文件不合法：" + filePath);
                return null;
            }
        }
    }
}
