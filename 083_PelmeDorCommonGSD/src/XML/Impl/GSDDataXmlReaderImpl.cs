/*
 * Reads the BitOffset and BitLength attributes of a single GSD element into a JSON object holding
 * two integers. There is no list form, and no child elements are read.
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
    /// 数据XML读取实现
    /// </summary>
    [AppService(
		Name = "GSDDataXmlReader",
		Type = typeof(IGSDDataXmlReader)
	)]
    public class GSDDataXmlReaderImpl
        : IGSDDataXmlReader
    {
        private static Logger log = LogManager.GetCurrentClassLogger();
        public JToken ToView(XmlNode dataNode, XmlNamespaceManager namespaceManager)
        {
            log.Debug("将质量节点转化为质量视图...");
            JToken view = new JObject();
            int bitOffset = 0;
            XmlAttribute bitOffsetAttribute = dataNode.Attributes["BitOffset"];
            if (bitOffsetAttribute != null)
            {
                string bitOffsetString = bitOffsetAttribute.Value;
                if (!string.IsNullOrEmpty(bitOffsetString))
                {
                    // Missing, empty or unparsable values leave 0. Parse errors are logged but do
                    // not stop the conversion.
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

            int bitLength = 0;
            XmlAttribute bitLengthAttribute = dataNode.Attributes["BitLength"];
            if (bitLengthAttribute != null)
            {
                string bitLengthString = bitLengthAttribute.Value;
                if (!string.IsNullOrEmpty(bitLengthString))
                {
                    // BitLength is parsed independently, so a bad BitOffset does not affect it.
                    // For example, BitOffset="a" with BitLength="8" yields BitOffset 0 and
                    // BitLength 8.
                    try
                    {
                        bitLength = int.Parse(bitLengthString);
                    }
                    catch (Exception ex)
                    {
                        log.Error(ex, "无法将字符串转化为数字");
                    }
                }
            }
            view["BitLength"] = bitLength;
            log.Debug("转化完成");
            // Both keys are always present, and namespaceManager is not used.
            return view;
        }
    }
}
