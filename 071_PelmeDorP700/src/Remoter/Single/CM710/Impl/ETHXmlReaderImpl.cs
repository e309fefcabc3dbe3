/*
 * Converts ETH elements into JSON objects for a view by copying known attributes to fixed keys.
 * The list overload runs the single-node overload on each element and collects the results. An
 * absent attribute leaves its key out rather than adding a null.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;

using System.Xml;
using Newtonsoft.Json.Linq;

using PelmeDor.Common.XML;
using PelmeDor.P700.XML.Slave.ModBus;
using System.Net;

namespace PelmeDor.P700.Remoter.Single.CM710.Impl
{
    /// <summary>
    /// CM710 layout: the port name comes from name and the address from ipaddr; the output keys match
    /// the CM720 reader.
    /// </summary>
    [AppService(
        Names = new string[] { "RemoteSingleCM710ETHXmlReader" },
        Types = new System.Type[] { typeof(IETHXmlReader) })]
    public class ETHXmlReaderImpl : IETHXmlReader
    {
        // The single-node overload always returns a JObject, so the null check never drops an
        // element. An empty node list gives null rather than an empty array, so callers must check
        // for null.
        public JArray ToView(XmlNodeList ethNodeList)
        {
            JArray res = new JArray();
            foreach (XmlNode ethNode in ethNodeList)
            {
                JToken ethJToken = ToView(ethNode);
                if (ethJToken != null)
                {
                    res.Add(ethJToken);
                }
            }

            if (res.Count > 0)
            {
                return res;
            }

            return null;
        }

        public JToken ToView(XmlNode ethNode)
        {
            JToken res = new JObject();

            XmlAttribute attMode = ethNode.Attributes["name"];
            if (attMode != null)
            {
                res["Name"] = attMode.Value;
            }

            XmlAttribute attPort = ethNode.Attributes["port"];
            if (attPort != null)
            {
                res["Path"] = attPort.Value;
            }

            XmlAttribute attAddr = ethNode.Attributes["ipaddr"];
            if (attAddr != null)
            {
                res["IPAddress"] = attAddr.Value;
            }

            XmlAttribute attEnable = ethNode.Attributes["enable"];
            if (attEnable != null)
            {
                string strDisable = attEnable.Value;
                // Only the exact string "1" gives true. Values such as "0", "true" or an empty
                // value all give false.
                res["Enable"] = strDisable == "1"? true : false;
            }
            

            XmlAttribute attOrder = ethNode.Attributes["slot"];
            if (attOrder != null)
            {
                string strOrder = attOrder.Value;
                // An empty slot is skipped. "3" becomes the integer 3, but a non-numeric value
                // such as "A" makes int.Parse throw FormatException and aborts the whole list
                // conversion.
                if (strOrder != null && strOrder.Length > 0)
                {
                    res["OrderNumber"] = int.Parse(strOrder);
                }
            }

            return res;
        }
    }
}
