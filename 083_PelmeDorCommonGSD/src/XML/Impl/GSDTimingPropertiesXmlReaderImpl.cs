/*
 * Reads the attributes of a TimingProperties node into a JSON object of strings. SendClock
 * defaults to 32, and ReductionRatio, ReductionRatioPow2 and PreferredSendClock are null when
 * absent. Values are copied as raw text without parsing, and every key is always present.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using NLog;
using System;
using System.Data.SQLite;
using System.Xml;

namespace PelmeDor.Common.GSD.XML.Impl
{
    [AppService(Name = "GSDTimingPropertiesXmlReader", Type = typeof(IGSDTimingPropertiesXmlReader))]
    public class GSDTimingPropertiesXmlReaderImpl : IGSDTimingPropertiesXmlReader
    {
        private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// The application relations reader calls this when a TimingProperties child exists. It
        /// differs from the RT class 3 reader only in lacking MaxReductionRatioIsochroneMode.
        /// </summary>
        public Newtonsoft.Json.Linq.JToken ToView(XmlNode propertiesNode, XmlNamespaceManager namespaceManager)
        {
            log.Debug("将时间属性节点转化为时间属性视图...");

            Newtonsoft.Json.Linq.JToken rProperties = new Newtonsoft.Json.Linq.JObject();

            //SendClock
            string sendClock = "32";
            // A missing attribute is the only case that keeps 32; an empty attribute is stored as
            // an empty string.
            XmlAttribute sendClockAttribute = propertiesNode.Attributes["SendClock"];
            if (sendClockAttribute != null)
            {
                sendClock = sendClockAttribute.Value;
            }
            rProperties["SendClock"] = sendClock;

            //ReductionRatio
            String reductionRatio = null;
            XmlAttribute reductionRatioAttribute = propertiesNode.Attributes["ReductionRatio"];
            if (reductionRatioAttribute != null)
            {
                reductionRatio = reductionRatioAttribute.Value;
            }
            rProperties["ReductionRatio"] = reductionRatio;

            //ReductionRatioPow2
            String reductionRatioPow2 = null;
            XmlAttribute reductionRatioPow2Attribute = propertiesNode.Attributes["ReductionRatioPow2"];
            if (reductionRatioPow2Attribute != null)
            {
                reductionRatioPow2 = reductionRatioPow2Attribute.Value;
            }
            rProperties["ReductionRatioPow2"] = reductionRatioPow2;

            //PreferredSendClock
            String preferredSendClock = null;
            XmlAttribute preferredSendClockAttribute = propertiesNode.Attributes["PreferredSendClock"];
            if (preferredSendClockAttribute != null)
            {
                preferredSendClock = preferredSendClockAttribute.Value;
            }
            rProperties["PreferredSendClock"] = preferredSendClock;

            log.Debug("转化完成");
            return rProperties;
        }
    }
}
