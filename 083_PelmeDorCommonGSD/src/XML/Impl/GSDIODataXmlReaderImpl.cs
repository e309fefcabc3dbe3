/*
 * Converts a GSD IOData element into one JSON object. The object holds its IOPS and IOCS lengths,
 * two F_IO structure description values, and the Input and Output groups. The groups go to the
 * services registered as GSDInputXmlReader and GSDOutputXmlReader, which in turn pass DataItem and
 * Channel children to the data item and channel readers. This makes it the top of the input and
 * output part of the view. Attribute keys are always written, with defaults. The Input and Output
 * keys appear only when their elements exist.
 */
using System;
using System.Xml;
using Mimevan.Tools;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;

namespace PelmeDor.Common.GSD.XML.Impl
{
    /// <summary>
    /// 读写数据XML读取实现
    /// </summary>
    [AppService(
		Name = "GSDIODataXmlReader",
		Type = typeof(IGSDIODataXmlReader)
	)]
    public class GSDIODataXmlReaderImpl
        : IGSDIODataXmlReader
    {
        /// <summary>
        /// These readers are called without null checks, each only when its matching child exists.
        /// </summary>
        [AppResource("GSDInputXmlReader")]
        public IGSDInputXmlReader InputXmlReader;

        [AppResource("GSDOutputXmlReader")]
        public IGSDOutputXmlReader OutputXmlReader;

        private static Logger log = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// namespaceManager must map the gsd prefix for the Input and Output lookups.
        /// </summary>
        public JToken ToView(XmlNode dataNode, XmlNamespaceManager namespaceManager)
        {
            log.Debug("将读写数据节点转化为读写数据视图...");
            JToken view = new JObject();
            int iopsLength = 0;

            XmlAttribute iopsLengthAttribute = dataNode.Attributes["IOPS_Length"];
            if (iopsLengthAttribute != null)
            {
                string iopsLengthString = iopsLengthAttribute.Value;
                if (!string.IsNullOrEmpty(iopsLengthString))
                {
                    // IOPS_Length is exposed as IOPSLength, with the underscore dropped. Missing,
                    // empty or bad values give 0, and only parse failures are logged. IOCS_Length
                    // below follows the same rule.
                    try
                    {
                        iopsLength = int.Parse(iopsLengthString);
                    }
                    catch (Exception ex)
                    {
                        log.Error(ex, "无法将字符串转化为数字");
                    }
                }
            }
            view["IOPSLength"] = iopsLength;

            int iocsLength = 0;
            XmlAttribute iocsLengthAttribute = dataNode.Attributes["IOCS_Length"];
            if (iocsLengthAttribute != null)
            {
                string iocsLengthString = iocsLengthAttribute.Value;
                if (!string.IsNullOrEmpty(iocsLengthString))
                {
                    try
                    {
                        iocsLength = int.Parse(iocsLengthString);
                    }
                    catch (Exception ex)
                    {
                        log.Error(ex, "无法将字符串转化为数字");
                    }
                }
            }
            view["IOCSLength"] = iocsLength;
            
            
            
            
            // Unlike the lengths, this defaults to 1. An IOData element without
            // F_IO_StructureDescVersion reports version 1, and a non-numeric value also falls back
            // to 1.
            int fIOStructureDescVersion = 1;
            XmlAttribute fIOStructureDescVersionAttribute = dataNode.Attributes["F_IO_StructureDescVersion"];
            if (fIOStructureDescVersionAttribute != null)
            {
                string fIOStructureDescVersionString = fIOStructureDescVersionAttribute.Value;
                if (!string.IsNullOrEmpty(fIOStructureDescVersionString))
                {
                    try
                    {
                        fIOStructureDescVersion = int.Parse(fIOStructureDescVersionString);
                    }
                    catch (Exception ex)
                    {
                        log.Error(ex, "无法将字符串转化为数字");
                    }
                }
            }
            view["FIOStructureDescVersion"] = fIOStructureDescVersion;
            // Kept as a string and not parsed: the attribute text is copied as is, and "0" is used
            // only when the attribute is absent. An empty attribute yields an empty string, not
            // "0".
            string fIOStructureDescCRC = "0";
            XmlAttribute fIOStructureDescCRCAttribute = dataNode.Attributes["F_IO_StructureDescCRC"];
            if (fIOStructureDescCRCAttribute != null)
            {
                fIOStructureDescCRC = fIOStructureDescCRCAttribute.Value;
            }
            view["FIOStructureDescCRC"] = fIOStructureDescCRC;

            // Only the first direct Input child is read, and the whole element goes to the input
            // reader.
            XmlNode inputNode = dataNode.SelectSingleNode("gsd:Input", namespaceManager);
            if (inputNode != null)
            {
                JToken inputView = InputXmlReader.ToView(inputNode, namespaceManager);
                if (inputView != null )
                {
                    view["Input"] = inputView;
                }
            }

            XmlNode outputNode = dataNode.SelectSingleNode("gsd:Output", namespaceManager);
            if (outputNode != null)
            {
                JToken outputView = OutputXmlReader.ToView(outputNode, namespaceManager);
                if (outputView != null)
                {
                    view["Output"] = outputView;
                }
            }
            log.Debug("转化完成");
            // Input and Output are independent. An element with only Output yields an Output key
            // and no Input key.
            return view;
        }
    }
}
