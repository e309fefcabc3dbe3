/*
 * Finds a CPU hardware description in an XML file on disk and returns it as JSON. GetCPUByName
 * builds a path under the application base directory and uses the injected ProductFamily to pick
 * the family folder. It loads the file with XmlDocument, selects its CPU element and passes that
 * node to the injected CPUXmlReader for conversion. A missing file, a load error or a missing CPU
 * element gives null instead of an exception.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.IO;
using System.Xml;
using PelmeDor.Common.XML;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "DataLinkProfiNetCPUAHardwareServcie", Type = typeof(IDataLinkProfiNetCPUAHardwareServcie))]
    public class DataLinkProfiNetCPUAHardwareServcieImpl : IDataLinkProfiNetCPUAHardwareServcie
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource("ProductFamily")]
        public String ProductFamily;

        [AppResource("ProfiNetCPUAXmlReader")]
        public IProfiNetCPUAXmlReader CPUXmlReader;

        public JToken GetCPUByName(String param)
        {
            log.Debug("获取PROFINET控制器设备...");

            JToken cpuJToken = null;

            // The do/while(false) block runs once, and each break jumps straight to the final log
            // and return, leaving cpuJToken null.
            do
            {
                String rootPath = AppDomain.CurrentDomain.BaseDirectory;
                String sytavikDirectory = Path.Combine(rootPath, "Sytavik");
                String dataDirectory = Path.Combine(sytavikDirectory, "Data");
                String profiNetDirectory = null;
                // With no ProductFamily set the folder falls back to ProfiNet, e.g.
                // <base>/Sytavik/Data/ProfiNet/Hardware/ProfiNet/CPU/<param>.xml.
                if (String.IsNullOrEmpty(ProductFamily))
                {
                    profiNetDirectory = Path.Combine(dataDirectory, "ProfiNet");
                }
                else
                {
                    profiNetDirectory = Path.Combine(dataDirectory, ProductFamily);
                }
                String hardwareDirectory = Path.Combine(profiNetDirectory, "Hardware");
                String profiNetSubDirectory = Path.Combine(hardwareDirectory, "ProfiNet");
                String cpuDiretory = Path.Combine(profiNetSubDirectory, "CPU");
                // param is used unchanged as the file name, so a value of Abc gives Abc.xml in the
                // CPU folder; no check is made on its characters.
                String fileName = param + ".xml";
                String filePath = Path.Combine(cpuDiretory, fileName);
                // A file that does not exist is not logged; the method just returns null.
                if (File.Exists(filePath))
                {
                    XmlDocument xmlDocument = new XmlDocument();
                    try
                    {
                        xmlDocument.Load(filePath);
                    }
                    catch(Exception ex)
                    {
                        // A load failure is logged with the exception and ends the lookup with
                        // null rather than propagating.
                        log.Error(ex, "PROFINET控制器设备硬件配置文件读取失败");
                        break;
                    }

                    // The path is relative to the root element, so only the first direct child
                    // named CPU is used.
                    XmlNode xmlNode = xmlDocument.DocumentElement.SelectSingleNode("CPU");
                    if (xmlNode == null)
                    {
                        break;
                    }

                    cpuJToken = CPUXmlReader.ToView(xmlNode);
                }
            }
            while (false);

            log.Debug("获取完成");

            return cpuJToken;
        }
    }
}
