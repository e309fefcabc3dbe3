/*
 * Serves channel type definitions for a module type and IO direction from one XML file, loaded
 * once in the constructor. Both lookups take a JSON parameter with ModuleType, IOType and
 * ChannelType, and turn a numeric IOType into the name used in the XML via ChannelIOTypeEnum. They
 * then select ChannelType elements under the matching IOModuleType and ChannelTypes nodes and
 * build JSON items from their attributes, translating ${...} keys through LanguageHelper. An
 * undefined channel type yields a translated not-configurable entry, and without the XML file both
 * lookups return null.
 */
using System;
using System.IO;
using System.Xml;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using ValriNia.P700;

namespace ValriNia.P700.Service.Impl
{
    [AppService(Names = new string[] { "ChannelTypeConfigService" }, Types = new Type[] { typeof(IChannelTypeConfigService) })]
    public class ChannelTypeConfigServiceImpl : IChannelTypeConfigService
    {
        // Set only by the constructor, and only when ChannelTypes.xml exists. While it is null,
        // both lookups return null.
        private XmlDocument ConfigDoc;

        // Injected by name. Used for every attribute value wrapped in ${...} and for the
        // not-configurable placeholder text.
        [Mimevan.Tools.App.Local.AppResource("LanguageHelper")]
        public TorvoLin.ILanguageHelper LanguageHelper;

        // Returns every channel type for the module and direction, but only when the requested
        // ChannelType value is among them. Otherwise it returns a one-item placeholder array, or
        // an empty array when no ChannelType element matches at all.
        public JArray GetChanneTypeList(JToken param)
        {
            // Missing fields read as null. A null ModuleType or ChannelType is inserted into the
            // query as an empty string, matching only empty Value attributes.
            string typeValue = param.Value<string>("ModuleType");
            string ioType = param.Value<string>("IOType");
            string ctv = param.Value<string>("ChannelType");

            JArray result = null;

            if (null != ConfigDoc)
            {
                // Convert.ToInt32 gives 0 for a missing IOType and throws FormatException for
                // non-numeric text. A number matching neither enum constant leaves ioType as the
                // raw string, which must then equal the XML Type attribute directly.
                int ioTypeValue = Convert.ToInt32(ioType);
                // 输入
                if (ioTypeValue == ChannelIOTypeEnum.InputType)
                {
                    ioType = ChannelIOTypeEnum.InputTypeName;
                }
                // 输出
                else if (ioTypeValue == ChannelIOTypeEnum.OutputType)
                {
                    ioType = ChannelIOTypeEnum.OutputTypeName;
                }

                // The array is created before the query, so a missing module type or direction
                // gives an empty array, not null and not the placeholder.
                result = new JArray();
                // Example: ModuleType M1 with the input direction selects
                // ./IOModuleType[@Value="M1"]/ChannelTypes[@Type="<InputTypeName>"]/ChannelType.
                // The values are placed into the expression as given.
                XmlNodeList nodes = ConfigDoc.DocumentElement.SelectNodes("./IOModuleType[@Value=\"" + typeValue + "\"]/ChannelTypes[@Type=\"" + ioType + "\"]/ChannelType");
                if (null != nodes && nodes.Count > 0)
                {
                    // 进行校验，必须包含类型
                    bool hasType = false;
                    // The requested value is compared with each trimmed Value attribute using
                    // ordinal, case-sensitive Equals, and the first match ends the scan.
                    foreach (XmlNode node in nodes)
                    {
                        XmlAttribute valueAttr = node.Attributes["Value"];
                        if (null != valueAttr)
                        {
                            string valueStr = valueAttr.Value.Trim();
                            if (null != valueStr && valueStr.Length > 0)
                            {
                                if (valueStr.Equals(ctv))
                                {
                                    hasType = true;
                                    break;
                                }
                            }
                        }
                    }

                    if (hasType)
                    {
                        // Every node with a non-empty Id becomes an item, in document order,
                        // including types other than the requested one. Nodes without an Id are
                        // left out.
                        foreach (XmlNode node in nodes)
                        {
                            XmlAttribute idAttr = node.Attributes["Id"];
                            if (null != idAttr)
                            {
                                String idStr = idAttr.Value.Trim();
                                if (null != idStr && idStr.Length > 0)
                                {
                                    // A non-numeric Id throws FormatException out of the method;
                                    // the parsed number is emitted as OrderNumber.
                                    Int32 valueInt = Convert.ToInt32(idStr);
                                    JToken item = new JObject();
                                    item["OrderNumber"] = valueInt;

                                    XmlAttribute nameAttr = node.Attributes["Name"];
                                    if (null != nameAttr)
                                    {
                                        String nameStr = nameAttr.Value.Trim();
                                        if (null != nameStr && nameStr.Length > 0)
                                        {
                                            // 名字， 如果需要翻译
                                            if (nameStr.StartsWith("${") && nameStr.EndsWith("}"))
                                            {
                                                nameStr = LanguageHelper.Translate(nameStr);
                                            }
                                            item["Name"] = nameStr;
                                        }
                                    }

                                    XmlAttribute valueAttr = node.Attributes["Value"];
                                    if (null != valueAttr)
                                    {
                                        String valueStr = valueAttr.Value.Trim();
                                        if (null != valueStr && valueStr.Length > 0)
                                        {
                                            item["Value"] = valueStr;
                                        }
                                    }

                                    // Limits are copied as strings, without numeric parsing.
                                    XmlAttribute lowerLimitAttr = node.Attributes["LowerLimit"];
                                    if (null != lowerLimitAttr)
                                    {
                                        String lowerLimitStr = lowerLimitAttr.Value.Trim();
                                        if (null != lowerLimitStr && lowerLimitStr.Length > 0)
                                        {
                                            item["LowerLimit"] = lowerLimitStr;
                                        }
                                    }

                                    XmlAttribute upperLimitAttr = node.Attributes["UpperLimit"];
                                    if (null != upperLimitAttr)
                                    {
                                        String upperLimitStr = upperLimitAttr.Value.Trim();
                                        if (null != upperLimitStr && upperLimitStr.Length > 0)
                                        {
                                            item["UpperLimit"] = upperLimitStr;
                                        }
                                    }

                                    // The XML Unit attribute is emitted under the key LimitUnit.
                                    XmlAttribute limitUnitAttr = node.Attributes["Unit"];
                                    if (null != limitUnitAttr)
                                    {
                                        String limitUnitStr = limitUnitAttr.Value.Trim();
                                        if (null != limitUnitStr && limitUnitStr.Length > 0)
                                        {
                                            // 单位， 如果需要翻译
                                            if (limitUnitStr.StartsWith("${") && limitUnitStr.EndsWith("}"))
                                            {
                                                limitUnitStr = LanguageHelper.Translate(limitUnitStr);
                                            }
                                            item["LimitUnit"] = limitUnitStr;
                                        }
                                    }

                                    XmlAttribute descAttr = node.Attributes["Description"];
                                    if (null != descAttr)
                                    {
                                        // Unlike the other attributes, Description is not trimmed.
                                        // Surrounding spaces are kept, and a ${...} key with
                                        // leading or trailing spaces is not translated.
                                        String descStr = descAttr.Value;
                                        if (null != descStr && descStr.Length > 0)
                                        {
                                            // 描述， 如果需要翻译
                                            if (descStr.StartsWith("${") && descStr.EndsWith("}"))
                                            {
                                                descStr = LanguageHelper.Translate(descStr);
                                            }
                                            item["Description"] = descStr;
                                        }
                                    }

                                    result.Add(item);
                                }
                            }
                        }
                    }
                    // 如果不包含
                    else
                    {
                        // Placeholder for a channel type that is not defined here: it echoes the
                        // requested value and uses the translated text as both name and
                        // description. It carries Id 0, while matched items and GetChannelType's
                        // placeholder use OrderNumber.
                        string nameStr = LanguageHelper.Translate("${P700.ChannelTypes.NotConfigurable}");
                        JToken item = new JObject();
                        item["Id"] = 0;
                        item["Name"] = nameStr;
                        item["Value"] = ctv;
                        item["Description"] = nameStr;
                        result.Add(item);
                    }
                }
            }

            return result;
        }

