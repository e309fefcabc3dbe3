/*
 * Builds the list of port submodules that a submodule reference list points to. For each reference
 * with a non-empty AllowedInSubSlots, its FileId and SubModuleItemTarget become ParentId and GSDId
 * for the lookup. The view that is found is then tagged with the allowed subslots. Skipped or
 * unresolved references are left out, and if nothing remains the method returns null instead of an
 * empty array.
 */
using Mimevan.Tools.App.Local;
using Newtonsoft.Json.Linq;
using System;
using NLog;
using Mimevan.Tools.Bus.Local;

namespace PelmeDor.Common.GSD.Project.Service.Impl
{
    [AppService(Name = "Project.TransportGSDPortSubModuleDService", Type = typeof(ITransportGSDPortSubModuleDService))]
    public class TransportGSDPortSubModuleDServiceImpl : ITransportGSDPortSubModuleDService
    {
        // 日志文件
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource("Project.TransportGSDSubModuleReferenceService")]
        public ITransportGSDSubModuleReferenceService ReferenceService;

        [AppResource("Project.TransportGSDPortSubModuleCService")]
        public ITransportGSDPortSubModuleCService ModuleService;

        /// <summary>
        /// 通过引用获取项目的GSD端口子模块列表
        /// </summary>
        /// <param name="param"></param>
        public JArray GetModuleListByReference(string param)
        {
            log.Debug("获取项目的GSD端口子模块列表...");

            JArray resultJArray = null;

            // 获取引用列表
            JArray referenceJArray = this.ReferenceService.GetReferenceList(param);

            if (referenceJArray != null && referenceJArray.Count > 0)
            {
                resultJArray = new JArray();

                foreach (JToken referenceJToken in referenceJArray)
                {
                    string fileId = referenceJToken.Value<string>("FileId");
                    // SubModuleItemTarget holds the GSD id of the referenced submodule.
                    string gsdId = referenceJToken.Value<string>("SubModuleItemTarget");
                    string allowedInSubSlots = referenceJToken.Value<string>("AllowedInSubSlots");

                    // 没有扩展插槽的直接跳过
                    if (string.IsNullOrEmpty(allowedInSubSlots))
                    {
                        continue;
                    }

                    // 创建参数
                    JToken param1JToken = new JObject();

                    param1JToken["ParentId"] = fileId;
                    param1JToken["GSDId"] = gsdId;

                    // 根据GSD的ID获取值对象
                    JToken moduleJToken = this.ModuleService.GetModuleByGSDId(param1JToken);

                    // The lookup service has already logged its own error for a missing record, so
                    // here the reference is simply skipped.
                    if (moduleJToken == null)
                    {
                        continue;
                    }

                    // The subslot string is copied unchanged from the reference onto the view.
                    moduleJToken["AllowedInSubSlots"] = allowedInSubSlots;

                    // 加入结果集
                    resultJArray.Add(moduleJToken);
                }
            }

            log.Debug("获取完成");

            return resultJArray != null && resultJArray.Count > 0 ? resultJArray : null;
        }
    }
}
