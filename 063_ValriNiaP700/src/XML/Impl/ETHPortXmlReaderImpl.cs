/*
 * Reads NET elements into JSON network port objects for display. The list overload passes each
 * element in document order to the single-node overload and returns null when nothing was
 * collected. The single-node overload copies the address attributes as written, parses slot into
 * an integer, and builds an ETH-prefixed name from slot and mode when there is no name attribute.
 */
using System;
using System.Net;
using System.Xml;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.App.Local;

namespace ValriNia.P700.XML.Impl
{
    /// <summary>
    /// Registered as ETHPortXmlReader for IETHPortXmlReader. It has no fields and keeps no state
    /// between calls.
    /// </summary>
    [AppService(Names = new string[] { "ETHPortXmlReader" },
        Types = new Type[] { typeof(IETHPortXmlReader) })]
    /// <summary>
    /// 网络端口 XML读取器实现
    /// </summary>
    public class ETHPortXmlReaderImpl : IETHPortXmlReader
    {
        /// <summary>
        /// 将ethNodeList转换为View Json对象
        /// </summary>
        /// <param name="ethNodeList">ethNodeList结点列表</param>
        /// <returns>网络端口信息JArray对象</returns>
        public JArray ToView(XmlNodeList ethNodeList)
        {
            JArray jArray = new JArray();
            foreach (XmlNode ethNode in ethNodeList)
            {
                // The single-node overload always returns a new object, so every element adds one
                // entry.
                JToken jToken = ToView(ethNode);
                if (jToken != null)
                {
                    jArray.Add(jToken);
                }
            }
            // An empty list gives null rather than [], so callers must check the result before
            // using it.
            if (jArray.Count > 0)
            {
                return jArray;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// 将XmlNode转换为View Json对象
        /// </summary>
        /// <param name="ethNode">ethNode结点</param>
        /// <returns>网络端口信息JObject对象</returns>
        public JToken ToView(XmlNode ethNode)
        {
            JToken json = new JObject();

            // mode is kept in modeValue, which stays null if the attribute is missing, so the
            // fallback name below can use it.
            string modeValue = null;
            XmlAttribute attMode = ethNode.Attributes["mode"];
            if (attMode != null)
            {
                modeValue = attMode.Value;
                json["PortTypeName"] = modeValue;
            }

            XmlAttribute attPort = ethNode.Attributes["port"];
            if (attPort != null)
            {
                json["Path"] = attPort.Value;
            }

            // slotValue stays 0 when slot is missing or empty; that 0 appears in the fallback
            // name.
            int slotValue = 0;
            XmlAttribute attSlot = ethNode.Attributes["slot"];
            if (attSlot != null)
            {
                string slotStr = attSlot.Value;
                if (slotStr != null && slotStr.Length > 0)
                {
                    // int.Parse throws on non-numeric or out-of-range slot text, and the exception
                    // stops the whole list conversion.
                    slotValue = int.Parse(slotStr);
                    json["OrderNumber"] = slotValue;
                }
            }

            XmlAttribute attIPAddr = ethNode.Attributes["ipaddr"];
            if (attIPAddr != null)
            {
                // Addresses are copied as written; nothing checks that they parse as IP, mask or
                // MAC values.
                string sValue = attIPAddr.Value;
                json["IPAddress"] = sValue;
            }
            XmlAttribute attNetMask = ethNode.Attributes["netmask"];
            if (attNetMask != null)
            {
                string sValue = attNetMask.Value;
                json["SubnetMask"] = sValue;
            }
            XmlAttribute attGateway = ethNode.Attributes["gateway"];
            if (attGateway != null)
            {
                string sValue = attGateway.Value;
                json["Gateway"] = sValue;
            }
            XmlAttribute attMacAddr = ethNode.Attributes["macaddr"];
            if (attMacAddr != null)
            {
                string sValue = attMacAddr.Value;
                json["MACAddress"] = sValue;
            }

            XmlAttribute attName = ethNode.Attributes["name"];
            if (attName != null)
            {
                json["Name"] = attName.Value;
            }
            else
            {
                // Example: slot "1" with mode "X" gives "ETH1(X)". With no slot and no mode the
                // name is "ETH0()".
                json["Name"] = "ETH" + slotValue.ToString() + "(" + modeValue + ")";
            }

            return json;
        }
    }
}
