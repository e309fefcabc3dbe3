/*
 * Starts and stops the project by sending requests through ServerClient, each built as
 * CreateRequest, then Success and Error callbacks, then Request. Startup asks the global and then
 * the project GSD module to start, and fetches the stored project. It then either adds a project
 * with fixed defaults or reuses the stored one, and writes the resulting id to
 * CALVOMEXConfiguration.ProjectId. UpdateIOGroup runs when a project is added or when the action
 * is "Switch". It makes the IO groups Sytavik, DP and Profinet match a fixed layout, with a driver
 * name chosen by IsSimulation. Failures are logged and the sequence carries on.
 */
namespace PelmeDor.P700.Service.Impl
{
    using NLog;
    using Mimevan.Tools.App.Local;
    using Mimevan.Tools.Bus.Local;
    using Mimevan.Tools.CSS.Local;
    using Newtonsoft.Json.Linq;
    using System;
    using PelmeDor.P700.Dao;
    using PelmeDor.P700.Entity;
    using PelmeDor.P700.Builder;
    using PelmeDor;
    using PelmeDor.Common.CALVOMEX;

    /// <summary>
    /// 项目数据联系服务实现。
    /// </summary>
    [AppService(Name = "DataLinkProjectService", Type = typeof(IDataLinkProjectService))]
    public class DataLinkProjectServiceImpl : IDataLinkProjectService
    {
        /// <summary>
        /// 记录日志。
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 服务客户端。
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// 是否仿真。
        /// </summary>
        [AppResource("IsSimulation")]
        public bool IsSimulation;

        /// <summary>
        /// 项目动作。
        /// </summary>
        [AppResource("ProjectAction")]
        public string ProjectAction;

        /// <summary>
        /// TG-VM配置。
        /// </summary>
        [AppResource("CALVOMEXConfiguration")]
        public PelmeDor.Common.CALVOMEX.ITGVMConfiguration CALVOMEXConfiguration;

        /// <summary>
        /// CPU反编译器。
        /// </summary>
        [AppResource("CPUDecompiler")]
        public ICPUDecompiler CPUDecompiler;

        /// <summary>
        /// 开始运行本服务。
        /// </summary>
        public void Startup()
        {
            log.Debug("启动项目...");

            log.Debug("调用全局GSD管理模块打开项目");
            // The global module is asked first and the project module second; Shutdown undoes them
            // in the opposite order.
            ServerClient.CreateRequest("/Business/GSD/Project/Startup", null)
                .Success((_) =>
                {
                    log.Debug("全局GSD管理模块成功打开项目");
                })
                .Error((ex) =>
                {
                    log.Error(ex, "全局GSD管理模块未能成功打开项目");
                })
                .Request();

            log.Debug("调用项目GSD管理模块打开项目");
            ServerClient.CreateRequest("/Business/Project/GSD/Project/Startup", null)
                .Success((_) =>
                {
                    log.Debug("项目GSD管理模块成功打开项目");
                })
                .Error((ex) =>
                {
                    log.Error(ex, "项目GSD管理模块未能成功打开项目");
                })
                .Request();

            log.Debug("调用数据库模块获取项目");
            // Filled only inside the Success callback, so the check below depends on that callback
            // having run by the time Request returns. An error, or a reply that is not a JToken,
            // leaves it null, which sends Startup down the add-project path.
            JToken projectJToken = null;
            ServerClient.CreateRequest("/Project/GetProject", null)
                .Success((projectObject) =>
                {
                    log.Debug("数据库模块成功获取项目");
                    projectJToken = projectObject as JToken;
                })
                .Error((ex) =>
                {
                    log.Error(ex, "数据库模块未能成功获取项目");
                })
                .Request();

            // No stored project was obtained, so a new one is added with fixed defaults and the IO
            // groups are laid out for it.
            if (projectJToken == null)
            {
                log.Debug("调用数据库模块添加项目");
                string projectId = null;
                JToken projectAddJToken = new JObject();
                projectAddJToken["Company"] = "Sytavik";
                projectAddJToken["Name"] = "P700";
                projectAddJToken["Version"] = "v0.1";
                // 4080 matches the Sytavik IO group length written by UpdateIOGroup.
                projectAddJToken["IOLength"] = 4000 + 80;
                // These two values match the Profinet group that UpdateIOGroup sets up: start
                // 12000 and length 12000, covering addresses 12000 through 23999.
                projectAddJToken["ProfinetIOStartIndex"] = 12000;
                projectAddJToken["ProfinetIOLength"] = 12000;
                // 200 is also the value GetSplitterDistance in ProjectServiceImpl returns when no
                // project is stored.
                projectAddJToken["SplitterDistance"] = 200;
                // The project stores the injected IsSimulation as it stands at creation time.
                // UpdateIOGroup below reads the same field to pick the driver name.
                projectAddJToken["IsSimulation"] = IsSimulation;
                projectAddJToken["Description"] = "Sytavik P700 PLC";
                ServerClient.CreateRequest("/Project/AddProject", projectAddJToken)
                    .Success((projectIdObject) =>
                    {
                        log.Debug("数据库模块成功添加项目");
                        // The reply is used only if it is a string. Any other type, or a failed
                        // request, leaves projectId null.
                        projectId = projectIdObject as string;
                    })
                    .Error((ex) =>
                    {
                        log.Error(ex, "数据库模块未能成功添加项目");
                    })
                    .Request();

                // Assigned even when projectId is null, so a failed add writes null into the
                // configuration.
                CALVOMEXConfiguration.ProjectId = projectId;

                // Sets up the IO groups for the new project. This runs after the id is assigned.
                UpdateIOGroup();

                CPUDecompiler.Decompile();
            }
            else
            {
                // The stored project's "Id" becomes the active project id; a missing key gives
                // null.
                var projectId = projectJToken.Value<string>("Id");
                CALVOMEXConfiguration.ProjectId = projectId;

                // An exact, case-sensitive comparison. Only "Switch" re-applies the IO groups and
                // refreshes the global variable list; any other action, including null, reuses the
                // stored project as it is.
                if (ProjectAction == "Switch")
                {
                    // Re-applying the groups lets a changed IsSimulation switch every group's
                    // driver name, for example from SytavikIO to SIMIO.
                    UpdateIOGroup();

                    log.Debug("调用全局变量模块刷新全局变量表");
                    // Requested only after all the IO group requests in UpdateIOGroup have been
                    // issued.
                    ServerClient.CreateRequest("/CALVOMEX/RefreshVariableList", null)
                        .Success((_) =>
                        {
                            log.Debug("全局变量模块成功刷新全局变量表");
                        })
                        .Error((ex) =>
                        {
                            log.Error(ex, "全局变量模块未能成功刷新全局变量表");
                        })
                        .Request();
                }
            }

            log.Debug("启动完成");
        }

