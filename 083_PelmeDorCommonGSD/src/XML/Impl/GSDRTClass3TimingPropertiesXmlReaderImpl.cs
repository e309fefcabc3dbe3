/*
 * Reads the attributes of an RT_Class3TimingProperties node into a flat JSON object of strings.
 * SendClock falls back to 32 when absent. ReductionRatio, ReductionRatioPow2,
 * MaxReductionRatioIsochroneMode and PreferredSendClock have no default and become null. No value
 * is parsed or checked, so whatever text an attribute holds, including an empty string, is passed
 * through unchanged.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using NLog;
using System;
using System.Data.SQLite;
using System.Xml;

namespace PelmeDor.Common.GSD.XML.Impl
{
    [AppService(Name = "GSDRTClass3TimingPropertiesXmlReader", Type = typeof(IGSDRTClass3TimingPropertiesXmlReader))]
    public class GSDRTClass3TimingPropertiesXmlReaderImpl : IGSDRTClass3TimingPropertiesXmlReader
    {
        private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// The application relations reader calls this for the first RT_Class3TimingProperties
        /// child. Every key is written on every call, even when its attribute is absent.
        /// </summary>
        public Newtonsoft.Json.Linq.JToken ToView(XmlNode propertiesNode, XmlNamespaceManager namespaceManager)
        {
            log.Debug("将RT类型3时间属性节点转化为RT类型3时间属性视图...");

            Newtonsoft.Json.Linq.JToken rProperties = new Newtonsoft.Json.Linq.JObject();

            //SendClock
            string sendClock = "32";
            // The default 32 is a string, matching how a present attribute is stored, so SendClock
            // is always a string token.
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
            XmlAttribute reductionRatioPow2NameAttribute = propertiesNode.Attributes["ReductionRatioPow2"];
            if (reductionRatioPow2NameAttribute != null)
            {
                reductionRatioPow2 = reductionRatioPow2NameAttribute.Value;
            }
            rProperties["ReductionRatioPow2"] = reductionRatioPow2;

            //MaxReductionRatioIsochroneMode
            String maxReductionRatioIsochroneMode = null;
            // MaxReductionRatioIsochroneMode is the one key this reader adds over the plain timing
            // properties reader.
            XmlAttribute maxReductionRatioIsochroneModeAttribute = propertiesNode.Attributes["MaxReductionRatioIsochroneMode"];
            if (maxReductionRatioIsochroneModeAttribute != null)
            {
                maxReductionRatioIsochroneMode = maxReductionRatioIsochroneModeAttribute.Value;
            }
            rProperties["MaxReductionRatioIsochroneMode"] = maxReductionRatioIsochroneMode;

            //PreferredSendClock
            String preferredSendClock = null;
            XmlAttribute preferredSendClockAttribute = propertiesNode.Attributes["PreferredSendClock"];
            if (preferredSendClockAttribute != null)
            {
                preferredSendClock = preferredSendClockAttribute.Value;
            }
            rProperties["PreferredSendClock"] = preferredSendClock;


            log.Debug("转化完成");
            // The result is never null, so the caller's null check always attaches it.
            return rProperties;
        }
    }
}
