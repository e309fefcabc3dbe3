/*
 * Turns JSON device views into SLAVE elements, picking a writer by device type: CI510 or Modbus.
 * The array overload gathers the non-null results in input order, and views of any other type
 * produce no element.
 */
using System;
using System.Collections.Generic;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Xml;

using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;

namespace PelmeDor.P500.XML.Impl
{
    [AppService(Names = new string[] { "SlaveDeviceXmlWriter" }, Types = new Type[] { typeof(ISlaveDeviceXmlWriter) })]
    public class SlaveDeviceXmlWriterImpl : ISlaveDeviceXmlWriter
    {
        [AppResource("CI510SlaveDeviceXmlWriter")]
        public ICI510SlaveDeviceXmlWriter CI510XmlWriter = null;

        [AppResource("ModBusSlaveDeviceXmlWriter")]
        public IModBusSlaveDeviceXmlWriter ModBusXmlWriter = null;

        public List<XmlNode> ToNode(XmlDocument doc,XmlNode parentNode,JArray deviceJArray)
        {
            // An empty input array, or one where no view has a known type, returns null instead of
            // an empty list.
            List<XmlNode> deviceNodeList = new List<XmlNode>();
            foreach(JToken deviceJToken in deviceJArray)
            {
                XmlNode deviceNode = ToNode(doc, parentNode, deviceJToken);
                if(deviceNode != null)
                {
                    deviceNodeList.Add(deviceNode);
                }
            }

            if(deviceNodeList.Count>0)
            {
                return deviceNodeList;
            }
            else
            {
                return null;
            }
        }

        public XmlNode ToNode(XmlDocument doc, XmlNode parentNode, JToken deviceJToken)
        {
            XmlNode deviceNode = null;

            // The type comes from DeviceType, or from LOCType when DeviceType is missing or empty.
            // For example, a view with DeviceType "" and LOCType equal to
            // SlaveDeviceTypeEnum.CI510 goes to the CI510 writer.
            string type = deviceJToken.Value<string>("DeviceType");
            if(type==null || type.Length<1)
            {
                type = deviceJToken.Value < string>("LOCType");
            }
            

            if (type == SlaveDeviceTypeEnum.CI510)//CI510从站设备
            {
                deviceNode = CI510XmlWriter.ToNode(doc,parentNode,deviceJToken);
            }
            else if (type == SlaveDeviceTypeEnum.ModBus)//MODBUS从站设备
            {
                deviceNode = ModBusXmlWriter.ToNode(doc, parentNode, deviceJToken);
            }
            else//其他
            {

            }

            return deviceNode;
        }
    }
}
