/*
 * Turns COM elements into JSON port objects for display, one object per element. The list overload
 * passes each element in document order to the single-node overload, collects the results, and
 * returns null rather than an empty array when nothing was collected. The single-node overload
 * copies the serial settings as raw strings, turns enable into a boolean and slot into an integer,
 * and builds a fallback name from slot and mode when there is no name attribute.
 */
using System;
using System.Xml;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.App.Local;

namespace ValriNia.P700.XML.Impl
{
    /// <summary>
    /// Registered as COMPortXmlReader for ICOMPortXmlReader. It has no fields and keeps no state
    /// between calls.
    /// </summary>
    [AppService(Names = new string[] { "COMPortXmlReader" },
        Types = new Type[] { typeof(ICOMPortXmlReader) })]
    /// <summary>
    /// COM端口 XML读取器实现
    /// </summary>
    public class COMPortXmlReaderImpl : ICOMPortXmlReader
    {
        /// <summary>
        /// 将comNode结点列表转换为View Json对象
        /// </summary>
        /// <param name="param">comNode结点列表</param>
        /// <returns>COM端口信息JArray对象</returns>
        public JArray ToView(XmlNodeList param)
        {
            JArray jArray = new JArray();
            // A null list throws here.
            foreach (XmlNode comNode in param)
            {
                JToken jToken = ToView(comNode);
                // The single-node overload always returns a new object, so this check drops
                // nothing unless that overload changes.
                if (jToken != null)
                {
                    jArray.Add(jToken);
                }
            }
            // An empty input list gives null, not []; callers that use the result must check for
            // null first.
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
        /// 将comNode转换为View Json对象
        /// </summary>
        /// <param name="param">comNode结点</param>
        /// <returns>COM端口信息JObject对象</returns>
        public JToken ToView(XmlNode param)
        {
            JToken json = new JObject();

            // modeValue stays null when mode is missing, and it is used again for the fallback
            // name below.
            string modeValue = null;
            XmlAttribute attMode = param.Attributes["mode"];
            if (attMode != null)
            {
                modeValue = attMode.Value;
                json["PortTypeName"] = modeValue;
            }

            XmlAttribute attPort = param.Attributes["port"];
            if (attPort != null)
            {
                json["Path"] = attPort.Value;
            }

            XmlAttribute attEnable = param.Attributes["enable"];
            if (attEnable != null)
            {
                // Only "1" means enabled; a missing enable attribute leaves Enable out instead of
                // setting it to false.
                json["Enable"] = (attEnable.Value == "1");
            }

            // slotValue defaults to 0 and is declared outside the if so the fallback name can use
            // it.
            int slotValue = 0;
            XmlAttribute attSlot = param.Attributes["slot"];
            if (attSlot != null)
            {
                string slotStr = attSlot.Value;
                if (slotStr != null && slotStr.Length > 0)
                {
                    // int.Parse throws FormatException on text such as "A1" and OverflowException
                    // beyond the int range. An empty slot is skipped, which leaves OrderNumber
                    // out.
                    slotValue = int.Parse(slotStr);
                    json["OrderNumber"] = slotValue;
                }
            }

            XmlAttribute attSpeed = param.Attributes["speed"];
            if (attSpeed != null)
            {
                json["BaudRate"] = attSpeed.Value;
            }
            XmlAttribute attDatabits = param.Attributes["databits"];
            if (attDatabits != null)
            {
                json["DataBit"] = attDatabits.Value;
            }
            XmlAttribute attParity = param.Attributes["parity"];
            if (attParity != null)
            {
                json["CheckBit"] = attParity.Value;
            }
            XmlAttribute attStopbits = param.Attributes["stopbits"];
            if (attStopbits != null)
            {
                json["StopBit"] = attStopbits.Value;
            }
            XmlAttribute attTimeout = param.Attributes["timeout"];
            if (attTimeout != null)
            {
                json["Timeout"] = attTimeout.Value;
            }

            XmlAttribute attName = param.Attributes["name"];
            if (attName != null)
            {
                json["Name"] = attName.Value;
            }
            else
            {
                // Example: slot "2" with mode "RS485" gives "COM2(RS485)". With neither attribute
                // the name is "COM0()", because adding a null string adds nothing.
                json["Name"] = "COM" + slotValue.ToString() + "(" + modeValue + ")";
            }

            return json;
        }
    }
}
