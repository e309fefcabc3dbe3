/*
 * Maps GSD reference elements to JSON objects. The target, text id, length, data type and default
 * value are copied as strings, while ByteOffset, BitOffset and BitLength are parsed to integers
 * with fallbacks. The list overload feeds each node through the single-node overload in document
 * order and returns null instead of an empty array, so callers can test for null and drop the
 * property. A parse failure is logged and does not stop the conversion of the rest of the node or
 * of later nodes.
 */
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.ComponentModel;
using System.Xml;

namespace PelmeDor.Common.GSD.XML.Impl {
    /// <summary>
    /// GSD诊断参考XML读取器
    /// </summary>
    [AppService(Name = "GSDDiagReferenceXmlReader", Type = typeof(IGSDDiagReferenceXmlReader))]
    public class GSDDiagReferenceXmlReaderImpl : IGSDDiagReferenceXmlReader {
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 将诊断参考节点列表转化为诊断参考视图列表
        /// </summary>
        /// <param name="referenceNodeList">诊断参考节点列表</param>
        /// <param name="namespaceManager">命名空间管理器</param>
        /// <returns>诊断参考视图列表</returns>
        public JArray ToView(XmlNodeList referenceNodeList, XmlNamespaceManager namespaceManager) {
            log.Debug("将诊断参考节点列表转化为诊断参考视图列表...");
            JArray referenceList = null;
            // A null or empty node list leaves the array null, so the method returns null rather
            // than an empty array.
            if (referenceNodeList != null && referenceNodeList.Count > 0) {
                referenceList = new JArray();
                foreach (XmlNode referenceNode in referenceNodeList) {
                    JToken reference = ToView(referenceNode, namespaceManager);
                    if (reference != null) {
                        referenceList.Add(reference);
                    }
                }
            }
            log.Debug("转化完成");
            if (referenceList != null && referenceList.Count > 0) {
                return referenceList;
            } else {
                return null;
            }
        }

        /// <summary>
        /// 将诊断参考节点转化为诊断参考视图
        /// </summary>
        /// <param name="referenceNode">诊断参考节点</param>
        /// <param name="namespaceManager">命名空间管理器</param>
        /// <returns>诊断参考视图</returns>
        public JToken ToView(XmlNode referenceNode, XmlNamespaceManager namespaceManager) {
            log.Debug("将诊断参考节点转化为诊断参考视图...");
            JToken reference = new JObject();
            // ValueItemTarget
            string target = null;
            XmlAttribute targetAttr = referenceNode.Attributes["ValueItemTarget"];
            if (targetAttr != null) {
                target = targetAttr.Value;
            }
            reference["ValueItemTarget"] = target;
            // ByteOffset
            int byteOffset = 0;
            // ByteOffset keeps its default of 0 when the attribute is missing.
            XmlAttribute offsetAttr = referenceNode.Attributes["ByteOffset"];
            if (offsetAttr != null) {
                string offsetText = offsetAttr.Value;
                // An empty attribute is skipped without parsing, so ByteOffset="" behaves like a
                // missing attribute: the result is 0 and nothing is logged.
                if (!string.IsNullOrEmpty(offsetText)) {
                    try {
                        // int.Parse uses the current culture and throws on text such as "4a" or on
                        // values beyond the int range. The catch logs the error and the offset
                        // keeps its default, so ByteOffset="12" gives 12 while ByteOffset="4a"
                        // gives 0.
                        byteOffset = int.Parse(offsetText);
                    } catch (Exception e) {
                        log.Error(e, "无法将字符串转化为数字");
                    }
                }
            }
            reference["ByteOffset"] = byteOffset;
            // BitOffset
            int bitOffset = 0;
            XmlAttribute bitOffsetAttr = referenceNode.Attributes["BitOffset"];
            if (bitOffsetAttr != null) {
                string bitOffsetText = bitOffsetAttr.Value;
                if (!string.IsNullOrEmpty(bitOffsetText)) {
                    try {
                        // Same parse-or-default rule as the byte offset: BitOffset="3" gives 3,
                        // and unparsable text gives 0 plus an error log entry.
                        bitOffset = int.Parse(bitOffsetText);
                    } catch (Exception e) {
                        log.Error(e, "无法将字符串转化为数字");
                    }
                }
            }
            reference["BitOffset"] = bitOffset;
            // BitLength
            int bitLength = 1;
            // BitLength differs from the offsets by defaulting to 1, so a reference without the
            // attribute, or with unparsable text, is treated as one bit long.
            XmlAttribute bitLengthAttr = referenceNode.Attributes["BitLength"];
            if (bitLengthAttr != null) {
                string bitLengthText = bitLengthAttr.Value;
                if (!string.IsNullOrEmpty(bitLengthText)) {
                    try {
                        bitLength = int.Parse(bitLengthText);
                    } catch (Exception e) {
                        log.Error(e, "无法将字符串转化为数字");
                    }
                }
            }
            // The three integer fields are always present in the view as numbers, whereas the
            // string fields below may hold JSON null.
            reference["BitLength"] = bitLength;
            // TextId
            string textId = null;
            XmlAttribute textIdAttr = referenceNode.Attributes["TextId"];
            if (textIdAttr != null) {
                textId = textIdAttr.Value;
            }
            reference["TextId"] = textId;
            // Length
            string length = null;
            XmlAttribute lengthAttr = referenceNode.Attributes["Length"];
            if (lengthAttr != null) {
                length = lengthAttr.Value;
            }
            // Length stays a raw string here, unlike the three numeric fields above, so callers
            // must parse it themselves.
            reference["Length"] = length;
            // DataType
            string dataType = null;
            XmlAttribute typeAttr = referenceNode.Attributes["DataType"];
            if (typeAttr != null) {
                dataType = typeAttr.Value;
            }
            reference["DataType"] = dataType;
            // DefaultValue
            string defaultValue = null;
            XmlAttribute valueAttr = referenceNode.Attributes["DefaultValue"];
            if (valueAttr != null) {
                defaultValue = valueAttr.Value;
            }
            reference["DefaultValue"] = defaultValue;

            log.Debug("转化完成");
            return reference;
        }
    }
}
