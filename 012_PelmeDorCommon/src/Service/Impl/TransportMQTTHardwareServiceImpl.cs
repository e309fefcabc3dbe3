/*
 * Reads MQTT hardware definitions from XML files in the Hardware/MQTT folder under the
 * application's base directory. Each file needs an MQTT element directly under its root, whose
 * type attribute picks the reader: the Sytavik reader for that type, the default reader otherwise.
 * The result of the reader's ToView is returned. GetMQTTByName opens one file named after the
 * parameter, while GetMQTTByType scans every file in the folder and returns the first whose type
 * matches. Both methods log and return null instead of throwing when the folder, file, node or
 * attribute is missing or a file cannot be parsed.
 */
using System;
using System.IO;
using System.Xml;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using NLog;
using PelmeDor.Common.XML;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "TransportMQTTHardwareService", Type = typeof(ITransportMQTTHardwareService))]
    public class TransportMQTTHardwareServiceImpl : ITransportMQTTHardwareService
    {
        [AppResource("DefaultMQTTXmlReader")] public IDefaultMQTTXmlReader DefaultXmlReader;
        [AppResource("SytavikMQTTXmlReaderA")] public ISytavikMQTTXmlReaderA SytavikXmlReader;

        /// <summary>
        /// Set once in the constructor; both lookups read from this folder.
        /// </summary>
        private string MQTTPath;

        private static Logger log = LogManager.GetCurrentClassLogger();

        public TransportMQTTHardwareServiceImpl()
        {
            //硬件文档存放路径
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            string hardware = Path.Combine(dir, "Hardware");
            string mqttPath = Path.Combine(hardware, "MQTT");
            // For example, a base directory of C:\app\ gives C:\app\Hardware\MQTT.
            MQTTPath = mqttPath;
        }

        public JToken GetMQTTByName(string param)
        {
            log.Debug("根据MQTT名称获取MQTT信息...");
            JToken mqttJToken = null;
            if (Directory.Exists(MQTTPath))
            {
                // The name maps straight to a file name: a param of X reads X.xml in the MQTT
                // folder.
                string file = param + ".xml";
                string path = Path.Combine(MQTTPath, file);
                if (File.Exists(path))
                {
                    XmlDocument doc = new XmlDocument();
                    // Any load or parse error, such as a file that is not well-formed XML, is
                    // caught and logged, leaving the result null.
                    try
                    {
                        //加载XML文档
                        doc.Load(path);
                        //获取根结点
                        XmlElement root = doc.DocumentElement;
                        //获取参数节点
                        XmlNode mqttNode = root.SelectSingleNode("MQTT");
                        if (mqttNode != null)
                        {
                            XmlAttribute mqttTypeAttr = mqttNode.Attributes["type"];
                            if (mqttTypeAttr != null)
                            {
                                string mqttType = mqttTypeAttr.Value;
                                //如果是自有云MQTT
                                if (mqttType == MQTTTypeEnum.Sytavik)
                                {
                                    mqttJToken = SytavikXmlReader.ToView(mqttNode);
                                }
                                else
                                {
                                    mqttJToken = DefaultXmlReader.ToView(mqttNode);
                                }
                            }
                            else
                            {
                                log.Error("无法获取MQTT节点的type属性");
                            }
                        }
                        else
                        {
                            log.Error("无法从MQTT硬件配置文件中获取MQTT节点");
                        }
                    }
                    catch (Exception ex)
                    {
                        log.Error(ex, "无法读取MQTT硬件配置文件：" + path);
                    }
                }
                else
                {
                    log.Error("无法获取MQTT硬件配置文件：" + param);
                }
            }
            else
            {
                log.Warn("MQTT硬件配置文件目录不存在：" + MQTTPath);
            }

            log.Debug("获取完成");
            return mqttJToken;
        }

        public JToken GetMQTTByType(string param)
        {
            log.Debug("根据MQTT类型获取MQTT...");
            JToken mqttJToken = null;
            if (Directory.Exists(MQTTPath))
            {
                // GetFiles returns every file in the folder, not only .xml ones, and none from
                // subfolders; files that fail to load are logged and skipped.
                string[] files = Directory.GetFiles(MQTTPath);
                if (files != null && files.Length > 0)
                {
                    // Files are tried in the order GetFiles returns them, which is not guaranteed
                    // to be sorted, so if several files share a type, whichever comes first wins.
                    foreach (string file in files)
                    {
                        XmlDocument doc = new XmlDocument();
                        try
                        {
                            //加载XML文档
                            doc.Load(file);
                            //获取root元素
                            XmlElement root = doc.DocumentElement;
                            XmlNode mqttNode = root.SelectSingleNode("MQTT");
                            if (mqttNode != null)
                            {
                                XmlAttribute mqttTypeAttr = mqttNode.Attributes["type"];
                                if (mqttTypeAttr != null)
                                {
                                    string mqttType = mqttTypeAttr.Value;
                                    // The comparison is exact and case-sensitive; files of other
                                    // types are passed over without logging.
                                    if (param == mqttType)
                                    {
                                        //如果是自有云MQTT
                                        if (mqttType == MQTTTypeEnum.Sytavik)
                                        {
                                            mqttJToken = SytavikXmlReader.ToView(mqttNode);
                                        }
                                        else
                                        {
                                            mqttJToken = DefaultXmlReader.ToView(mqttNode);
                                        }

                                        // Stops at the first match, so later files are never
                                        // loaded.
                                        break;
                                    }
                                }
                                else
                                {
                                    log.Error("无法获取MQTT节点的类型属性");
                                }
                            }
                            else
                            {
                                log.Error("无法从XML文档中获取MQTT节点");
                            }
                        }
                        catch (Exception ex)
                        {
                            // An unreadable file does not end the scan; the loop goes on to the
                            // next file.
                            log.Error(ex, "解析MQTTXML文件信息时发生错误");
                        }
                    }
                }
                else
                {
                    log.Warn("无法获取任何MQTT");
                }
            }
            else
            {
                log.Warn("MQTT硬件配置文件目录不存在：" + MQTTPath);
            }
            
            log.Debug("获取完成");
            // Null when no file matched, the folder was missing or empty, or every candidate
            // failed to load.
            return mqttJToken;
        }
    }
}
