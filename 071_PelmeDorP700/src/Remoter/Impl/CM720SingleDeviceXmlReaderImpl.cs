/*
 * Produces the display JSON for a single CM720 device in the same way as the CM710 reader, except
 * that only NET port settings are read. COM elements under ARG are ignored, and no serial reader
 * is injected. Keys appear only for the elements and attributes that are present in the XML.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using System.Xml;
using PelmeDor.P700.Remoter.Single.CM720;

namespace PelmeDor.P700.Remoter.Impl
{
    [AppService(Names = new string[] { "RemoteCM720SingleDeviceXmlReader" }, Types = new[] { typeof(ICM720SingleDeviceXmlReader) })]
    public class CM720SingleDeviceXmlReaderImpl : ICM720SingleDeviceXmlReader
    {
        // This is the only delegate reader here; ToView uses it without a null check whenever at
        // least one NET element exists.
        [AppResource("RemoteSingleCM720ETHXmlReader")]
        public IETHXmlReader ETHXmlReader;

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

                    // NET elements are taken only as direct children of CM/ARG, so a NET element
                    // placed anywhere else under the device node is not picked up.
                    XmlNodeList ethNodeList = argNode.SelectNodes("NET");
                    if (ethNodeList != null && ethNodeList.Count > 0)
                    {
                        var ethJsonList = ETHXmlReader.ToView(ethNodeList);
                        if (ethJsonList != null && ethJsonList.Count > 0)
                        {
                            json["ETHList"] = ethJsonList;
                        }
                    }
                }
            }


            return json;
        }
    }
}
