/*
 * Serves channel type definitions from one XML document per hardware version. The documents are
 * loaded once at initialization, and each call selects the document for the currently enabled
 * version. A request gives a module type, an IO type code and a channel type; IO codes 1 and 2
 * become INPUT and OUTPUT. The matching ChannelType elements under IOModuleType and ChannelTypes
 * are converted to JSON, and attribute values written as ${...} are translated through the
 * language helper. When the requested channel type is not configured, a placeholder carrying a
 * translated not-configurable text is returned. Initialization must run first, otherwise the cache
 * stays null and every call returns null.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Config.Local;
using Newtonsoft.Json.Linq;
using TorvoLin;

namespace PelmeDor.P700.Service.Impl
{
    [AppConfig(Types = new Type[] { typeof(IChannelTypeConfigService) }, Names = new string[] { "ChannelTypeConfigService" })]
    public class ChannelTypeConfigServiceImpl :  IChannelTypeConfigService,IAppInitializable
    {
        // Maps a version name to its loaded ChannelTypes document. It stays null until
        // Initialization finds at least one version, and versions whose file is missing are left
        // out.
        private Dictionary<string, System.Xml.XmlDocument> ConfigDocDic = null;

        [AppResource("HardwareVersionSelecter")]
        public IHardwareVersionSelecter VersionSelecter = null;

        [AppResource("LanguageHelper")]
        public ILanguageHelper LanguageHelper = null;

        // Loads every listed version once, so later changes to the files on disk are not seen
        // until Initialization runs again.
        public void Initialization()
        {
            JArray array = VersionSelecter.GetVersionList();
            if (array != null &&array.Count>0)
            {
                List<string> versionList = array.ToObject<List<string>>();
                // Created only when the version list is non-empty; otherwise the field stays null
                // and both getters return null.
                this.ConfigDocDic = new Dictionary<string, System.Xml.XmlDocument>();
                foreach (var item in versionList)
                {
                    var xmlDoc = LoadXmlDocument(item);
                    if (xmlDoc != null)
                    {
                        // Dictionary.Add throws ArgumentException if the version list holds the
                        // same name twice, which stops initialization at that point.
                        this.ConfigDocDic.Add(item, xmlDoc);
                    }
                }
            }
        }

        // Returns every channel type of the requested module and IO type when the requested
        // channel type is among them, and a one-item placeholder list when it is not. When no
        // ChannelType element matches it returns an empty array, and when no document is cached
        // for the enabled version it returns null.
        public JArray GetChanneTypeList(JToken param)
        {
            // Missing keys give null; a null string concatenated into the XPath below contributes
            // nothing, giving an empty attribute value.
            string ModuleType = param.Value<string>("ModuleType");
            string IOType = param.Value<string>("IOType");
            string ChannelType = param.Value<string>("ChannelType");

            System.Xml.XmlDocument xmlDoc = null;
            if (this.ConfigDocDic != null && this.ConfigDocDic.Count > 0)
            {
                // The enabled version is read on every call, so switching versions takes effect
                // without reloading, as long as that version was loaded at initialization.
                string version = VersionSelecter.GetEnableVersion();
                if (version != null && version.Length > 0)
                {
                    // A version with no cached document leaves xmlDoc null, and the method returns
                    // null.
                    this.ConfigDocDic.TryGetValue(version, out xmlDoc);
                }
            }
            JArray channelTypeList = null;
            if (xmlDoc!=null)
            {
                // Convert.ToInt32 turns null into 0 and throws FormatException on non-numeric
                // text. Any other number is left as its text; for example "3" stays "3" and is
                // matched literally against the Type attribute.
                int ioValue = Convert.ToInt32(IOType);
                if (ioValue == 1)
                {
                    IOType = "INPUT";
                }
                else if(ioValue==2)
                {
                    IOType = "OUTPUT";
                }

                channelTypeList = new JArray();
                // For example ModuleType "M" and IOType "1" select
                // ./IOModuleType[@Value="M"]/ChannelTypes[@Type="INPUT"]/ChannelType. The values
                // are inserted between double quotes exactly as given.
                var ioModuleXmlNode = xmlDoc.DocumentElement.SelectNodes("./IOModuleType[@Value=\"" + ModuleType + "\"]/ChannelTypes[@Type=\"" + IOType + "\"]/ChannelType");
                if (ioModuleXmlNode!=null && ioModuleXmlNode.Count>0)
                {
                    // The first pass only checks membership. The trimmed Value attribute is
                    // compared to ChannelType with case-sensitive ordinal equality, and elements
                    // without a Value or with a blank one are ignored.
                    bool isFind = false;
                    foreach (System.Xml.XmlNode item in ioModuleXmlNode)
                    {
                        System.Xml.XmlAttribute valAttribute = item.Attributes["Value"];
                        if (valAttribute != null)
                        {
                            string ct_val = valAttribute.Value.Trim();
                            if (ct_val != null && ct_val.Length > 0)
                            {
                                if (ct_val == ChannelType)
                                {
                                    isFind = true;
                                    break;
                                }
                            }
                        }
                    }

                    // When the requested type is found, every sibling channel type is listed, not
                    // just the match, so the caller gets the full set of choices for that module
                    // and IO type.
                    if (isFind)
                    {
                        foreach (System.Xml.XmlNode item in ioModuleXmlNode)
                        {
                            System.Xml.XmlAttribute idAttribute = item.Attributes["Id"];
                            // Elements without a non-blank Id are left out of the list completely.
                            if (idAttribute != null)
                            {
                                string id = idAttribute.Value.Trim();
                                if (id != null && id.Length > 0)
                                {
                                    // Non-numeric Id text throws FormatException; the parsed
                                    // number is returned under the OrderNumber key.
                                    int val = Convert.ToInt32(id);
                                    var jToken = new JObject();
                                    jToken["OrderNumber"] = val;

                                    System.Xml.XmlAttribute nameAttribute = item.Attributes["Name"];
                                    if (nameAttribute != null)
                                    {
                                        string name = nameAttribute.Value.Trim();
                                        if (name != null && name.Length > 0)
                                        {
                                            // Only values that start with ${ and end with } are
                                            // translated; any other text is copied as is after
                                            // trimming.
                                            if (name.StartsWith("${") && name.EndsWith("}"))
                                            {
                                                name = LanguageHelper.Translate(name);
                                            }
                                            jToken["Name"] = name;
                                        }
                                    }

                                    System.Xml.XmlAttribute valueAttribute = item.Attributes["Value"];
                                    if (valueAttribute != null)
                                    {
                                        // Value, LowerLimit and UpperLimit are kept as trimmed
                                        // strings; the limits are not parsed as numbers.
                                        string value = valueAttribute.Value.Trim();
                                        if (value != null && value.Length > 0)
                                        {
                                            jToken["Value"] = value;
                                        }
                                    }

                                    System.Xml.XmlAttribute lowerLimitAttribute = item.Attributes["LowerLimit"];
                                    if (lowerLimitAttribute != null)
                                    {
                                        string llimit = lowerLimitAttribute.Value.Trim();
                                        if (llimit != null && llimit.Length > 0)
                                        {
                                            jToken["LowerLimit"] = llimit;
                                        }
                                    }

                                    System.Xml.XmlAttribute upperLimitAttribute = item.Attributes["UpperLimit"];
                                    if (upperLimitAttribute != null)
                                    {
                                        string ulimit = upperLimitAttribute.Value.Trim();
                                        if (ulimit != null && ulimit.Length > 0)
                                        {
                                            jToken["UpperLimit"] = ulimit;
                                        }
                                    }

                                    // The XML Unit attribute appears in the JSON under the
                                    // LimitUnit key.
                                    System.Xml.XmlAttribute limitunitAttribute = item.Attributes["Unit"];
                                    if (limitunitAttribute != null)
                                    {
                                        string limitunit = limitunitAttribute.Value.Trim();
                                        if (limitunit != null && limitunit.Length > 0)
                                        {
                                            if (limitunit.StartsWith("${") && limitunit.EndsWith("}"))
                                            {
                                                limitunit = LanguageHelper.Translate(limitunit);
                                            }
                                            jToken["LimitUnit"] = limitunit;
                                        }
                                    }

                                    System.Xml.XmlAttribute descriptionAttribute = item.Attributes["Description"];
                                    if (descriptionAttribute != null)
                                    {
                                       // Unlike the other attributes, Description is not trimmed,
                                       // so surrounding spaces are kept and translation applies
                                       // only when ${ is its very first character.
                                       string description = descriptionAttribute.Value;
                                        if (description != null && description.Length > 0)
                                        {
                                            if (description.StartsWith("${") && description.EndsWith("}"))
                                            {
                                                description = LanguageHelper.Translate(description);
                                            }
                                            jToken["Description"] = description;
                                        }
                                    }
                                    channelTypeList.Add(jToken);
                                }
                            }
                        }
                    }
                    else
                    {
                        // The placeholder echoes the requested ChannelType as its Value and uses
                        // the translated text for both Name and Description. It carries the key Id
                        // with 0, where listed entries carry OrderNumber.
                        string unknown = LanguageHelper.Translate("${P700.ChannelTypes.NotConfigurable}");

                        var jToken = new JObject();
                        jToken["Id"] = 0;
                        jToken["Name"] = unknown;
                        jToken["Value"] =ChannelType;
                        jToken["Description"] = unknown;
                        channelTypeList.Add(jToken);
                    }
                }
            }
            return channelTypeList;
        }

        // Looks up one channel type by module type, IO type and channel type and returns its
        // attributes as JSON. It returns a placeholder with OrderNumber 0 when no element matches.
        // It returns null when no document is cached for the enabled version or when the matching
        // element lacks a usable Id.
        public JToken GetChannelType(JToken param)
        {
            string ModuleType = param.Value<string>("ModuleType");
            string IOType = param.Value<string>("IOType");
            string ChannelType = param.Value<string>("ChannelType");

            // The IO code is converted before the document check, so a non-numeric IOType throws
            // even when no document is loaded.
            int ioValue = Convert.ToInt32(IOType);
            if (ioValue == 1)
            {
                IOType = "INPUT";
            }
            else if (ioValue == 2)
            {
                IOType = "OUTPUT";
            }
            System.Xml.XmlDocument xmlDoc = null;
            if (this.ConfigDocDic != null && this.ConfigDocDic.Count > 0)
            {
                string version = VersionSelecter.GetEnableVersion();
                if (version != null && version.Length > 0)
                {
                    this.ConfigDocDic.TryGetValue(version, out xmlDoc);
                }
            }
            JToken jToken = null;
            if (xmlDoc!=null)
            {
                // The relative path starts at the document element, and SelectSingleNode returns
                // the first match in document order. Unlike the list method, the channel type is
                // matched here against the untrimmed Value attribute.
                var chanelTypeXmlNode = xmlDoc.DocumentElement.SelectSingleNode("IOModuleType[@Value=\"" + ModuleType + "\"]/ChannelTypes[@Type=\"" + IOType + "\"]/ChannelType[@Value=\"" + ChannelType + "\"]");
                if (chanelTypeXmlNode!=null)
                {
                    System.Xml.XmlAttribute idAttribute = chanelTypeXmlNode.Attributes["Id"];
                    // Without a non-blank Id the result stays null even though the element exists.
                    if (idAttribute != null)
                    {
                        string id = idAttribute.Value.Trim();
                        if (id != null && id.Length > 0)
                        {
                            // Non-numeric Id text throws FormatException.
                            int val = Convert.ToInt32(id);
                            jToken = new JObject();
                            jToken["OrderNumber"] = val;

                            System.Xml.XmlAttribute nameAttribute = chanelTypeXmlNode.Attributes["Name"];
                            if (nameAttribute != null)
                            {
                                string name = nameAttribute.Value.Trim();
                                if (name != null && name.Length > 0)
                                {
                                    if (name.StartsWith("${") && name.EndsWith("}"))
                                    {
                                        name = LanguageHelper.Translate(name);
                                    }
                                    jToken["Name"] = name;
                                }
                            }

                            System.Xml.XmlAttribute valueAttribute = chanelTypeXmlNode.Attributes["Value"];
                            if (valueAttribute != null)
                            {
                                string value = valueAttribute.Value.Trim();
                                if (value != null && value.Length > 0)
                                {
                                    jToken["Value"] = value;
                                }
                            }

                            System.Xml.XmlAttribute lowerLimitAttribute = chanelTypeXmlNode.Attributes["LowerLimit"];
                            if (lowerLimitAttribute != null)
                            {
                                string llimit = lowerLimitAttribute.Value.Trim();
                                if (llimit != null && llimit.Length > 0)
                                {
                                    jToken["LowerLimit"] = llimit;
                                }
                            }

                            System.Xml.XmlAttribute upperLimitAttribute = chanelTypeXmlNode.Attributes["UpperLimit"];
                            if (upperLimitAttribute != null)
                            {
                                string ulimit = upperLimitAttribute.Value.Trim();
                                if (ulimit != null && ulimit.Length > 0)
                                {
                                    jToken["UpperLimit"] = ulimit;
                                }
                            }

                            // Stored under LimitUnit, as in the list method.
                            System.Xml.XmlAttribute limitunitAttribute = chanelTypeXmlNode.Attributes["Unit"];
                            if (limitunitAttribute != null)
                            {
                                string limitunit = limitunitAttribute.Value.Trim();
                                if (limitunit != null && limitunit.Length > 0)
                                {
                                    if (limitunit.StartsWith("${") && limitunit.EndsWith("}"))
                                    {
                                        limitunit = LanguageHelper.Translate(limitunit);
                                    }
                                    jToken["LimitUnit"] = limitunit;
                                }
                            }

                            System.Xml.XmlAttribute descriptionAttribute = chanelTypeXmlNode.Attributes["Description"];
                            if (descriptionAttribute != null)
                            {
                                // Description is not trimmed here either.
                                string description = descriptionAttribute.Value;
                                if (description != null && description.Length > 0)
                                {
                                    if (description.StartsWith("${") && description.EndsWith("}"))
                                    {
                                        description = LanguageHelper.Translate(description);
                                    }
                                    jToken["Description"] = description;
                                }
                            }
                        }
                    }
                }
                else
                {
                    // Same placeholder as in the list method, except that the number is stored
                    // under OrderNumber.
                    string unknown = LanguageHelper.Translate("${P700.ChannelTypes.NotConfigurable}");

                    jToken = new JObject();
                    jToken["OrderNumber"] = 0;
                    jToken["Name"] = unknown;
                    jToken["Value"] = ChannelType;
                    jToken["Description"] = unknown;
                }
            }

            return jToken;
        }

        // Reads one version's ChannelTypes.xml; a missing file gives null, so Initialization skips
        // that version.
        private System.Xml.XmlDocument LoadXmlDocument(string param)
        {
            // A null or empty version falls back to the V2 folder. The file path is
            // <base>/Sytavik/Data/P700/Hardware/<version>/IO/ChannelTypes.xml.
            string version = "V2";
            if (param != null && param.Length > 0)
            {
                version = param;
            }

            string baseDir = AppDomain.CurrentDomain.BaseDirectory;
            string cfgPath = Path.Combine(baseDir, "Sytavik", "Data", "P700", "Hardware", version, "IO", "ChannelTypes.xml");
            if (File.Exists(cfgPath))
            {
                System.Xml.XmlDocument document = new System.Xml.XmlDocument();
                // Malformed XML makes Load throw XmlException, which propagates out of
                // Initialization.
                document.Load(cfgPath);
                return document;
            }
            return null;
        }
    }
}
