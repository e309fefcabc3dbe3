/*
 * Converts PROFINET variable XML elements into JSON objects. The name attribute becomes Name, mode
 * becomes DataType, opc becomes the boolean OPC and slot becomes the integer OrderNumber. A
 * missing attribute is logged as an error, but conversion goes on with the defaults null, null,
 * false and 0. The list overload collects one object per node and returns null for a null or empty
 * node list. The class holds only a static logger.
 */
using System;
using System.Xml;
using Mimevan.Tools.Bus;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.App;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.IO;
using Newtonsoft.Json.Linq;
using NLog;
using Newtonsoft.Json;

namespace PelmeDor.Common.XML.Impl
{
    /// <summary>
    /// PROFINET变量XML阅读器的实现
    /// </summary>
    [AppService(Name = "ProfiNetVariableXmlReader", Type = typeof(IProfiNetVariableXmlReader))]
    public class ProfiNetVariableXmlReaderImpl : IProfiNetVariableXmlReader
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 将PROFINET变量节点列表转化为PROFINET变量视图列表
        /// </summary>
        /// <param name="variableNodeList">PROFINET变量节点列表</param>
        /// <returns>PROFINET变量视图列表</returns>
        public JArray ToView(XmlNodeList variableNodeList)
        {
            log.Debug("将PROFINET变量节点列表转化为PROFINET变量视图列表...");

            JArray jArray = null;

            if (variableNodeList != null && variableNodeList.Count > 0)
            {
                jArray = new JArray();

                foreach (XmlNode variableNode in variableNodeList)
                {
                    JToken jToken = ToView(variableNode);
                    if (jToken != null)
                    {
                        jArray.Add(jToken);
                    }
                }
            }

            log.Debug("转化完成");

            // A null or empty node list ends here with null rather than an empty array.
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
        /// 将PROFINET变量节点转化为PROFINET变量视图
        /// </summary>
        /// <param name="variableNode">PROFINET变量节点</param>
        /// <returns>PROFINET变量视图</returns>
        public JToken ToView(XmlNode variableNode)
        {
            log.Debug("将PROFINET变量节点转化为PROFINET变量视图...");

            JToken jToken = new JObject();

            // 【变量名】
            string name = null;

            // variableNode must be an element; a missing name attribute leaves Name as JSON null
            // rather than stopping the conversion.
            XmlAttribute nameAttribute = variableNode.Attributes["name"];
            if (nameAttribute != null)
            {
                name = nameAttribute.Value;
            }
            else
            {
                log.Error("无法获取PROFINET变量节点的name属性");
            }

            jToken["Name"] = name;

            // 【数据类型】
            string dataType = null;

            // The data type is read from the mode attribute, not from an attribute named after the
            // data type.
            XmlAttribute dataTypeAttribute = variableNode.Attributes["mode"];
            if (dataTypeAttribute != null)
            {
                dataType = dataTypeAttribute.Value;
            }
            else
            {
                log.Error("无法获取PROFINET变量节点的mode属性");
            }

            jToken["DataType"] = dataType;

            // 【OPC变量】
            bool opc = false;

            XmlAttribute opcAttribute = variableNode.Attributes["opc"];
            if (opcAttribute != null)
            {
                string opcString = opcAttribute.Value;
                // Only the exact text "1" gives true; "0", "true" or " 1" all give false.
                opc = opcString == "1";
            }
            else
            {
                log.Error("无法获取PROFINET变量节点的opc属性");
            }

            jToken["OPC"] = opc;

            // 【顺序号】
            int orderNumber = 0;

            XmlAttribute orderNumberAttribute = variableNode.Attributes["slot"];
            if (orderNumberAttribute != null)
            {
                string orderNumberString = orderNumberAttribute.Value;

                if (string.IsNullOrEmpty(orderNumberString))
                {
                    log.Error("无法获取PROFINET变量节点的slot属性的字符串");
                }
                else
                {
                    try
                    {
                        // For example, slot="3" gives 3, while "" is logged above and text that
                        // int.Parse rejects is caught below, both leaving 0.
                        orderNumber = int.Parse(orderNumberString);
                    }
                    catch (Exception e)
                    {
                        log.Error(e, "将字符串转化为数字");
                    }
                }
            }
            else
            {
                log.Error("无法获取PROFINET变量节点的slot属性");
            }

            // OrderNumber is written on every path, so each variable view carries it even when
            // slot is absent.
            jToken["OrderNumber"] = orderNumber;

            // A variable element with none of its attributes still yields an object of defaults,
            // so the list overload keeps one entry per input node.
            return jToken;
        }
    }
}
