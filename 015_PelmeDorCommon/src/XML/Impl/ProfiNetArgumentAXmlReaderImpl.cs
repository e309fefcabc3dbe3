/*
 * Converts PROFINET argument XML elements into JSON objects with ByteOffset, BitOffset and Value
 * properties. The list overload passes each node to the single-node overload and collects the
 * results. It returns null instead of an empty array when the input is null or empty. The
 * single-node overload reads the byte_offset, bit_offset and value attributes. Both offsets fall
 * back to 0 when the attribute is missing, empty or not an integer, and value falls back to null.
 * Parse failures are logged and never thrown, and the class keeps no state besides a static
 * logger, so calls can come in any order.
 */
using System;
using System.Xml;
using Mimevan.Tools.Bus;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.App;
using Mimevan.Tools.App.Local;
using Newtonsoft.Json.Linq;
using NLog;

namespace PelmeDor.Common.XML.Impl
{
    /// <summary>
    /// PROFINET参数A的XML阅读器的实现
    /// </summary>
    [AppService(Name = "ProfiNetArgumentAXmlReader", Type = typeof(IProfiNetArgumentAXmlReader))]
    public class ProfiNetArgumentAXmlReaderImpl : IProfiNetArgumentAXmlReader
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 将PROFINET参数节点列表转化为PROFINET参数视图列表
        /// </summary>
        /// <param name="argNodeList">PROFINET参数节点列表</param>
        /// <returns>PROFINET参数视图列表</returns>
        public JArray ToView(XmlNodeList argNodeList)
        {
            log.Debug("将PROFINET参数节点列表转化为PROFINET参数视图列表...");

            JArray jArray = null;

            if (argNodeList != null && argNodeList.Count > 0)
            {
                jArray = new JArray();

                foreach (XmlNode argNode in argNodeList)
                {
                    JToken jToken = ToView(argNode);
                    if (jToken != null)
                    {
                        jArray.Add(jToken);
                    }
                }
            }

            log.Debug("转化完成");

            // Callers must test for null rather than for an empty array, because a null or empty
            // node list ends here with null.
            if (jArray != null && jArray.Count > 0)
            {
                return jArray;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// 将PROFINET参数节点转化为PROFINET参数视图
        /// </summary>
        /// <param name="argNode">PROFINET参数节点</param>
        /// <returns>PROFINET参数视图</returns>
        public JToken ToView(XmlNode argNode)
        {
            log.Debug("将PROFINET参数节点转化为PROFINET参数视图...");

            JToken jToken = new JObject();

            // 【字节偏移】
            int byteOffset = 0;

            // argNode must be an element whose Attributes collection is non-null; the indexer
            // returns null when byte_offset is absent, which leaves the offset at 0.
            XmlAttribute byteOffsetAttribute = argNode.Attributes["byte_offset"];

            if (byteOffsetAttribute != null)
            {
                string byteOffsetString = byteOffsetAttribute.Value;

                // An attribute written as byte_offset="" lands here: a warning is logged and the
                // offset stays 0.
                if (string.IsNullOrEmpty(byteOffsetString))
                {
                    log.Warn("无法获取PROFINET参数的字节偏移字符串");
                }
                else
                {
                    try
                    {
                        // int.Parse accepts an optional sign and decimal digits, so "12" gives 12
                        // and "-1" gives -1, while "0x0C", "12.5" or a value beyond Int32 throws
                        // and is caught below, keeping 0.
                        byteOffset = int.Parse(byteOffsetString);
                    }
                    catch (Exception e)
                    {
                        log.Error(e, "无法将字符串转化为数字");
                    }
                }
            }

            // The property is written on every path, so consumers can rely on ByteOffset being
            // present as a JSON integer.
            jToken["ByteOffset"] = byteOffset;

            // 【位偏移】
            int bitOffset = 0;

            XmlAttribute bitOffsetAttribute = argNode.Attributes["bit_offset"];

            if (bitOffsetAttribute != null)
            {
                string bitOffsetString = bitOffsetAttribute.Value;

                if (string.IsNullOrEmpty(bitOffsetString))
                {
                    log.Warn("无法获取PROFINET参数的位偏移字符串");
                }
                else
                {
                    try
                    {
                        // Bit offset follows the same rule as the byte offset: bit_offset="3"
                        // gives 3, and a missing, empty or non-numeric attribute leaves 0.
                        bitOffset = int.Parse(bitOffsetString);
                    }
                    catch (Exception e)
                    {
                        log.Error(e, "无法将字符串转化为数字");
                    }
                }
            }

            jToken["BitOffset"] = bitOffset;

            // 【值】
            string value = null;

            XmlAttribute valueAttribute = argNode.Attributes["value"];
            if (valueAttribute != null)
            {
                // The value is kept as the raw attribute string with no parsing, so an empty
                // attribute gives "" while a missing one leaves null.
                value = valueAttribute.Value;
            }

            // A null string is stored as a JSON null, so Value is always present even when the
            // attribute is absent.
            jToken["Value"] = value;

            log.Debug("转化完成");

            return jToken;
        }
    }
}
