/*
 * On Startup, asks the event server for the existing project through /Project/Get. Only when none
 * comes back does it add a default project built from fixed literals through /Project/Add, then
 * fetch /Hardware/GetLanguageList and pass a non-empty result to /Business/AddLanguageList. Each
 * success callback stores its result in a local that is read right after Request(), so a result
 * only counts if the callback has run by then. Request failures are logged, not thrown. Shutdown
 * only logs.
 */
using System;
using Newtonsoft.Json.Linq;
using NLog;
using Mimevan.Tools;
using Mimevan.Tools.Config;
using Mimevan.Tools.Config.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.App;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;

namespace ValriNia.Service.Impl
{
    [AppServiceAttribute(Name = "DataLinkProjectService", Type = typeof(IDataLinkProjectService))]
    public class DataLinkProjectServiceImpl : IDataLinkProjectService
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient = null;

        public void Startup()
        {
            log.Debug("启动项目...");

            log.Debug("调用数据库模块获取项目");
            JToken projectJToken = null;
            ServerClient.CreateRequest("/Project/Get").Success(projectObject => {
                log.Debug("数据库模块成功获取项目");
                projectJToken = projectObject as JToken;
            }).Error((ex) => {
                log.Error(ex, "数据库模块未能成功获取项目");
            }).Request();
            // Null here covers no project, a failed request and a non-JToken response alike, since
            // only the success path assigns it. Each of these cases leads to creating a default
            // project.
            if (projectJToken == null)
            {
                log.Debug("调用数据库模块添加项目");
                String projectId = null;
                JToken pJToken = new JObject();
                pJToken["Company"] = "Sytavik";
                pJToken["Name"] = "ValriNia";
                pJToken["Version"] = "v0.1";
                pJToken["Description"] = "Sytavik Device Manager Framework Configuration.";
                ServerClient.CreateRequest("/Project/Add", pJToken).Success(projectIdObject => {
                    log.Debug("数据库模块成功添加项目");
                    projectId = projectIdObject as String;
                }).Error((ex) => {
                    log.Error(ex, "数据库模块未能成功添加项目");
                }).Request();

                log.Debug("调用硬件模块获取语言列表");
                JArray languageJArray = null;
                ServerClient.CreateRequest("/Hardware/GetLanguageList").Success(languageListObject => {
                    log.Debug("硬件模块成功获取语言列表");
                    languageJArray = languageListObject as JArray;
                }).Error((ex) => {
                    log.Error(ex, "硬件模块未能成功获取语言列表");
                }).Request();
                // Skips the business call when the language request failed, returned something
                // other than a JArray, or returned an empty array.
                if (languageJArray != null && languageJArray.Count > 0)
                {
                    log.Debug("调用业务模块添加语言列表");
                    ServerClient.CreateRequest("/Business/AddLanguageList", languageJArray).Success(_ => {
                        log.Debug("业务模块成功添加语言列表");
                    }).Error((ex) => {
                        log.Error(ex, "业务模块未能成功添加语言列表");
                    }).Request();
                }
            }

            log.Debug("启动完成");
        }

        public void Shutdown()
        {
            log.Debug("关闭项目...");

            log.Debug("关闭完成");
        }
    }
}
