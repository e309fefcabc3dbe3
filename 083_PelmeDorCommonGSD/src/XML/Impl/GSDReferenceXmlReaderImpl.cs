/*
 * Reads reference nodes into JSON objects that each describe one value. An object holds the
 * value's target, its position and size (ByteOffset, BitOffset, BitLength, Length), TextId, GSD
 * ID, data type, default, allowed values and two flags. Numeric attributes are parsed to int with
 * 0 as the fallback, text attributes are copied as they are or left null, and Changeable and
 * Visible default to true. The list overload applies the single-node overload to each node and
 * returns null when no views result.
 */
using System;
using System.Xml;

using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;

using Newtonsoft.Json.Linq;

using NLog;

namespace PelmeDor.Common.GSD.XML.Impl
{
    [AppService(Name = "GSDReferenceXmlReader", Type = typeof(IGSDReferenceXmlReader))]
    public class GSDReferenceXmlReaderImpl : IGSDReferenceXmlReader
    {
        private static readonly Logger log = LogManager.GetCurrentClassLogger();

        public JArray ToView(XmlNodeList referenceNodeList, XmlNamespaceManager namespaceManager)
        {
            log.Debug("将参考节点列表转化为参考视图列表...");
            // As in the other list readers, a null, empty or fruitless input gives null rather
            // than an empty JArray.
            JArray referenceViewList = null;
            if (referenceNodeList != null && referenceNodeList.Count > 0)
            {
                referenceViewList = new JArray();
                foreach (XmlNode referenceNode in referenceNodeList)
                {
                    JToken referenceView = this.ToView(referenceNode, namespaceManager);
                    if (referenceView != null)
                    {
                        referenceViewList.Add(referenceView);
                    }
                }
            }
            log.Debug("转化完成");
            if (referenceViewList != null && referenceViewList.Count > 0)
            {
                return referenceViewList;
            }
            else
            {
                return null;
            }
        }

