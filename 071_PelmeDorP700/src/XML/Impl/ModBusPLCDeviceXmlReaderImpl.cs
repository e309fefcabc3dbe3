/*
 * Reads ModBus PLC device (SLAVE) elements into JSON objects. Each object carries the id and
 * address type, a Changed flag, and count and slot as integers. It also holds seven byte-order,
 * string and write-function settings, each falling back to a fixed default, plus GROUP children
 * converted by the injected variable group reader. The list overload returns null instead of an
 * empty array when nothing is collected.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using System.Xml;
using PelmeDor.Common.XML;

namespace PelmeDor.P700.XML.Impl
{
    [AppService(
    Names = new string[] { "ModBusPLCDeviceXmlReader" },
    Types = new System.Type[] { typeof(IModBusPLCDeviceXmlReader) })]
    public class ModBusPLCDeviceXmlReaderImpl : IModBusPLCDeviceXmlReader
    {
        [AppResource("ModBusVariableGroupXmlReader")]
        public IModBusVariableGroupXmlReader GroupXmlReader;
        // The single-node ToView always returns an object unless it throws, so one entry is added
        // per SLAVE element.
        public JArray ToView(XmlNodeList deviceNodeList)
        {
            JArray jArray = new JArray();

            foreach (XmlNode node in deviceNodeList)
            {
                var pJToken = ToView(node);
                if (pJToken != null)
                {
                    jArray.Add(pJToken);
                }
            }

            if (jArray.Count > 0)
            {
                return jArray;
            }

            return null;
        }

        public JToken ToView(XmlNode deviceNode)
        {
            // The bare brace blocks give each attribute lookup its own scope, so the local name
            // "attribute" can be reused.
            JToken jToken = new JObject();


            {
                XmlAttribute attribute = deviceNode.Attributes["id"];
                if (attribute != null)
                {
                    jToken["PositionName"] = attribute.Value;
                }
            }

            {
                XmlAttribute attribute = deviceNode.Attributes["addr_type"];
                if (attribute != null)
                {
                    jToken["AddrType"] = attribute.Value;
                }
            }


            {
                // Changed is always written. It is true only for the exact value "1", and false
                // for any other value or when the attribute is missing.
                XmlAttribute attribute = deviceNode.Attributes["changed"];
                if (attribute != null)
                {
                    var value = attribute.Value;
                    if (value == "1")
                    {
                        jToken["Changed"] = true;
                    }
                    else
                    {
                        jToken["Changed"] = false;
                    }
                }
                else
                {
                    jToken["Changed"] = false;
                }
            }

            // An empty count is skipped, but a non-numeric count makes int.Parse throw out of
            // ToView.
            XmlAttribute countAttr = deviceNode.Attributes["count"];
            if (countAttr != null)
            {
                string countVal = countAttr.Value;
                if (countVal != null && countVal.Length > 0)
                {
                    jToken["Count"] = int.Parse(countVal);
                }
            }

            XmlAttribute slotAttr = deviceNode.Attributes["slot"];
            if (slotAttr != null)
            {
                string slotVal = slotAttr.Value;
                if (slotVal != null && slotVal.Length > 0)
                {
                    jToken["OrderNumber"] = int.Parse(slotVal);
                }
            }

            // These defaults apply only when an attribute is absent. An attribute that is present
            // but empty replaces its default with an empty string.
            var byte16a = "1";
            var byte32o = "1";
            var byte64o = "1";
            var stro = "1";
            var strc = "0";
            var writeco = "5";
            var writeho = "6";

            {
                XmlAttribute attribute = deviceNode.Attributes["byte16_order"];
                if (attribute != null)
                {
                    byte16a = attribute.Value;
                }
            }
            {
                XmlAttribute attribute = deviceNode.Attributes["byte32_order"];
                if (attribute != null)
                {
                    byte32o = attribute.Value;
                }
            }

            {
                XmlAttribute attribute = deviceNode.Attributes["byte64_order"];
                if (attribute != null)
                {
                    byte64o = attribute.Value;
                }
            }

            {
                XmlAttribute attribute = deviceNode.Attributes["str_order"];
                if (attribute != null)
                {
                    stro = attribute.Value;
                }
            }


            {
                XmlAttribute attribute = deviceNode.Attributes["str_codec"];
                if (attribute != null)
                {
                    strc = attribute.Value;
                }
            }

            {
                // The w_coil_fuc and w_hold_fuc attributes feed WriteSingleCoilCode and
                // WriteSingleHoldCode. All of these settings remain strings.
                XmlAttribute attribute = deviceNode.Attributes["w_coil_fuc"];
                if (attribute != null)
                {
                    writeco = attribute.Value;
                }
            }

            {
                XmlAttribute attribute = deviceNode.Attributes["w_hold_fuc"];
                if (attribute != null)
                {
                    writeho = attribute.Value;
                }
            }

            // All seven keys are always written. For example, a SLAVE with none of these
            // attributes yields Byte16Order "1", StringEncode "0" and WriteSingleHoldCode "6".
            jToken["Byte16Order"] = byte16a;
            jToken["Byte32Order"] = byte32o;
            jToken["Byte64Order"] = byte64o;
            jToken["StringOrder"] = stro;
            jToken["StringEncode"] = strc;
            jToken["WriteSingleCoilCode"] = writeco;
            jToken["WriteSingleHoldCode"] = writeho;

            // GROUP children go to the group reader, and GroupList is set only when it returns a
            // non-empty array.
            XmlNodeList groupNodeList = deviceNode.SelectNodes("GROUP");
            if (groupNodeList != null && groupNodeList.Count > 0)
            {
                var pJArray = GroupXmlReader.ToView(groupNodeList);

                if (pJArray != null && pJArray.Count > 0)
                {
                    jToken["GroupList"] = pJArray;
                }

            }

            return jToken;
        }
    }

}
