/*
 * Converts SLAVE elements into JSON device views, picking a reader per element by its type
 * attribute: CI510 or Modbus. The list overload collects the non-null results, and elements of any
 * other type produce nothing.
 */
using System;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Xml;
using NLog;

using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;

namespace PelmeDor.P500.XML.Impl
{
    [AppService(Names = new string[] { "SlaveDeviceXmlReader" }, Types = new Type[] { typeof(ISlaveDeviceXmlReader) })]
    public class SlaveDeviceXmlReaderImpl : ISlaveDeviceXmlReader
    {
        [AppResource("CI510SlaveDeviceXmlReader")]
        public ICI510SlaveDeviceXmlReader CI510XmlReader = null;

        [AppResource("ModBusSlaveDeviceXmlReader")]
        public IModBusSlaveDeviceXmlReader ModBusXmlReader = null;

        public JArray ToView(XmlNodeList deviceNodeList)
        {
            // Returns null rather than an empty array when nothing converts. For example, elements
            // of types CI510, Modbus and an unknown type give an array of two, while a list of
            // only unknown types gives null.
            JArray JDevArr = new JArray();
            foreach(XmlNode deviceNode in deviceNodeList)
            {
                JToken J = ToView(deviceNode);
                if(J != null)
                {
                    JDevArr.Add(J);
                }
            }

            if(JDevArr.Count>0)
            {
                return JDevArr;
            }
            else
            {
                return null;
            }
        }

        public JToken ToView(XmlNode deviceNode)
        {
            JToken JSlaveDevice = null;

            // The type attribute is required. Only SlaveDeviceTypeEnum.CI510 and
            // SlaveDeviceTypeEnum.ModBus reach a reader; any other value returns null.
            XmlAttribute typeAttri = deviceNode.Attributes["type"];
            string type = typeAttri.Value;

            if (type == SlaveDeviceTypeEnum.CI510)//CI510
            {
                JSlaveDevice = CI510XmlReader.ToView(deviceNode);
            }
            else if (type == SlaveDeviceTypeEnum.ModBus)//MBS
            {
                JSlaveDevice = ModBusXmlReader.ToView(deviceNode);
            }
            else//其他
            {

            }


            return JSlaveDevice;
        }

    }
}
