/*
 * Loads the fixed CI template file from the configured path, finds the SLAVE child of its root,
 * and hands that node to the injected CI510 reader, returning the reader's JSON view. A missing
 * file, unreadable XML or absent SLAVE node is logged and yields null. The template is reread on
 * every call.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.IO;
using System.Xml;
using PelmeDor.P500.XML;

namespace PelmeDor.P500.Service.Impl
{
    /// <summary>
    /// 获取自定义从站控制器服务实现
    /// </summary>
    [AppService(Name = "CustomCIConfigService", Type = typeof(ICustomCIConfigService))]
    public class CustomCIConfigServiceImpl : ICustomCIConfigService
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource("CITemplatePath")]
        public string CITemplatePath;

        // 使用从站控制器读取
        [AppResource("CI510SlaveDeviceXmlReader")]
        public ICI510SlaveDeviceXmlReader CI510XmlReader;

        public JToken GetCITemplate()
        {
            log.Debug("获取从站控制器模板...");
            JToken retVal = null;
            if (!File.Exists(this.CITemplatePath))
            {
                log.Error("自定义从站控制器模板文件不存在");
            }
            else
            {
                var xmlDoc = new XmlDocument();
                var loaded = true;
                try
                {
                    xmlDoc.Load(this.CITemplatePath);
                }
                catch (Exception ex)
                {
                    log.Error(ex, "自定义从站控制器模板文件加载失败");
                    loaded = false;
                }
                if (loaded)
                {
                    // Only a direct SLAVE child of the root counts; deeper SLAVE elements are not
                    // searched.
                    var xmlNode = xmlDoc.DocumentElement.SelectSingleNode("SLAVE");
                    if (xmlNode == null)
                    {
                        log.Error("无法获取从站控制器节点");
                    }
                    else
                    {
                        // Exceptions from the reader are not caught here and reach the caller.
                        retVal = this.CI510XmlReader.ToView(xmlNode);
                    }
                }
            }
            log.Debug("获取完成");
            return retVal;
        }
    }
}
