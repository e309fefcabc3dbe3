/*
 * Loads the fixed CPU template file from the configured path and passes its root element, not a
 * child node, to the injected CPU reader, returning the reader's JSON view. A missing or
 * unloadable file is logged and yields null. The file is reread on each call.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using NLog;
using Newtonsoft.Json.Linq;
using System;
using System.IO;
using System.Xml;
using PelmeDor.P500.XML;

namespace PelmeDor.P500.Service.Impl
{
    /// <summary>
    /// 获取自定义控制器设备服务实现
    /// </summary>
    [AppService(Name = "CustomCPUConfigService", Type = typeof(ICustomCPUConfigService))]
    public class CustomCPUConfigServiceImpl : ICustomCPUConfigService
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource("CPUTemplatePath")]
        public string CPUTemplatePath;

        [AppResource("CPUXmlReader")]
        public ICPUXmlReader CPUXmlReader;

        public JToken GetCPUTemplate()
        {
            log.Debug("获取控制器设备模板...");
            JToken retVal = null;
            if (!File.Exists(this.CPUTemplatePath))
            {
                log.Error("自定义控制器设备模板文件不存在");
            }
            else
            {
                var xmlDoc = new XmlDocument();
                var loaded = true;
                try
                {
                    xmlDoc.Load(this.CPUTemplatePath);
                }
                catch (Exception ex)
                {
                    log.Error(ex, "自定义控制器设备模板文件加载失败");
                    loaded = false;
                }
                if (loaded)
                {
                    // Unlike the CI and LOC templates, the whole root element is the device node,
                    // so no child lookup is needed.
                    var xmlNode = xmlDoc.DocumentElement;
                    if (xmlNode == null)
                    {
                        log.Error("无法获取控制器设备节点");
                    }
                    else
                    {
                        // Reader exceptions are not caught and propagate to the caller.
                        retVal = this.CPUXmlReader.ToView(xmlNode);
                    }
                }
            }
            log.Debug("获取完成");
            return retVal;
        }
    }
}
