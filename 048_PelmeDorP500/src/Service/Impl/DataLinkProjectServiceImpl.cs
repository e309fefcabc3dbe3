using System;

using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;

using Newtonsoft.Json.Linq;
using NLog;
using PelmeDor.Common.CALVOMEX;
using PelmeDor.P500.Builder;

namespace PelmeDor.P500.Service.Impl {
    /// <summary>
    /// <para>数据链接工程服务</para>
    /// </summary>
    [AppService(
        Name = "DataLinkProjectService",
        Type = typeof(IDataLinkProjectService)
    )]
    public class DataLinkProjectServiceImpl : IDataLinkProjectService
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        //===== 共有 =====

        /// <summary>
        /// <para>服务客户端</para>
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// Picks the IO driver in UpdateIOGroup and is stored on a newly added project.
        /// </summary>
        [AppResource("IsSimulation")]
        public bool IsSimulation;

        [AppResource("ProjectAction")]
        public String ProjectAction;

        [AppResource("CALVOMEXConfiguration")]
        public ITGVMConfiguration CALVOMEXConfiguration;

        [AppResource("CPUDecompiler")]
        public ICPUDecompiler CPUDecompiler;

        /// <summary>
        /// <para>启动</para>
        /// </summary>
        public void Startup() {
            log.Debug("启动项目...");

            log.Debug("调用数据库模块获取项目");
            JToken projectJToken = null;
            // Kept apart from projectJToken being null: a failed request stops startup, while a
            // successful reply with no project leads to creating one.
            bool projectGetFailed = false;
            ServerClient
                .CreateRequest("/Project/Get", null)
                .Success((projectObject => {
                    log.Debug("数据库模块成功获取项目");

                    projectJToken = projectObject as JToken;
                }))
                .Error((ex => {
                    log.Error(ex, "数据库模块未能成功获取项目");
                    projectGetFailed = true;
                }))
                .Request();

            // The flag set in the callbacks is read right after Request(), so this sequence relies
            // on the callbacks having run by the time Request() returns.
            if (projectGetFailed) {
                return;
            }

            if (projectJToken == null) {
                log.Debug("调用数据库模块添加项目");
                string projectId = null;
                JToken paramJToken = new JObject();
                paramJToken["Company"] = "Sytavik";
                paramJToken["Name"] = "P500";
                paramJToken["Version"] = "v0.1";
                // 4080 matches the IO group length that UpdateIOGroup enforces.
                paramJToken["IOLength"] = 4080;
                // 200 is also the splitter distance ProjectServiceImpl returns when no project is
                // stored.
                paramJToken["SplitterDistance"] = 200;
                paramJToken["IsSimulation"] = IsSimulation;
                paramJToken["Description"] = "Sytavik P500 PLC";
                ServerClient
                    .CreateRequest("/Project/Add", paramJToken)
                    .Success((projectIdObject => {
                        log.Debug("数据库模块成功添加项目");

                        projectId = projectIdObject as String;
                    }))
                    .Error((ex => {
                        log.Error(ex, "数据库模块未能成功添加项目");
                    }))
                    .Request();

                // A failed add is only logged and leaves projectId null, and that null is stored
                // here; startup still goes on.
                CALVOMEXConfiguration.ProjectId = projectId;

                UpdateIOGroup();
                CPUDecompiler.Decompile();
            }
            else {
                // The stored project's Id becomes the CALVOMEX project id on every start, whether
                // or not the action is a switch.
                string projectId = projectJToken.Value<string>("Id");
                CALVOMEXConfiguration.ProjectId = projectId;

                // Any other ProjectAction value, null included, skips both the IO group step and
                // the refresh.
                if (ProjectAction == "Switch") { // 切换工程才需要刷新
                    UpdateIOGroup();

                    // 让全局变量模块刷新一下全局变量表
                    log.Debug("调用全局变量模块刷新全局变量表");
                    ServerClient
                        .CreateRequest("/CALVOMEX/RefreshVariableList", null)
                        .Success((_ => {
                            log.Debug("全局变量模块成功刷新全局变量表");
                        }))
                        .Error((ex => {
                            log.Error(ex, "全局变量模块未能成功刷新全局变量表");
                        }))
                        .Request();
                }
            }

            log.Debug("启动完成");
        }

