/*
 * Turns COM port view objects back into "COM" XML elements, using the inverse of the COM reader's
 * key-to-attribute mapping. Every attribute is written on each element whether or not the view
 * holds its key. Elements are created by doc but returned unattached, so the caller decides where
 * to append them.
 */
using System;
using System.Xml;
using System.Collections.Generic;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;

namespace ValriNia.P500.XML.Impl
{
    [AppService(Names = new string[] { "COMPortXmlWriter" }, Types = new Type[] { typeof(ICOMPortXmlWriter) })]
    public class COMPortXmlWriterImpl:ICOMPortXmlWriter
    {
        #region ConvertConfigToViewMapping
        // Returns null instead of an empty list when no element is produced, for example when the
        // array is empty.
        public List<XmlNode> ToNode(XmlDocument doc, XmlNode parentNode, JArray param)
        {
            List<XmlNode> COMs = new List<XmlNode>();
            foreach (JToken ethToken in param)
            {
                XmlNode ethNode = ToNode(doc, parentNode, ethToken);
                if (null != ethNode)
                {
                    COMs.Add(ethNode);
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

        public XmlNode ToNode(XmlDocument doc, XmlNode parentNode, JToken param)
        {
            XmlNode COM = doc.CreateElement("COM");

            XmlAttribute attrModeName = doc.CreateAttribute("mode");
            attrModeName.Value = param.Value<string>("PortTypeName");
            COM.Attributes.Append(attrModeName);

            XmlAttribute attrAddress = doc.CreateAttribute("address");
            attrAddress.Value = param.Value<string>("Path");
            COM.Attributes.Append(attrAddress);

            // Enable is written as "1" or "0", which matches the reader, because the reader treats
            // only "1" as true.
            bool enable = param.Value<bool>("Enable");
            XmlAttribute attrEnable = doc.CreateAttribute("enable");
            attrEnable.Value = enable?"1":"0";
            COM.Attributes.Append(attrEnable);

            XmlAttribute attrSlot = doc.CreateAttribute("slot");
            // An integer OrderNumber such as 2 is read out as the string "2", so the slot
            // round-trips through the reader's Int32.Parse.
            attrSlot.Value = param.Value<string>("OrderNumber");
            COM.Attributes.Append(attrSlot);

            XmlAttribute attrBaudRate = doc.CreateAttribute("speed");
            attrBaudRate.Value = param.Value<string>("BaudRate");
            COM.Attributes.Append(attrBaudRate);

            // This keeps the reader's "lenght" spelling so that DataBit survives a read and write
            // round trip.
            XmlAttribute attrDataBit = doc.CreateAttribute("lenght");
            attrDataBit.Value = param.Value<string>("DataBit");
            COM.Attributes.Append(attrDataBit);

            XmlAttribute attrCheckBit = doc.CreateAttribute("parity");
            attrCheckBit.Value = param.Value<string>("CheckBit");
            COM.Attributes.Append(attrCheckBit);

            XmlAttribute attrStopBit = doc.CreateAttribute("stop");
            attrStopBit.Value = param.Value<string>("StopBit");
            COM.Attributes.Append(attrStopBit);

            XmlAttribute attrTimeout = doc.CreateAttribute("timeout");
            // Timeout, like the other text fields, is copied as it is, with no range check.
            attrTimeout.Value = param.Value<string>("Timeout");
            COM.Attributes.Append(attrTimeout);

            return COM;
        }
        #endregion
    }
}
