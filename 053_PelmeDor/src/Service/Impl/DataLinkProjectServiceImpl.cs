/*
 * Seeds the database at startup. It asks the bus for the stored project and, if none exists, adds
 * a default one and copies the hardware module's language list into the business module. Every
 * call builds a request, attaches Success and Error callbacks and sends it with Request(). Each
 * next step reads the locals those callbacks set, right after Request() returns. Errors are logged
 * and not rethrown, so a failed step does not stop later ones; Shutdown only logs.
 */
using System;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;

namespace PelmeDor.Service.Impl
{
    [AppService(Name = "DataLinkProjectService", Type = typeof(IDataLinkProjectService))]
    public class DataLinkProjectServiceImpl : IDataLinkProjectService
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Injected by type with no resource name, unlike the named resources the other services
        /// use.
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        public void Startup()
        {
            log.Debug("启动项目...");

            log.Debug("调用数据库模块获取项目");
            JToken projectJToken = null;
            bool projectFetchFailed = false;
            ServerClient
                .CreateRequest("/Project/Get")
                .Success(projectObject =>
                {
                    log.Debug("数据库模块成功获取项目");
                    // A success value that is not a JToken becomes null here and is then handled
                    // as no project.
                    projectJToken = projectObject as JToken;
                })
                .Error(ex =>
                {
                    log.Error(ex, "数据库模块未能成功获取项目");
                    projectFetchFailed = true;
                })
                .Request();

            // A null result covers both "no project" and a failed fetch; only "no project"
            // triggers the add below.
            if (projectJToken == null && !projectFetchFailed)
            {
                log.Debug("调用数据库模块添加项目");
                string projectId = null;
                var projectJson = new JObject();
                // These three values match the column defaults declared on ProjectEntity;
                // Description has no default there.
                projectJson["Company"] = "Sytavik";
                projectJson["Name"] = "PelmeDor";
                projectJson["Version"] = "v0.2";
                projectJson["Description"] = "Sytavik MULTIPROJ Addon Framework Configuration.";
                ServerClient
                    .CreateRequest("/Project/Add", projectJson)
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

                // The language list is fetched whether or not the add succeeded.
                log.Debug("调用硬件模块获取语言列表");
                JArray languageJArray = null;
                ServerClient
                    .CreateRequest("/Hardware/GetLanguageList")
                    .Success(languageListObject =>
                    {
                        log.Debug("硬件模块成功获取语言列表");
                        languageJArray = languageListObject as JArray;
                    })
                    .Error(ex =>
                    {
                        log.Error(ex, "硬件模块未能成功获取语言列表");
                    })
                    .Request();

                // A failed fetch, a non-array result or an empty array all skip AddLanguageList.
                if (languageJArray != null && languageJArray.Count > 0)
                {
                    log.Debug("调用业务模块添加语言列表");
                    ServerClient
                        .CreateRequest("/Business/AddLanguageList", languageJArray)
                        .Success(_ =>
                        {
                            log.Debug("业务模块成功添加语言列表");
                        })
                        .Error(ex =>
                        {
                            log.Error(ex, "业务模块未能成功添加语言列表");
                        })
                        .Request();
                }
            }

            // Logged on every path, including ones where a request failed, because errors are only
            // logged.
            log.Debug("启动完成");
        }

        public void Shutdown()
        {
            log.Debug("关闭项目...");

            log.Debug("关闭完成");
        }
    }
}
