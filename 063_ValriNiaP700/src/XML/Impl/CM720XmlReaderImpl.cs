/*
 * Builds a flat JSON object for a CM720 device from an XML node. It finds the CM child and copies
 * its identity attributes, the version, time, activation and serial-number attributes under
 * SYSTEM, and the Ethernet port list under ARG. The injected ETHService converts the port list,
 * and its result becomes ETHList; that field is the class's only state. A missing element or
 * attribute leaves its property out, while Redundance and IsHost default to false.
 */
using System;
using System.Xml;
using Newtonsoft.Json.Linq;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.App.Local;

namespace ValriNia.P700.XML.Impl
{
    [AppService(Names = new string[] { "CM720XmlReader" }, 
        Types = new Type[] { typeof(ICM720XmlReader) })]
    public class CM720XmlReaderImpl : ICM720XmlReader
    {
        // Used only once an ARG element is found under CM. If this field is still null at that
        // point, ToView throws NullReferenceException.
        [AppResource("CM720ETHPortXmlReader")]
        public ICM720ETHPortXmlReader ETHService;

        public JToken ToView(XmlNode param)
        {
            // The result is an empty object when param has no CM child.
            JToken deviceObj = new JObject();

            // CM must be a direct child of param. Only the first CM is read, and any further CM
            // siblings are ignored.
            XmlNode cmNode = param.SelectSingleNode("CM");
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
                // Only the exact text "1" sets Redundance. Any other value, or a missing
                // attribute, gives false, so the property is always present.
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
                // IsHost follows the same rule, with redu_status "1" as the only true case.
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

                // Each SYSTEM sub-element is optional on its own. Every value is copied as a raw
                // string without parsing, so CurrentTime and RemainDay stay text.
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

                // For this model, only the NET children of ARG are read; no serial, slave or
                // backplane settings are looked for.
                XmlNode argNode = cmNode.SelectSingleNode("ARG");
                if (argNode != null)
                {
                    XmlNodeList netNodeList = argNode.SelectNodes("NET");
                    if (netNodeList != null)
                    {
                        // The whole NET list goes to ETHService in one call, and its return value
                        // is stored unchanged as ETHList.
                        deviceObj["ETHList"] = ETHService.ToView(netNodeList);
                    }
                }
            }

            return deviceObj;
        }
    }
}
