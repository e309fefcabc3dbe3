// Stand-in for PNConfigLibRunner.exe, the outside PROFINET configuration program that can't be had:
// a plain stand-in written from its one caller (015's ProfiNetCPUCompileExtensionImpl). It takes
// -c Configuration.xml -l ListOfNodes.xml -o <folder> and writes "PROFINET Driver_<DeviceRefID>.xml"
// (the controller's boot configuration: both documents it was given) into the folder, or, when an
// input can't be read or the configuration is inconsistent (a PROFINET device name or an IP address used twice, an
// IP address that isn't one), ConsistencyLog.xml with the errors.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Xml;

namespace PNConfigLibRunner
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            string configurationPath = null, nodesPath = null, outputPath = ".";
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                if (args[i] == "-c") configurationPath = args[i + 1];
                else if (args[i] == "-l") nodesPath = args[i + 1];
                else if (args[i] == "-o") outputPath = args[i + 1];
            }
            XmlDocument configuration = new XmlDocument(), nodes = new XmlDocument();
            try
            {
                configuration.Load(configurationPath);
                nodes.Load(nodesPath);
            }
            catch (Exception e)
            {
                WriteLog(outputPath, e.Message);
                return 1;
            }
            var errors = new List<string>();
            var names = configuration.SelectNodes("//*[local-name()='PNDeviceName']").Cast<XmlNode>().Select(n => n.InnerText.Trim());
            foreach (string name in names.GroupBy(n => n).Where(g => g.Count() > 1).Select(g => g.Key))
                errors.Add("The PROFINET device name [" + name + "] is used more than once");
            var addresses = configuration.SelectNodes("//*[local-name()='SetInTheProject']/@IPAddress").Cast<XmlNode>().Select(n => n.Value);
            foreach (string address in addresses.Where(a => !IPAddress.TryParse(a, out IPAddress ip) || a.Split('.').Length != 4))
                errors.Add("[" + address + "] is not an IP address");
            foreach (string address in addresses.GroupBy(a => a).Where(g => g.Count() > 1).Select(g => g.Key))
                errors.Add("The IP address [" + address + "] is used more than once");
            if (errors.Count > 0)
            {
                WriteLog(outputPath, errors.ToArray());
                return 1;
            }
            XmlElement central = configuration.SelectSingleNode("//*[local-name()='CentralDevice']") as XmlElement;
            string id = central == null ? "" : central.GetAttribute("DeviceRefID");
            if (id == "")
            {
                WriteLog(outputPath, "Configuration.xml names no CentralDevice DeviceRefID");
                return 1;
            }
            XmlDocument boot = new XmlDocument();
            boot.AppendChild(boot.CreateXmlDeclaration("1.0", "UTF-8", null));
            XmlElement root = boot.CreateElement("PNBoot");
            root.SetAttribute("DeviceRefID", id);
            root.AppendChild(boot.ImportNode(configuration.DocumentElement, true));
            root.AppendChild(boot.ImportNode(nodes.DocumentElement, true));
            boot.AppendChild(root);
            boot.Save(Path.Combine(outputPath, "PROFINET Driver_" + id + ".xml"));
            return 0;
        }

        private static void WriteLog(string outputPath, params string[] messages)
        {
            XmlDocument log = new XmlDocument();
            XmlElement root = log.CreateElement("ConsistencyLogs");
            foreach (string message in messages)
            {
                XmlElement entry = log.CreateElement("ConsistencyLog");
                entry.SetAttribute("Severity", "Error");
                entry.SetAttribute("Message", message);
                root.AppendChild(entry);
            }
            log.AppendChild(root);
            log.Save(Path.Combine(outputPath, "ConsistencyLog.xml"));
        }
    }
}
