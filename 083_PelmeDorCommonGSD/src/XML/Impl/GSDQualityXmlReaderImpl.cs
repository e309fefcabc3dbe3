/*
 * Converts a GSD Quality element into a JSON object holding its bit offset, format text and
 * direction flag. All three keys are always present, and no child elements or namespace lookups
 * are used.
 */
using System;
using System.Xml;
using Mimevan.Tools;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;

namespace PelmeDor.Common.GSD.XML.Impl
{
    /// <summary>
    /// 质量XML读取实现
    /// </summary>
    [AppService(
		Name = "GSDQualityXmlReader",
		Type = typeof(IGSDQualityXmlReader)
	)]
    public class GSDQualityXmlReaderImpl
        : IGSDQualityXmlReader
    {

        private static Logger log = LogManager.GetCurrentClassLogger();
        public JToken ToView(XmlNode qualityNode, XmlNamespaceManager namespaceManager)
        {
            log.Debug("将质量节点转化为质量视图...");
            JToken view = new JObject();
            int bitOffset = 0;
            XmlAttribute bitOffsetAttribute = qualityNode.Attributes["BitOffset"];
            if (bitOffsetAttribute != null)
            {
                string bitOffsetString = bitOffsetAttribute.Value;
                if (!string.IsNullOrEmpty(bitOffsetString))
                {
                    // BitOffset falls back to 0 when missing, empty or unparsable, and only parse
                    // failures are logged. Negative values are kept.
                    try
                    {
                        bitOffset = int.Parse(bitOffsetString);
                    }
                    catch (Exception ex)
                    {
                        log.Error(ex, "无法将字符串转化为数字");
                    }
                }
            }
            view["BitOffset"] = bitOffset;
            string format = null;
            XmlAttribute formatAttribute = qualityNode.Attributes["Format"];
            if (formatAttribute != null)
            {
                // Format is copied as text, and is null when the attribute is absent.
                format = formatAttribute.Value;
            }
            view["Format"] = format;
            bool oppositeDirection = false;
            XmlAttribute oppositeDirectionAttribute = qualityNode.Attributes["OppositeDirection"];
            if (oppositeDirectionAttribute != null)
            {
                string oppositeDirectionString = oppositeDirectionAttribute.Value;
                // Only the exact lowercase "true" sets the flag. "True", "1" or an empty value
                // leave it false, and no error is logged.
                oppositeDirection = (oppositeDirectionString == "true");
            }
            view["OppositeDirection"] = oppositeDirection;
            log.Debug("转化完成");
            // The key order is always BitOffset, Format, OppositeDirection.
            return view;
        }
    }
}
