/*
 * Ensures a GSD project record exists when the service starts. Startup asks the event server for
 * the project. Only if no JToken comes back (the project is missing, the reply is another type, or
 * the request failed) does it send a fixed set of fields to add one and then call GSDDC. Shutdown
 * only logs.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using NLog;
using Newtonsoft.Json.Linq;
using System;
using PelmeDor.Common.GSD.Project.Builder;

namespace PelmeDor.Common.GSD.Project.Service.Impl
{
    /// <summary>
    /// 数据链GSD项目服务
    /// </summary>
    [AppService(Name = "Project.DataLinkGSDProjectService", Type = typeof(IDataLinkGSDProjectService))]
    public class DataLinkGSDProjectServiceImpl : IDataLinkGSDProjectService
    {
        /// <summary>
        /// 日志对象
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 事件服务链接器对象
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// GSDDC
        /// </summary>
        [AppResource("Project.GSDDC")]
        public IGSDDC GSDDC;

        /// <summary>
        /// 启动
        /// </summary>
        public void Startup()
        {
            log.Debug("打开GSD项目...");

            log.Debug("调用数据库模块获取GSD项目");
            // Stays null unless the Success callback runs and the reply is a JToken. The check
            // below reads it right after Request(), so it relies on the callback having run by
            // then.
            JToken projectJToken = null;
            ServerClient.CreateRequest("/Project/GSD/GetProject")
                .Success(projectObject =>
                {
                    log.Debug("数据库模块成功获取GSD项目");
                    projectJToken = projectObject as JToken;
                })
                .Error(ex =>
                {
                    log.Error(ex, "数据库模块未能成功获取GSD项目");
                })
                .Request();

            // A failed get request and an empty result take the same path, so an error while
            // reading also leads to an add attempt.
            if (projectJToken == null)
            {
                log.Debug("调用数据库模块添加GSD项目");
                JToken param = new JObject();
                param["Company"] = "Sytavik";
                param["Name"] = "Project's GSD File Manager";
                param["Version"] = "v1.0";
                param["Description"] = "Copyright © www.sytavik.example";
                ServerClient.CreateRequest("/Project/GSD/AddProject", param)
                    .Success(_ =>
                    {
                        log.Debug("数据库模块成功添加GSD项目");
                    })
                    .Error(ex =>
                    {
                        log.Error(ex, "数据库模块未能成功添加GSD项目");
                    })
                    .Request();

                // Runs whether or not the add request succeeded, because the outcome of the add is
                // only logged.
                GSDDC.Decompile();
            }

            log.Debug("打开完成");
        }

        /// <summary>
        /// 关闭
        /// </summary>
        public void Shutdown()
        {
            log.Debug("关闭GSD项目...");

            log.Debug("关闭完成");
        }
    }
}
