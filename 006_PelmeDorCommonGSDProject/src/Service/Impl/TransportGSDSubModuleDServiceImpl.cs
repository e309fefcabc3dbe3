/*
 * Collects the GSD sub-modules that a file allows to be plugged in. GetModuleListByReference gets
 * the sub-module references for a file Id and keeps those that name allowed sub-slots. It resolves
 * each one through the C sub-module service by its FileId and SubModuleItemTarget, and tags the
 * resolved module with its AllowedInSubSlots string. When nothing qualifies it returns null, never
 * an empty array.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;

namespace PelmeDor.Common.GSD.Project.Service.Impl
{
    /// <summary>
    /// 运输GSD子模块服务实现类D
    /// </summary>
    [AppService(Name = "Project.TransportGSDSubModuleDService",
        Type = typeof(ITransportGSDSubModuleDService))]
    public class TransportGSDSubModuleDServiceImpl : ITransportGSDSubModuleDService
    {
        /// <summary>
        /// 全局日志
        /// </summary>
        static private Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 运输GSD子模块引用服务
        /// </summary>
        [AppResource("Project.TransportGSDSubModuleReferenceService")]
        public ITransportGSDSubModuleReferenceService ReferenceService;

        /// <summary>
        /// 运输GSD子模块服务C
        /// </summary>
        [AppResource("Project.TransportGSDSubModuleCService")]
        public ITransportGSDSubModuleCService ModuleService;

        /// <summary>
        /// 根据文件唯一标识获取项目的GSD子模块列表
        /// </summary>
        /// <param name="param">文件唯一标识</param>
        /// <returns>模块列表JArray(get转换)</returns>
        /// <exception cref="ArgumentException">参数错误异常</exception>
        /// <exception cref="InvalidDataException">数据无效异常</exception>
        /// <exception cref="TimeoutException">访问超时异常</exception>
        /// <exception cref="InvalidOperationException">调用失败异常</exception>
        public JArray GetModuleListByReference(string param)
        {
            log.Debug("获取项目的GSD子模块列表...");

            // 结果变量
            JArray result = null;
            // 获取引用子模块JArray
            JArray referenceJArray = ReferenceService.GetReferenceList(param);
            // With no references, result stays null and the method returns null below. Each
            // reference's FileId, not the param passed in, becomes the ParentId of its lookup.
            if (referenceJArray != null && referenceJArray.Count > 0)
            {
                result = new JArray();
                foreach (JToken referenceJToken in referenceJArray)
                {
                    #region 获取参数依据
                    // 获取GSD文件引用唯一标识
                    string id = referenceJToken.Value<string>("FileId");
                    // 获取子模块项目标
                    string gsdId = referenceJToken.Value<string>("SubModuleItemTarget");
                    // 获取插槽上允许使用的子模块项
                    string allowedInSubSlots = referenceJToken.Value<string>("AllowedInSubSlots");
                    // References with a null or empty AllowedInSubSlots are dropped before any
                    // lookup.
                    if (string.IsNullOrEmpty(allowedInSubSlots))
                    {
                        // 插槽上允许使用的子模块项不存在，结束本次循环
                        continue;
                    }
                    #endregion

                    #region 获取可插入的子模块列表
                    // 创建获取GSD子模块参数
                    JToken moduleParam = new JObject();
                    // 获取父节点Id
                    moduleParam["ParentId"] = id;
                    // 添加模块Id
                    moduleParam["GSDId"] = gsdId;

                    // 获取GSD子模块
                    JToken subModuleJToken = ModuleService.GetModuleByGSDId(moduleParam);
                    // Unresolved targets are skipped, so the result can be shorter than the
                    // reference list. Take three references: one has no AllowedInSubSlots and
                    // one's module lookup returns null. The result then holds one module.
                    if (subModuleJToken == null)
                    {
                        continue;
                    }

                    // 添加插槽上允许使用的子模块项
                    subModuleJToken["AllowedInSubSlots"] = allowedInSubSlots;

                    // AllowedInSubSlots has just been written onto the token returned by the C
                    // service before that token is added.
                    result.Add(subModuleJToken);
                    #endregion
                }
            }

            log.Debug("获取完成");
            // An array that ended up empty becomes null. Callers see the same value when there are
            // no references and when every reference was skipped.
            if (result != null && result.Count > 0)
            {
                return result;
            }
            return null;
        }
    }
}
