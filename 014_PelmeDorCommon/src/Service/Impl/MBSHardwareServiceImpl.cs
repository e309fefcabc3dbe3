/*
 * Loads the MBS hardware description from an XML file under the application base directory and
 * converts its root element to a JSON view with the injected XML reader. The product-family folder
 * is tried first and a fixed MBS folder second. A missing file, XML that fails to load or an
 * absent root element is logged and makes the method return null. The file is read from disk on
 * every call; nothing is cached.
 */
using System;
using System.IO;
using System.Xml;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using NLog;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.Dao;
using PelmeDor.Common.Entity;
using PelmeDor.Common.XML;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "MBSHardwareService",Type = typeof(IMBSHardwareService))]
    public class MBSHardwareServiceImpl : IMBSHardwareService
    {
        private static Logger log = LogManager.GetCurrentClassLogger();
        
        /// <summary>
        /// XML读取和转换器
        /// </summary>
        [AppResource("MBSXmlReader")]
        public IMBSXmlReader MBSXmlReader;

        /// <summary>
        /// 产品家族
        /// </summary>
        [AppResource("ProductFamily")]
        public string ProductFamily;

        public JToken GetMBS()
        {
            log.Debug("获取MBS...");

            JToken MBSView = null;
            string BaseDir = AppDomain.CurrentDomain.BaseDirectory;
            string truFilePath = Path.Combine(BaseDir, "Sytavik");
            string dataFilePath = Path.Combine(truFilePath, "Data");
            // The first choice is the product-family folder:
            // Sytavik/Data/<ProductFamily>/Hardware/MBS/MBS.xml under the application base
            // directory.
            string projectFilePath = Path.Combine(dataFilePath, ProductFamily);
            string moduleFilePath = Path.Combine(projectFilePath, "Hardware");
            string legacyFilePath = Path.Combine(moduleFilePath, "MBS");
            string filePath = Path.Combine(legacyFilePath, "MBS.xml");
            // Only existence is tested here; a file that exists but cannot be parsed is handled by
            // the catch further down, not by this fallback.
            if (!File.Exists(filePath))
            {
                projectFilePath = null;
                moduleFilePath = null;
                legacyFilePath = null;
                filePath = null;
                // When the family file is missing, the path falls back to
                // Sytavik/Data/MBS/Hardware/MBS/MBS.xml.
                projectFilePath = Path.Combine(dataFilePath, "MBS");
                moduleFilePath = Path.Combine(projectFilePath, "Hardware");
                legacyFilePath = Path.Combine(moduleFilePath, "MBS");
                filePath = Path.Combine(legacyFilePath, "MBS.xml");
            }
            // The fallback file is not probed separately, so when neither file exists the logged
            // path is the fallback one, ending in Data/MBS/Hardware/MBS/MBS.xml, never the
            // product-family path.
            if (!File.Exists(filePath))
            {
                log.Error("无法获取MBS: FilePath: {0}", filePath);
            }
            else
            {
                XmlDocument xmlDocument = new XmlDocument();
                try
                {
                    xmlDocument.Load(filePath);
                }
                catch (Exception e)
                {
                    log.Error(e, "MBSXML文件读取失败");
                    // Clearing the document here lets the null check below skip conversion, so a
                    // load error ends with a null result rather than a thrown exception.
                    xmlDocument = null;
                }

                if (xmlDocument != null)
                {
                    XmlNode xmlNode = xmlDocument.DocumentElement;
                    if (xmlNode == null)
                    {
                        log.Error("无法获取MBS节点");
                    }
                    else
                    {
                        // Whatever ToView returns, including null, is passed back as is.
                        MBSView = MBSXmlReader.ToView(xmlNode);  
                    }
                }
            }
            log.Debug("获取完成");

            return MBSView;
        }
    }
}
