/*
 * Builds the io_module element from a controller view, the reverse of LOCXmlReaderImpl. Number,
 * Disperse, Coil, Input and Hold are written back to attributes of the same lowercase names. The
 * ModuleList array goes to the injected ChannelGroupBXmlWriter, and its io elements are appended
 * as children in array order. The element is created on doc but left for the caller to attach;
 * ModBusIOXmlWriterImpl appends it under MODBUS. A null doc or null view returns null.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using System.Xml;
using System.Collections.Generic;
using NLog;

namespace ValriNia.P600.XML.Impl
{
    /**
     * 通道控制器XML写工具实现
     */
    [AppService(Name = "LOCXmlWriter", Type = typeof(ILOCXmlWriter))]
    public class LOCXmlWriterImpl : ILOCXmlWriter
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        /**
         * 通道分组XML写工具AppService
         */
        [AppResource("ChannelGroupBXmlWriter")]
        public IChannelGroupBXmlWriter GroupXmlWriter;
        
        /**
         * 将通道控制器视图转化为通道控制器节点
         */
        public XmlNode ToNode(XmlDocument doc, XmlNode parentNode, JToken locJToken)
        {
            log.Debug("将通道控制器视图转化为通道控制器节点...");
            XmlNode locNode = null;
            if (doc != null)
            {
                if (locJToken != null)
                {
                    locNode = doc.CreateElement("io_module");

                    // All five attributes are written even when the view lacks the key, so a
                    // produced element carries number, disperse, coil, input and hold every time.
                    string number = locJToken.Value<string>("Number");
                    XmlAttribute numberAttr = doc.CreateAttribute("number");
                    numberAttr.Value = number;
                    locNode.Attributes.Append(numberAttr);

                    string disperse = locJToken.Value<string>("Disperse");
                    XmlAttribute disperseAttr = doc.CreateAttribute("disperse");
                    disperseAttr.Value = disperse;
                    locNode.Attributes.Append(disperseAttr);


                    string coil = locJToken.Value<string>("Coil");
                    XmlAttribute coilAttr = doc.CreateAttribute("coil");
                    coilAttr.Value = coil;
                    locNode.Attributes.Append(coilAttr);

                    string input = locJToken.Value<string>("Input");
                    XmlAttribute inputAttr = doc.CreateAttribute("input");
                    inputAttr.Value = input;
                    locNode.Attributes.Append(inputAttr);

                    string hold = locJToken.Value<string>("Hold");
                    XmlAttribute holdAttr = doc.CreateAttribute("hold");
                    holdAttr.Value = hold;
                    locNode.Attributes.Append(holdAttr);

                    JArray groupJArray = locJToken["ModuleList"] as JArray;
                    if (groupJArray != null && groupJArray.Count > 0)
                    {
                        // locNode is passed as the parent, but the group writer returns detached
                        // elements; they are appended here in the order of ModuleList.
                        List<XmlNode> groupNodeList = this.GroupXmlWriter.ToNode(doc, locNode, groupJArray);
                        if (groupNodeList != null && groupNodeList.Count > 0)
                        {
                            foreach (XmlNode groupNode in groupNodeList)
                            {
                                locNode.AppendChild(groupNode);
                            }
                        }
                    }
                }
            }
            log.Debug("转化完成");
            return locNode;
        }
    }
}
