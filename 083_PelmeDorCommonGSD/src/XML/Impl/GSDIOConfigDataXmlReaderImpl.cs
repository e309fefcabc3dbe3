/*
 * Reads the IO configuration data element into a JSON object holding six integer length limits and
 * one boolean flag. Each integer follows the same steps: a missing or empty attribute leaves 0, a
 * parsable value replaces it, and a parse failure is logged while 0 is kept. Because of this,
 * every key is always present, and 0 can mean missing, empty, invalid or a real zero. The device
 * access point item reader stores the returned object under its IOConfigData key.
 */
using System;
using Mimevan.Tools.Bus.Local;
using NLog;
using System.Xml;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.GSD.XML.Impl
{
    /// <summary>
    /// GSD输入输出配置数据XML读取器实现类。
    /// </summary>
    /// <version>2014-10-21</version>
    [AppService(Name = "GSDIOConfigDataXmlReader", Type = typeof(IGSDIOConfigDataXmlReader))]
    public class GSDIOConfigDataXmlReaderImpl : IGSDIOConfigDataXmlReader
    {
        /// <summary>
        /// 日志输出对象。
        /// </summary>
        /// <version>2014-10-21</version>
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 将源节点转化为目标视图。
        /// </summary>
        /// <param name="dataNode">表示输入输出配置数据节点。</param>
        /// <param name="namespaceManager">XML命名空间管理器对象。</param>
        /// <return>返回转化后的输入输出配置数据视图。</return>
        /// <version>2014-10-21</version>
        public JToken ToView(XmlNode dataNode, XmlNamespaceManager namespaceManager)
        {
            log.Debug("将输入输出配置数据节点转化为输入输出配置数据视图...");
            //day1.200 初始化输入输出配置数据RAW数据。
            JToken data = new JObject();

            //day1.300 如果XML节点属性值存在，则直接转化为视图属性值。
            int maxInputLength = 0;
            // 0 is the starting value, so a missing attribute and an explicit "0" give the same
            // result.
            XmlAttribute maxInputLengthAttribute = dataNode.Attributes["MaxInputLength"];
            if (maxInputLengthAttribute != null)
            {
                string maxInputLengthVlaue = maxInputLengthAttribute.Value;
                // The empty string is skipped before parsing, so MaxInputLength="" stays 0 without
                // logging an error.
                if (!string.IsNullOrEmpty(maxInputLengthVlaue))
                {
                    try
                    {
                        // Int32.Parse accepts surrounding whitespace and a leading sign under the
                        // current culture. " 12 " gives 12 and "-5" gives -5, while "0x10", "1.5"
                        // or "3000000000" throw.
                        maxInputLength = Int32.Parse(maxInputLengthVlaue);
                    }
                    catch (Exception ex)
                    {
                        // Parse errors are swallowed after logging, so one bad attribute does not
                        // stop the other lengths from being read, and the field stays 0.
                        log.Error(ex, "无法将数字转化为字符串");
                    }
                }
            }
            // The JSON value is an integer, unlike the string-typed numbers in the device access
            // point item reader.
            data["MaxInputLength"] = maxInputLength;
            int maxOutputLength = 0;
            XmlAttribute maxOutputLengthAttribute = dataNode.Attributes["MaxOutputLength"];
            if (maxOutputLengthAttribute != null)
            {
                string maxOutputLengthVlaue = maxOutputLengthAttribute.Value;
                if (!string.IsNullOrEmpty(maxOutputLengthVlaue))
                {
                    try
                    {
                        maxOutputLength = Int32.Parse(maxOutputLengthVlaue);
                    }
                    catch (Exception ex)
                    {
                        log.Error(ex, "无法将数字转化为字符串");
                    }
                }
            }
            data["MaxOutputLength"] = maxOutputLength;
            int maxDataLength = 0;
            XmlAttribute maxDataLengthAttribute = dataNode.Attributes["MaxDataLength"];
            if (maxDataLengthAttribute != null)
            {
                string maxDataLengthVlaue = maxDataLengthAttribute.Value;
                if (!string.IsNullOrEmpty(maxDataLengthVlaue))
                {
                    try
                    {
                        maxDataLength = Int32.Parse(maxDataLengthVlaue);
                    }
                    catch (Exception ex)
                    {
                        log.Error(ex, "无法将字符串转化为数字");
                    }
                }
            }
            data["MaxDataLength"] = maxDataLength;
            bool applicationLengthIncludesIOxS = false;
            XmlAttribute applicationLengthIncludesIOxSAttribute = dataNode.Attributes["ApplicationLengthIncludesIOxS"];
            if (applicationLengthIncludesIOxSAttribute != null)
            {
                string applicationLengthIncludesIOxSValue = applicationLengthIncludesIOxSAttribute.Value;
                // This flag is true only for the exact text "true", and a missing attribute gives
                // false.
                applicationLengthIncludesIOxS = applicationLengthIncludesIOxSValue == "true";
            }
            data["ApplicationLengthIncludesIOxS"] = applicationLengthIncludesIOxS;
            // The application length limits are parsed the same way as the three limits above,
            // each with its own try block, so a failure in one leaves the others untouched.
            int maxApplicationInputLength = 0;
            XmlAttribute maxApplicationInputLengthAttribute = dataNode.Attributes["MaxApplicationInputLength"];
            if (maxApplicationInputLengthAttribute != null)
            {
                string maxApplicationInputLengthVlaue = maxApplicationInputLengthAttribute.Value;
                if (!string.IsNullOrEmpty(maxApplicationInputLengthVlaue))
                {
                    try
                    {
                        maxApplicationInputLength = Int32.Parse(maxApplicationInputLengthVlaue);
                    }
                    catch (Exception ex)
                    {
                        log.Error(ex, "无法将字符串转化为数字");
                    }
                }
            }
            data["MaxApplicationInputLength"] = maxApplicationInputLength;
            int maxApplicationOutputLength = 0;
            XmlAttribute maxApplicationOutputLengthAttribute = dataNode.Attributes["MaxApplicationOutputLength"];
            if (maxApplicationOutputLengthAttribute != null)
            {
                string maxApplicationOutputLengthVlaue = maxApplicationOutputLengthAttribute.Value;
                if (!string.IsNullOrEmpty(maxApplicationOutputLengthVlaue))
                {
                    try
                    {
                        maxApplicationOutputLength = Int32.Parse(maxApplicationOutputLengthVlaue);
                    }
                    catch (Exception ex)
                    {
                        log.Error(ex, "无法将字符串转化为数字");
                    }
                }
            }
            data["MaxApplicationOutputLength"] = maxApplicationOutputLength;
            int maxApplicationDataLength = 0;
            XmlAttribute maxApplicationDataLengthAttribute = dataNode.Attributes["MaxApplicationDataLength"];
            if (maxApplicationDataLengthAttribute != null)
            {
                string maxApplicationDataLengthVlaue = maxApplicationDataLengthAttribute.Value;
                if (!string.IsNullOrEmpty(maxApplicationDataLengthVlaue))
                {
                    try
                    {
                        maxApplicationDataLength = Int32.Parse(maxApplicationDataLengthVlaue);
                    }
                    catch (Exception ex)
                    {
                        log.Error(ex, "无法将字符串转化为数字");
                    }
                }
            }
            data["MaxApplicationDataLength"] = maxApplicationDataLength;
            log.Debug("转化完成");
            // The object is returned even when the element has no attributes. In that case it
            // holds all six zeros and false.
            return data;
        }
    }
}
