/*
 * Builds a custom LOC definition from a Name and a list of module names and passes it to the
 * injected LOC service's UpdateLOC. It fetches the LOC template over the event client, then
 * fetches each module's channel group. Each group's DO, DI, AO and AI counts are added onto the
 * template's counts, the groups are numbered in order, and they are attached as ModuleList. If the
 * template cannot be obtained, UpdateLOC is not called at all.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Collections.Generic;
using PelmeDor.P500.Service;

namespace PelmeDor.P500.Service.Impl
{
    /// <summary>
    /// 自定义通道控制器结果传递服务实现
    /// </summary>
    [AppService(Name = "TransportCustomLOCService", Type = typeof(ITransportCustomLOCService))]
    public class TransportCustomLOCServiceImpl : ITransportCustomLOCService
    {
        [AppResource]
        public IEventServerClient ServerClient;

        [AppResource("TransportCustomLOCAService")]
        public ITransportCustomLOCAService LOCService;

        private static Logger log = LogManager.GetCurrentClassLogger();

        public void UpdateLOC(JToken param)
        {
            log.Debug("修改通道控制器...");
            var locName = param.Value<string>("Name");
            var moduleArray = param["ModuleList"] as JArray;
            log.Debug("调用配置模块获取自定义通道控制器模板");
            // Only the Success callback fills this. It stays null on Error, or when the response
            // is not a JToken, and the check after Request() covers both cases.
            JToken locJToken = null;
            ServerClient.CreateRequest("/Config/LOC/Custom/GetLOCTemplate", null)
                .Success(locObject =>
                {
                    log.Debug("配置模块成功获取自定义通道控制器模板");
                    locJToken = locObject as JToken;
                })
                .Error(ex =>
                {
                    log.Error(ex, "配置模块未能成功获取自定义通道控制器模板");
                })
                .Request();
            if (locJToken == null)
            {
                log.Error("无法获取自定义通道控制模板");
            }
            else
            {
                // The caller's Name replaces the template's LOCTypeName before any module data is
                // merged.
                locJToken["LOCTypeName"] = locName;
                if (moduleArray != null && moduleArray.Count > 0)
                {
                    List<string> moduleNames = null;
                    moduleNames = moduleArray.ToObject<List<string>>();
                    if (moduleNames != null && moduleNames.Count > 0)
                    {
                        // Counts start from the template's values; a missing key reads as 0.
                        var DOCount = locJToken.Value<int>("DOCount");
                        var DICount = locJToken.Value<int>("DICount");
                        var AOCount = locJToken.Value<int>("AOCount");
                        var AICount = locJToken.Value<int>("AICount");
                        // ord rises only for groups actually fetched, so order numbers stay
                        // contiguous even when a module lookup fails or a name is empty.
                        int ord = 0;
                        var groupList = new JArray();
                        foreach (var moduleName in moduleNames)
                        {
                            if (!string.IsNullOrEmpty(moduleName))
                            {
                                log.Debug("调用硬件模块获取通道分组");
                                JToken moduleJToken = null;
                                ServerClient.CreateRequest("/Hardware/ChannelGroup/GetGroup", moduleName)
                                    .Success(moduleObject =>
                                    {
                                        log.Debug("硬件模块成功获取通道分组");
                                        moduleJToken = moduleObject as JToken;
                                    })
                                     .Error(ex =>
                                     {
                                         log.Error(ex, "硬件模块未能成功获取通道分组");
                                     })
                                     .Request();
                                if (moduleJToken != null)
                                {
                                    var grDOCount = moduleJToken.Value<int>("DOCount");
                                    var grDICount = moduleJToken.Value<int>("DICount");
                                    var grAOCount = moduleJToken.Value<int>("AOCount");
                                    var grAICount = moduleJToken.Value<int>("AICount");
                                    // Example: template DOCount 4 plus modules A (DO 8) and B (DO
                                    // 16) gives DOCount 28, with A numbered 0 and B numbered 1.
                                    DOCount += grDOCount;
                                    DICount += grDICount;
                                    AOCount += grAOCount;
                                    AICount += grAICount;
                                    moduleJToken["OrderNumber"] = ord;
                                    ord++;
                                    groupList.Add(moduleJToken);
                                }
                            }
                        }
                        locJToken["DOCount"] = DOCount;
                        locJToken["DICount"] = DICount;
                        locJToken["AOCount"] = AOCount;
                        locJToken["AICount"] = AICount;
                        // If no group was fetched, the template's own ModuleList, if any, is kept,
                        // while the counts are still written back.
                        if (groupList.Count > 0)
                            locJToken["ModuleList"] = groupList;
                    }
                }

                // This is reached with the template even when ModuleList was absent or empty, so
                // the update then carries the template counts with only the name changed.
                LOCService.UpdateLOC(locJToken);
            }
            log.Debug("修改完成");
        }
    }
}
