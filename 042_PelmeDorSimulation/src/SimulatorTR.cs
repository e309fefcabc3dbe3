/*
 * The Simulation entry of the TR system: it prepares the backing project, opens the simulator and
 * supplies the explorer and device that the host asks for. Open must run first: it fetches the
 * project, creates one with default values if none exists, calls /Business/OpenSimulator and takes
 * the TSExplorer from the session. GetExplorer depends on that explorer having been set, and Close
 * releases it together with the injected services and the application. Each server call reads a
 * variable captured by its Success callback right after Request returns, so a failed call leaves
 * that variable at its initial value.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Config.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.Server;
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Windows.Forms;
using PelmeDor.Simulation.Builder;
using PelmeDor.Simulation.GUI;

namespace PelmeDor.Simulation {
    [AppConfig(Name = "SimulatorTR", Type = typeof(ITRInstance))]
    public class SimulatorTR : ITRInstance {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IApplication Application;
        [AppResource]
        public IAppSession AppSession;
        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// Set only at the end of an Open that threw nothing; null before Open, after an exception
        /// in Open, and after Close.
        /// </summary>
        private TSExplorer __Explorer;

        public string Category => "Simulation";

        public Control GetExplorer() {
            if (this.__Explorer != null) {
                return this.__Explorer;
            } else {
                // Fallback for when Open has not run or failed, so the host always receives a
                // control.
                Label label = new Label();
                label.Text = "发生错误，导致界面无法创建";
                return label;
            }
        }

        /// <summary>
        /// Returns the current TR instance's device only when /Simulator/Get yields data; a failed
        /// or empty result gives null. The fetched JToken serves only as a presence check.
        /// </summary>
        public ITCD GetDevice() {
            ITCD selectedDevice = null;
            log.Debug("调用数据库模块获取模拟器");
            JToken selectJToken = null;
            this.ServerClient.CreateRequest("/Simulator/Get")
            .Success(delegate (object sObject) {
                log.Debug("数据库模块成功获取模拟器");
                selectJToken = sObject as JToken;
            })
            .Error(delegate (Exception ex) {
                log.Error(ex, "数据库模块未能成功获取模拟器");
            })
            .Request();
            if (selectJToken != null) {
                ITRManager TRManager = this.AppSession.GetAppBean("TRManager").GetValue<ITRManager>();
                ITRInstance selectTR = TRManager.Current;
                if (selectTR != null) {
                    selectedDevice = selectTR.GetDevice();
                }
            }
            return selectedDevice;
        }

        public void Open() {
            try {
                log.Debug("调用数据库模块获取项目");
                JToken projectJToken = null;
                this.ServerClient.CreateRequest("/Project/Get")
                .Success(delegate (object projectObject) {
                    log.Debug("数据库模块成功获取项目");
                    projectJToken = projectObject as JToken;
                })
                .Error(delegate (Exception ex) {
                    log.Error(ex, "数据库模块未能成功获取项目");
                })
                .Request();
                // 如果项目对象不存在，则添加新项目
                if (projectJToken == null) {
                    log.Debug("调用数据库模块添加项目");
                    string projectId = null;
                    // Default values written on first start; once this project exists,
                    // /Project/Get returns it and later Open calls skip this branch.
                    JToken projectJObject = new JObject();
                    projectJObject["Company"] = "Sytavik";
                    projectJObject["Name"] = "Simulation";
                    projectJObject["Version"] = "v0.1";
                    projectJObject["Description"] = "Sytavik PLC Simulation";
                    // The row is stored whole: without it the width would be 0 rather than the table's default.
                    projectJObject["SplitterDistance"] = 200;
                    this.ServerClient.CreateRequest("/Project/Add", projectJObject)
                    .Success(delegate (object projectIdObject) {
                        log.Debug("数据库模块成功添加项目");
                        projectId = projectIdObject as string;
                    })
                    .Error(delegate (Exception ex) {
                        log.Error(ex, "数据库模块未能成功添加项目");
                    })
                    .Request();
                    ITSDecompiler tsDecompiler = this.AppSession.GetAppBean("TSDecompiler").GetValue<ITSDecompiler>();
                    tsDecompiler.Decompile();
                }
                // The simulator is opened whether or not the project was just created, and a
                // failure is only logged, so Open still goes on to fetch the explorer.
                log.Debug("调用业务模块打开模拟器");
                this.ServerClient.CreateRequest("/Business/OpenSimulator")
                .Success(delegate (object _) {
                    log.Debug("业务模块成功打开模拟器");
                })
                .Error(delegate (Exception ex) {
                    log.Error(ex, "业务模块未能成功打开模拟器");
                })
                .Request();
                // Reached whenever nothing threw above; failures reported through Error callbacks
                // do not stop it.
                this.__Explorer = this.AppSession.GetAppBean("TSExplorer").GetValue<TSExplorer>();
            } catch (Exception e) {
                // Any exception disposes the whole application before it is logged, and __Explorer
                // stays null.
                this.Application.Dispose();
                log.Error(e, "运行应用时发生错误");
            }
        }

        public void Close() {
            if (this.__Explorer != null) {
                this.__Explorer.CloseUI();
                this.__Explorer = null;
            }
            this.AppSession = null;
            this.ServerClient = null;
            // Application is nulled after disposal so a second Close does not dispose it again.
            if (this.Application != null) {
                this.Application.Dispose();
                this.Application = null;
            }
        }
    }
}