        // Looks up one channel type by module type, direction and value. IOType is converted
        // before the ConfigDoc check, so a non-numeric IOType throws even when no file was loaded.
        public JToken GetChannelType(JToken param)
        {
            string typeValue = param.Value<string>("ModuleType");
            string ioType = param.Value<string>("IOType");
            string ctv = param.Value<string>("ChannelType");
            int ioTypeValue = Convert.ToInt32(ioType);
            // 输入
            if (ioTypeValue == ChannelIOTypeEnum.InputType)
            {
                ioType = ChannelIOTypeEnum.InputTypeName;
            }
            // 输出
            else if (ioTypeValue == ChannelIOTypeEnum.OutputType)
            {
                ioType = ChannelIOTypeEnum.OutputTypeName;
            }

            JToken result = null;
            if (null != ConfigDoc)
            {
                // The path is relative to the document element, like the ./ form in
                // GetChanneTypeList. SelectSingleNode returns the first match in document order,
                // and the XPath compares the untrimmed Value attribute with ctv.
                XmlNode item = ConfigDoc.DocumentElement.SelectSingleNode("IOModuleType[@Value=\"" + typeValue + "\"]/ChannelTypes[@Type=\"" + ioType + "\"]/ChannelType[@Value=\"" + ctv + "\"]");

                // 如果存在，包括通道类型
                if (null != item)
                {
                    // A matched node without a non-empty Id leaves result null rather than
                    // producing the placeholder.
                    XmlAttribute idAttr = item.Attributes["Id"];
                    if (null != idAttr)
                    {
                        string idStr = idAttr.Value.Trim();
                        if (null != idStr && idStr.Length > 0)
                        {
                            // Same Id handling as the list: non-numeric text throws, and the
                            // number is emitted as OrderNumber.
                            Int32 valueInt = Convert.ToInt32(idStr);
                            result = new JObject();
                            result["OrderNumber"] = valueInt;

                            XmlAttribute nameAttr = item.Attributes["Name"];
                            if (null != nameAttr)
                            {
                                String nameStr = nameAttr.Value.Trim();
                                if (null != nameStr && nameStr.Length > 0)
                                {
                                    // 名字， 如果需要翻译
                                    if (nameStr.StartsWith("${") && nameStr.EndsWith("}"))
                                    {
                                        nameStr = LanguageHelper.Translate(nameStr);
                                    }
                                    result["Name"] = nameStr;
                                }
                            }

                            XmlAttribute valueAttr = item.Attributes["Value"];
                            if (null != valueAttr)
                            {
                                String valueStr = valueAttr.Value.Trim();
                                if (null != valueStr && valueStr.Length > 0)
                                {
                                    result["Value"] = valueStr;
                                }
                            }

                            XmlAttribute lowerLimitAttr = item.Attributes["LowerLimit"];
                            if (null != lowerLimitAttr)
                            {
                                String lowerLimitStr = lowerLimitAttr.Value.Trim();
                                if (null != lowerLimitStr && lowerLimitStr.Length > 0)
                                {
                                    result["LowerLimit"] = lowerLimitStr;
                                }
                            }

                            XmlAttribute upperLimitAttr = item.Attributes["UpperLimit"];
                            if (null != upperLimitAttr)
                            {
                                String upperLimitStr = upperLimitAttr.Value.Trim();
                                if (null != upperLimitStr && upperLimitStr.Length > 0)
                                {
                                    result["UpperLimit"] = upperLimitStr;
                                }
                            }

                            XmlAttribute limitUnitAttr = item.Attributes["Unit"];
                            if (null != limitUnitAttr)
                            {
                                String limitUnitStr = limitUnitAttr.Value.Trim();
                                if (null != limitUnitStr && limitUnitStr.Length > 0)
                                {
                                    // 单位， 如果需要翻译
                                    if (limitUnitStr.StartsWith("${") && limitUnitStr.EndsWith("}"))
                                    {
                                        limitUnitStr = LanguageHelper.Translate(limitUnitStr);
                                    }
                                    result["LimitUnit"] = limitUnitStr;
                                }
                            }

                            // Description is again left untrimmed, matching GetChanneTypeList.
                            XmlAttribute descAttr = item.Attributes["Description"];
                            if (null != descAttr)
                            {
                                String descStr = descAttr.Value;
                                if (null != descStr && descStr.Length > 0)
                                {
                                    // 描述， 如果需要翻译
                                    if (descStr.StartsWith("${") && descStr.EndsWith("}"))
                                    {
                                        descStr = LanguageHelper.Translate(descStr);
                                    }
                                    result["Description"] = descStr;
                                }
                            }
                        }
                    }
                }
                // 如果不存在
                else
                {
                    // Any miss, whether of module type, direction or value, returns this
                    // placeholder with OrderNumber 0 and the requested value. The list method
                    // instead returns an empty array when the module type or direction is missing.
                    string nameStr = LanguageHelper.Translate("${P700.ChannelTypes.NotConfigurable}");
                    result = new JObject();
                    result["OrderNumber"] = 0;
                    result["Name"] = nameStr;
                    result["Value"] = ctv;
                    result["Description"] = nameStr;
                }
            }

            return result;
        }

        // Loads <base>/Data/P700/Hardware/V2/IO/ChannelTypes.xml once per instance; this root
        // differs from the <base>/Hardware/P700/V2/IO folder read by
        // ChannelGroupHardwareReaderImpl. A missing file leaves ConfigDoc null, and a malformed
        // one makes XmlDocument.Load throw from the constructor.
        public ChannelTypeConfigServiceImpl()
        {
            string baseDir = AppDomain.CurrentDomain.BaseDirectory;
            string dataDir = Path.Combine(baseDir, "Data");
            string devDir = Path.Combine(dataDir, "P700");
            string ioDir = Path.Combine(devDir, "Hardware");
            string baudRateDir = Path.Combine(ioDir, "V2");
            string configFilePath = Path.Combine(baudRateDir, "IO");
            string pfilePath = Path.Combine(configFilePath, "ChannelTypes.xml");

            if (File.Exists(pfilePath))
            {
                ConfigDoc = new XmlDocument();
                // With XmlResolver set to null, the parser does not fetch external DTDs or
                // entities referenced by the file.
                ConfigDoc.XmlResolver = null;
                ConfigDoc.Load(pfilePath);
            }
        }
    }
}
