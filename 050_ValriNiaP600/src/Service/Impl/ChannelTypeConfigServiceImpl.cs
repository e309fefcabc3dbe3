/*
 * Answers channel-type lookups from one XML document that the constructor loads once from a fixed
 * folder under the application base directory and keeps for the life of the object. Both query
 * methods take a JSON object with ModuleType, IOType and ChannelType. They walk the IOModuleType,
 * ChannelTypes and ChannelType elements, matched on their Value attributes, and map each element's
 * Id, Name, Value and Description into JSON. A name or description written as ${...} is translated
 * through the language helper. When the document is absent or has no match, both methods fall back
 * to one translated placeholder that carries the requested ChannelType.
 */
using System;
using System.IO;

using NLog;

using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.Config;
using Mimevan.Tools.Config.Local;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

using System.Xml;
using Mimevan.Tools.App.Local;

namespace ValriNia.P600.Service.Impl
{
    [AppService(Name = "ChannelTypeConfigService", Type = typeof(IChannelTypeConfigService))]
    public class ChannelTypeConfigServiceImpl : IChannelTypeConfigService
    {

        //日志记录
        private static Logger log = LogManager.GetCurrentClassLogger();

        //配置文件对象
        private XmlDocument __ConfigDoc = null;

        /// <summary>
        /// 语言转化
        /// </summary>
        [AppResource("LanguageHelper")]
        public TorvoLin.ILanguageHelper LanguageHelper;

        /// <summary>
        /// A missing file silently leaves __ConfigDoc null, and a file that fails to parse is
        /// logged and also leaves it null. In both cases every later query takes the placeholder
        /// path.
        /// </summary>
        public ChannelTypeConfigServiceImpl()
        {
            //检查配置文件是否存在 
            string WORD_PATH = AppDomain.CurrentDomain.BaseDirectory;
            string DATA_PATH = Path.Combine(WORD_PATH, "Data");
            string P600_PATH = Path.Combine(DATA_PATH, "P600");
            string P600_Hardware_PATH = Path.Combine(P600_PATH, "Hardware");
            string P600_Hardware_V1_PATH = Path.Combine(P600_Hardware_PATH, "V1");
            string P600_IO_PATH = Path.Combine(P600_Hardware_V1_PATH, "IO");
            string confFilePath = Path.Combine(P600_IO_PATH, ("ChannelTypes.xml"));

            if( File.Exists(confFilePath))
            {
                //加载文档
                XmlDocument doc = new XmlDocument();
                try
                {
                    doc.Load(confFilePath);
                    // Assigned only after Load succeeds, so __ConfigDoc never holds a partly
                    // loaded document.
                    __ConfigDoc = doc;

                }
                catch (Exception ex)
                {
                    log.Error(ex, "XML文档加载失败: FilePath: {0}", confFilePath);
                }
            }
           

        }

