/*
 * Turns JSON variable objects into channel elements carrying name, mode and opc attributes. The
 * list overload runs the single-variable overload for each item and returns null instead of an
 * empty list.
 */
using System;
using System.Collections.Generic;
using System.Xml;

using Newtonsoft.Json.Linq;

using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.App.Local;

namespace PelmeDor.P700.XML.Impl
{
    [AppService(
        Names = new string[] { "UserVariableXmlWriter" },
        Types = new Type[] { typeof(IUserVariableXmlWriter) })]
    public class UserVariableXmlWriterImpl : IUserVariableXmlWriter
    {
        // Every item yields a node, so the result has one channel per array entry in input order.
        // An empty array gives null.
        public List<XmlNode> ToNode(XmlDocument doc, XmlNode parentNode, JArray variableJArray)
        {
            List<XmlNode> res = new List<XmlNode>();
            foreach (JToken vJToken in variableJArray)
            {
                XmlNode vNode = ToNode(doc, parentNode, vJToken);
                if (vNode != null)
                {
                    res.Add(vNode);
                }
            }
            if (res.Count > 0)
            {
                return res;
            }
            return null;
        }

        public XmlNode ToNode(XmlDocument doc, XmlNode parentNode, JToken variableJToken)
        {
            XmlNode varible = doc.CreateElement("channel");

            XmlAttribute attName = doc.CreateAttribute("name");
            attName.Value = variableJToken.Value<string>("Name");
            varible.Attributes.Append(attName);

            // The JSON DataType value is stored under the mode attribute, not under an attribute
            // of its own name.
            XmlAttribute attMode = doc.CreateAttribute("mode");
            attMode.Value = variableJToken.Value<string>("DataType");
            varible.Attributes.Append(attMode);

            // Value<bool> gives false when the OPC key is absent, so that variable is written with
            // opc="0". true gives "1".
            bool opc = variableJToken.Value<bool>("OPC");
            XmlAttribute attOPC = doc.CreateAttribute("opc");
            attOPC.Value = opc ? "1" : "0";
            varible.Attributes.Append(attOPC);

            return varible;
        }
    }
}
