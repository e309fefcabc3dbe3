/*
 * Builds a flat JSON object that describes a CI device from an XML node. It finds the CI child of
 * the given node and copies its attributes, and those of its SYSTEM and ARG children, into named
 * properties. It hands the NET and COM lists and a LOC element to the three injected readers and
 * stores their results as ETHList, COMList and IOC. Those three reader fields are the class's only
 * state. A missing element or attribute leaves its property out, except the two flags, which
 * default to false.
 */
using System;
using System.Xml;
using Newtonsoft.Json.Linq;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.App.Local;

namespace ValriNia.P700.XML.Impl
{
    [AppService(Names = new string[] { "CI710XmlReader" }, Types = new Type[] { typeof(ICI710XmlReader) })]
    public class CI710XmlReaderImpl : ICI710XmlReader
    {
        // Used once an ARG element is found. If this field is still null at that point, ToView
        // throws NullReferenceException, and the same holds for the other two reader fields.
        [AppResource("ETHPortXmlReader")]
        public IETHPortXmlReader ETHService;

        [AppResource("COMPortXmlReader")]
        public ICOMPortXmlReader COMService;

        [AppResource("IOCXmlReader")]
        public IIOCXmlReader IOCService;


        public JToken ToView(XmlNode param)
        {
            // Starts as an empty object, so a node with no CI child yields {} rather than null.
            JToken deviceObj = new JObject();

            // The XPath is relative, so CI must sit directly under param, which is the shape that
            // the CI writer's Root_Node wrapper produces. Only the first CI child is read.
            XmlNode cmNode = param.SelectSingleNode("CI");
            if (cmNode != null)
            {
                XmlAttribute model = cmNode.Attributes["model"];
                if (model != null)
                {
                    deviceObj["DeviceType"] = model.Value;
                }
                XmlAttribute name = cmNode.Attributes["name"];
                if (name != null)
                {
                    deviceObj["Name"] = name.Value;
                }
                XmlAttribute id = cmNode.Attributes["id"];
                if (id != null)
                {
                    deviceObj["PositionName"] = id.Value;
                }
                // Only the exact text "1" counts as redundant. "0", "true", an empty value or any
                // other text gives false, and a missing attribute also gives false, so Redundance
                // is always present.
                XmlAttribute redu_mode = cmNode.Attributes["redu_mode"];
                if (redu_mode != null)
                {
                    string mode = redu_mode.Value;
                    deviceObj["Redundance"] = (mode == "1");
                }
                else
                {
                    deviceObj["Redundance"] = false;
                }
                // IsHost follows the same rule: redu_status "1" is the only true case, and
                // everything else, including a missing attribute, gives false.
                XmlAttribute redu_status = cmNode.Attributes["redu_status"];
                if (redu_status != null)
                {
                    string status = redu_status.Value;
                    deviceObj["IsHost"] = (status == "1");
                }
                else
                {
                    deviceObj["IsHost"] = false;
                }


                // Each of VERSION, TIME, ACTIVATION and SN may be absent without affecting the
                // others. Every value stays a raw string, with no date or number parsing, so
                // CurrentTime and RemainDay remain text.
                XmlNode systemNode = cmNode.SelectSingleNode("SYSTEM");
                if (systemNode != null)
                {
                    XmlNode versionNode = systemNode.SelectSingleNode("VERSION");
                    if (versionNode != null)
                    {
                        XmlAttribute hw_ver = versionNode.Attributes["hw_ver"];
                        if (hw_ver != null)
                        {
                            deviceObj["HardwareVersion"] = hw_ver.Value;
                        }
                        XmlAttribute sw_ver = versionNode.Attributes["sw_ver"];
                        if (sw_ver != null)
                        {
                            deviceObj["SoftwareVersion"] = sw_ver.Value;
                        }
                        XmlAttribute sw_date = versionNode.Attributes["sw_date"];
                        if (sw_date != null)
                        {
                            deviceObj["SoftwareBuildTime"] = sw_date.Value;
                        }
                    }

                    XmlNode timeNode = systemNode.SelectSingleNode("TIME");
                    if (timeNode != null)
                    {
                        XmlAttribute cur_time = timeNode.Attributes["cur_time"];
                        if (cur_time != null)
                        {
                            deviceObj["CurrentTime"] = cur_time.Value;
                        }
                        XmlAttribute run_time = timeNode.Attributes["run_time"];
                        if (run_time != null)
                        {
                            deviceObj["RunTime"] = run_time.Value;
                        }
                    }

                    XmlNode activationNode = systemNode.SelectSingleNode("ACTIVATION");
                    if (activationNode != null)
                    {
                        XmlAttribute state = activationNode.Attributes["state"];
                        if (state != null)
                        {
                            deviceObj["State"] = state.Value;
                        }
                        XmlAttribute remain_day = activationNode.Attributes["remain_day"];
                        if (remain_day != null)
                        {
                            deviceObj["RemainDay"] = remain_day.Value;
                        }
                    }

                    XmlNode snNode = systemNode.SelectSingleNode("SN");
                    if (snNode != null)
                    {
                        XmlAttribute sn_number = snNode.Attributes["sn_number"];
                        if (sn_number != null)
                        {
                            deviceObj["SerialNumber"] = sn_number.Value;
                        }
                    }
                }

                // ARG holds two mode strings, which are copied as they are, and the port lists,
                // which the injected readers convert rather than this method.
                XmlNode argNode = cmNode.SelectSingleNode("ARG");
                if (argNode != null)
                {
                    XmlNode slaveNode = argNode.SelectSingleNode("SLAVE_MODE");
                    if (slaveNode != null)
                    {
                        XmlAttribute mode = slaveNode.Attributes["mode"];
                        if (mode != null)
                        {
                            deviceObj["SlaveMode"] = mode.Value;
                        }
                    }
                    XmlNode bpNode = argNode.SelectSingleNode("BACKPLANE_MODE");
                    if (bpNode != null)
                    {
                        XmlAttribute mode = bpNode.Attributes["mode"];
                        if (mode != null)
                        {
                            deviceObj["BackPlaneMode"] = mode.Value;
                        }
                    }
                    // All NET children of ARG go to the Ethernet reader in one call, and its
                    // return value is stored unchanged as ETHList.
                    XmlNodeList netNodeList = argNode.SelectNodes("NET");
                    if (netNodeList != null)
                    {
                        deviceObj["ETHList"] = ETHService.ToView(netNodeList);
                    }
                    XmlNodeList comNodeList = argNode.SelectNodes("COM");
                    if (comNodeList != null)
                    {
                        deviceObj["COMList"] = COMService.ToView(comNodeList);
                    }
                }

                // Unlike the other sections, LOC is looked up on param, beside CI rather than
                // inside it. It is still read only when a CI element was found, and the result is
                // stored under the key IOC.
                XmlNode iocNode = param.SelectSingleNode("LOC");
                if (iocNode != null)
                {
                    deviceObj["IOC"] = IOCService.ToView(iocNode);
                }
            }

            return deviceObj;
        }
    }
}