        /// <summary>
        /// Returns every ChannelType sibling under the requested module type and IO type, but only
        /// when the requested ChannelType itself exists there; otherwise it returns one placeholder
        /// entry. The result is never an empty array: it is null or holds at least one item.
        /// </summary>
        public JArray GetChanneTypeList(JToken param)
        {

            log.Debug("获取通道类型列表...");

            JArray retValue = null;

            //参数为空，跳转到最后
            if (param == null) { goto RETURN_VALUE; }

            // Missing keys read as null, and the checks below treat them like empty strings, which
            // ends the call with null.
            string ioModuleType = param.Value<string>("ModuleType");
            string ioType = param.Value<string>("IOType");
            string channelType = param.Value<string>("ChannelType");

            if (string.IsNullOrEmpty(ioModuleType)) { goto RETURN_VALUE; }
            if (string.IsNullOrEmpty(ioType)) { goto RETURN_VALUE; }
            if (string.IsNullOrEmpty(channelType)) { goto RETURN_VALUE; }

            if( __ConfigDoc != null)
            {
                //获取选中的节点
                string strxpath_01 = "./IOModuleType[@Value=\"" + ioModuleType + "\"]/ChannelTypes[@Value=\"" + ioType + "\"]/ChannelType[@Value=\"" + channelType + "\"]";
                XmlNode selectNode_01 = __ConfigDoc.DocumentElement.SelectSingleNode(strxpath_01);
                // This first lookup only confirms that the requested channel type is present; its
                // node is not used afterwards.
                if (selectNode_01 == null) { goto FLAG_END; }
             

                //获取节点
                string strxpath_02 = "./IOModuleType[@Value=\"" + ioModuleType + "\"]/ChannelTypes[@Value=\"" + ioType + "\"]/ChannelType";
                XmlNodeList nodeList = __ConfigDoc.DocumentElement.SelectNodes(strxpath_02);
                if (nodeList == null) { goto FLAG_END; }
                if (nodeList.Count < 1) { goto FLAG_END; }

                //组装返回值
                retValue = new JArray();
                foreach (XmlNode node in nodeList)
                {

                    //获取ID
                    XmlAttribute attrId = node.Attributes["Id"];
                    if (attrId == null) { continue; }
                    string strId = attrId.Value.Trim();
                    if (string.IsNullOrEmpty(strId)) { continue; }

                    int orderNumber = 0;
                    try
                    {
                        // A non-numeric Id such as x1 is logged and leaves OrderNumber at 0, but
                        // the node is still listed.
                        orderNumber = int.Parse(strId);

                    }
                    catch (Exception ex)
                    {
                        log.Error(ex, "无法将字符串转化数字");
                    }

                    // Items built from the document carry the key OrderNumber, while the
                    // placeholder added after FLAG_END carries Id, so callers see whichever key
                    // matches the path taken.
                    JToken item = new JObject();
                    item["OrderNumber"] = orderNumber;


                    //获取名称
                    XmlAttribute attrName = node.Attributes["Name"];
                    if (attrName != null)
                    {
                        string strName = attrName.Value.Trim();
                        if (strName != null && strName.Length > 0)
                        {
                            //多语言支持
                            if (strName.StartsWith("${") && strName.EndsWith("}"))
                            {
                                strName = LanguageHelper.Translate(strName);

                            }

                            item["Name"] = strName;

                        }
                    }

                    //获取值
                    XmlAttribute attrValue = node.Attributes["Value"];
                    if (attrValue != null)
                    {
                        string strValue = attrValue.Value.Trim();
                        if (strValue != null && strValue.Length > 0)
                        {
                            item["Value"] = strValue;

                        }
                    }

                    //获取备注
                    XmlAttribute attrDescription = node.Attributes["Description"];
                    if (attrDescription != null)
                    {
                        // Unlike Name and Value, the description is not trimmed. Surrounding
                        // spaces therefore reach the output, and a ${...} key with spaces around
                        // it is not translated.
                        string strDescription = attrDescription.Value;
                        if (strDescription != null && strDescription.Length > 0)
                        {
                            //处理多语言问题
                            if (strDescription.StartsWith("${") && strDescription.EndsWith("}"))
                            {
                                strDescription = LanguageHelper.Translate(strDescription);

                            }
                            item["Description"] = strDescription;
                        }
                    }

                    retValue.Add(item);

                }

            }
            FLAG_END:;

            //避免返回的时候空空如也
            if (retValue == null)
            {
                retValue = new JArray();
            }

            //要保证集合内有1个元素
            if (retValue.Count < 1)
            {
                // Placeholder item: Id 0, the translated not-configurable text as both Name and
                // Description, and the requested ChannelType echoed back as Value.
                string strTempTip = LanguageHelper.Translate("${P600.ChannelTypes.NotConfigurable}");
                JToken itemTemp = new JObject();
                itemTemp["Id"] = 0;
                itemTemp["Name"] = strTempTip;
                itemTemp["Value"] = channelType;
                itemTemp["Description"] = strTempTip;
                retValue.Add(itemTemp);
            }

        RETURN_VALUE:;

            log.Debug("获取完成");

            // Because the placeholder is always added, this null branch is reached only from the
            // early parameter checks.
            if (retValue != null && retValue.Count > 0)
            {
                return retValue;
            }
            else
            {
                return null;

            }

        }

