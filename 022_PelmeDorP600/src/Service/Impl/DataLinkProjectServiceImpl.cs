/*
 * Opens and closes a project by sending a sequence of named requests through ServerClient. Startup
 * opens the global and project GSD libraries, fetches the stored project, and then either creates
 * a project with default settings or reuses the existing one. In both cases it passes the project
 * Id to CALVOMEXConfiguration. It also brings the two IO memory groups into line through
 * UpdateIOGroup, but only when a project is created or when ProjectAction is "Switch". Shutdown
 * closes the two GSD libraries in reverse order, and every request logs its failure and carries
 * on.
 */
using NLog;
using Newtonsoft.Json.Linq;
using System;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.Bus.Local;

namespace PelmeDor.P600.Service.Impl
{
    [AppService(Name = "DataLinkProjectService", Type = typeof(IDataLinkProjectService))]
    public class DataLinkProjectServiceImpl : IDataLinkProjectService
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Carries every request this class sends. It is filled by AppResource injection rather
        /// than set here.
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// Selects the IO driver name in UpdateIOGroup and is also stored on a newly created
        /// project.
        /// </summary>
        [AppResource("IsSimulation")]
        public bool IsSimulation;

        /// <summary>
        /// Only the value "Switch" makes Startup re-sync the IO groups and refresh the variable
        /// list for an existing project.
        /// </summary>
        [AppResource("ProjectAction")]
        public string ProjectAction;

        [AppResource("CALVOMEXConfiguration")]
        public PelmeDor.Common.CALVOMEX.ITGVMConfiguration CALVOMEXConfiguration;

        [AppResource("TCPUDC")]
        public PelmeDor.P600.Builder.ITCPUDC TCPUDC;

        /// <summary>
        /// Requests are issued one after another. projectJToken and projectId are read right after
        /// their requests, so each Request call must have run its callback by the time it returns.
        /// </summary>
        public void Startup()
        {
            log.Debug("启动项目...");

            #region 打开全局GSD库

            log.Debug("调用全局GSD管理模块打开项目");
            ServerClient.CreateRequest("/Business/GSD/Project/Startup")
                .Success(_ =>
                {
                    log.Debug("全局GSD管理模块成功打开项目");
                })
                .Error(ex =>
                {
                    log.Error(ex, "全局GSD管理模块未能成功打开项目");
                })
                .Request();

            #endregion

            #region 打开项目GSD库

            log.Debug("调用项目GSD管理模块打开项目");
            ServerClient.CreateRequest("/Business/Project/GSD/Project/Startup")
                .Success(_ =>
                {
                    log.Debug("项目GSD管理模块成功打开项目");
                })
                .Error(ex =>
                {
                    log.Error(ex, "项目GSD管理模块未能成功打开项目");
                })
                .Request();

            #endregion

            #region 获取项目

            log.Debug("调用数据库模块获取项目");
            // Stays null if the request fails or returns something that is not a JToken; Startup
            // then treats the project as missing and creates a new one.
            JToken projectJToken = null;
            ServerClient.CreateRequest("/Project/GetProject")
                .Success(projectObject =>
                {
                    log.Debug("数据库模块成功获取项目");
                    projectJToken = projectObject as JToken;
                })
                .Error(ex =>
                {
                    log.Error(ex, "数据库模块未能成功获取项目");
                })
                .Request();

            #endregion

            if (projectJToken == null)
            {
                #region 添加项目

                log.Debug("调用数据库模块添加项目");
                string projectId = null;
                JToken projectParam = new JObject();
                projectParam["Company"] = "Sytavik";
                projectParam["Name"] = "P600";
                projectParam["Version"] = "v0.1";
                // IOLength 1024, ProfinetIOStartIndex 1024 and ProfinetIOLength 10240 match the
                // bounds that UpdateIOGroup writes to the two IO groups, so change them together.
                projectParam["IOLength"] = 1024;
                projectParam["ProfinetIOStartIndex"] = 1024;
                projectParam["ProfinetIOLength"] = 10240;
                projectParam["SplitterDistance"] = 200;
                projectParam["IsSimulation"] = this.IsSimulation;
                projectParam["Description"] = "Sytavik P600 PLC";
                ServerClient.CreateRequest("/Project/AddProject", projectParam)
                    .Success(projectIdObject =>
                    {
                        log.Debug("数据库模块成功添加项目");
                        projectId = projectIdObject as string;
                    })
                    .Error(ex =>
                    {
                        log.Error(ex, "数据库模块未能成功添加项目");
                    })
                    .Request();

                // If AddProject failed, projectId is still null and ProjectId is set to null. The
                // IO group and TCPUDC steps still run.
                CALVOMEXConfiguration.ProjectId = projectId;

                UpdateIOGroup();

                // Runs only for a newly created project, after its Id and IO groups are in place.
                TCPUDC.Decompile();

                #endregion
            }
            else
            {
                // The existing project's Id is handed to CALVOMEXConfiguration whatever
                // ProjectAction holds.
                string Id = projectJToken.Value<string>("Id");
                CALVOMEXConfiguration.ProjectId = Id;

                // Any other ProjectAction, including null, leaves the existing IO groups and
                // variable table as they are.
                if(ProjectAction == "Switch")
                {
                    UpdateIOGroup();

                    log.Debug("调用全局变量模块刷新全局变量表");
                    ServerClient.CreateRequest("/CALVOMEX/RefreshVariableList")
                        .Success(_ =>
                        {
                            log.Debug("全局变量模块成功刷新全局变量表");
                        })
                        .Error(ex =>
                        {
                            log.Error(ex, "全局变量模块未能成功刷新全局变量表");
                        })
                        .Request();
                }
            }

            log.Debug("启动完成");
        }

