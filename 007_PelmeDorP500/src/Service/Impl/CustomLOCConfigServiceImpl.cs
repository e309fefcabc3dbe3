/*
 * Loads the fixed LOC template file from the configured path, takes the LOC child of its root, and
 * returns the injected LOC reader's JSON view of it. A missing file, bad XML or absent LOC node is
 * logged and yields null. The file is read again on every call.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Xml;
using PelmeDor.P500.XML;
using System.IO;

namespace PelmeDor.P500.Service.Impl
{
    /// <summary>
    /// 获取自定义通道控制器服务实现
    /// </summary>
    [AppService(Name = "CustomLOCConfigService", Type = typeof(ICustomLOCConfigService))]
    public class CustomLOCConfigServiceImpl : ICustomLOCConfigService
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource("LOCTemplatePath")]
        public string LOCTemplatePath;

        // 使用通道控制器读取
        [AppResource("LOCXmlReader")]
        public ILOCXmlReader LOCXmlReader;

        public JToken GetLOCTemplate()
        {
            log.Debug("获取通道控制器模板...");
            JToken retVal = null;
            if (!File.Exists(this.LOCTemplatePath))
            {
                log.Error("自定义通道控制器模板文件不存在");
            }
            else
            {
                var xmlDoc = new XmlDocument();
                var loaded = true;
                try
                {
                    xmlDoc.Load(this.LOCTemplatePath);
                }
                catch (Exception ex)
                {
                    log.Error(ex, "自定义通道控制器模板文件加载失败");
                    loaded = false;
                }
                if (loaded)
                {
                    // Only a direct LOC child of the root is matched; a root that is itself LOC
                    // does not count.
                    var xmlNode = xmlDoc.DocumentElement.SelectSingleNode("LOC");
                    if (xmlNode == null)
                    {
                        log.Error("无法获取通道控制器节点");
                    }
                    else
                    {
                        // Reader exceptions are not caught here and reach the caller.
                        retVal = this.LOCXmlReader.ToView(xmlNode);
                    }
                }
            }
            log.Debug("获取完成");
            return retVal;
        }
    }
}
