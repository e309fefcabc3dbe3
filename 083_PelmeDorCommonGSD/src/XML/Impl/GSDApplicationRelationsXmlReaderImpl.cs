/*
 * Builds a JSON object describing a GSD application-relations XML node by reading its attributes
 * into fixed keys with defaults and nesting the views of its timing-property children. NumberOfAR
 * and four CR counts are parsed as integers. A missing, empty or unparsable value keeps the
 * default, which is 0 for the counts and 1 for NumberOfAR, and a parse failure is logged, not
 * thrown. StartupMode falls back to Legacy, PullModuleAlarmSupported becomes a boolean, and the
 * four block-version attributes are copied as raw strings. The two timing child nodes go to
 * separately injected readers, and each result is attached only when the child exists and the
 * reader returns a value.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using NLog;
using System;
using System.Xml;

namespace PelmeDor.Common.GSD.XML.Impl
{
    /// <summary>
    /// The Name given here is the key that an AppResource field uses to receive this service, in
    /// the same way the fields below receive their readers by name.
    /// </summary>
    [AppService(Name = "GSDApplicationRelationsXmlReader", Type = typeof(IGSDApplicationRelationsXmlReader))]
    public class GSDApplicationRelationsXmlReaderImpl : IGSDApplicationRelationsXmlReader
    {
        private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Matched by name to the service registered as GSDTimingPropertiesXmlReader, which is
        /// GSDTimingPropertiesXmlReaderImpl among these files. ToView calls it without a null
        /// check, so it must be injected before any relations node with a TimingProperties child is
        /// converted.
        /// </summary>
        [AppResource("GSDTimingPropertiesXmlReader")]
        public IGSDTimingPropertiesXmlReader TimingPropertiesXmlReader;

        /// <summary>
        /// Matched by name to GSDRTClass3TimingPropertiesXmlReaderImpl. It has the same
        /// precondition as the field above, for nodes with an RT_Class3TimingProperties child.
        /// </summary>
        [AppResource("GSDRTClass3TimingPropertiesXmlReader")]
        public IGSDRTClass3TimingPropertiesXmlReader RTClass3TimingPropertiesXmlReader;

        /// <summary>
        /// namespaceManager must map the gsd prefix that the child XPath queries use. Every scalar
        /// key is written on every call, so consumers can rely on its presence. The two timing keys
        /// appear only when their child element exists.
        /// </summary>
        public Newtonsoft.Json.Linq.JToken ToView(XmlNode relationsNode, XmlNamespaceManager namespaceManager)
        {
            log.Debug("将应用关系节点转化为应用关系视图...");

            Newtonsoft.Json.Linq.JToken rRelations = new Newtonsoft.Json.Linq.JObject();

            //StartupMode
            string startupMode = "Legacy";
            // The Attributes indexer returns null only when the attribute is absent, and that is
            // the only case that keeps Legacy. An attribute that is present but empty yields an
            // empty string.
            XmlAttribute startupModeAttribute = relationsNode.Attributes["StartupMode"];
            if (startupModeAttribute != null)
            {
                startupMode = startupModeAttribute.Value;
            }
            rRelations["StartupMode"] = startupMode;

            //NumberOfAdditionalInputCR
            int numberOfAdditionalInputCR = 0;
            // The value is parsed with int.Parse. For example, "3" gives 3, "abc" throws
            // FormatException and "99999999999" throws OverflowException. Both exceptions are
            // caught below, so the count stays 0.
            XmlAttribute numberOfAdditionalInputCRAttribute = relationsNode.Attributes["NumberOfAdditionalInputCR"];
            if (numberOfAdditionalInputCRAttribute != null)
            {
                string numberOfAdditionalInputCRStr = numberOfAdditionalInputCRAttribute.Value;
                if (!string.IsNullOrEmpty(numberOfAdditionalInputCRStr))
                {
                    try
                    {
                        numberOfAdditionalInputCR = int.Parse(numberOfAdditionalInputCRStr);
                    }
                    catch (Exception ex)
                    {
                        // Logging instead of rethrowing lets one bad attribute fall back to its
                        // default without aborting the rest of the view.
                        log.Error(ex, "无法将字符串转化为数字");
                    }
                }
            }
            // The key is written as an integer token even when the attribute is absent, so
            // downstream code always finds a number here.
            rRelations["NumberOfAdditionalInputCR"] = numberOfAdditionalInputCR;

            //NumberOfAdditionalOutputCR
            int numberOfAdditionalOutputCR = 0;
            XmlAttribute numberOfAdditionalOutputCRAttribute = relationsNode.Attributes["NumberOfAdditionalOutputCR"];
            if (numberOfAdditionalOutputCRAttribute != null)
            {
                string numberOfAdditionalOutputCRStr = numberOfAdditionalOutputCRAttribute.Value;
                if (!string.IsNullOrEmpty(numberOfAdditionalOutputCRStr))
                {
                    try
                    {
                        numberOfAdditionalOutputCR = int.Parse(numberOfAdditionalOutputCRStr);
                    }
                    catch (Exception ex)
                    {
                        log.Error(ex, "无法将字符串转化为数字");
                    }
                }
            }
            rRelations["NumberOfAdditionalOutputCR"] = numberOfAdditionalOutputCR;

            //NumberOfAdditionalMulticastProviderCR
            int numberOfAdditionalMulticastProviderCR = 0;
            XmlAttribute numberOfAdditionalMulticastProviderCRAttribute = relationsNode.Attributes["NumberOfAdditionalMulticastProviderCR"];
            if (numberOfAdditionalMulticastProviderCRAttribute != null)
            {
                string numberOfAdditionalMulticastProviderCRStr = numberOfAdditionalMulticastProviderCRAttribute.Value;
                if (!string.IsNullOrEmpty(numberOfAdditionalMulticastProviderCRStr))
                {
                    try
                    {
                        numberOfAdditionalMulticastProviderCR = int.Parse(numberOfAdditionalMulticastProviderCRStr);
                    }
                    catch (Exception ex)
                    {
                        log.Error(ex, "无法将字符串转化为数字");
                    }
                }
            }
            rRelations["NumberOfAdditionalMulticastProviderCR"] = numberOfAdditionalMulticastProviderCR;

            //NumberOfMulticastConsumerCR
            int numberOfMulticastConsumerCR = 0;
            XmlAttribute numberOfMulticastConsumerCRAttribute = relationsNode.Attributes["NumberOfMulticastConsumerCR"];
            if (numberOfMulticastConsumerCRAttribute != null)
            {
                string numberOfMulticastConsumerCRStr = numberOfMulticastConsumerCRAttribute.Value;
                if (!string.IsNullOrEmpty(numberOfMulticastConsumerCRStr))
                {
                    try
                    {
                        numberOfMulticastConsumerCR = int.Parse(numberOfMulticastConsumerCRStr);
                    }
                    catch (Exception ex)
                    {
                        log.Error(ex, "无法将字符串转化为数字");
                    }
                }
            }
            rRelations["NumberOfMulticastConsumerCR"] = numberOfMulticastConsumerCR;

            //PullModuleAlarmSupported
            bool pullModuleAlarmSuppored = false;
            // The same absent-or-present pattern applies, but the text is compared instead of
            // parsed.
            XmlAttribute pullModuleAlarmSuporedAttribute = relationsNode.Attributes["PullModuleAlarmSupported"];
            if (pullModuleAlarmSuporedAttribute != null)
            {
                string pullModuleAlarmSuporedAttributeStr = pullModuleAlarmSuporedAttribute.Value;
                // Only the exact text true gives true; "True", "1" or " true" all give false.
                pullModuleAlarmSuppored = (pullModuleAlarmSuporedAttributeStr == "true");
            }
            rRelations["PullModuleAlarmSupported"] = pullModuleAlarmSuppored;


            //NumberOfAR
            int numberOfAR = 1;
            // NumberOfAR defaults to 1, not 0 like the CR counts above. Parsing and failure
            // logging work the same way.
            XmlAttribute numberOfARAttribute = relationsNode.Attributes["NumberOfAR"];
            if (numberOfARAttribute != null)
            {
                string numberOfARStr = numberOfARAttribute.Value;
                if (!string.IsNullOrEmpty(numberOfARStr))
                {
                    try
                    {
                        numberOfAR = int.Parse(numberOfARStr);
                    }
                    catch (Exception ex)
                    {
                        log.Error(ex, "无法将字符串转化为数字");
                    }
                }
            }
            rRelations["NumberOfAR"] = numberOfAR;

            //ARBlockVersion
            string arBlockVersion = null;
            // The XML attribute is named AR_BlockVersion, but the JSON key drops the underscore
            // (ARBlockVersion). The next two block versions are renamed the same way. There is no
            // default, so an absent attribute leaves the key present with a null value.
            XmlAttribute arBlockVersionAttribute = relationsNode.Attributes["AR_BlockVersion"];
            if (arBlockVersionAttribute != null)
            {
                arBlockVersion = arBlockVersionAttribute.Value;
            }
            rRelations["ARBlockVersion"] = arBlockVersion;

            //IOCRBlockVersion
            string iocrBlockVersion = null;
            XmlAttribute iocrBlockVersionAttribute = relationsNode.Attributes["IOCR_BlockVersion"];
            if (iocrBlockVersionAttribute != null)
            {
                iocrBlockVersion = iocrBlockVersionAttribute.Value;
            }
            rRelations["IOCRBlockVersion"] = iocrBlockVersion;

            //AlarmCRBlockVersion
            string alarmCRBlockVersion = null;
            XmlAttribute alarmCRBlockVersionAttribute = relationsNode.Attributes["AlarmCR_BlockVersion"];
            if (alarmCRBlockVersionAttribute != null)
            {
                alarmCRBlockVersion = alarmCRBlockVersionAttribute.Value;
            }
            rRelations["AlarmCRBlockVersion"] = alarmCRBlockVersion;

            //SubmoduleDataBlockVersion
            string submoduleDataBlockVersion = null;
            XmlAttribute submoduleDataBlockVersionAttribute = relationsNode.Attributes["SubmoduleDataBlockVersion"];
            if (submoduleDataBlockVersionAttribute != null)
            {
                submoduleDataBlockVersion = submoduleDataBlockVersionAttribute.Value;
            }
            rRelations["SubmoduleDataBlockVersion"] = submoduleDataBlockVersion;


            //TimingProperties 时间属性
            XmlNode timingPropertiesNode = relationsNode.SelectSingleNode("gsd:TimingProperties", namespaceManager);
            // SelectSingleNode returns only the first matching child, so any further
            // TimingProperties elements are ignored.
            if (timingPropertiesNode != null)
            {
                Newtonsoft.Json.Linq.JToken rTimingProperties= TimingPropertiesXmlReader.ToView(timingPropertiesNode, namespaceManager);
                if (rTimingProperties != null)
                {
                    rRelations["TimingProperties"] = rTimingProperties;
                }
            }


            //RT_Class3TimingProperties RT类型3时间属性
            XmlNode rt_Class3TimingPropertiesNode = relationsNode.SelectSingleNode("gsd:RT_Class3TimingProperties", namespaceManager);
            // The element name has an underscore (RT_Class3TimingProperties), but the result below
            // is stored under RTClass3TimingProperties.
            if (rt_Class3TimingPropertiesNode != null)
            {
                Newtonsoft.Json.Linq.JToken rRTClass3TimingProperties= RTClass3TimingPropertiesXmlReader.ToView(rt_Class3TimingPropertiesNode, namespaceManager);
                if (rRTClass3TimingProperties != null)
                {
                    rRelations["RTClass3TimingProperties"] = rRTClass3TimingProperties;
                }
            }

            log.Debug("转化完成");
            // The returned object is never null, even when the node has no attributes or children.
            return rRelations;
        }
    }
}
