/*
 * Builds a new custom controller device from a template and passes it on to be added. AddCPU
 * fetches the CPU template from the config module and stamps the requested Name on it. When a
 * ModuleList of channel group names is given, it fetches each group from the hardware module for
 * every LOC entry in the template's LOCList. It adds each group's DO, DI, AO and AI counts to that
 * LOC and attaches the fetched groups in order. The finished template goes to CPUService.AddCPU;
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
    /// 自定义控制器设备业务服务数据链接服务
    /// </summary>
    [AppService(Name = "DataLinkCustomCPUCService", Type = typeof(IDataLinkCustomCPUCService))]

    public class DataLinkCustomCPUCServiceImpl : IDataLinkCustomCPUCService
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
        /// 自定义控制器设备业务服务数据传输服务
        /// </summary>

        [AppResourceAttribute("DataLinkCustomCPUAService")]
        public IDataLinkCustomCPUAService CPUService;
        /// <summary>
        /// 添加自定义的控制器设备
        /// </summary>
        /// <param name="param">添加控制器设备参数</param>
        public void AddCPU(JToken param)
        {
            log.Debug("添加控制器设备...");

            string cpuName = param.Value<string>("Name");
            // A ModuleList that is missing or not a JSON array leaves the template's LOC entries
            // untouched.
            JArray moduleArray = param["ModuleList"] as JArray;

            log.Debug("调用配置模块获取自定义控制器设备模板");
            JToken cpuJToken = null;

            // The template is captured by the Success callback and read right after Request(); if
            // no callback has set it, it stays null and the method stops below.
            ServerClient.CreateRequest("/Config/CPU/Custom/GetCPUTemplate", null)
                .Success(cpuObject =>
                {
                    log.Debug("配置模块成功获取自定义控制器设备模板");
                    cpuJToken = cpuObject as JToken;
                }).Error(ex =>
                {
                    log.Error(ex, "配置模块未能成功获取自定义控制器设备模板");
                }).Request();

            if (cpuJToken == null)
            {
                log.Error("无法获取自定义通道控制模板");
                return;
            }

            // Apart from this Name and the module merge below, the device content comes from the
            // template, not from the caller.
            cpuJToken["Name"] = cpuName;

            //判断通道分组集合是否为空
            if (moduleArray != null && moduleArray.Count > 0)
            {
                var moduleNames = moduleArray.ToObject<List<string>>();
                if (moduleNames != null && moduleNames.Count > 0)
                {
                    //如果有LOC集合
                    JArray locArray = cpuJToken["LOCList"] as JArray;
                    // With no LOCList, or an empty one, the module names have no effect and the
                    // template goes on with only its name changed.
                    if (locArray != null && locArray.Count > 0)
                    {
                        foreach (JToken locJToken in locArray)
                        {
                            // Each LOC starts from its own template counts, so the totals are
                            // template plus groups: a LOC with DOCount 4 and groups giving DO 8
                            // and 16 ends with 28.
                            int doCount = locJToken.Value<int>("DOCount");
                            int diCount = locJToken.Value<int>("DICount");
                            int aoCount = locJToken.Value<int>("AOCount");
                            int aiCount = locJToken.Value<int>("AICount");
                            int orderNumber = 0;
                            JArray newArray = new JArray();

                            // The groups are requested again for every LOC, so n LOC entries and m
                            // names make n × m hardware requests.
                            foreach (string moduleName in moduleNames)
                            {
                                if (moduleName != null && moduleName.Length > 0)
                                {
                                    log.Debug("调用硬件模块获取通道分组");
                                    JToken moduleJToken = null;

                                    ServerClient.CreateRequest("/Hardware/ChannelGroup/GetGroup", moduleName)
                                        .Success(moduleObject =>
                                        {
                                            log.Debug("硬件模块成功获取通道分组");
                                            moduleJToken = moduleObject as JToken;
                                        }).Error(ex =>
                                        {
                                            log.Error(ex, "硬件模块未能成功获取通道分组");
                                        }).Request();

                                    // A group that cannot be fetched, or whose response is not a
                                    // JToken, is skipped: it adds nothing to the counts and takes
                                    // no order number.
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

                                        // OrderNumber counts only fetched groups, so if the first
                                        // of two names fails, the second group gets 0.
                                        moduleJToken["OrderNumber"] = orderNumber;
                                        orderNumber++;

                                        newArray.Add(moduleJToken);
                                    }
                                }
                            }

                            locJToken["DOCount"] = doCount;
                            locJToken["DICount"] = diCount;
                            locJToken["AOCount"] = aoCount;
                            locJToken["AICount"] = aiCount;

                            // When no group was fetched, the template's own ModuleList stays as it
                            // was, while the counts are still written back.
                            if (newArray.Count > 0)
                            {
                                locJToken["ModuleList"] = newArray;
                            }
                        }
                    }
                }
            }

            CPUService.AddCPU(cpuJToken);
            log.Debug("添加完成");
        }
    }
}
