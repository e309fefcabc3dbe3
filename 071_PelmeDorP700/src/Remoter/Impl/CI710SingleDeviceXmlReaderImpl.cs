/*
 * Turns a single CI710 device's XML element into a flat JSON object for display. The device name,
 * position and protocol come from the CI child and the SLAVE_MODE element under CI/ARG, while the
 * device type, count and modules come from the LOC child. NET, COM and module node lists go to
 * three injected readers, and each result is stored only when it holds at least one entry. Every
 * key is optional: a missing element or attribute just leaves its key out, so a node with neither
 * CI nor LOC yields an empty object.
 */
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Xml;
using Mimevan.Tools.App.Local;
using PelmeDor.P700.Remoter.Single.CI710;

namespace PelmeDor.P700.Remoter.Impl
{
    [AppService(Names = new string[] { "RemoteCI710SingleDeviceXmlReader" }, Types = new[] { typeof(ICI710SingleDeviceXmlReader) })]
    public class CI710SingleDeviceXmlReaderImpl : ICI710SingleDeviceXmlReader
    {
        // Receives the NET nodes found under CI/ARG; ToView calls it with no null check whenever
        // such nodes exist, so it must be assigned before then.
        [AppResource("RemoteSingleCI710ETHXmlReader")]
        public IETHXmlReader ETHXmlReader;

        [AppResource("RemoteSingleCI710COMXmlReader")]
        public ICOMXmlReader COMXmlReader;

        // Despite its name this field holds the channel group reader, under the same resource name
        // the slave CI710 reader uses for its modules.
        [AppResource("RemoteChannelGroupXmlReader")]
        public IChannelGroupXmlReader ModuleXmlReader;

        public JToken ToView(XmlNode deviceNode)
        {
            JToken json = new JObject();

            XmlNode ciNode = deviceNode.SelectSingleNode("CI");
            if (ciNode != null)
            {
                XmlAttribute modelAttrib = ciNode.Attributes["model"];
                if (modelAttrib != null)
                {
                    json["DeviceTypeName"] = modelAttrib.Value;
                }

                XmlAttribute idAttrib = ciNode.Attributes["id"];
                if (idAttrib != null)
                {
                    json["PositionName"] = idAttrib.Value;
                }

                XmlNode argNode = ciNode.SelectSingleNode("ARG");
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
                    // NET elements are stored under the key ETHList, the key the slave reader
                    // fills from ETH elements, so both layouts give consumers the same key.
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

            XmlNode locNode = deviceNode.SelectSingleNode("LOC");
            if (locNode != null)
            {
                XmlAttribute typeAttrib = locNode.Attributes["type"];
                if (typeAttrib != null)
                {
                    json["DeviceType"] = typeAttrib.Value;
                }

                XmlAttribute countAttrib = locNode.Attributes["count"];
                if (countAttrib != null)
                {
                    string countValue = countAttrib.Value;
                    // An empty count leaves the key out, and any other text goes through
                    // int.Parse. So count="8" becomes the number 8, while non-numeric text such as
                    // "x" throws FormatException and aborts the whole conversion.
                    if (countValue != null && countValue.Length > 0)
                    {
                        json["Count"] = int.Parse(countValue);
                    }
                }

                // Only child elements that carry an id attribute count as modules: for <LOC><AI
                // id="1"/><DO/></LOC> just the AI element is passed on.
                XmlNodeList moduleNodeList = locNode.SelectNodes("*[@id]");
                if (moduleNodeList != null && moduleNodeList.Count > 0)
                {
                    var moduleJsonList = ModuleXmlReader.ToView(moduleNodeList);
                    if (moduleJsonList != null && moduleJsonList.Count > 0)
                    {
                        json["ModuleList"] = moduleJsonList;
                    }
                }
            }

            return json;
        }
    }
}
