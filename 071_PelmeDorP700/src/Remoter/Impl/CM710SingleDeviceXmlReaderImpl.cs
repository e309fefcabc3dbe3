/*
 * Builds the display JSON for a single CM710 device from its CM child. The model and id become the
 * type name and position, SLAVE_MODE under CM/ARG gives the protocol, and NET and COM lists under
 * ARG go to the two injected readers. The steps match the CI branch of the CI710 single-device
 * reader, but there is no LOC section, so the result never contains DeviceType, Count or
 * ModuleList.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using PelmeDor.P700.Remoter.Single.CM710;
using System.Xml;

namespace PelmeDor.P700.Remoter.Impl
{
    [AppService(Names = new string[] { "RemoteCM710SingleDeviceXmlReader" }, Types = new[] { typeof(ICM710SingleDeviceXmlReader) })]
    public class CM710SingleDeviceXmlReaderImpl : ICM710SingleDeviceXmlReader
    {
        [AppResource("RemoteSingleCM710ETHXmlReader")]
        public IETHXmlReader ETHXmlReader;

        [AppResource("RemoteSingleCM710COMXmlReader")]
        public ICOMXmlReader COMXmlReader;

        public JToken ToView(XmlNode deviceNode)
        {
            JToken json = new JObject();

            XmlNode cmNode = deviceNode.SelectSingleNode("CM");
            if (cmNode != null)
            {
                XmlAttribute attrib = cmNode.Attributes["model"];
                if (attrib != null)
                {
                    json["DeviceTypeName"] = attrib.Value;
                } 

                XmlAttribute idAttrib = cmNode.Attributes["id"];
                if (idAttrib != null)
                {
                    json["PositionName"] = idAttrib.Value;
                }

                // Without an ARG element no protocol or port lists are produced, and the object
                // then holds at most DeviceTypeName and PositionName.
                XmlNode argNode = cmNode.SelectSingleNode("ARG");
                if (argNode != null)
                {
                    XmlNode slaveModeNode = argNode.SelectSingleNode("SLAVE_MODE");
                    if (slaveModeNode != null)
                    {
                        XmlAttribute slaveModeAttrib = slaveModeNode.Attributes["mode"];
                        if (slaveModeAttrib != null)
                        {
                            json["Protocol"] = slaveModeAttrib.Value;
                        }
                    }

                    // A missing or empty NET list skips the reader call, and a reader result with
                    // zero entries is dropped too, so ETHList is never written empty.
                    XmlNodeList ethNodeList = argNode.SelectNodes("NET");
                    if (ethNodeList != null && ethNodeList.Count > 0)
                    {
                        var ethJsonList = ETHXmlReader.ToView(ethNodeList);
                        if (ethJsonList != null && ethJsonList.Count > 0)
                        {
                            json["ETHList"] = ethJsonList;
                        }
                    }

                    XmlNodeList comNodeList = argNode.SelectNodes("COM");
                    if (comNodeList != null && comNodeList.Count > 0)
                    {
                        var comJsonList = COMXmlReader.ToView(comNodeList);
                        if (comJsonList != null && comJsonList.Count > 0)
                        {
                            json["COMList"] = comJsonList;
                        }
                    }
                }
            }


            return json;
        }
    }
}
