/*
 * Builds the LOC XML element for a channel controller from its JSON view. It sets type, name,
 * interface, id, slot and count from LOCType, LOCTypeName, Protocol, PositionName, OrderNumber and
 * Count, then appends children in a fixed order: ETH nodes from ETHWriter, COM nodes from
 * COMWriter, then module nodes from ModuleWriter. The three writers are injected by service name
 * and must be set before ToNode is called. The LOC element is returned unattached.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;

namespace PelmeDor.P600.XML.Impl
{
    /// <summary>
    /// 通道控制器XML生成服务。
    /// </summary>
    [AppService(Name = "LOCXmlWriter", Type = typeof(ILOCXmlWriter))]
    public class LOCXmlWriterImpl : ILOCXmlWriter
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource("LOCETHProtocolXmlWriter")]
        public ILOCETHProtocolXmlWriter ETHWriter;

        [AppResource("LOCCOMProtocolXmlWriter")]
        public ILOCCOMProtocolXmlWriter COMWriter;

        [AppResource("ChannelGroupXmlWriter")]
        public IChannelGroupXmlWriter ModuleWriter;


        public XmlNode ToNode(XmlDocument doc, XmlNode parentNode, JToken locJToken)
        {
            
            log.Debug("将通道控制器视图转化为通道控制器节点...");

            var LOCElement = doc.CreateElement("LOC");

            string locType = locJToken.Value<string>("LOCType");
            XmlAttribute lcotTypeAttribute = doc.CreateAttribute("type");
            lcotTypeAttribute.Value = locType;
            LOCElement.Attributes.Append(lcotTypeAttribute);

            string locName = locJToken.Value<string>("LOCTypeName");
            XmlAttribute lcoNameAttribute = doc.CreateAttribute("name");
            lcoNameAttribute.Value = locName;
            LOCElement.Attributes.Append(lcoNameAttribute);

            string locInterface = locJToken.Value<string>("Protocol");
            XmlAttribute locInterfaceAttibute = doc.CreateAttribute("interface");
            locInterfaceAttibute.Value = locInterface;
            LOCElement.Attributes.Append(locInterfaceAttibute);

            // The id attribute comes from PositionName, not from a field named Id.
            string IdText = locJToken.Value<string>("PositionName");
            XmlAttribute idAttribute = doc.CreateAttribute("id");
            idAttribute.Value = IdText;
            LOCElement.Attributes.Append(idAttribute);

            string locSlot = locJToken.Value<string>("OrderNumber");
            XmlAttribute slotAttribute = doc.CreateAttribute("slot");
            slotAttribute.Value = locSlot;
            LOCElement.Attributes.Append(slotAttribute);

            // Count is copied as a string, so a numeric 8 becomes count="8".
            string locCount = locJToken.Value<string>("Count");
            XmlAttribute countAttribute = doc.CreateAttribute("count");
            countAttribute.Value = locCount;
            LOCElement.Attributes.Append(countAttribute);


            // A missing ETHList, a value that is not an array or an empty array skips this block;
            // the is-pattern also binds ethJArray for use inside it.
            if (locJToken["ETHList"] is JArray ethJArray && ethJArray.Count > 0)
            {
                List<XmlNode> ethXmlList = ETHWriter.ToNode(doc, LOCElement, ethJArray);
                // ETHWriter returns null instead of an empty list when it produces nothing, so
                // both cases are guarded.
                if (ethXmlList != null && ethXmlList.Count > 0)
                {
                    foreach (XmlNode ethXml in ethXmlList)
                    {
                        LOCElement.AppendChild(ethXml);
                    }
                }
            }

            // Children are appended in the order ETH, COM, modules, so reordering these blocks
            // changes the order of elements in the output XML.
            if (locJToken["COMList"] is JArray comJArray && comJArray.Count > 0)
            {
                List<XmlNode> comXmlList = COMWriter.ToNode(doc, LOCElement, comJArray);
                if (comXmlList != null && comXmlList.Count > 0)
                {
                    foreach (XmlNode comXml in comXmlList)
                    {
                        LOCElement.AppendChild(comXml);
                    }
                }
            }

            if (locJToken["ModuleList"] is JArray moduleJArray && moduleJArray.Count > 0)
            {
                // ModuleWriter receives LOCElement as its parent like the other writers, and the
                // nodes it returns are appended here; a null or empty result adds nothing.
                List<XmlNode> moduleList = ModuleWriter.ToNode(doc, LOCElement, moduleJArray);
                
                if (moduleList != null &&  moduleList.Count > 0)
                {
                    foreach (XmlNode moduleXml in moduleList)
                    {
                        LOCElement.AppendChild(moduleXml);
                    }
                }
            }

            log.Debug("转化完成");
            // The returned LOC element already holds its ETH, COM and module children.
            return LOCElement;
            
        }


    }
}
