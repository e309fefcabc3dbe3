/*
 * Answers channel type queries from an XML file read once, when the service is constructed, from
 * Sytavik/Data/P500/Hardware/IO/ChannelTypes.xml under the application base directory. Both query
 * methods locate nodes with an XPath relative to the root element, keyed by the module type, IO
 * type and channel type values from the JSON parameter. Each matching ChannelType element becomes
 * a JObject with Name, Value, Description and an OrderNumber taken from its Id attribute, and Name
 * or Description texts of the form ${...} are replaced by their LanguageHelper translation. When
 * the requested channel type is not configured, both methods return a single not configurable
 * entry that keeps the requested value.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.IO;
using System.Text;
using System.Xml;
using TorvoLin;

namespace PelmeDor.P500.Service.Impl
{
    [AppService(Name = "ChannelTypeConfigService", Type = typeof(IChannelTypeConfigService))]
    public class ChannelTypeConfigServiceImpl : IChannelTypeConfigService
    {
        private static Logger log = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Stays null when the file is missing; both query methods check for that before using it.
        /// </summary>
        private XmlDocument ConfigDoc;
        /// <summary>
        /// Used only by the query methods, not by the file load in the constructor.
        /// </summary>
        [AppResource("LanguageHelper")] public ILanguageHelper LanguageHelper;

        public ChannelTypeConfigServiceImpl()
        {
            // The file is read only here, so changes to it after the service is created are not
            // seen.
            InitChannelTypeList();
        }
        private void InitChannelTypeList()
        {
            string rootPath = AppDomain.CurrentDomain.BaseDirectory;
            string sytavikPath = Path.Combine(rootPath, "Sytavik");
            string dataPath = Path.Combine(sytavikPath, "Data");
            string p500Path = Path.Combine(dataPath, "P500");
            string hardwarePath = Path.Combine(p500Path, "Hardware");
            string ioPath = Path.Combine(hardwarePath, "IO");
            string xmlFilename = Path.Combine(ioPath, "ChannelTypes.xml");

            // A missing file only logs a warning and leaves ConfigDoc null, so queries then return
            // an empty list or null instead of failing.
            if (File.Exists(xmlFilename))
            {
                ConfigDoc = new XmlDocument();
                ConfigDoc.Load(xmlFilename);
            }
            else
            {
                log.Warn("无法获取通道类型配置文件");
            }
        }
        //查询通道类型列表
        //moduleType：模块类型
        //IOType：IO类型
        public JArray GetChannelTypeList(JToken param)
        {
            log.Debug("查询通道类型列表...");
            var moduleType = param.Value<string>("ModuleType");
            var ioType = param.Value<string>("IOType");
            var channelType = param.Value<string>("ChannelType");
            JArray result = new JArray();
            // The path is relative to the root element, for example
            // IOModuleType[@Value="M"]/ChannelTypes[@Value="DI"]/ChannelType for module type M and
            // IO type DI; the values are inserted between the double quotes as given.
            StringBuilder sb = new StringBuilder("IOModuleType[@Value=\"");
            sb.Append(moduleType);
            sb.Append("\"]/ChannelTypes[@Value=\"");
            sb.Append(ioType);
            sb.Append("\"]/ChannelType");
            // With no loaded document the null-conditional leaves nodeList null, and the method
            // returns an empty JArray rather than null.
            XmlNodeList nodeList = ConfigDoc?.DocumentElement.SelectNodes(sb.ToString());
            if (nodeList != null && nodeList.Count > 0)
            {
                log.Debug("检查是否命中通道类型");
                // The first pass only checks whether the requested channel type appears among the
                // configured Value attributes; the full list is returned only if it does.
                bool isHit = false;
                foreach (XmlNode node in nodeList)
                {
                    XmlAttribute attribValue = node.Attributes["Value"];
                    if(attribValue != null)
                    {
                        string valueText = attribValue.Value.Trim();
                        if(valueText != null && valueText.Length > 0)
                        {
                            // The comparison is exact and case-sensitive against the trimmed
                            // attribute; a null or empty channelType never matches, since empty
                            // values are skipped.
                            if(valueText == channelType)
                            {
                                isHit = true;
                                break;
                            }
                        }
                    }
                }
                if(isHit)
                {
                    log.Debug("命中了通道类型");
                    // Second pass: every ChannelType node with a non-empty Id is returned,
                    // including types other than the requested one; nodes without an Id are left
                    // out.
                    foreach (XmlNode node in nodeList)
                    {
                        XmlAttribute attribId = node.Attributes["Id"];
                        if(attribId != null)
                        {
                            string idText = attribId.Value.Trim();
                            if(idText != null && idText.Length > 0)
                            {
                                // The Id must be integer text, because Convert.ToInt32 throws on
                                // anything else and the exception leaves this method; the number
                                // becomes the entry's OrderNumber.
                                int id = Convert.ToInt32(idText);
                                JToken type = new JObject();
                                XmlAttribute attribName = node.Attributes["Name"];
                                if (attribName != null)
                                {
                                    string nameText = attribName.Value.Trim();
                                    if (nameText != null && nameText.Length > 0)
                                    {
                                        // Only a trimmed name that both starts with ${ and ends
                                        // with } is treated as a language key; any other name is
                                        // used literally.
                                        if (nameText.StartsWith("${") && nameText.EndsWith("}"))
                                        {
                                            nameText = LanguageHelper.Translate(nameText);
                                        }
                                        type["Name"] = nameText;
                                    }
                                }
                                XmlAttribute attribValue = node.Attributes["Value"];
                                if (attribValue != null)
                                {
                                    string valueText = attribValue.Value.Trim();
                                    if (valueText != null && valueText.Length > 0)
                                    {
                                        type["Value"] = valueText;
                                    }
                                }
                                XmlAttribute attribDescription = node.Attributes["Description"];
                                if (attribDescription != null)
                                {
                                    // Unlike Name and Value, the description is not trimmed before
                                    // the ${...} check, so surrounding spaces keep it from being
                                    // translated.
                                    string descriptionText = attribDescription.Value;
                                    if (descriptionText != null && descriptionText.Length > 0)
                                    {
                                        if (descriptionText.StartsWith("${") && descriptionText.EndsWith("}"))
                                        {
                                            descriptionText = LanguageHelper.Translate(descriptionText);
                                        }
                                        type["Description"] = descriptionText;
                                    }
                                }
                                type["OrderNumber"] = id;
                                result.Add(type);
                            }
                        }
                        
                    }
                }
                else
                {
                    // When the current value is not among the configured types, the result is a
                    // single entry whose Value is the requested channel type, whose Name and
                    // Description are the translated not configurable text, and whose OrderNumber
                    // is 0.
                    log.Warn("未命中通道类型");
                    string name = LanguageHelper.Translate("${P500.ChannelTypes.NotConfigurable}");
                    JToken type = new JObject();
                    type["Name"] = name;
                    type["Value"] = channelType;
                    type["Description"] = name;
                    type["OrderNumber"] = 0;
                    result.Add(type);
                }
            }
            log.Debug("查询完成");
            return result;
        }
        //根据通道类型的值获取通道类型
        public JToken GetChannelType(JToken param)
        {
            log.Debug("根据通道类型的值获取通道类型...");
            var moduleType = param.Value<string>("ModuleType");
            var ioType = param.Value<string>("IOType");
            var channelType = param.Value<string>("ChannelType");
            // Stays null when no configuration file was loaded, and also when the matching node
            // lacks a usable Id.
            JToken result = null;
            if (ConfigDoc != null)
            {
                StringBuilder sb = new StringBuilder("IOModuleType[@Value=\"");
                sb.Append(moduleType);
                sb.Append("\"]/ChannelTypes[@Value=\"");
                sb.Append(ioType);
                sb.Append("\"]/ChannelType[@Value=\"");
                sb.Append(channelType);
                sb.Append("\"]");
                // The extra [@Value=...] predicate on the ChannelType step selects the requested
                // type directly, taking the first match in document order.
                XmlNode node = ConfigDoc.DocumentElement.SelectSingleNode(sb.ToString());
                if(node != null)
                {
                    XmlAttribute attribId = node.Attributes["Id"];
                    // A matched node without a non-empty Id leaves result null, whereas an absent
                    // node gets the fallback entry below.
                    if (attribId != null)
                    {
                        string idText = attribId.Value.Trim();
                        if (idText != null && idText.Length > 0)
                        {
                            int id = Convert.ToInt32(idText);
                            result = new JObject();
                            XmlAttribute attribName = node.Attributes["Name"];
                            if (attribName != null)
                            {
                                string nameText = attribName.Value.Trim();
                                if (nameText != null && nameText.Length > 0)
                                {
                                    if (nameText.StartsWith("${") && nameText.EndsWith("}"))
                                    {
                                        nameText = LanguageHelper.Translate(nameText);
                                    }
                                    result["Name"] = nameText;
                                }
                            }
                            XmlAttribute attribValue = node.Attributes["Value"];
                            if (attribValue != null)
                            {
                                string valueText = attribValue.Value.Trim();
                                if (valueText != null && valueText.Length > 0)
                                {
                                    result["Value"] = valueText;
                                }
                            }
                            XmlAttribute attribDescription = node.Attributes["Description"];
                            if (attribDescription != null)
                            {
                                string descriptionText = attribDescription.Value;
                                if (descriptionText != null && descriptionText.Length > 0)
                                {
                                    if (descriptionText.StartsWith("${") && descriptionText.EndsWith("}"))
                                    {
                                        descriptionText = LanguageHelper.Translate(descriptionText);
                                    }
                                    result["Description"] = descriptionText;
                                }
                            }
                            result["OrderNumber"] = id;
                        }
                    }
                }
                else
                {
                    // Same fallback entry as in GetChannelTypeList: the requested value, the
                    // translated not configurable text for Name and Description, and OrderNumber
                    // 0.
                    string name = LanguageHelper.Translate("${P500.ChannelTypes.NotConfigurable}");
                    result = new JObject();
                    result["Name"] = name;
                    result["Value"] = channelType;
                    result["Description"] = name;
                    result["OrderNumber"] = 0;
                }
            }
            log.Debug("查询完成");
            return result;
        }
    }
}
