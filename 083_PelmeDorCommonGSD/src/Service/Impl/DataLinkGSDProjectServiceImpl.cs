/*
 * Opens and closes the GSD project through the event bus. Startup asks the data module for the
 * project record. When none comes back, it adds a default project and then runs the GSDDC step.
 * Shutdown only writes log lines. Every request goes through ServerClient with Success and Error
 * callbacks, and failures are logged, not thrown.
 */
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Windows.Forms;
using System;
using PelmeDor.Common.GSD.Builder;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using NLog;

namespace PelmeDor.Common.GSD.Service.Impl
{
    [AppService(Name = "DataLinkGSDProjectService", Type = typeof(IDataLinkGSDProjectService))]
    public class DataLinkGSDProjectServiceImpl : IDataLinkGSDProjectService
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;

        [AppResource("GSDDC")]
        public IGSDDC GSDDC;


        public void Startup()
        {
            log.Debug("打开GSD项目...");

            log.Debug("调用数据库模块获取GSD项目");
            // Only the Success callback sets this. It stays null if the request errors or if the
            // result is not a JToken.
            JToken projectJToken = null;
            ServerClient.CreateRequest("/GSD/GetProject", null)
                        .Success((object projectObject) =>
                        {
                            log.Debug("数据库模块成功获取GSD项目");

                            projectJToken = projectObject as JToken;
                        })
                        .Error((Exception ex) =>
                        {
                            log.Error(ex, "数据库模块未能成功获取GSD项目");
                        })
                        .Request();

            // Both a failed read and a missing project lead into this branch, so an error on the
            // lookup also creates a default project.
            if (projectJToken == null)
            {
                log.Debug("调用数据库模块添加GSD项目");
                JToken project = new JObject
                {
                    ["Company"] = "Sytavik",
                    ["Name"] = "GSD File Manager",
                    ["Version"] = "v1.0",
                    ["Description"] = "Copyright © www.sytavik.com"
                };
                ServerClient.CreateRequest("/GSD/AddProject", project)
                            .Success((object _) =>
                            {
                                log.Debug("数据库模块成功添加GSD项目");
                            })
                            .Error((Exception ex) =>
                            {
                                log.Error(ex, "数据库模块未能成功添加GSD项目");
                            })
                            .Request();

                // This step runs after the add request whether or not the add succeeded, because
                // the add's Error callback only logs.
                GSDDC.Decompile();
            }

            log.Debug("打开完成");
        }

        public void Shutdown()
        {
            log.Debug("关闭GSD项目...");

            log.Debug("关闭完成");
        }
    }
}
