/*
 * Loads simulator definitions once, in the constructor, from every .xml file in the Simulation
 * folder under the DataPath service. They go into two maps: simulator name to processor type, and
 * device name to simulator name. GetSimulatorList, GetSimulatorByName and GetSimulatorByDevice
 * answer from those maps with new JSON objects holding Name and ProcessorType, and return null
 * rather than an empty result when nothing matches. The maps are never reloaded. Dispose empties
 * and drops both maps, after which every query returns null.
 */
using Mimevan.Tools.Bus.Local;
using NLog;
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using TorvoLin;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Simulation.Service.Impl {
    /// <summary>
    /// 服务
    /// </summary>
    [AppServiceAttribute(Name = "SimulatorConfigService", Type = typeof(ISimulatorConfigService))]
    public class SimulatorConfigServiceImpl : ISimulatorConfigService, IDisposable {

        /// <summary>
        /// 日志
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 模拟器列表
        /// <para>Key：名称</para>
        /// <para>Value：类型</para>
        /// </summary>
        private Dictionary<string, string> SimulatorList;

        /// <summary>
        /// 设备列表
        /// <para>Key：名称</para>
        /// <para>Value：模拟器名称</para>
        /// </summary>
        private Dictionary<string, string> DeviceList;

        /// <summary>
        /// 构造函数
        /// </summary>
        public SimulatorConfigServiceImpl() {
            // Loading runs only here. With no Simulation folder, or no .xml files in it, both maps
            // stay null.
            InitSimulatorList();
        }

        /// <summary>
        /// 初始化模拟器列表
        /// </summary>
        private void InitSimulatorList() {
            // The search folder is the Simulation subfolder of DataPath. Only matching files
            // directly inside it are read, not those in subfolders.
            string docPath = TAppManager.TApp.GetService<string>("DataPath");
            string simulationPath = Path.Combine(docPath, "Simulation");
            if (Directory.Exists(simulationPath)) {
                string[] files = Directory.GetFiles(simulationPath, "*.xml");
                if (files != null && files.Length > 0) {
                    // Both maps are created once, before the file loop, so duplicate checks apply
                    // across all files and not per file.
                    SimulatorList = new Dictionary<string, string>();
                    DeviceList = new Dictionary<string, string>();
                    //配置文件
                    foreach (string configPath in files) {
                        // Each file has its own try block. A malformed file is logged and skipped,
                        // while entries already added from earlier files, or from earlier nodes of
                        // this file, remain.
                        try {
                            //加载xml文档
                            XmlDocument doc = new XmlDocument();
                            // A null XmlResolver stops the document from fetching external DTDs or
                            // entities while it loads.
                            doc.XmlResolver = null;
                            doc.Load(configPath);
                            //加载Simulator节点列表
                            XmlNodeList simulatorList = doc.DocumentElement.SelectNodes("Simulator");
                            if (simulatorList != null && simulatorList.Count > 0) {
                                //遍历Simulator节点
                                foreach (XmlNode simulatorNode in simulatorList) {
                                    //名称
                                    string name = null;
                                    XmlAttribute nameAttr = simulatorNode.Attributes["Name"];
                                    if (nameAttr != null) {
                                        name = nameAttr.Value;
                                    }
                                    //处理器类型
                                    string processorType = null;
                                    XmlAttribute processorTypeAttr = simulatorNode.Attributes["ProcessorType"];
                                    if (processorTypeAttr != null) {
                                        processorType = processorTypeAttr.Value;
                                    }
                                    //检查
                                    if (string.IsNullOrEmpty(name)) {
                                        continue;
                                    }
                                    if (string.IsNullOrEmpty(processorType)) {
                                        continue;
                                    }
                                    // On a duplicate name, the first ProcessorType is kept and a
                                    // warning is logged. The node's devices are still read below
                                    // and map to that name.
                                    if (SimulatorList.ContainsKey(name)) {
                                        log.Warn("模拟器名称重复: Name: " + name);
                                    } else {
                                        SimulatorList.Add(name, processorType);
                                    }
                                    //设备
                                    XmlNodeList devList = simulatorNode.SelectNodes("Device");
                                    if (devList != null && devList.Count > 0) {
                                        foreach (XmlNode devNode in devList) {
                                            //名称
                                            string devName = null;
                                            XmlAttribute devNameAttr = devNode.Attributes["Name"];
                                            if (devNameAttr != null) {
                                                devName = devNameAttr.Value;
                                            }
                                            //检查
                                            if (string.IsNullOrEmpty(devName)) {
                                                continue;
                                            }
                                            // The first simulator to claim a device keeps it. A
                                            // later claim only logs the names as JSON, for example
                                            // {"Device":{"Name":"D1"},"Simulator":{"Name":"Sim-B"}}
                                            // when D1 already maps to Sim-A.
                                            if (DeviceList.ContainsKey(devName)) {
                                                //设备名称重复
                                                JToken devInfo = new JObject();
                                                JToken devVal = new JObject();
                                                devVal["Name"] = devName;
                                                devInfo["Device"] = devVal;
                                                JToken simVal = new JObject();
                                                simVal["Name"] = name;
                                                devInfo["Simulator"] = simVal;
                                                log.Warn("不能为同种设备配置多个仿真器: " + devInfo.ToString());
                                            } else {
                                                DeviceList.Add(devName, name);
                                            }
                                        }
                                    }
                                }
                            }
                        } catch (Exception e) {
                            //报告异常信息
                            log.Error(e, "模拟器配置文件加载失败: Path: "+ configPath);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 获取模拟器列表
        /// </summary>
        /// <returns></returns>
        public JArray GetSimulatorList() {
            log.Debug("获取模拟器列表...");
            JArray result = null;
            // Each map entry becomes an object with Name and ProcessorType, in the dictionary's
            // enumeration order.
            if (SimulatorList != null && SimulatorList.Count > 0) {
                result = new JArray();
                foreach (string name in SimulatorList.Keys) {
                    string processorType = SimulatorList[name];
                    JToken jobj = new JObject();
                    jobj["Name"] = name;
                    jobj["ProcessorType"] = processorType;
                    result.Add(jobj);
                }
            }
            log.Debug("获取完成");
            // result can only be null or non-empty here, so this returns null exactly when the map
            // is missing or empty, never an empty array.
            if (result != null && result.Count > 0) {
                return result;
            } else {
                return null;
            }
        }

        /// <summary>
        /// 获取模拟器
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        public JToken GetSimulatorByName(string param) {
            log.Debug("获取模拟器...");
            JToken result = null;
            // Names are matched by the dictionary's default comparer, which is exact and
            // case-sensitive. An unknown, null or empty name gives null.
            if (!string.IsNullOrEmpty(param) && SimulatorList != null && SimulatorList.Count > 0) {
                if (SimulatorList.ContainsKey(param)) {
                    string processorType = SimulatorList[param];
                    if (!string.IsNullOrEmpty(processorType)) {
                        result = new JObject();
                        result["Name"] = param;
                        result["ProcessorType"] = processorType;
                    }
                }
            }
            log.Debug("获取完成");
            return result;
        }

        /// <summary>
        /// 根据设备获取模拟器
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        public JToken GetSimulatorByDevice(string param) {
            log.Debug("获取模拟器...");
            JToken result = null;
            // Two lookups chain here: DeviceList maps the device to a simulator name, then
            // SimulatorList maps that name to a ProcessorType. For example, device D1 mapped to
            // Sim-A with type T returns {Name: Sim-A, ProcessorType: T}.
            if (DeviceList != null && DeviceList.Count > 0) {
                if (DeviceList.ContainsKey(param)) {
                    string simName = DeviceList[param];
                    if (!string.IsNullOrEmpty(simName) && SimulatorList != null && SimulatorList.Count > 0) {
                        if (SimulatorList.ContainsKey(simName)) {
                            string processorType = SimulatorList[simName];
                            if (!string.IsNullOrEmpty(processorType)) {
                                result = new JObject();
                                result["Name"] = simName;
                                result["ProcessorType"] = processorType;
                            }
                        }
                    }
                }
            }
            log.Debug("获取完成");
            return result;
        }

        /// <summary>
        /// 释放资源
        /// </summary>
        public void Dispose() {
            // After both maps are cleared and set to null, every getter returns null; the files
            // are not read again.
            if (SimulatorList != null) {
                if (SimulatorList.Count > 0) {
                    SimulatorList.Clear();
                }
                SimulatorList = null;
            }
            if (DeviceList != null) {
                if (DeviceList.Count > 0) {
                    DeviceList.Clear();
                }
                DeviceList = null;
            }
        }
    }
}
