/*
 * Turns the simulator record kept by the database module into a running device instance.
 * AddSimulator and DeleteSimulator send /Simulator/Add or /Simulator/Delete over the event bus and
 * then call OpenSimulator, so TRManager.Current is worked out again after each change.
 * OpenSimulator reads the stored record and looks up its Category in the configuration module to
 * get a ProcessorType. It then asks the factory manager for that type's factory and opens the
 * generated instance with a copy of the simulator configuration flagged IsSimulation.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using PelmeDor.Simulation.Entity;
using Mimevan.Tools.DataBase.Dao;
using TorvoLin;

namespace PelmeDor.Simulation.Service.Impl {
    /// <summary>
    /// 服务
    /// </summary>
    [AppServiceAttribute(Name = "DataLinkSimulatorService", Type = typeof(IDataLinkSimulatorService))]
    public class DataLinkSimulatorServiceImpl : IDataLinkSimulatorService, IDisposable {

        /// <summary>
        /// 日志
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 事件总线客户端
        /// </summary>
        [AppResourceAttribute]
        public IEventServerClient ServerClient;

        /// <summary>
        /// 工厂管理器
        /// </summary>
        [AppResourceAttribute("TRFactoryManager")]
        public ITRFactoryManager TRFactoryManager;

        /// <summary>
        /// 语言助手
        /// </summary>
        [AppResourceAttribute("LanguageHelper")]
        public ILanguageHelper LanguageHelper;

        /// <summary>
        /// 日志显示组件
        /// </summary>
        [AppResourceAttribute("LoggerGUI")]
        public ILoggerGUI LoggerGUI;

        /// <summary>
        /// 模拟器配置
        /// </summary>
        [AppResourceAttribute("SimulatorConfiguration")]
        public ISimulatorConfiguration Config;

        /// <summary>
        /// 设备管理器
        /// </summary>
        [AppResourceAttribute("TRManager")]
        public ITRManager TRManager;

        /// <summary>
        /// 添加模拟器
        /// </summary>
        /// <param name="param"></param>
        public void AddSimulator(JToken param) {
            // param is used without a null check. Name and Category must both be non-empty, or
            // nothing is sent and nothing is opened.
            log.Debug("添加模拟器...");
            //1、获取参数
            string simulatorName = param.Value<string>("Name");
            string category = param.Value<string>("Category");
            string description = param.Value<string>("Description");
            //2、检查参数
            if (!string.IsNullOrEmpty(simulatorName) && !string.IsNullOrEmpty(category)) {
                //展示到页面
                string msgTempl = LanguageHelper.Translate("${Simulator.Components.AddByName}");
                string msg = string.Format(msgTempl, simulatorName);
                LoggerGUI.ShowMessage(msg);
                //数据的添加
                log.Debug("调用数据库模块添加模拟器");
                // A new object carries only these three fields, so any other properties of param
                // are not sent.
                JToken jobject = new JObject();
                jobject["Name"] = simulatorName;
                jobject["Category"] = category;
                jobject["Description"] = description;
                ServerClient.CreateRequest("/Simulator/Add", jobject).Success((object _) => {
                    log.Debug("数据库模块成功添加模拟器");
                }).Error((Exception ex) => {
                    log.Error(ex, "数据库模块未能成功添加模拟器");
                }).Request();
                // OpenSimulator is called after Request() no matter which callback ran.
                OpenSimulator();
            }
            log.Debug("添加完成");
        }

        /// <summary>
        /// 删除模拟器
        /// </summary>
        /// <param name="param"></param>
        public void DeleteSimulator(string param) {
            log.Debug("删除模拟器");
            //1、检查参数
            if (!string.IsNullOrEmpty(param)) {
                log.Debug("调用数据库模块删除模拟器");
                // The raw id string is the request body. A null or empty id sends nothing and
                // skips the reopen.
                ServerClient.CreateRequest("/Simulator/Delete", param).Success((object _) => {
                    log.Debug("数据库模块成功删除模拟器");
                }).Error((Exception ex) => {
                    log.Error(ex, "数据库模块未能成功删除模拟器");
                }).Request();
                // If the delete removed the stored record, the following /Simulator/Get yields
                // null and TRManager.Current becomes null.
                OpenSimulator();
            }
            log.Debug("删除完成");
        }

        /// <summary>
        /// 打开模拟器
        /// </summary>
        public void OpenSimulator() {
            log.Debug("打开模拟器...");
            //1、取得数据库的模拟器信息
            log.Debug("调用数据库模块获取模拟器");
            JToken jobject = null;
            // jobject is read right after Request(). A failure, or a reply that is not a JToken,
            // is treated the same as having no simulator.
            ServerClient.CreateRequest("/Simulator/Get", null).Success((object sObject) => {
                log.Debug("数据库模块成功获取模拟器");
                jobject = sObject as JToken;
            }).Error((Exception ex) => {
                log.Error(ex, "数据库模块未能成功获取模拟器");
            }).Request();
            // Current is cleared only here. If a later step finds no config entry, no factory or
            // no instance, Current keeps its previous value.
            if (jobject == null) {
                //打开失败
                TRManager.Current = null;
            } else {
                //模拟器名称
                string simulatorName = jobject.Value<string>("Name");
                //配置模块中的类别
                string simulatorCategory = jobject.Value<string>("Category");

                //语言配置
                string msgTempl = LanguageHelper.Translate("${Simulator.Components.OpenByName}");
                string msg = string.Format(msgTempl, simulatorName);
                LoggerGUI.ShowMessage(msg);


                log.Debug("调用配置模块获取模拟器");
                JToken simObj = null;
                ServerClient.CreateRequest("/Config/GetSimulatorByName", simulatorCategory).Success((object csObject) => {
                    log.Debug("配置模块成功获取模拟器");
                    simObj = csObject as JToken;
                }).Error((Exception ex) => {
                    log.Error(ex, "配置模块未能成功获取模拟器");
                }).Request();
                if (simObj != null) {
                    string processorType = simObj.Value<string>("ProcessorType");
                    //实例化
                    if (!string.IsNullOrEmpty(processorType)) {
                        ITRFactory factory = TRFactoryManager.GetFactory(processorType);
                        if (factory != null) {
                            //配置模块获取模拟器配置
                            JToken conf = new JObject();
                            // DeepClone makes a separate copy, so setting IsSimulation never
                            // changes the shared Config.Config. When that is null, an empty object
                            // is used instead.
                            JToken tmpConf = Config.Config;
                            if (tmpConf != null) {
                                conf = tmpConf.DeepClone();
                            }
                            conf["IsSimulation"] = true;
                            ITRInstance instance = factory.Generate(conf);
                            if (instance != null) {
                                //打开
                                instance.Open();
                                TRManager.Current = instance;
                            }
                        }
                    }
                }
            }
            log.Debug("打开完成");
        }

        /// <summary>
        /// 释放资源
        /// </summary>
        public void Dispose() {
            // Only the references held by this service are dropped; TRManager.Current is left as
            // it is.
            ServerClient = null;
            TRFactoryManager = null;
            LanguageHelper = null;
            LoggerGUI = null;
            Config = null;
            TRManager = null;
        }
    }
}
