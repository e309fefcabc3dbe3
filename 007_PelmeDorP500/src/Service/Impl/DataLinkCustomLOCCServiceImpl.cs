/*
 * Builds a custom channel controller from the config module's LOC template and hands it to the
 * service that writes it to disk. AddLOC fetches the template and stores the caller's Name under
 * the key LOCTypeName. When a ModuleList of channel group names is given, it fetches each group
 * from the hardware module, adds the group's DO, DI, AO and AI counts to the template's counts,
 * and lists the fetched groups with running order numbers. The result goes to LOCService.AddLOC;
 * nothing is passed on if the template cannot be fetched.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Collections.Generic;
using PelmeDor.P500.Service;

namespace PelmeDor.P500.Service.Impl
{
    /// <summary>
    /// 通道控制器业务服务数据链接服务
    /// </summary>
    [AppService(Name = "DataLinkCustomLOCCService", Type = typeof(IDataLinkCustomLOCCService))]

    public class DataLinkCustomLOCCServiceImpl : IDataLinkCustomLOCCService
    {
        /// <summary>
        /// 日志记录器
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 客户端服务数据链接服务
        /// </summary>

        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// 自定义通道控制器业务服务数据链接服务
        /// </summary>

        [AppResourceAttribute("DataLinkCustomLOCAService")]
        public IDataLinkCustomLOCAService LOCService;
        /// <summary>
        /// 添加自定义的通道控制器
        /// </summary>
        /// <param name="param">添加通道控制器参数</param>
        public void AddLOC(JToken param)
        {
            log.Debug("添加通道控制器...");
            string locName = param.Value<string>("Name");
            // A ModuleList that is absent or not a JSON array skips the merge entirely.
            JArray moduleArray = param["ModuleList"] as JArray;
            log.Debug("调用配置模块获取自定义通道控制器模板");
            JToken locJToken = null;
            // The template is captured in the Success callback and read after Request(); when no
            // callback sets it, it stays null and the method stops.
            ServerClient.CreateRequest("/Config/LOC/Custom/GetLOCTemplate", null).Success((object locObject) =>
            {
                log.Debug("配置模块成功获取自定义通道控制器模板");
                locJToken = locObject as JToken;
            }).Error(ex =>
            {
                log.Error(ex, "配置模块未能成功获取自定义通道控制器模板");
            }).Request();
            if (locJToken == null)
            {
                log.Error("无法获取自定义通道控制模板");
                return;
            }
            // The caller's Name is stored as LOCTypeName because DataLinkCustomLOCAServiceImpl,
            // registered as DataLinkCustomLOCAService, names the saved file from that key.
            locJToken["LOCTypeName"] = locName;
            //判断通道分组集合是否为空
            if (moduleArray != null)
            {
                if (moduleArray.Count > 0)
                {
                    List<string> moduleNames = null;
                    moduleNames = moduleArray.ToObject<List<string>>();
                    if (moduleNames != null)
                    {
                        if (moduleNames.Count > 0)
                        {
                            // The totals start from the template's own counts: a template with
                            // DICount 2 and groups with DI 8 and 8 ends with DICount 18.
                            int doCount = locJToken.Value<int>("DOCount");
                            int diCount = locJToken.Value<int>("DICount");
                            int aoCount = locJToken.Value<int>("AOCount");
                            int aiCount = locJToken.Value<int>("AICount");
                            int orderNumber = 0;
                            JArray newArray = new JArray();
                            foreach (string moduleName in moduleNames)
                            {
                                // Null or empty names are skipped without a request.
                                if (moduleName != null)
                                {
                                    if (moduleName.Length > 0)
                                    {
                                        log.Debug("调用硬件模块获取通道分组");
                                        JToken moduleJToken = null;
                                        ServerClient.CreateRequest("/Hardware/ChannelGroup/GetGroup", moduleName).Success((object moduleObject) =>
                                        {
                                            log.Debug("硬件模块成功获取通道分组");
                                            moduleJToken = moduleObject as JToken;
                                        }).Error(ex =>
                                        {
                                            log.Error(ex, "硬件模块未能成功获取通道分组");
                                        }).Request();
                                        // A failed fetch, or a response that is not a JToken, adds
                                        // nothing and uses no order number, so order numbers run
                                        // from 0 over the fetched groups only.
                                        if (moduleJToken != null)
                                        {
                                            int moduleDOCount = moduleJToken.Value<int>("DOCount");
                                            int moduleDICount = moduleJToken.Value<int>("DICount");
                                            int moduleAOCount = moduleJToken.Value<int>("AOCount");
                                            int moduleAICount = moduleJToken.Value<int>("AICount");
                                            doCount += moduleDOCount;
                                            diCount += moduleDICount;
                                            aoCount += moduleAOCount;
                                            aiCount += moduleAICount;
                                            moduleJToken["OrderNumber"] = orderNumber;
                                            orderNumber++;
                                            newArray.Add(moduleJToken);
                                        }
                                    }
                                }
                            }
                            locJToken["DOCount"] = doCount;
                            locJToken["DICount"] = diCount;
                            locJToken["AOCount"] = aoCount;
                            locJToken["AICount"] = aiCount;
                            // If no group was fetched, the template's own ModuleList stays; the
                            // counts are still written back, unchanged.
                            if (newArray.Count > 0)
                            {
                                locJToken["ModuleList"] = newArray;
                            }
                        }
                    }
                }
            }
            // This also runs when no ModuleList was given, so the template is written with only
            // its name set.
            LOCService.AddLOC(locJToken);
            log.Debug("添加完成");
        }
    }
}
