/*
 * Turns serial-port XML nodes into JSON view objects. The list overload passes each node to the
 * single-node overload and returns a JArray, or null when the list is null, empty or yields
 * nothing. The single-node overload reads the node's type, mode, enable and slot attributes and,
 * when an ARG child exists, its port, speed, databits, parity, stopbits and timeout attributes.
 * Missing attributes become null, false or 0.
 */
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Diagnostics;
using System.Xml;

namespace PelmeDor.P600.XML.Impl
{
    /// <summary>
    /// 通道控制器的串行端口XMLI读取服务<br />
    /// 输入串行端口的XmlNodeList，返回一个JSON数组
    /// </summary>
	[AppService(Name = "LOCCOMProtocolXmlReader", Type = typeof(ILOCCOMProtocolXmlReader))]
    public class COMXmlReaderImpl : ILOCCOMProtocolXmlReader
	{
		private static Logger log = LogManager.GetCurrentClassLogger();

        public JArray ToView(XmlNodeList comNodeList)
        {
            log.Debug("将通道控制器的串行端口节点列表转化为串行端口视图列表...");
            // Stays null for a null or empty list, and the final check turns it into a null
            // return, so callers get null rather than an empty array.
            JArray comJArray = null;
            if (comNodeList != null)
            {
                if (comNodeList.Count >= 1)
                {
                    comJArray = new JArray();

                    foreach (XmlNode comNode in comNodeList)
                    {
                        var comToken = ToView(comNode);
                        if(comToken != null)
                        {
                            comJArray.Add(comToken);
                        }    
                    }

                }
            }
            log.Debug("转化完成");
            if (comJArray != null && comJArray.Count > 0)
            {
                return comJArray;
            }
            else
            {
                return null;
            }
        }

        public JToken ToView(XmlNode comNode)
        {
            log.Debug("将通道控制器的串行端口节点转化为串行端口视图...");
            // A new object is built for every call, so this overload does not return null.
            JToken token = new JObject();

            string portTypeName = null;
            XmlAttribute typeAttribute = comNode.Attributes["type"];
            if (typeAttribute != null)
            {
                portTypeName = typeAttribute.Value;
            }
            // Attribute type becomes PortType and mode becomes PortTypeName; the COM writer maps
            // them back the same way.
            token["PortType"] = portTypeName;

            string portTypeValue = null;
            XmlAttribute modeAttribute = comNode.Attributes["mode"];
            if (modeAttribute != null)
            {
                portTypeValue = modeAttribute.Value;
            }
            token["PortTypeName"] = portTypeValue;

            bool enable = false;
            XmlAttribute enableAttribute = comNode.Attributes["enable"];
            if (enableAttribute != null)
            {
                string enableText = enableAttribute.Value;
                // Only the exact text "1" enables the port; "true", "0" or an empty value all give
                // false.
                enable = enableText == "1";
            }
            token["Enable"] = enable;

            int orderNumber = 0;
            XmlAttribute shotAttribute = comNode.Attributes["slot"];
            if (shotAttribute != null)
            {
                string orderNumberText = shotAttribute.Value;
                if (orderNumberText != null && orderNumberText.Length > 0)
                {
                    try
                    {
                        // For example, slot="3" gives 3, while slot="x" or a value too large for
                        // int is logged and leaves 0, so a bad slot does not stop the conversion.
                        orderNumber = int.Parse(orderNumberText);
                    }
                    catch (Exception ex)
                    {
                        log.Error(ex, "无法将字符串转化为数字");
                    }
                }
            }
            token["OrderNumber"] = orderNumber;

            // Without an ARG child the token gets no Path, BaudRate, DataBit, CheckBit, StopBit or
            // Timeout keys at all, rather than keys with null values.
            XmlNode argumentNode = comNode.SelectSingleNode("ARG");
            if (argumentNode != null)
            {
                string path = null;
                XmlAttribute pathAttibute = argumentNode.Attributes["port"];
                if (pathAttibute != null)
                {
                    path = pathAttibute.Value;
                }
                // Apart from timeout, the serial settings are kept as raw strings, e.g.
                // speed="9600" becomes "9600".
                token["Path"] = path;

                string baudRate = null;
                XmlAttribute baudAttribute = argumentNode.Attributes["speed"];
                if (baudAttribute != null)
                {
                    baudRate = baudAttribute.Value;
                }
                token["BaudRate"] = baudRate;

                string dataBit = null;
                XmlAttribute dataAttribute = argumentNode.Attributes["databits"];
                if (dataAttribute != null)
                {
                    dataBit = dataAttribute.Value;
                }
                token["DataBit"] = dataBit;

                string checkBit = null;
                XmlAttribute parityAttribute = argumentNode.Attributes["parity"];
                if (parityAttribute != null)
                {
                    checkBit = parityAttribute.Value;
                }
                token["CheckBit"] = checkBit;

                string stopBit = null;
                XmlAttribute stopAttribute = argumentNode.Attributes["stopbits"];
                if (stopAttribute != null)
                {
                    stopBit = stopAttribute.Value;
                }
                token["StopBit"] = stopBit;

                int timeout = 0;
                XmlAttribute timeoutAttribute = argumentNode.Attributes["timeout"];
                if (timeoutAttribute != null)
                {
                    string timeoutText = timeoutAttribute.Value;
                    if (timeoutText != null && timeoutText.Length > 0)
                    {
                        // Unlike slot, this parse has no try/catch, so timeout="abc" throws
                        // FormatException out of this method and out of the list overload as well.
                        timeout = int.Parse(timeoutText);
                    }
                }

                token["Timeout"] = timeout;
            }

            log.Debug("转化完成");
            return token;

        }





    }
}
