/*
 * Reads MQTT hardware definitions from the Hardware/MQTT folder under the application base
 * directory. GetMQTTList reports the XML file names as MQTT names. GetMQTTType loads the file for
 * one such name and parses the type attribute of its MQTT element. Failures are logged, not
 * thrown, and give null or -1; IsInFolder stops a name from reaching files outside the folder.
 */
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using NLog;

namespace PelmeDor.Common.Service.Impl
{
    /// <summary>
    ///     MQTT硬件服务实现类
    /// </summary>
    [AppService(Name = "DataLinkMQTTHardwareService", Type = typeof(IDataLinkMQTTHardwareService))]
    public class DataLinkMQTTHardwareServiceImpl : IDataLinkMQTTHardwareService
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        ///    获取所有MQTT的名称
        /// </summary>
        public JArray GetMQTTList()
        {
            log.Debug("获取MQTT名称列表...");
            // Stays null unless a usable name is found, so an empty or missing folder returns
            // null, never an empty array.
            JArray mqttNameArray = null;
            var hardwareFolder = AppDomain.CurrentDomain.BaseDirectory;
            hardwareFolder = Path.Combine(hardwareFolder, "Hardware");
            var mqttFolder = Path.Combine(hardwareFolder, "MQTT");
            if (Directory.Exists(mqttFolder))
            {
                //列出文件夹中所有xml文件
                var files = Directory.GetFiles(mqttFolder, "*.xml");
                if (null != files && files.Length >= 1)
                {
                    var mqttNames = new List<string>();
                    foreach (var file in files)
                    {
                        var name = Path.GetFileNameWithoutExtension(file);
                        if (string.IsNullOrEmpty(name))
                        {
                            continue;
                        }

                        mqttNames.Add(name);
                    }

                    if (mqttNames.Count >= 1)
                    {
                        mqttNameArray = JArray.FromObject(mqttNames);
                    }
                }
            }

            log.Debug("获取完成");
            //返回
            if (null != mqttNameArray && mqttNameArray.Count > 0)
            {
                return mqttNameArray;
            }
            else
            {
                return null;
            }
        }

        public int GetMQTTType(string param)
        {
            log.Debug("根据MQTT名称获取MQTT类型...");
            // Every failure path leaves this at -1.
            var mqttType = -1;
            var hardwareFolder = AppDomain.CurrentDomain.BaseDirectory;
            hardwareFolder = Path.Combine(hardwareFolder, "Hardware");
            var mqttFolder = Path.Combine(hardwareFolder, "MQTT");
            // The name becomes the file name, so GetMQTTType("Gateway") reads the same Gateway.xml
            // that GetMQTTList reported as Gateway.
            var mqttFileName = param + ".xml";
            var mqttFile = Path.Combine(mqttFolder, mqttFileName);
            // A name such as ../x resolves to Hardware/x.xml, fails the containment check and
            // returns -1 before the file is touched.
            if (IsInFolder(mqttFolder, mqttFile) && File.Exists(mqttFile))
            {
                XmlDocument document = new XmlDocument();
                // Without a resolver, external DTDs and entities are not fetched during Load.
                document.XmlResolver = null;
                try
                {
                    document.Load(mqttFile);
                }
                catch (Exception e)
                {
                    log.Error(e, "无法加载MQTT硬件配置文件: Path: {0}", mqttFile);
                    document = null;
                }

                if (null != document)
                {
                    // The type must sit on an MQTT child of the root: <Root><MQTT
                    // type="2"/></Root> yields 2. A root element named MQTT is not matched by
                    // itself.
                    var mqttNode = document.DocumentElement.SelectSingleNode("MQTT");
                    if (null == mqttNode)
                    {
                        log.Error("无法从XML文档中获取MQTT节点");
                    }
                    else
                    {
                        var typeAttr = mqttNode.Attributes["type"];
                        if (null == typeAttr)
                        {
                            log.Error("无法获取MQTT节点的类型属性");
                        }
                        else
                        {
                            var typeStr = typeAttr.Value;
                            if (string.IsNullOrEmpty(typeStr))
                            {
                                log.Error("无法获取MQTT节点的属性类型字符串");
                            }
                            else
                            {
                                try
                                {
                                    // int.Parse allows surrounding spaces and a sign. It throws on
                                    // text such as 1.5 or on values beyond Int32 range, which
                                    // leaves the result at -1.
                                    mqttType = int.Parse(typeStr);
                                }
                                catch (Exception e)
                                {
                                    log.Error(e, "无法将字符串转化为数字");
                                }
                            }
                        }
                    }
                }
            }

            log.Debug("获取成功");
            return mqttType;
        }

        private static bool IsInFolder(string folder, string file)
        {
            try
            {
                // One separator is added back so the prefix must be a whole folder: a file in a
                // sibling MQTT2 folder does not start with Hardware/MQTT/.
                var root = Path.GetFullPath(folder).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar)
                           + Path.DirectorySeparatorChar;
                return Path.GetFullPath(file).StartsWith(root, StringComparison.OrdinalIgnoreCase);
            }
            catch (Exception)
            {
                // If GetFullPath throws on a malformed path, the file is treated as outside the
                // folder.
                return false;
            }
        }
    }
}
