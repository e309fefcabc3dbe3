/*
 * Converts COM port elements of device XML into JSON view objects, renaming each attribute to a
 * view key: mode→PortTypeName, enable→Enable, address→Path, slot→OrderNumber, speed→BaudRate,
 * lenght→DataBit, parity→CheckBit, stop→StopBit and timeout→Timeout. The list overload runs the
 * single-node overload on each node and collects the results. A missing attribute leaves its key
 * out, except for Name, which is always built.
 */
using System;
using System.Windows.Forms;
using System.Xml;
using System.IO;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;

namespace ValriNia.P500.XML.Impl
{
    /// <summary>
    /// 通讯端口XML读取器
    /// </summary>
    [AppService(Names = new string[] { "COMPortXmlReader" }, Types = new Type[] { typeof(ICOMPortXmlReader) })]
    public class COMPortXmlReaderImpl : ICOMPortXmlReader
    {
        #region ConvertConfigToViewMapping
        // Returns null rather than an empty array when the list holds no nodes, so callers must
        // check for null.
        public JArray ToView(XmlNodeList param)
        {
            JArray COMs = new JArray();            
            foreach (XmlNode node in param)
            {
                JToken COM = ToView(node);
                if (null != COM)
                {
                    COMs.Add(COM);
                }
            }
            if (COMs.Count > 0)
            {
                return COMs;
            }
            else
            {
                return null;
            }
        }

        public JToken ToView(XmlNode param)
        {
            JToken COM = new JObject();
            string portType = null;
            XmlAttribute xmlAttrPort = param.Attributes["mode"];
            if (null != xmlAttrPort)
            {
                portType = xmlAttrPort.Value;
                COM["PortTypeName"] = portType;
            }

            XmlAttribute xmlAttrEnable = param.Attributes["enable"];
            if (null != xmlAttrEnable)
            {
                // Only the exact text "1" gives true; "0", "true" or an empty value all give
                // false.
                COM["Enable"] = (xmlAttrEnable.Value == "1");
            }            
            XmlAttribute xmlAttrAddress = param.Attributes["address"];
            if (null != xmlAttrAddress)
            {
                COM["Path"] = xmlAttrAddress.Value;
            }
            int slot = 0;
            XmlAttribute xmlAttrSlot = param.Attributes["slot"];
            if (null != xmlAttrSlot)
            {
                string val = xmlAttrSlot.Value;
                // An empty slot attribute keeps slot at 0 and leaves OrderNumber out; non-numeric
                // text makes Int32.Parse throw FormatException.
                if (null != val && (0 < val.Length))
                {
                    slot = Int32.Parse(val);
                    COM["OrderNumber"] = slot;
                }
            }
            XmlAttribute xmlAttrSpeed = param.Attributes["speed"];
            if (null != xmlAttrSpeed)
            {
                COM["BaudRate"] = xmlAttrSpeed.Value;
            }
            // "lenght" is the same attribute name the COM writer emits, so the two must change
            // together.
            XmlAttribute xmlAttrLenght = param.Attributes["lenght"];
            if (null != xmlAttrLenght)
            {
                COM["DataBit"] = xmlAttrLenght.Value;
            }
            XmlAttribute xmlAttrParity = param.Attributes["parity"];
            if (null != xmlAttrParity)
            {
                COM["CheckBit"] = xmlAttrParity.Value;
            }
            XmlAttribute xmlAttrStop = param.Attributes["stop"];
            if (null != xmlAttrStop)
            {
                COM["StopBit"] = xmlAttrStop.Value;
            }
            XmlAttribute xmlAttrTimeout = param.Attributes["timeout"];
            if (null != xmlAttrTimeout)
            {
                COM["Timeout"] = xmlAttrTimeout.Value;
            }
            // Name is built even when slot or mode is missing: slot "2" with mode "RS485" gives
            // "COM2(RS485)", and a node with neither gives "COM0()".
            COM["Name"] =( "COM"+ slot.ToString() + "("+ portType + ")");
            return COM;
        }
        #endregion
    }
}
