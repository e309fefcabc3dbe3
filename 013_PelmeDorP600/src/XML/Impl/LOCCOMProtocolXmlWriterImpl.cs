/*
 * Builds COM XML elements from serial-port JSON views, using the same key-to-attribute mapping
 * that COMXmlReaderImpl reads. The list overload calls the single-view overload for each entry and
 * returns the collected nodes, or null when the array is null, empty or produces nothing. Each COM
 * element gets type, mode, enable and slot attributes and exactly one ARG child holding the serial
 * settings. Elements are created from doc but not attached to parentNode; the caller appends them.
 */
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System.Collections.Generic;
using System.Xml;

namespace PelmeDor.P600.XML.Impl
{
    /// <summary>
    /// 通道控制器的串行端口XML生成服务<br />
    /// 串行端口视图列表生成 串行端口节点
    /// </summary>
    [AppService(Name = "LOCCOMProtocolXmlWriter", Type = typeof(ILOCCOMProtocolXmlWriter))]
    public class LOCCOMProtocolXmlWriterImpl : ILOCCOMProtocolXmlWriter
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        public List<XmlNode> ToNode(XmlDocument doc, XmlNode parentNode, JArray comJArray)
        {
            log.Debug("将通道控制器的串行端口视图列表转化为串行端口节点列表...");
            // Stays null for a null or empty array, which the final check returns as null instead
            // of an empty list.
            List<XmlNode> comNodeList = null;
            if (comJArray != null && comJArray.Count >= 1)
            {
                comNodeList = new List<XmlNode>();
                foreach (JToken comJToken in comJArray)
                {
                    XmlNode comNode = ToNode(doc, parentNode, comJToken);
                    if (comNode != null)
                    {
                        comNodeList.Add(comNode);
                    }
                }
            }
            log.Debug("转化完成");

            if (comNodeList != null && comNodeList.Count > 0)
            {
                return comNodeList;
            }
            else
            {
                return null;
            }
        }

        public XmlNode ToNode(XmlDocument doc, XmlNode parentNode, JToken param)
        {
            log.Debug("将通道控制器的串行端口视图转化为串行端口节点...");
            var comElement = doc.CreateElement("COM");

            // PortType is written to type and PortTypeName to mode, matching the reader.
            string comType = param.Value<string>("PortType");
            XmlAttribute comTypeAttribute = doc.CreateAttribute("type");
            comTypeAttribute.Value = comType;
            comElement.Attributes.Append(comTypeAttribute);

            string comMode = param.Value<string>("PortTypeName");
            XmlAttribute comModeAttribute = doc.CreateAttribute("mode");
            comModeAttribute.Value = comMode;
            comElement.Attributes.Append(comModeAttribute);

            bool enable = param.Value<bool>("Enable");
            XmlAttribute enableAttribute = doc.CreateAttribute("enable");
            // Written as "1" or "0"; the reader treats only "1" as enabled, so the flag keeps its
            // value when read back.
            enableAttribute.Value = enable ? "1" : "0";
            comElement.Attributes.Append(enableAttribute);

            // OrderNumber is read as a string, so an integer 3 produced by the reader is written
            // as slot="3".
            string slot = param.Value<string>("OrderNumber");
            XmlAttribute slotAttribute = doc.CreateAttribute("slot");
            slotAttribute.Value = slot;
            comElement.Attributes.Append(slotAttribute);


            // ARG is created for every view, even one read from a COM node that had no ARG child,
            // so writing such a view back adds an ARG element.
            XmlNode comArgument = doc.CreateElement("ARG");

            string speed = param.Value<string>("BaudRate");
            XmlAttribute speedAttribute = doc.CreateAttribute("speed");
            speedAttribute.Value = speed;
            comArgument.Attributes.Append(speedAttribute);


            string dataBit = param.Value<string>("DataBit");
            XmlAttribute databitsAttribute = doc.CreateAttribute("databits");
            databitsAttribute.Value = dataBit;
            comArgument.Attributes.Append(databitsAttribute);


            string checkBit = param.Value<string>("CheckBit");
            XmlAttribute parityAttribute = doc.CreateAttribute("parity");
            parityAttribute.Value = checkBit;
            comArgument.Attributes.Append(parityAttribute);


            string stopBit = param.Value<string>("StopBit");
            XmlAttribute stopbitsAttribute = doc.CreateAttribute("stopbits");
            stopbitsAttribute.Value = stopBit;
            comArgument.Attributes.Append(stopbitsAttribute);


            // The reader stores Timeout as an integer, e.g. 0, which is written back here as "0".
            string timeout = param.Value<string>("Timeout");
            XmlAttribute timeoutAttribute = doc.CreateAttribute("timeout");
            timeoutAttribute.Value = timeout;
            comArgument.Attributes.Append(timeoutAttribute);

            string path = param.Value<string>("Path");
            XmlAttribute pathAttribute = doc.CreateAttribute("port");
            pathAttribute.Value = path;
            comArgument.Attributes.Append(pathAttribute);

            // ARG is appended only after all six of its attributes are set, and it is the only
            // child of the COM element.
            comElement.AppendChild(comArgument);

            log.Debug("转化完成");


            return comElement;
        }
    }
}
