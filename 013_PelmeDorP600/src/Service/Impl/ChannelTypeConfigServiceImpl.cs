/*
 * Serves channel type options from XML files kept per hardware version. At startup, Initialization
 * asks the hardware route for the version list and caches one parsed ChannelTypes.xml per version
 * in ConfigDocDic. Each query then asks /Hardware/GetEnableVersion for the active version, picks
 * that cached document, and reads ChannelType nodes under the matching IOModuleType and
 * ChannelTypes values. Names and descriptions written as ${...} are translated through
 * LanguageHelper. If nothing was cached, or the active version has no document, both query methods
 * return null.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Config.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using TorvoLin;

namespace PelmeDor.P600.Service.Impl
{
    /// <summary>
    /// ConfigDocDic is assigned only in Initialization and stays null until that finds at least one
    /// version; the query methods only read it.
    /// </summary>
    [AppConfig(Name = "ChannelTypeConfigService", Type = typeof(IChannelTypeConfigService))]
    public class ChannelTypeConfigServiceImpl : IChannelTypeConfigService, IAppInitializable
    {
        //日志
        private static Logger log = LogManager.GetCurrentClassLogger();

        //配置
        private Dictionary<string, XmlDocument> ConfigDocDic;

        //服务客户端
        [AppResource]
        public IEventServerClient ServerClient;

        //语言助手
        [AppResource("LanguageHelper")]
        public ILanguageHelper LanguageHelper;

        //数据路径
        [AppResource("DataPath")]
        public string DataPath;

        /// <summary>
        /// Must run before the query methods. If the version list call fails or returns an empty
        /// list, ConfigDocDic stays null and every later query returns null.
        /// </summary>
        public void Initialization()
        {
            log.Debug("调用硬件模块获取版本列表");
            //版本列表
            JArray versionJArray = null;
            // Sent with a null body. The reply is read after Request() returns, and anything other
            // than a JArray leaves versionJArray null.
            ServerClient.CreateRequest("/Hardware/GetVersionList", null).Success(versionListObject =>
            {
                log.Debug("硬件模块成功获取版本列表");
                versionJArray = versionListObject as JArray;
            }).Error(ex =>
            {
                log.Error(ex, "硬件模块未能成功获取版本列表");
            }).Request();

            if (versionJArray != null && versionJArray.Count > 0)
            {
                List<string> versionList = versionJArray.ToObject<List<string>>();

                // A version whose file is missing is skipped. A version listed twice, or a null
                // entry, makes Dictionary.Add throw.
                ConfigDocDic = new Dictionary<string, XmlDocument>();
                foreach (string version in versionList)
                {
                    XmlDocument doucment = this.LoadXmlDocument(version);
                    if (doucment != null)
                    {
                        ConfigDocDic.Add(version, doucment);
                    }
                }
            }
        }

        /// <summary>
        /// Returns every configured type for the module and IO type, but only when the requested
        /// channelType is among them. Otherwise it returns a single not-configurable placeholder,
        /// or null when no document is available.
        /// </summary>
        public JArray GetChanneTypeList(JToken param)
        {
            //模块类型
            string moduleType = param.Value<string>("ModuleType");
            //IO类型
            string ioType = param.Value<string>("IOType");
            //通道类型
            string channelType = param.Value<string>("ChannelType");

            //配置文档
            XmlDocument document = null;
            // The active version is fetched on every call, so a change reported by that route is
            // picked up on the next query. Only versions cached at startup can be served.
            if (this.ConfigDocDic != null && this.ConfigDocDic.Count > 0)
            {
                log.Debug("调用硬件模块获取使用的版本");
                //版本
                string version = null;
                ServerClient.CreateRequest("/Hardware/GetEnableVersion", null).Success(versionObject =>
                {
                    log.Debug("硬件模块成功获取使用的版本");
                    version = versionObject as string;
                }).Error(ex =>
                {
                    log.Error(ex, "硬件模块未能获取使用的版本");
                }).Request();

                // An empty or missing version, or one absent from the cache, leaves document null,
                // and the method returns null.
                if (version != null && version.Length > 0)
                {
                    this.ConfigDocDic.TryGetValue(version, out document);
                }
            }

            //通道类型数组
            JArray array = null;
            if (document != null)
            {
                // From here the result is not null; it is an empty array when no ChannelType nodes
                // match.
                array = new JArray();
                // For example, ModuleType "M1" and IOType "IO1" select
                // ./IOModuleType[@Value="M1"]/ChannelTypes[@Value="IO1"]/ChannelType under the
                // root element; both values are inserted as given.
                XmlNodeList nodeList = document.DocumentElement.SelectNodes("./IOModuleType[@Value=\"" + moduleType + "\"]/ChannelTypes[@Value=\"" + ioType + "\"]/ChannelType");
                if (nodeList != null && nodeList.Count > 0)
                {
                    //配置存在
                    bool configExist = false;
                    //检测
                    foreach (XmlNode node in nodeList)
                    {
                        //通道类型
                        string value = null;
                        XmlAttribute valueAttribute = node.Attributes["Value"];
                        if (valueAttribute != null)
                        {
                            value = valueAttribute.Value.Trim();
                            if (value != null && value.Length > 0)
                            {
                                // The comparison uses the trimmed Value and is case-sensitive; the
                                // first match ends the scan.
                                if (value == channelType)
                                {
                                    //配置存在
                                    configExist = true;
                                    break;
                                }
                            }
                        }
                    }
                    if (configExist)
                    {
                        // Every node is listed, not just the matching one. Nodes without a
                        // non-empty Id attribute are dropped.
                        foreach (XmlNode node in nodeList)
                        {
                            //编号
                            XmlAttribute idAttribute = node.Attributes["Id"];
                            if (idAttribute != null)
                            {
                                string id = idAttribute.Value.Trim();
                                // Id must parse as an Int32. " 7 " is trimmed to 7, while text
                                // such as "a1" makes Convert.ToInt32 throw FormatException and
                                // aborts the whole call.
                                if (id != null && id.Length > 0)
                                {
                                    //编号
                                    Int32 orderNumber = Convert.ToInt32(id);
                                    //类型对象数据
                                    JToken typeData = new JObject();
                                    typeData["OrderNumber"] = orderNumber;

                                    //名称
                                    XmlAttribute nameAttribute = node.Attributes["Name"];
                                    if (nameAttribute != null)
                                    {
                                        string name = nameAttribute.Value.Trim();
                                        if (name != null && name.Length > 0)
                                        {
                                            // Only a trimmed name that starts with ${ and ends
                                            // with } is translated, e.g. "${Key}"; plain text is
                                            // kept as is.
                                            if (name.StartsWith("${") && name.EndsWith("}"))
                                            {
                                                name = this.LanguageHelper.Translate(name);
                                            }
                                            typeData["Name"] = name;
                                        }
                                    }

                                    //值
                                    XmlAttribute valueAttribute = node.Attributes["Value"];
                                    if (valueAttribute != null)
                                    {
                                        string value = valueAttribute.Value.Trim();
                                        if (value != null && value.Length > 0)
                                        {
                                            typeData["Value"] = value;
                                        }
                                    }

                                    //描述
                                    XmlAttribute descriptionAttribute = node.Attributes["Description"];
                                    if (descriptionAttribute != null)
                                    {
                                        // Description is not trimmed, so " ${Key}" with a leading
                                        // space fails the check and is returned literally.
                                        string description = descriptionAttribute.Value;
                                        if (description != null && description.Length > 0)
                                        {
                                            if (description.StartsWith("${") && description.EndsWith("}"))
                                            {
                                                description = this.LanguageHelper.Translate(description);
                                            }
                                            typeData["Description"] = description;
                                        }
                                    }

                                    // Entries keep document order; OrderNumber is not used for
                                    // sorting here.
                                    array.Add(typeData);
                                }
                            }
                        }
                    }
                    else
                    {
                        //名称
                        string name = LanguageHelper.Translate("${P600.ChannelTypes.NotConfigurable}");

                        //类型对象数据
                        JToken typeData = new JObject();
                        // The placeholder echoes the requested channelType as Value and uses the
                        // translated not-configurable text for both Name and Description, with Id
                        // set to 0.
                        typeData["Id"] = 0;
                        typeData["Name"] = name;
                        typeData["Value"] = channelType;
                        typeData["Description"] = name;
                        array.Add(typeData);
                    }
                }
            }

            return array;
        }

        /// <summary>
        /// Looks up the one ChannelType node whose Value equals channelType and returns its fields.
        /// It returns a not-configurable placeholder when no node matches, and null when no
        /// document is available or the node lacks a non-empty Id.
        /// </summary>
        public JToken GetChannelType(JToken param)
        {
            //模块类型
            string moduleType = param.Value<string>("ModuleType");
            //IO类型
            string ioType = param.Value<string>("IOType");
            //通道类型
            string channelType = param.Value<string>("ChannelType");

            //配置文档
            XmlDocument document = null;
            if (this.ConfigDocDic != null && this.ConfigDocDic.Count > 0)
            {
                log.Debug("调用硬件模块获取使用的版本");
                //版本
                string version = null;
                ServerClient.CreateRequest("/Hardware/GetEnableVersion", null).Success(versionObject =>
                {
                    log.Debug("硬件模块成功获取使用的版本");
                    version = versionObject as string;
                }).Error(ex =>
                {
                    log.Error(ex, "硬件模块未能获取使用的版本");
                }).Request();

                if (version != null && version.Length > 0)
                {
                    this.ConfigDocDic.TryGetValue(version, out document);
                }
            }

            //通道类型
            JToken typeData = null;
            if (document != null)
            {
                // The path has no leading ./ but is still evaluated relative to the root element.
                // It adds ChannelType[@Value="T1"] for channelType "T1". This match is on the raw
                // attribute text, so a node with Value=" T1 " is found by the list method but not
                // here.
                XmlNode typeNode = document.DocumentElement.SelectSingleNode("IOModuleType[@Value=\"" + moduleType + "\"]/ChannelTypes[@Value=\"" + ioType + "\"]/ChannelType[@Value=\"" + channelType + "\"]");
                if (typeNode != null)
                {
                    //编号
                    XmlAttribute idAttribute = typeNode.Attributes["Id"];
                    if (idAttribute != null)
                    {
                        string id = idAttribute.Value.Trim();
                        // A non-numeric Id makes Convert.ToInt32 throw, and an empty Id leaves
                        // typeData null.
                        if (id != null && id.Length > 0)
                        {
                            //编号
                            Int32 orderNumber = Convert.ToInt32(id);
                            //类型对象数据
                            typeData = new JObject();
                            typeData["OrderNumber"] = orderNumber;

                            //名称
                            XmlAttribute nameAttribute = typeNode.Attributes["Name"];
                            if (nameAttribute != null)
                            {
                                string name = nameAttribute.Value.Trim();
                                if (name != null && name.Length > 0)
                                {
                                    if (name.StartsWith("${") && name.EndsWith("}"))
                                    {
                                        name = this.LanguageHelper.Translate(name);
                                    }
                                    typeData["Name"] = name;
                                }
                            }

                            //值
                            XmlAttribute valueAttribute = typeNode.Attributes["Value"];
                            if (valueAttribute != null)
                            {
                                string value = valueAttribute.Value.Trim();
                                if (value != null && value.Length > 0)
                                {
                                    typeData["Value"] = value;
                                }
                            }

                            //描述
                            XmlAttribute descriptionAttribute = typeNode.Attributes["Description"];
                            if (descriptionAttribute != null)
                            {
                                string description = descriptionAttribute.Value;
                                if (description != null && description.Length > 0)
                                {
                                    if (description.StartsWith("${") && description.EndsWith("}"))
                                    {
                                        description = this.LanguageHelper.Translate(description);
                                    }
                                    typeData["Description"] = description;
                                }
                            }
                        }
                    }
                }
                else
                {
                    //名称
                    string name = LanguageHelper.Translate("${P600.ChannelTypes.NotConfigurable}");

                    //类型对象数据
                    typeData = new JObject();
                    // This placeholder carries OrderNumber 0, the same key that found entries
                    // carry.
                    typeData["OrderNumber"] = 0;
                    typeData["Name"] = name;
                    typeData["Value"] = channelType;
                    typeData["Description"] = name;
                }
            }

            return typeData;
        }

        /// <summary>
        /// Builds DataPath/P600/Hardware/&lt;version&gt;/IO/ChannelTypes.xml, and a null or empty
        /// version falls back to "V1". For example, "V2" gives
        /// DataPath/P600/Hardware/V2/IO/ChannelTypes.xml.
        /// </summary>
        private XmlDocument LoadXmlDocument(string param)
        {
            //版本
            string version = "V1";
            if (param != null && param.Length > 0)
            {
                version = param;
            }

            //数据路径
            string dataPath = this.DataPath;

            //P600数据路径
            string p600DataPath = Path.Combine(dataPath, "P600");
            //硬件数据路径
            string hardwareDataPath = Path.Combine(p600DataPath, "Hardware");
            //版本数据路径
            string versionDataPath = Path.Combine(hardwareDataPath, version);
            //IO数据路径
            string ioDataPath = Path.Combine(versionDataPath, "IO");
            //通道类型配置文件
            string filePath = Path.Combine(ioDataPath, "ChannelTypes.xml");

            //文件存在
            if (File.Exists(filePath))
            {
                XmlDocument document = new XmlDocument();
                // A file that exists but is not well-formed XML makes Load throw, and the
                // exception leaves Initialization.
                document.Load(filePath);

                return document;
            }

            // A missing file yields null, and Initialization leaves that version out of the cache.
            return null;
        }
    }
}
