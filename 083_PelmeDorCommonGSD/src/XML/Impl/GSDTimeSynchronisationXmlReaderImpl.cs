/*
 * Returns the inner markup of a time synchronisation element as one JSON string, or null when the
 * element is empty or self-closing. In that case the submodule item reader writes no
 * TimeSynchronisation key.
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
    [AppService(Name = "GSDTimeSynchronisationXmlReader", Type = typeof(IGSDTimeSynchronisationXmlReader))]
    public class GSDTimeSynchronisationXmlReaderImpl : IGSDTimeSynchronisationXmlReader
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        public JToken ToView(XmlNode synchronisationNode, XmlNamespaceManager namespaceManager)
        {
            log.Debug("将时间同步节点转化为时间同步视图...");

            JValue? synchronisationView = null;

            // InnerXml keeps child element markup and leaves out the element's own attributes.
            string synchronisationValue = synchronisationNode.InnerXml;
            if (!string.IsNullOrEmpty(synchronisationValue))
            {
                synchronisationView = new JValue(synchronisationValue);
            }

            log.Debug("转化完成");

            return synchronisationView;
        }
    }
}
