/*
 * Assembles the project GSD modules that a reference list points to. Each reference supplies a
 * file id, the GSD id of its target module and its allowed slots. References with no allowed slots
 * are skipped. The others are looked up through the module service, and each found module is
 * tagged with its slots. An empty result is returned as null rather than as an empty array.
 */
using Mimevan.Tools.App.Local;
using Newtonsoft.Json.Linq;
using System;
using NLog;
using Mimevan.Tools.Bus.Local;

namespace PelmeDor.Common.GSD.Project.Service.Impl
{
    [AppService(Name = "Project.TransportGSDModuleDService", Type = typeof(ITransportGSDModuleDService))]
    public class TransportGSDModuleDServiceImpl : ITransportGSDModuleDService
    {
        // 日志文件
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource("Project.TransportGSDModuleReferenceService")]
        public ITransportGSDModuleReferenceService ReferenceService;

        [AppResource("Project.TransportGSDModuleCService")]
        public ITransportGSDModuleCService ModuleService;

        /// <summary>
        /// 通过引用获取项目的GSD模块列表
        /// </summary>
        /// <param name="param"></param>
        public JArray GetModuleListByReference(string param)
        {
            log.Debug("获取项目的GSD模块列表...");

            JArray resultJArray = null;

            // 获取引用列表
            JArray referenceJArray = this.ReferenceService.GetReferenceList(param);

            if (referenceJArray != null && referenceJArray.Count > 0)
            {
                resultJArray = new JArray();

                foreach (JToken referenceJToken in referenceJArray)
                {
                    // ModuleItemTarget holds the GSD id of the referenced module, and FileId
                    // becomes the ParentId of the lookup.
                    string fileId = referenceJToken.Value<string>("FileId");
                    string gsdId = referenceJToken.Value<string>("ModuleItemTarget");
                    string allowedInSlots = referenceJToken.Value<string>("AllowedInSlots");

                    // 没有扩展插槽的直接跳过
                    if (string.IsNullOrEmpty(allowedInSlots))
                    {
                        continue;
                    }

                    // 创建参数
                    JToken param1JToken = new JObject();

                    param1JToken["ParentId"] = fileId;
                    param1JToken["GSDId"] = gsdId;

                    // 根据GSD的ID获取值对象
                    JToken moduleJToken = this.ModuleService.GetModuleByGSDId(param1JToken);

                    // A reference whose module cannot be found is dropped from the result without
                    // any message here.
                    if (moduleJToken == null)
                    {
                        continue;
                    }

                    // The allowed-slot string is copied unchanged from the reference onto the
                    // returned module view.
                    moduleJToken["AllowedInSlots"] = allowedInSlots;

                    // 加入结果集
                    resultJArray.Add(moduleJToken);
                }
            }

            log.Debug("获取完成");

            // If every reference is skipped, the result is null, the same as when there are no
            // references at all.
            return resultJArray != null && resultJArray.Count > 0 ? resultJArray : null;
        }
    }
}