        /// <summary>
        /// <para>关闭</para>
        /// </summary>
        public void Shutdown() {
            // Shutdown only logs; it undoes nothing that Startup did.
            log.Debug("关闭项目...");

            log.Debug("关闭完成");
        }

        /// <summary>
        /// Makes the "Sytavik" IO group start at 0, span 4080 and use SIMIO in simulation or
        /// SytavikIO on hardware.
        /// </summary>
        private void UpdateIOGroup() {
            // 根据是否为仿真修改内存配置
            String memoryDriverName = "SytavikIO";
            if (IsSimulation) {
                memoryDriverName = "SIMIO";
            }

            // 获取内存配置
            log.Debug("调用服务管理模块获取内存配置");
            JToken ioGroupJToken = null;
            ServerClient
                .CreateRequest("/TRSM/IO/GetGroup", "Sytavik")
                .Success((groupObject => {
                    log.Debug("服务管理模块成功获取内存配置");

                    ioGroupJToken = groupObject as JToken;
                }))
                .Error((ex => {
                    log.Error(ex, "服务管理模块未能成功获取内存配置");
                }))
                .Request();

            // 判断内存配置中的驱动器名称
            if (ioGroupJToken != null) {
                // 当IO分组数据存在
                int startIndex = ioGroupJToken.Value<int>("StartIndex");
                // Value<int> gives 0 for a missing key, so a group without a Length reads as 0 and
                // is rewritten below.
                int length = ioGroupJToken.Value<int>("Length");
                String driverName = ioGroupJToken.Value<string>("DriverName");

                // The wanted group is built up front and dropped only if the stored group already
                // matches it on every checked field.
                JToken groupJToken = new JObject();
                groupJToken["Name"] = "Sytavik";
                groupJToken["StartIndex"] = 0;
                groupJToken["Length"] = 4080;
                groupJToken["DriverName"] = memoryDriverName;

                // Any single mismatch keeps groupJToken and triggers an update. Example: a stored
                // group with StartIndex 0, Length 4080 and DriverName "SytavikIO" fails the driver
                // test when IsSimulation is true ("SIMIO" is expected), so the update is sent.
                // With IsSimulation false, all three tests pass and nothing is sent.
                if (startIndex != 0) { /* 起始位置不对时 */}
                else if (length != 4080) { /* 长度不对时 */ }
                else if (driverName != memoryDriverName) { /* 驱动器与工程中的驱动器不一致时，需要修改一下内存配置的驱动器名称 */}
                else { // 其他情况就不需要修改了     
                    groupJToken = null;
                }

                // 发出修改内存配置的请求
                if (groupJToken != null) {
                    log.Debug("调用服务管理模块修改内存配置");
                    ServerClient
                        .CreateRequest("/TRSM/IO/UpdateGroup", groupJToken)
                        .Success((_ => {
                            log.Debug("服务管理模块成功修改内存配置");
                        }))
                        .Error((ex => {
                            log.Error(ex, "服务管理模块未能成功修改内存配置");
                        }))
                        .Request();
                }
            }
            else {
                // 删除本分组，以确保唯一
                log.Debug("调用资源管理模块删除内存配置列表");
                // When no group is found, the whole list is deleted first, so only the one
                // "Sytavik" group remains after the add.
                ServerClient
                    .CreateRequest("/TRSM/IO/DeleteGroupList", null)
                    .Success((_ => {
                        log.Debug("资源管理模块成功删除内存配置列表");
                    }))
                    .Error((ex => {
                        log.Error(ex, "资源管理模块未能成功删除内存配置列表");
                    }))
                    .Request();

                // 往内存配置中添加条目
                log.Debug("调用资源管理模块添加内存配置");
                // Uses the same fields as the update path, so when their requests succeed both
                // branches leave the group in the same state.
                JToken groupJToken = new JObject();
                groupJToken["Name"] = "Sytavik";
                groupJToken["StartIndex"] = 0;
                groupJToken["Length"] = 4080;
                groupJToken["DriverName"] = memoryDriverName;
                // The add is sent even if the delete above failed.
                ServerClient
                    .CreateRequest("/TRSM/IO/AddGroup", groupJToken)
                    .Success(_ => {
                        log.Debug("资源管理模块成功添加内存配置");
                    })
                    .Error((ex => {
                        log.Error(ex, "资源管理模块未能成功添加内存配置");
                    }))
                    .Request();
            }
        }
    }
}