        /// <summary>
        /// 停止运行本服务。
        /// </summary>
        public void Shutdown()
        {
            log.Debug("关闭项目...");

            log.Debug("调用项目GSD管理模块关闭项目");
            // The project module closes first and the global one second, the reverse of Startup.
            ServerClient.CreateRequest("/Business/Project/GSD/Project/Shutdown", null)
                .Success((_) =>
                {
                    log.Debug("项目GSD管理模块成功关闭项目");
                })
                .Error((ex) =>
                {
                    log.Error(ex, "项目GSD管理模块未能成功关闭项目");
                })
                .Request();

            log.Debug("调用全局GSD管理模块关闭项目");
            ServerClient.CreateRequest("/Business/GSD/Project/Shutdown", null)
                .Success((_) =>
                {
                    log.Debug("全局GSD管理模块成功关闭项目");
                })
                .Error((ex) =>
                {
                    log.Error(ex, "全局GSD管理模块未能成功关闭项目");
                })
                .Request();

            log.Debug("关闭完成");
        }

        /// <summary>
        /// 更新IOGroup。
        /// </summary>
        private void UpdateIOGroup()
        {
            // All three groups get the same driver name: "SytavikIO" normally and "SIMIO" in
            // simulation.
            var ioGroupDriverName = "SytavikIO";
            if (IsSimulation)
            {
                ioGroupDriverName = "SIMIO";
            }

            log.Debug("调用服务管理模块获取内存配置");
            JToken groupSytavikJToken = null;
            // Each of the three groups follows the same pattern. The group is read by name. If any
            // of its start index, length or driver name differs from the target, it is updated. If
            // all three match, it is left alone. If the read gives no JToken, it is deleted and
            // re-added.
            ServerClient.CreateRequest("/TRSM/IO/GetGroup", "Sytavik")
                .Success((groupObject) =>
                {
                    log.Debug("服务管理模块成功获取内存配置");
                    groupSytavikJToken = groupObject as JToken;
                })
                .Error((ex) =>
                {
                    log.Error(ex, "服务管理模块未能成功获取内存配置");
                })
                .Request();
            if (groupSytavikJToken != null)
            {
                // These values are compared below with the target layout: start 0, length 4080,
                // and the chosen driver name.
                var startIndex = groupSytavikJToken.Value<int>("StartIndex");
                var length = groupSytavikJToken.Value<int>("Length");
                var driverName = groupSytavikJToken.Value<string>("DriverName");

                JToken ioGroupUpdateSytavikJToken = new JObject();
                ioGroupUpdateSytavikJToken["Name"] = "Sytavik";
                ioGroupUpdateSytavikJToken["StartIndex"] = 0;
                ioGroupUpdateSytavikJToken["Length"] = 4000 + 80;
                ioGroupUpdateSytavikJToken["DriverName"] = ioGroupDriverName;
                // All three must match for the update to be dropped. For example, an existing
                // group at 0 with length 4080 and driver SytavikIO, read while IsSimulation is
                // true, fails the driver test and is rewritten with SIMIO.
                if (startIndex == 0)
                {
                    if (length == 4000 + 80)
                    {
                        if (driverName == ioGroupDriverName)
                        {
                            ioGroupUpdateSytavikJToken = null;
                        }
                    }
                }
                // The update carries the full target layout, not just the field that differed.
                if (ioGroupUpdateSytavikJToken != null)
                {
                    log.Debug("调用服务管理模块修改内存配置");
                    ServerClient.CreateRequest("/TRSM/IO/UpdateGroup", ioGroupUpdateSytavikJToken)
                        .Success((_) =>
                        {
                            log.Debug("服务管理模块成功修改内存配置");
                        })
                        .Error((ex) =>
                        {
                            log.Error(ex, "服务管理模块未能成功修改内存配置");
                        })
                        .Request();
                }
            }
            else
            {
                // Reached when the read failed or returned no JToken. The name is deleted before
                // the add below, whether or not a group under it exists.
                log.Debug("调用资源管理模块删除内存配置列表");
                ServerClient.CreateRequest("/TRSM/IO/DeleteGroup", "Sytavik")
                    .Success((_) =>
                    {
                        log.Debug("资源管理模块成功删除内存配置列表");
                    })
                    .Error((ex) =>
                    {
                        log.Error(ex, "资源管理模块未能成功删除内存配置列表");
                    })
                    .Request();
                log.Debug("调用资源管理模块添加内存配置");
                JToken ioGroupSytavikJToken = new JObject();
                ioGroupSytavikJToken["Name"] = "Sytavik";
                ioGroupSytavikJToken["StartIndex"] = 0;
                // Occupies indexes 0 through 4079, below the DP group that starts at 6000.
                ioGroupSytavikJToken["Length"] = 4000 + 80;
                ioGroupSytavikJToken["DriverName"] = ioGroupDriverName;
                ServerClient.CreateRequest("/TRSM/IO/AddGroup", ioGroupSytavikJToken)
                    .Success((_) =>
                    {
                        log.Debug("资源管理模块成功添加内存配置");
                    })
                    .Error((ex) =>
                    {
                        log.Error(ex, "资源管理模块未能成功添加内存配置");
                    })
                    .Request();
            }

            JToken groupDPJToken = null;
            log.Debug("调用服务管理模块获取DP内存配置");
            ServerClient.CreateRequest("/TRSM/IO/GetGroup", "DP")
                .Success((groupObject) =>
                {
                    log.Debug("服务管理模块成功获取DP内存配置");
                    groupDPJToken = groupObject as JToken;
                })
                .Error((ex) =>
                {
                    log.Error(ex, "服务管理模块未能成功获取DP内存配置");
                })
                .Request();
            if (groupDPJToken != null)
            {
                var startIndex = groupDPJToken.Value<int>("StartIndex");
                var length = groupDPJToken.Value<int>("Length");
                var driverName = groupDPJToken.Value<string>("DriverName");

                JToken ioGroupUpdateDPJToken = new JObject();
                ioGroupUpdateDPJToken["Name"] = "DP";
                // DP spans 6000 through 11999 and ends just before Profinet starts at 12000.
                ioGroupUpdateDPJToken["StartIndex"] = 6000;
                ioGroupUpdateDPJToken["Length"] = 6000;
                ioGroupUpdateDPJToken["DriverName"] = ioGroupDriverName;
                // The same three-way match as for the Sytavik group, here against start 6000 and
                // length 6000.
                if (startIndex == 6000)
                {
                    if (length == 6000)
                    {
                        if (driverName == ioGroupDriverName)
                        {
                            ioGroupUpdateDPJToken = null;
                        }
                    }
                }
                if (ioGroupUpdateDPJToken != null)
                {
                    log.Debug("调用服务管理模块修改DP内存配置");
                    ServerClient.CreateRequest("/TRSM/IO/UpdateGroup", ioGroupUpdateDPJToken)
                        .Success((_) =>
                        {
                            log.Debug("服务管理模块成功修改DP内存配置");
                        })
                        .Error((ex) =>
                        {
                            log.Error(ex, "服务管理模块未能成功修改DP内存配置");
                        })
                        .Request();
                }
            }
            else
            {
                // The same delete-then-add step as for the Sytavik group, applied to DP.
                log.Debug("调用资源管理模块删除DP内存配置列表");
                ServerClient.CreateRequest("/TRSM/IO/DeleteGroup", "DP")
                    .Success((_) =>
                    {
                        log.Debug("资源管理模块成功删除DP内存配置列表");
                    })
                    .Error((ex) =>
                    {
                        log.Error(ex, "资源管理模块未能成功删除DP内存配置列表");
                    })
                    .Request();
                log.Debug("调用资源管理模块添加DP内存配置");
                JToken ioGroupDPJToken = new JObject();
                ioGroupDPJToken["Name"] = "DP";
                ioGroupDPJToken["StartIndex"] = 6000;
                ioGroupDPJToken["Length"] = 6000;
                ioGroupDPJToken["DriverName"] = ioGroupDriverName;
                ServerClient.CreateRequest("/TRSM/IO/AddGroup", ioGroupDPJToken)
                    .Success((_) =>
                    {
                        log.Debug("资源管理模块成功添加DP内存配置");
                    })
                    .Error((ex) =>
                    {
                        log.Error(ex, "资源管理模块未能成功添加DP内存配置");
                    })
                    .Request();
            }

            JToken profinetGroupJToken = null;
            log.Debug("调用资源管理模块成功获取PROFINET内存配置");
            ServerClient.CreateRequest("/TRSM/IO/GetGroup", "Profinet")
                .Success((groupObject) =>
                {
                    log.Debug("服务管理模块成功获取PROFINET内存配置");
                    profinetGroupJToken = groupObject as JToken;
                })
                .Error((ex) =>
                {
                    log.Error(ex, "服务管理模块未能成功获取PROFINET内存配置");
                })
                .Request();
            if (profinetGroupJToken != null)
            {
                var startIndex = profinetGroupJToken.Value<int>("StartIndex");
                var length = profinetGroupJToken.Value<int>("Length");
                var driverName = profinetGroupJToken.Value<string>("DriverName");

                JToken ioGroupUpdateProfinetJToken = new JObject();
                ioGroupUpdateProfinetJToken["Name"] = "Profinet";
                // Profinet spans 12000 through 23999, the range a newly added project records as
                // ProfinetIOStartIndex and ProfinetIOLength.
                ioGroupUpdateProfinetJToken["StartIndex"] = 12000;
                ioGroupUpdateProfinetJToken["Length"] = 12000;
                ioGroupUpdateProfinetJToken["DriverName"] = ioGroupDriverName;
                // Skips the update only when start 12000, length 12000 and the driver name all
                // match.
                if (startIndex == 12000)
                {
                    if (length == 12000)
                    {
                        if (driverName == ioGroupDriverName)
                        {
                            ioGroupUpdateProfinetJToken = null;
                        }
                    }
                }
                if (ioGroupUpdateProfinetJToken != null)
                {
                    log.Debug("调用服务管理模块修改PROFINET内存配置");
                    ServerClient.CreateRequest("/TRSM/IO/UpdateGroup", ioGroupUpdateProfinetJToken)
                        .Success((_) =>
                        {
                            log.Debug("服务管理模块成功修改PROFINET内存配置");
                        })
                        .Error((ex) =>
                        {
                            log.Error(ex, "服务管理模块未能成功修改PROFINET内存配置");
                        })
                        .Request();
                }
            }
            else
            {
                // The same delete-then-add step as for the other two groups, applied to Profinet.
                log.Debug("调用资源管理模块删除PROFINET内存配置列表");
                ServerClient.CreateRequest("/TRSM/IO/DeleteGroup", "Profinet")
                    .Success((_) =>
                    {
                        log.Debug("资源管理模块成功删除PROFINET内存配置列表");
                    })
                    .Error((ex) =>
                    {
                        log.Error(ex, "资源管理模块未能成功删除PROFINET内存配置列表");
                    })
                    .Request();
                log.Debug("调用资源管理模块添加PROFINET内存配置");
                JToken ioGroupProfinetJToken = new JObject();
                ioGroupProfinetJToken["Name"] = "Profinet";
                ioGroupProfinetJToken["StartIndex"] = 12000;
                ioGroupProfinetJToken["Length"] = 12000;
                ioGroupProfinetJToken["DriverName"] = ioGroupDriverName;
                ServerClient.CreateRequest("/TRSM/IO/AddGroup", ioGroupProfinetJToken)
                    .Success((_) =>
                    {
                        log.Debug("资源管理模块成功添加PROFINET内存配置");
                    })
                    .Error((ex) =>
                    {
                        log.Error(ex, "资源管理模块未能成功添加PROFINET内存配置");
                    })
                    .Request();
            }
        }
    }
}
