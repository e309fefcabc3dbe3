/*
 * Converts a PU710 device's XML description into a flat JSON object for display. ToView copies
 * attributes of the CPU node and its SYSTEM children straight into named properties, and hands the
 * NET, COM and LOC sections to three injected readers whose output is nested under ETHList,
 * COMList and IOC. A missing node or attribute leaves its property out, except the two redundancy
 * flags, which default to false.
 */
using System;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.App.Local;

using ValriNia.P700.XML;
using System.Xml;
using Newtonsoft.Json.Linq;

namespace ValriNia.P700.XML.Impl
{
	[AppService(Names = new String[] { "PU710XmlReader" }, Types = new Type[] { typeof(IPU710XmlReader) })]
	public class PU710XmlReaderImpl : IPU710XmlReader
	{
		// These readers are named resources not assigned in this class; each must be set before
		// ToView reaches the section that uses it, or that call throws NullReferenceException.
		[AppResource("ETHPortXmlReader")]
		public IETHPortXmlReader ETHService;

		[AppResource("COMPortXmlReader")]
		public ICOMPortXmlReader COMService;

		[AppResource("IOCXmlReader")]
		public IIOCXmlReader IOCService;

		// If param has no CPU child, the result is an empty object; a null param throws. Each
		// value copied from an attribute stays a string, with no number or date parsing.
		public JToken ToView(XmlNode param)
		{
			JToken root = new JObject();
			XmlNode cpu = param.SelectSingleNode("CPU");
			if (cpu != null)
			{
				XmlAttribute model = cpu.Attributes["model"];
				if (model != null)
				{
					root["DeviceType"] = model.Value;
				}
				XmlAttribute name = cpu.Attributes["name"];
				if (name != null)
				{
					root["Name"] = name.Value;
				}
				XmlAttribute id = cpu.Attributes["id"];
				if (id != null)
				{
					root["PositionName"] = id.Value;
				}
				// Only the exact text "1" counts as true: redu_mode="1" gives Redundance true,
				// while "0", "true" or a missing attribute gives false. IsHost below follows the
				// same rule for redu_status.
				XmlAttribute redu = cpu.Attributes["redu_mode"];
				if (redu != null)
				{
					String value = redu.Value;
					root["Redundance"] = (value == "1");
				}
				else
				{
					root["Redundance"] = false;
				}
				XmlAttribute reduStatus = cpu.Attributes["redu_status"];
				if (reduStatus != null)
				{
					String value = reduStatus.Value;
					root["IsHost"] = (value == "1");
				}
				else
				{
					root["IsHost"] = false;
				}
				// VERSION, TIME, ACTIVATION and SN are each optional and read independently, so a
				// missing TIME still lets activation state and serial number through.
				XmlNode system = cpu.SelectSingleNode("SYSTEM");
				if (system != null)
				{
					XmlNode version = system.SelectSingleNode("VERSION");
					if (version != null)
					{
						XmlAttribute hwVer = version.Attributes["hw_ver"];
						if (hwVer != null)
						{
							root["HardwareVersion"] = hwVer.Value;
						}
						XmlAttribute swVer = version.Attributes["sw_ver"];
						if (swVer != null)
						{
							root["SoftwareVersion"] = swVer.Value;
						}
						XmlAttribute swDate = version.Attributes["sw_date"];
						if (swDate != null)
						{
							root["SoftwareBuildTime"] = swDate.Value;
						}
					}

					XmlNode time = system.SelectSingleNode("TIME");
					if (time != null)
					{
						XmlAttribute curTime = time.Attributes["cur_time"];
						if (curTime != null)
						{
							root["CurrentTime"] = curTime.Value;
						}
						XmlAttribute runTime = time.Attributes["run_time"];
						if (runTime != null)
						{
							root["RunTime"] = runTime.Value;
						}
					}
					XmlNode activation = system.SelectSingleNode("ACTIVATION");
					if (activation != null)
					{
						XmlAttribute state = activation.Attributes["state"];
						if (state != null)
						{
							root["State"] = state.Value;
						}
						XmlAttribute remainDay = activation.Attributes["remain_day"];
						if (remainDay != null)
						{
							root["RemainDay"] = remainDay.Value;
						}
					}
					XmlNode sn = system.SelectSingleNode("SN");
					if (sn != null)
					{
						XmlAttribute value = sn.Attributes["sn_number"];
						if (value != null)
						{
							root["SerialNumber"] = value.Value;
						}
					}
				}
				// NET and COM node lists go whole to their readers, which decide the shape of
				// ETHList and COMList; without ARG neither key is set.
				XmlNode arg = cpu.SelectSingleNode("ARG");
				if (arg != null)
				{
					XmlNodeList netNodeList = arg.SelectNodes("NET");
					if (netNodeList != null)
					{
						root["ETHList"] = ETHService.ToView(netNodeList);
					}
					XmlNodeList comNodeList = arg.SelectNodes("COM");
					if (comNodeList != null)
					{
						root["COMList"] = COMService.ToView(comNodeList);
					}
				}

				// LOC is searched on param, at the same level as CPU rather than inside it, but
				// only when CPU exists; its reader's result is stored under the IOC key.
				XmlNode ioc = param.SelectSingleNode("LOC");
				if (ioc != null)
				{
					root["IOC"] = IOCService.ToView(ioc);
				}
			}

			return root;
		}
	}
}
