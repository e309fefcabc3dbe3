/*
 * Turns a device configuration XML node into one JSON view object. It looks for an SOE child and
 * reads device identity and redundancy flags from its attributes. It then flattens the SYSTEM
 * subtree (version, time, activation, serial number) into top-level keys. Port lists under ARG are
 * delegated: NET elements go to the injected Ethernet reader and COM elements to the injected
 * serial reader, and their arrays land under ETHList and COMList. Both service fields must be
 * filled by resource injection before ToView reaches an ARG node. Without an SOE child, the result
 * is an empty object.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using System;
using System.Xml;

namespace ValriNia.P700.XML.Impl
{
    [AppServiceAttribute(Names = new string[] { "CM730XmlReader" }, Types = new Type[] { typeof(ICM730XmlReader) })]
    public class CM730XmlReaderImpl : ICM730XmlReader
    {
        // Filled by resource injection under this name; it is null until then and is called for
        // NET elements.
        [AppResourceAttribute("CM730ETHPortXmlReader")]
        public ICM730ETHPortXmlReader ETHService = null;

        // Injected serial port reader, used for COM elements under ARG.
        [AppResourceAttribute("CM730COMPortXmlReader")]
        public ICM730COMPortXmlReader COMService = null;

        public JToken ToView(XmlNode param)
        {
            JToken view = new JObject();
            //取到需要的节点
            XmlNode soeNode = param.SelectSingleNode("SOE");
            if (soeNode != null)
            {   //字段：DeviceType
                XmlAttribute typeAttribute = soeNode.Attributes["model"];
                if (typeAttribute != null)
                {
                    string type = typeAttribute.Value;
                    view["DeviceType"] = type;
                }
                //字段：Name
                XmlAttribute nameAttribute = soeNode.Attributes["name"];
                if (nameAttribute != null)
                {
                    string name = nameAttribute.Value;
                    view["Name"] = name;
                }
                //字段：PositionName
                XmlAttribute posAttribute = soeNode.Attributes["id"];
                if (posAttribute != null)
                {
                    string pos = posAttribute.Value;
                    view["PositionName"] = pos;
                }
                //字段：Redundance
                XmlAttribute enableRedundance = soeNode.Attributes["redu_mode"];
                // Redundance is always present: true only for the text "1", false for any other
                // value or a missing attribute.
                if (enableRedundance != null)
                {
                    string redundance = enableRedundance.Value;
                    view["Redundance"] = (redundance == "1");
                }
                else
                {
                    view["Redundance"] = false;
                }

                //字段：IsHost
                XmlAttribute isHostAttribute = soeNode.Attributes["redu_status"];
                // IsHost follows the same rule from redu_status, so a node without that attribute
                // reads as a non-host.
                if (isHostAttribute != null) {
					string host_str = isHostAttribute.Value;
					view["IsHost"] = (host_str == "1");
				} else { 
					view["IsHost"]  = false;
				}
                #region 系统信息
                // System details are flattened into the top-level view; each key appears only when
                // both its sub-element and its attribute exist.
                XmlNode nodeSystem = soeNode.SelectSingleNode("SYSTEM");
                if (nodeSystem != null)
                {
                    XmlNode versionNode = nodeSystem.SelectSingleNode("VERSION");
                    if (versionNode != null)
                    {
                        XmlAttribute hardVersionAttribute = versionNode.Attributes["hw_ver"];
                        if (hardVersionAttribute != null)
                        {
                            view["HardwareVersion"] = hardVersionAttribute.Value;
                        }

                        XmlAttribute softVersionAttribute = versionNode.Attributes["sw_ver"];
                        if (softVersionAttribute != null)
                        {
                            view["SoftwareVersion"] = softVersionAttribute.Value;
                        }

                        XmlAttribute softBuildDateAttribute = versionNode.Attributes["sw_date"];
                        if (softBuildDateAttribute != null)
                        {
                            // The build date is passed through as raw text without parsing.
                            view["SoftwareBuildTime"] = softBuildDateAttribute.Value;
                        }
                    }
                    XmlNode timeNode = nodeSystem.SelectSingleNode("TIME");
                    if (timeNode != null)
                    {
                        XmlAttribute currentTimeAttribute = timeNode.Attributes["cur_time"];
                        if (currentTimeAttribute != null)
                        {
                            view["CurrentTime"] = currentTimeAttribute.Value;
                        }

                        XmlAttribute runTimeAttribute = timeNode.Attributes["run_time"];
                        if (runTimeAttribute != null)
                        {
                            view["RunTime"] = runTimeAttribute.Value;
                        }
                    }
                    XmlNode activationNode = nodeSystem.SelectSingleNode("ACTIVATION");
                    if (activationNode != null)
                    {
                        XmlAttribute stateAttribute = activationNode.Attributes["state"];
                        if (stateAttribute != null)
                        {
                            // Activation state and remaining days are copied as text, so a value
                            // like "30" stays a string in the view.
                            view["State"] = stateAttribute.Value;
                        }

                        XmlAttribute remainDayAttribute = activationNode.Attributes["remain_day"];
                        if (remainDayAttribute != null)
                        {
                            view["RemainDay"] = remainDayAttribute.Value;
                        }
                    }
                    XmlNode snNode = nodeSystem.SelectSingleNode("SN");
                    if (snNode != null)
                    {
                        XmlAttribute numberAttribute = snNode.Attributes["sn_number"];
                        if (numberAttribute != null)
                        {
                            view["SerialNumber"] = numberAttribute.Value;
                        }
                    }
                }
                #endregion
                #region 网络通信和端口设置
                XmlNode nodeArg = soeNode.SelectSingleNode("ARG");
                if (nodeArg != null)
                {
                    // NET elements go to the Ethernet reader, which renumbers Path from "0" and
                    // returns null when there are none, so ETHList can be null.
                    XmlNodeList ethNodeList = nodeArg.SelectNodes("NET");
                    if (ethNodeList != null)
                    {
                        view["ETHList"] = this.ETHService.ToView(ethNodeList);
                    }
                    XmlNodeList comNodeList = nodeArg.SelectNodes("COM");
                    if (comNodeList != null)
                    {
                        // COMList is null when ARG has no COM elements, because the serial reader
                        // returns null for an empty list.
                        view["COMList"] = this.COMService.ToView(comNodeList);
                    }
                }
                #endregion
            }
            // If no SOE child exists, the object comes back with no keys.
            return view;
        }
    }
}
