/*
 * Converts the child elements of a channel node into JSON channel variable views, the last step of
 * the XML reading chain. Each element's tag becomes TabName, its name and mode attributes become
 * Name and DataType, opc becomes a boolean and slot an order number. Unlike the other readers,
 * this one tolerates a null list, a null node and an unparsable slot, logging and falling back
 * instead of throwing.
 */
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Xml;
using TorvoLin;

namespace PelmeDor.P500.Remoter.Impl
{
    [AppService(Name = "RemoteChannelVariableXmlReader", Type = typeof(IChannelVariableXmlReader))]
    public class ChannelVariableXmlReaderImpl : IChannelVariableXmlReader
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        public JArray ToView(XmlNodeList param)
        {
            log.Debug("将通道变量节点列表转化为通道变量视图列表...");
            JArray variables = null;
            // do/while(false) gives a breakable block, so a null or empty list skips straight to
            // the null return.
            do
            {
                if (param == null)
                    break;
                if (param.Count < 1)
                    break;
                variables = new JArray();
                foreach (XmlNode node in param)
                {
                    JToken variable = ToView(node);
                    if (variable != null)
                    {
                        variables.Add(variable);
                    }
                }
            } while (false);
            log.Debug("转化完成");
            // Returns null for a null, empty or all-null list, never an empty array.
            if (variables != null && variables.Count > 0)
                return variables;
            else
                return null;
        }

        public JToken ToView(XmlNode param)
        {
            // 转化通道变量
            log.Debug("将通道变量节点转化为通道变量视图...");
            JToken xmlVariable = null;
            do
            {
                // A null node yields a null result, which the list conversion above drops.
                if (param == null)
                    break;
                // 获取变量名称
                string tab = param.Name;
                string name = null;
                XmlAttribute nameAttribute = param.Attributes["name"];
                if (nameAttribute != null)
                {
                    name = nameAttribute.Value;
                }
                else
                {
                    log.Warn("无法获取通道变量的名称属性");
                }
                // 获取变量数据类型
                string dataType = null;
                XmlAttribute dataTypeAttribute = param.Attributes["mode"];
                if (dataTypeAttribute != null)
                {
                    dataType = dataTypeAttribute.Value;
                }
                else
                {
                    log.Warn("无法获取通道变量的数据类型属性");
                }
                // 获取变量的OPC属性
                bool opc = false;
                XmlAttribute opcAttribute = param.Attributes["opc"];
                if (opcAttribute != null)
                {
                    string opcString = opcAttribute.Value;
                    // Only the exact string "1" sets the flag; "true", "0", an empty value or any
                    // other text gives false.
                    opc = (opcString == "1") ? true : false;
                }
                else
                {
                    log.Warn("无法获取通道变量的OPC属性");
                }
                // 获取变量位序号
                int fitOrderNumber = 0;
                XmlAttribute slotAttribute = param.Attributes["slot"];
                if (slotAttribute != null)
                {
                    string fit = slotAttribute.Value;
                    if (string.IsNullOrEmpty(fit))
                    {
                        log.Warn("无法获取通道变量的顺序的字符串");
                    }
                    else
                    {
                        // A non-numeric slot such as "a1" is logged and leaves OrderNumber at 0
                        // instead of failing the whole conversion.
                        try
                        {
                            fitOrderNumber = int.Parse(fit);
                        }
                        catch (Exception ex)
                        {
                            log.Error(ex, "无法将字符串转化为数字");
                        }
                    }
                }
                else
                {
                    log.Warn("无法获取通道变量的顺序属性");
                }

                // 组装通道变量对象
                xmlVariable = new JObject();
                xmlVariable["TabName"] = tab;
                xmlVariable["Name"] = name;
                xmlVariable["DataType"] = dataType;
                xmlVariable["OPC"] = opc;
                xmlVariable["OrderNumber"] = fitOrderNumber;
            } while (false);
            log.Debug("转化完成");
            return xmlVariable;

        }
    }
}
