/*
 * Turns COM port XML elements into JSON, one JObject per element, and renames attributes to the
 * view's key names, e.g. mode becomes PortTypeName and parity becomes CheckBit. The list overload
 * converts the elements in order and returns null instead of an empty array; CPUXmlReaderImpl
 * checks for that before storing COMList.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using System.Xml;

namespace PelmeDor.P600.XML.Impl
{
    /// <summary>
    /// COM接口列表xml反序列化器
    /// </summary>
    [AppService(Name = "COMPortXmlReader", Type = typeof(ICOMPortXmlReader))]
    public class COMPortXmlReaderImpl : ICOMPortXmlReader
    {
        public JArray ToView(XmlNodeList param)
        {
            JArray ethPortArray = new JArray();
            foreach (XmlNode item in param)
            {
                JToken ethPortToken = ToView(item);
                if (ethPortToken != null)
                {
                    ethPortArray.Add(ethPortToken);
                }
            }
            if (ethPortArray.Count > 0) return ethPortArray;
            else return null;
        }

        public JToken ToView(XmlNode param)
        {
            JToken ethPortToken = new JObject();
            var portTypeAttr = param.Attributes["type"];
            if (portTypeAttr != null)
            {
                ethPortToken["PortType"] = portTypeAttr.Value;
            }
            var portTypeNameAttr = param.Attributes["mode"];
            if (portTypeNameAttr != null)
            {
                ethPortToken["PortTypeName"] = portTypeNameAttr.Value;
            }
            var pathAttr = param.Attributes["path"];
            if (pathAttr != null)
            {
                ethPortToken["Path"] = pathAttr.Value;
            }
            var activeAttr = param.Attributes["enable"];
            if (activeAttr != null)
            {
                // enable="1" gives true and any other value gives false; a missing attribute
                // leaves Enable out.
                ethPortToken["Enable"] = activeAttr.Value == "1";
            }
            var slotAttr = param.Attributes["slot"];
            if (slotAttr != null)
            {
                var slot = slotAttr.Value;
                // An empty slot is skipped. Otherwise int.Parse needs a plain integer: slot="3"
                // gives OrderNumber 3, while a non-numeric value throws FormatException out of
                // ToView.
                if (slot != null && slot.Length > 0)
                {
                    ethPortToken["OrderNumber"] = int.Parse(slot);
                }
            }

            // Serial settings live on an ARG child and are kept as strings, e.g. speed="9600"
            // stays "9600". Without ARG, none of the four keys is written.
            var argNode = param.SelectSingleNode("ARG");
            if (argNode != null)
            {
                var speedAttr = argNode.Attributes["speed"];
                if (speedAttr != null)
                {
                    ethPortToken["BaudRate"] = speedAttr.Value;
                }
                var databitsAttr = argNode.Attributes["databits"];
                if (databitsAttr != null)
                {
                    ethPortToken["DataBit"] = databitsAttr.Value;
                }
                var parityAttr = argNode.Attributes["parity"];
                if (parityAttr != null)
                {
                    ethPortToken["CheckBit"] = parityAttr.Value;
                }
                var stopbitsAttr = argNode.Attributes["stopbits"];
                if (stopbitsAttr != null)
                {
                    ethPortToken["StopBit"] = stopbitsAttr.Value;
                }
            }
            return ethPortToken;
        }
    }
}