        /// <summary>
        /// Closes the project GSD library before the global one, the reverse of the order Startup
        /// opens them in. Failures are only logged.
        /// </summary>
        public void Shutdown()
        {
            log.Debug("关闭项目...");

            #region 关闭项目GSD库

            log.Debug("调用项目GSD管理模块关闭项目");
            ServerClient.CreateRequest("/Business/Project/GSD/Project/Shutdown")
                .Success(_ =>
                {
                    log.Debug("项目GSD管理模块成功关闭项目");
                })
                .Error(ex =>
                {
                    log.Error(ex, "项目GSD管理模块未能成功关闭项目");
                })
                .Request();

            #endregion

            #region 关闭全局GSD库

            log.Debug("调用全局GSD管理模块关闭项目");
            ServerClient.CreateRequest("/Business/GSD/Project/Shutdown")
                .Success(_ =>
                {
                    log.Debug("全局GSD管理模块成功关闭项目");
                })
                .Error(ex =>
                {
                    log.Error(ex, "全局GSD管理模块未能成功关闭项目");
                })
                .Request();

            #endregion

            log.Debug("关闭完成");
        }

        /// <summary>
        /// Brings the "Sytavik" group to start 0, length 1024 and the "Profinet" group to start
        /// 1024, length 10240, both using the current driver. A group is only sent to UpdateGroup
        /// when one of these three values differs.
        /// </summary>
        private void UpdateIOGroup()
        {
            #region 更新IO组

            #region 更新基础IO组

            // The same driver name goes to both groups: "SIMIO" when IsSimulation is true,
            // otherwise the hardware driver named above.
            string DriverName = "SytavikIO";
            if (IsSimulation)
            {
                DriverName = "SIMIO";
            }
            log.Debug("调用服务管理模块获取内存配置");
            JToken groupJToken = null;
            ServerClient.CreateRequest("/TRSM/IO/GetGroup", "Sytavik")
                .Success(groupObject =>
                {
                    log.Debug("服务管理模块成功获取内存配置");
                    groupJToken = groupObject as JToken;
                })
                .Error(ex =>
                {
                    log.Error(ex, "服务管理模块未能成功获取内存配置");
                })
                .Request();
            if (groupJToken != null)
            {
                int StartIndex = groupJToken.Value<int>("StartIndex");
                int Length = groupJToken.Value<int>("Length");
                string oldDriverName = groupJToken.Value<string>("DriverName");
                JToken updatGroupJToken = new JObject();
                updatGroupJToken["Name"] = "Sytavik";
                updatGroupJToken["StartIndex"] = 0;
                updatGroupJToken["Length"] = 1024;
                updatGroupJToken["DriverName"] = DriverName;
                // Nothing is sent when all three values already match. Example: a stored group at
                // start 0, length 1024 with the hardware driver, while IsSimulation is true,
                // differs only in driver, so an update switching it to "SIMIO" is sent.
                if (StartIndex == 0 && Length == 1024 && oldDriverName == DriverName)
                {
                    updatGroupJToken = null;
                }
                if (updatGroupJToken != null)
                {
                    log.Debug("调用服务管理模块修改内存配置");
                    ServerClient.CreateRequest("/TRSM/IO/UpdateGroup", updatGroupJToken)
                        .Success(_ =>
                        {
                            log.Debug("服务管理模块成功修改内存配置");
                        })
                        .Error(ex =>
                        {
                            log.Error(ex, "服务管理模块未能成功修改内存配置");
                        })
                        .Request();
                }
            }
            else
            {
                // Reached when GetGroup failed or returned nothing. The whole group list is
                // deleted before the base group is added, and this runs ahead of the PROFINET
                // step, whose GetGroup then sees the list as left here.
                log.Debug("调用资源管理模块删除内存配置列表");
                ServerClient.CreateRequest("/TRSM/IO/DeleteGroupList")
                    .Success(_ =>
                    {
                        log.Debug("资源管理模块成功删除内存配置列表");
                    })
                    .Error(ex =>
                    {
                        log.Error(ex, "资源管理模块未能成功删除内存配置列表");
                    })
                    .Request();

                log.Debug("调用资源管理模块添加内存配置");
                JToken addGroupJToken = new JObject();
                addGroupJToken["Name"] = "Sytavik";
                addGroupJToken["StartIndex"] = 0;
                addGroupJToken["Length"] = 1024;
                addGroupJToken["DriverName"] = DriverName;
                ServerClient.CreateRequest("/TRSM/IO/AddGroup", addGroupJToken)
                    .Success(_ =>
                    {
                        log.Debug("资源管理模块成功添加内存配置");
                    })
                    .Error(ex =>
                    {
                        log.Error(ex, "资源管理模块未能成功添加内存配置");
                    })
                    .Request();
            }

            #endregion

            #region 更新PROFINET IO组

            // The PROFINET group covers indices 1024 to 11263 (1024 + 10240 - 1), directly after
            // the base group's 0 to 1023, so the two ranges touch without overlapping.
            log.Debug("调用资源管理模块获取PROFINET内存配置");
            JToken profinetGroupJToken = null;
            ServerClient.CreateRequest("/TRSM/IO/GetGroup", "Profinet")
                .Success(groupObject =>
                {
                    log.Debug("资源管理模块成功获取PROFINET内存配置");
                    profinetGroupJToken = groupObject as JToken;
                })
                .Error(ex =>
                {
                    log.Error(ex, "资源管理模块未能成功获取PROFINET内存配置");
                })
                .Request();
            if (profinetGroupJToken != null)
            {
                int StartIndex = profinetGroupJToken.Value<int>("StartIndex");
                int Length = profinetGroupJToken.Value<int>("Length");
                string oldDriverName = profinetGroupJToken.Value<string>("DriverName");
                JToken updatGroupJToken = new JObject();
                updatGroupJToken["Name"] = "Profinet";
                updatGroupJToken["StartIndex"] = 1024;
                updatGroupJToken["Length"] = 10240;
                updatGroupJToken["DriverName"] = DriverName;
                if (StartIndex == 1024 && Length == 10240 && oldDriverName == DriverName)
                {
                    updatGroupJToken = null;
                }
                if (updatGroupJToken != null)
                {
                    log.Debug("调用服务管理模块修改PROFINET内存配置");
                    ServerClient.CreateRequest("/TRSM/IO/UpdateGroup", updatGroupJToken)
                        .Success(_ =>
                        {
                            log.Debug("服务管理模块成功修改PROFINET内存配置");
                        })
                        .Error(ex =>
                        {
                            log.Error(ex, "服务管理模块未能成功修改PROFINET内存配置");
                        })
                        .Request();
                }
            }
            else
            {
                // Only adds the group; unlike the base branch, no DeleteGroupList request is sent
                // first.
                log.Debug("调用资源管理模块添加PROFINET内存配置");
                JToken addGroupJToken = new JObject();
                addGroupJToken["Name"] = "Profinet";
                addGroupJToken["StartIndex"] = 1024;
                addGroupJToken["Length"] = 10240;
                addGroupJToken["DriverName"] = DriverName;
                ServerClient.CreateRequest("/TRSM/IO/AddGroup", addGroupJToken)
                    .Success(_ =>
                    {
                        log.Debug("资源管理模块成功添加PROFINET内存配置");
                    })
                    .Error(ex =>
                    {
                        log.Error(ex, "资源管理模块未能成功添加PROFINET内存配置");
                    })
                    .Request();
            }

            #endregion

            #endregion
        }
    }
}
