/*
 * Returns the inner markup of a reporting system element as a single JSON string, or null when the
 * element has no content. In that case GSDInterfaceSubmoduleItemXmlReaderImpl writes no
 * ReportingSystem key.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Xml;
using PelmeDor.Common.GSD;
using PelmeDor.Common.GSD.XML;

namespace PelmeDor.Common.GSD.XML.Impl
{
    [AppService(Name = "GSDReportingSystemXmlReader", Type = typeof(IGSDReportingSystemXmlReader))]
    public class GSDReportingSystemXmlReaderImpl : IGSDReportingSystemXmlReader
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        public JToken ToView(XmlNode systemNode, XmlNamespaceManager namespaceManager)
        {
            log.Debug("将报告系统节点转化为报告系统视图...");

            JValue? systemView = null;

            // InnerXml includes child element markup, not only text, and leaves out the element's
            // own attributes.
            string systemValue = systemNode.InnerXml;
            if (!string.IsNullOrEmpty(systemValue))
            {
                systemView = new JValue(systemValue);
            }

            log.Debug("转化完成");

            return systemView;
        }
    }
}