        /// <summary>
        /// Looks up the single ChannelType element for the three parameters and returns it as one
        /// JSON object. It returns a placeholder object when the element is missing or has no
        /// usable Id, and null only when parameters are missing or empty.
        /// </summary>
        public JToken GetChannelType(JToken param)
        {
            log.Debug("获取通道类型...");

            JToken retValue = null;

            //参数为空，跳转到最后
            if (param == null) { goto RETURN_VALUE; }

            string moduleType = param.Value<string>("ModuleType");
            string ioType = param.Value<string>("IOType");
            string channelType = param.Value<string>("ChannelType");

            if (string.IsNullOrEmpty(moduleType)) { goto RETURN_VALUE; }
            if (string.IsNullOrEmpty(ioType)) { goto RETURN_VALUE; }
            if (string.IsNullOrEmpty(channelType)) { goto RETURN_VALUE; }

            if( __ConfigDoc != null)
            {
                //获取选中的节点
                string strxpath = "IOModuleType[@Value=\"" + moduleType + "\"]/ChannelTypes[@Value=\"" + ioType + "\"]/ChannelType[@Value=\"" + channelType + "\"]";
                XmlNode selectNode = __ConfigDoc.DocumentElement.SelectSingleNode(strxpath);
                if (selectNode == null) { goto FLAG_END; }

                //获取ID
                XmlAttribute attrId = selectNode.Attributes["Id"];
                // A missing or blank Id abandons the match and falls through to the placeholder,
                // whereas the list method only skips such a node.
                if (attrId == null) { goto FLAG_END; }
                string strId = attrId.Value.Trim();
                if (string.IsNullOrEmpty(strId)) { goto FLAG_END; }

                int orderNumber = 0;
                try
                {
                    // A non-numeric Id is logged and keeps OrderNumber at 0, while Name, Value and
                    // Description are still copied.
                    orderNumber = int.Parse(strId);

                }
                catch (Exception ex)
                {
                    log.Error(ex, "无法将字符串转化数字");
                }

                retValue = new JObject();
                retValue["OrderNumber"] = orderNumber;


                //获取名称
                XmlAttribute attrName = selectNode.Attributes["Name"];
                if (attrName != null)
                {
                    string strName = attrName.Value.Trim();
                    if (strName != null && strName.Length > 0)
                    {
                        //多语言支持
                        if (strName.StartsWith("${") && strName.EndsWith("}"))
                        {
                            strName = LanguageHelper.Translate(strName);

                        }

                        retValue["Name"] = strName;

                    }
                }

                //获取值
                XmlAttribute attrValue = selectNode.Attributes["Value"];
                if (attrValue != null)
                {
                    string strValue = attrValue.Value.Trim();
                    if (strValue != null && strValue.Length > 0)
                    {
                        retValue["Value"] = strValue;

                    }
                }

                //获取备注
                XmlAttribute attrDescription = selectNode.Attributes["Description"];
                if (attrDescription != null)
                {
                    string strDescription = attrDescription.Value;
                    if (strDescription != null && strDescription.Length > 0)
                    {
                        //处理多语言问题
                        if (strDescription.StartsWith("${") && strDescription.EndsWith("}"))
                        {
                            strDescription = LanguageHelper.Translate(strDescription);

                        }
                        retValue["Description"] = strDescription;
                    }
                }

            }
            FLAG_END:;


            //回滚
            if (retValue == null)
            {
                //要保证集合内有1个元素
                string strTempTip = LanguageHelper.Translate("${P600.ChannelTypes.NotConfigurable}");
                // This placeholder uses OrderNumber 0, the same key as real results, unlike the
                // list placeholder, which uses Id.
                retValue = new JObject();
                retValue["OrderNumber"] = 0;
                retValue["Name"] = strTempTip;
                retValue["Value"] = channelType;
                retValue["Description"] = strTempTip;
            }

        RETURN_VALUE:;

            log.Debug("获取完成");

            return retValue;

        }



    }
}
