/*
 * Converts ETH elements into JSON objects for a view, producing the same Name, Path, IPAddress,
 * Enable and OrderNumber keys. The list overload runs the single-node overload on each element and
 * keeps the results in input order. Missing attributes simply leave their keys out.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;

using System.Xml;
using Newtonsoft.Json.Linq;

using PelmeDor.Common.XML;
using PelmeDor.P700.XML.Slave.ModBus;
using System.Net;

namespace PelmeDor.P700.Remoter.Single.CM720.Impl
{
    /// <summary>
    /// CM720 layout: the port name comes from mode, unlike CM710, and the address from ipaddr.
    /// </summary>
    [AppService(
        Names = new string[] { "RemoteSingleCM720ETHXmlReader" },
        Types = new System.Type[] { typeof(IETHXmlReader) })]
    public class ETHXmlReaderImpl : IETHXmlReader
    {
        // Because the single-node overload below always returns an object, a non-empty list gives
        // one entry per node. An empty list gives null, not an empty array.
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

            XmlAttribute attMode = ethNode.Attributes["mode"];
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
                // Enable is true only for the exact text "1". Any other value, including "true" or
                // "", is stored as false.
                res["Enable"] = strDisable == "1"? true : false;
            }
            

            XmlAttribute attOrder = ethNode.Attributes["slot"];
            if (attOrder != null)
            {
                string strOrder = attOrder.Value;
                // slot="" adds no OrderNumber and slot="2" adds the integer 2. A non-numeric slot
                // makes int.Parse throw FormatException.
                if (strOrder != null && strOrder.Length > 0)
                {
                    res["OrderNumber"] = int.Parse(strOrder);
                }
            }

            return res;
        }
    }
}
