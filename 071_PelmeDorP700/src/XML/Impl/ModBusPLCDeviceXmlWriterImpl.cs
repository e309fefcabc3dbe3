/*
 * Writes ModBus PLC device JSON back to XML as SLAVE elements, mirroring the device reader. The
 * slot, id, addr_type, changed and count attributes are always written. Each of the seven encoding
 * and write-function settings is written only when it is non-empty. Variable groups are converted
 * by the injected group writer and appended as children. The list overload returns null for an
 * empty result, and no node is attached to parentNode here.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using System.Xml;
using PelmeDor.Common.XML;

namespace PelmeDor.P700.XML.Impl
{
    [AppService(
      Names = new string[] { "ModBusPLCDeviceXmlWriter" },
      Types = new System.Type[] { typeof(IModBusPLCDeviceXmlWriter) })]
    public class ModBusPLCDeviceXmlWriterImpl : IModBusPLCDeviceXmlWriter
    {
        [AppResource("ModBusVariableGroupXmlWriter")]
        public IModBusVariableGroupXmlWriter GroupXmlWriter;

        public List<XmlNode> ToNode(
            XmlDocument doc,
            XmlNode parentNode,
            JArray deviceJArray)
        {
            // The single-token ToNode always returns an element, so the list holds one SLAVE node
            // per token, in order.
            List<XmlNode> list = new List<XmlNode>();

            foreach (var token in deviceJArray)
            {
                var pNode = ToNode(doc, parentNode, token);
                if (pNode != null)
                {
                    list.Add(pNode);
                }
            }

            if (list.Count > 0)
            {
                return list;
            }
            return null;
        }

        public XmlNode ToNode(
            XmlDocument doc,
            XmlNode parentNode,
            JToken deviceJToken)
        {
            var node = doc.CreateElement("SLAVE");

            XmlAttribute deviceOrder = doc.CreateAttribute("slot");
            // OrderNumber and PositionName are read with Value<string>, so a numeric OrderNumber
            // such as 2 is written as slot="2".
            deviceOrder.Value = deviceJToken.Value<string>("OrderNumber");
            node.Attributes.Append(deviceOrder);

            XmlAttribute deviceId = doc.CreateAttribute("id");
            deviceId.Value = deviceJToken.Value<string>("PositionName");
            node.Attributes.Append(deviceId);


            XmlAttribute addrType = doc.CreateAttribute("addr_type");
            addrType.Value = deviceJToken.Value<string>("AddrType");
            node.Attributes.Append(addrType);

            // A missing Changed reads as false and is written as "0". The reader maps only "1"
            // back to true.
            bool isChanged = deviceJToken.Value<bool>("Changed");
            var changedAttr = doc.CreateAttribute("changed");
            if (isChanged)
            {
                changedAttr.Value = "1";
            }
            else
            {
                changedAttr.Value = "0";
            }
            node.Attributes.Append(changedAttr);

            // A missing or empty Count becomes "0", so the reader's int.Parse always receives a
            // number.
            var countStr = deviceJToken.Value<string>("Count");
            if (countStr == null || countStr.Length < 1)
            {
                countStr = "0";
            }
            XmlAttribute deviceCount = doc.CreateAttribute("count");
            deviceCount.Value = countStr;
            node.Attributes.Append(deviceCount);

            // Missing or empty keys are not written, so on reading back the reader keeps its
            // defaults.
            var byte16order = deviceJToken.Value<string>("Byte16Order");
            // The attribute object is created either way, but it is attached to the element only
            // when the value is non-empty.
            var byte16a = doc.CreateAttribute("byte16_order");
            byte16a.Value = byte16order;
            if (!string.IsNullOrEmpty(byte16order))
            {
                node.Attributes.Append(byte16a);
            }

            var byte32order = deviceJToken.Value<string>("Byte32Order");
            var byte32o = doc.CreateAttribute("byte32_order");
            byte32o.Value = byte32order;
            if (!string.IsNullOrEmpty(byte32order))
            {
                node.Attributes.Append(byte32o);
            }


            var byte64order = deviceJToken.Value<string>("Byte64Order");
            var byte64o = doc.CreateAttribute("byte64_order");
            byte64o.Value = byte64order;
            if (!string.IsNullOrEmpty(byte64order))
            {
                node.Attributes.Append(byte64o);
            }

            var strOrder = deviceJToken.Value<string>("StringOrder");
            var stro = doc.CreateAttribute("str_order");
            stro.Value = strOrder;
            if (!string.IsNullOrEmpty(strOrder))
            {
                node.Attributes.Append(stro);
            }

            var strEncode = deviceJToken.Value<string>("StringEncode");
            var strc = doc.CreateAttribute("str_codec");
            strc.Value = strEncode;
            if (!string.IsNullOrEmpty(strEncode))
            {
                node.Attributes.Append(strc);
            }

            // The WriteSingleCoilCode and WriteSingleHoldCode keys map to the w_coil_fuc and
            // w_hold_fuc attributes that the reader looks up.
            var writeSignalCoil = deviceJToken.Value<string>("WriteSingleCoilCode");
            var writeco = doc.CreateAttribute("w_coil_fuc");
            writeco.Value = writeSignalCoil;
            if (!string.IsNullOrEmpty(writeSignalCoil))
            {
                node.Attributes.Append(writeco);
            }

            var writeSignalHold = deviceJToken.Value<string>("WriteSingleHoldCode");
            var writeho = doc.CreateAttribute("w_hold_fuc");
            writeho.Value = writeSignalHold;
            if (!string.IsNullOrEmpty(writeSignalHold))
            {
                node.Attributes.Append(writeho);
            }

            // A GroupList that is missing or not an array is skipped. Otherwise the returned group
            // nodes are appended under this SLAVE element.
            var groupArray = deviceJToken["GroupList"] as JArray;

            if (groupArray != null && groupArray.Count > 0)
            {
                var pNodeList = GroupXmlWriter.ToNode(doc, node, groupArray);
                if (pNodeList != null && pNodeList.Count > 0)
                {
                    foreach (var item in pNodeList)
                    {
                        node.AppendChild(item);
                    }
                }
            }


            // The element is returned unattached; the COM port writer appends each returned SLAVE
            // under its COM element.
            return node;
        }
    }










}