        public JToken ToView(XmlNode referenceNode, XmlNamespaceManager namespaceManager)
        {
            log.Debug("将参考节点转化为参考视图...");
            JToken view = new JObject();

            //ValueItemTarget   允许修改
            String valueItemTarget = null;
            // ValueItemTarget is copied as text, and this reader does not check it against any
            // other node.
            XmlAttribute valueItemTargetAttribute = referenceNode.Attributes["ValueItemTarget"];
            if (valueItemTargetAttribute != null)
            {
                valueItemTarget = valueItemTargetAttribute.Value;
            }
            view["ValueItemTarget"] = valueItemTarget;

            //ByteOffset    允许修改
            int byteOffset = 0;
            // Empty text skips parsing and keeps 0. Text that Int32.Parse rejects is logged and
            // also leaves 0, so one bad number does not abort the conversion of the node.
            XmlAttribute byteOffsetAttribute = referenceNode.Attributes["ByteOffset"];
            if (byteOffsetAttribute != null)
            {
                String byteOffsetText = byteOffsetAttribute.Value;
                if (!string.IsNullOrEmpty(byteOffsetText))
                {
                    try
                    {
                        // Int32.Parse accepts a sign and surrounding spaces: " 12 " gives 12 and
                        // "-3" gives -3. "1.5", "0x10" and "3000000000" all throw (format or
                        // overflow) and are caught below.
                        byteOffset = Int32.Parse(byteOffsetText);
                    }
                    catch (Exception e)
                    {
                        // The exception is logged and swallowed, and byteOffset keeps its fallback
                        // 0.
                        log.Error(e, "无法将字符串转化为数字");
                    }
                }
            }
            view["ByteOffset"] = byteOffset;

            //BitOffset    允许修改
            int bitOffset = 0;
            // No range check is applied, so a negative or very large parsed BitOffset is stored
            // exactly as parsed.
            XmlAttribute bitOffsetAttribute = referenceNode.Attributes["BitOffset"];
            if (bitOffsetAttribute != null)
            {
                String bitOffsetText = bitOffsetAttribute.Value;
                if (!string.IsNullOrEmpty(bitOffsetText))
                {
                    try
                    {
                        bitOffset = Int32.Parse(bitOffsetText);
                    }
                    catch (Exception e)
                    {
                        log.Error(e, "无法将字符串转化为数字");
                    }
                }
            }
            view["BitOffset"] = bitOffset;

            //BitLength    允许修改
            int bitLength = 0;
            // BitLength ends up 0 both when the attribute is absent and when it cannot be parsed,
            // so a 0 in the view does not show which case occurred.
            XmlAttribute bitLengthAttribute = referenceNode.Attributes["BitLength"];
            if (bitLengthAttribute != null)
            {
                String bitLengthText = bitLengthAttribute.Value;
                if (!string.IsNullOrEmpty(bitLengthText))
                {
                    try
                    {
                        bitLength = Int32.Parse(bitLengthText);
                    }
                    catch (Exception e)
                    {
                        log.Error(e, "无法将字符串转化为数字");
                    }
                }
            }
            view["BitLength"] = bitLength;

            //TextId   允许修改
            String textId = null;
            XmlAttribute textIdAttribute = referenceNode.Attributes["TextId"];
            if (textIdAttribute != null)
            {
                textId = textIdAttribute.Value;
            }
            view["TextId"] = textId;

            //Length    允许修改
            int length = 0;
            // Length is parsed on its own and is not compared with BitLength or the offsets.
            XmlAttribute lengthAttribute = referenceNode.Attributes["Length"];
            if (lengthAttribute != null)
            {
                String lengthText = lengthAttribute.Value;
                if (!string.IsNullOrEmpty(lengthText))
                {
                    try
                    {
                        length = Int32.Parse(lengthText);
                    }
                    catch (Exception e)
                    {
                        log.Error(e, "无法将字符串转化为数字");
                    }
                }
            }
            view["Length"] = length;

            //ID    不允许修改
            String id = null;
            // The ID is stored under the key GSDId, the same key the menu-item reader uses for its
            // ID attribute.
            XmlAttribute idAttribute = referenceNode.Attributes["ID"];
            if (idAttribute != null)
            {
                id = idAttribute.Value;
            }
            view["GSDId"] = id;

            //DataType  不允许修改
            String dataType = null;
            XmlAttribute dataTypeAttribute = referenceNode.Attributes["DataType"];
            if (dataTypeAttribute != null)
            {
                dataType = dataTypeAttribute.Value;
            }
            view["DataType"] = dataType;

            //DefaultValue  不允许修改
            String defaultValue = null;
            // Unlike the F readers, DefaultValue and AllowedValues have no fallback here; a
            // missing attribute gives JSON null.
            XmlAttribute defaultValueAttribute = referenceNode.Attributes["DefaultValue"];
            if (defaultValueAttribute != null)
            {
                defaultValue = defaultValueAttribute.Value;
            }
            view["DefaultValue"] = defaultValue;

            //AllowedValues  不允许修改
            String allowedValues = null;
            XmlAttribute allowedValuesAttribute = referenceNode.Attributes["AllowedValues"];
            if (allowedValuesAttribute != null)
            {
                allowedValues = allowedValuesAttribute.Value;
            }
            view["AllowedValues"] = allowedValues;

            //Changeable  
            bool changeable = true;
            XmlAttribute changeableAttribute = referenceNode.Attributes["Changeable"];
            if (changeableAttribute != null)
            {
                string changeableText = changeableAttribute.Value;
                // An empty Changeable attribute is skipped and keeps the fallback true, whereas
                // the F readers turn an empty value into false. Any text other than the exact
                // "true" gives false.
                if (!string.IsNullOrEmpty(changeableText))
                {
                    changeable = changeableText.Equals("true");
                }
            }
            view["Changeable"] = changeable;

            //visible
            bool visible = true;
            // Visible follows the same rule: a missing or empty attribute keeps true, while
            // Visible="TRUE" gives false.
            XmlAttribute visibleAttribute = referenceNode.Attributes["Visible"];
            if (visibleAttribute != null)
            {
                string visibleText = visibleAttribute.Value;
                if (!string.IsNullOrEmpty(visibleText))
                {
                    visible = visibleText.Equals("true");
                }
            }
            view["Visible"] = visible;

            log.Debug("转化完成");
            return view;
        }
    }
}
