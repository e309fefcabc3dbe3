/*
 * Builds a project's list of fixed PROFINET modules through a chain of four services. The D
 * service asks the event server for the project's GSD module references and passes each one to the
 * C service. C fetches the referenced GSD module and its slot list, has B expand the module once,
 * and copies the result for every slot. B has A copy the record, set TGSDId from its Id and mark
 * it IsFixed, then gives that copy to the data link module A service to attach hub and sub-module
 * data. The list methods return null rather than an empty array.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Linq;

namespace PelmeDor.Common.Service.Impl
{
    /// <summary>
    /// PROFINET数据链路固定模块A硬件服务实现
    /// </summary>
    [AppService(Name = "DataLinkProfiNetFixedModuleAHardwareService", Type = typeof(IDataLinkProfiNetFixedModuleAHardwareService))]
    public class DataLinkProfiNetFixedModuleAHardwareServiceImpl: IDataLinkProfiNetFixedModuleAHardwareService
    {
        /// <summary>
        /// 日志
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();

        #region 公有方法
        /// <summary>
        /// 业务：获取固定模块
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        public JToken GetModule(JToken param)
        {
            log.Debug("获取PROFINET固定模块...");
            // Id is read from the input before cloning and copied into TGSDId, so the result
            // refers to its own source record; if Id is missing, TGSDId holds a null value.
            string parentId = param.Value<string>("Id");
            // Fields are set on a deep copy, so the caller's token keeps its original fields;
            // IsFixed true is the one mark that separates this result from the used module A
            // result.
            JToken parentJToken = param.DeepClone();
            parentJToken["TGSDId"] = parentId;
            parentJToken["IsFixed"] = true;

            log.Debug("获取完成");

            return parentJToken;
        }
        #endregion
    }

    /// <summary>
    /// PROFINET数据链路固定模块B硬件服务实现
    /// </summary>
    [AppService(Name = "DataLinkProfiNetFixedModuleBHardwareService", Type = typeof(IDataLinkProfiNetFixedModuleBHardwareService))]
    public class DataLinkProfiNetFixedModuleBHardwareServiceImpl: IDataLinkProfiNetFixedModuleBHardwareService
    {
        /// <summary>
        /// 日志
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();

        #region 依赖注入

        /// <summary>
        /// PROFINET数据链路模块A硬件服务
        /// </summary>
        [AppResource(DataLinkProfiNetModuleAHardwareService.NAME)]
        public IDataLinkProfiNetModuleAHardwareService ModuleService;

        /// <summary>
        /// PROFINET数据链路固定模块A硬件服务
        /// </summary>
        [AppResource(DataLinkProfiNetFixedModuleAHardwareService.NAME)]
        public IDataLinkProfiNetFixedModuleAHardwareService FixedModuleService;
        #endregion

        #region 公有方法
        /// <summary>
        /// 业务：获取固定模块
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        public JToken GetModule(JToken param)
        {
            log.Debug("获取PROFINET固定模块...");
            // Stays null, and null is returned, when the marking step gives no token.
            JToken parentJToken = null;

            // Marking comes first, so the token that the module A service expands already carries
            // TGSDId and IsFixed, and these fields survive into its copy.
            JToken fixedModuleJToken = FixedModuleService.GetModule(param);
            if (fixedModuleJToken != null)
            {
                parentJToken = ModuleService.GetModule(fixedModuleJToken);
            }

            log.Debug("获取完成");

            return parentJToken;
        }
        #endregion
    }

    /// <summary>
    /// PROFINET数据链路固定模块C硬件服务实现
    /// </summary>
    [AppService(Name = "DataLinkProfiNetFixedModuleCHardwareService", Type = typeof(IDataLinkProfiNetFixedModuleCHardwareService))]
    public class DataLinkProfiNetFixedModuleCHardwareServiceImpl: IDataLinkProfiNetFixedModuleCHardwareService
    {
        /// <summary>
        /// 日志
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();

        #region 依赖注入

        /// <summary>
        /// 客户端事件服务器
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// PROFINET数据链路固定模块B硬件服务
        /// </summary>
        [AppResource(DataLinkProfiNetFixedModuleBHardwareService.NAME)]
        public IDataLinkProfiNetFixedModuleBHardwareService ModuleService;
        #endregion

        #region 公有方法

        /// <summary>
        /// 业务：根据引用获取GSD固定子模块
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        public JArray GetModuleListByReference(JToken param)
        {
            log.Debug("获取项目的GSD固定子模块列表...");
            JArray parentJArray = null;

            // The loop body runs once; each break jumps to the common end with parentJArray still
            // null, so the method has a single exit and a single closing log line.
            do
            {
                // A reference without a FixedInSlots value names no slots, so no fixed module is
                // built for it and null is returned.
                string fixedInSlots = param.Value<string>("FixedInSlots");
                if (string.IsNullOrEmpty(fixedInSlots))
                {
                    break;
                }
                string fileId = param.Value<string>("FileId");
                string itemTargetIdInModule = param.Value<string>("ModuleItemTarget");

                log.Debug("调用数据库模块获取项目的GSD模块");
                JToken moduleJToken = null;
                // The GSD module is looked up by the file it belongs to, with FileId sent as
                // ParentId, and by ModuleItemTarget sent as GSDId.
                JToken moduleJObject = new JObject();
                moduleJObject["ParentId"] = fileId;
                moduleJObject["GSDId"] = itemTargetIdInModule;
                ServerClient.CreateRequest("/Project/GSD/GetModuleByGSDId",
                moduleJObject)
                .Success(moduleObject => {
                    log.Debug("数据库模块成功获取项目的GSD模块");
                    moduleJToken = moduleObject as JToken;
                })
                .Error(ex => {
                    log.Error(ex, "数据库模块未能成功获取项目的GSD模块");
                }).Request();
                // Null here covers both a failed request, whose Error callback only logs, and a
                // reply that is not a JToken.
                if (moduleJToken == null)
                {
                    break;
                }

                log.Debug("调用配置模块获取GSD槽号列表");
                JArray slotJArray = null;
                // The raw FixedInSlots string is sent unchanged; the reply must be a JArray whose
                // items carry a Name field.
                ServerClient.CreateRequest("/Config/Project/GSD/GetSlotList",
                fixedInSlots)
                .Success(slotListObject => {
                    log.Debug("配置模块成功获取GSD槽号列表");
                    slotJArray = slotListObject as JArray;
                })
                .Error(ex => {
                    log.Error(ex, "配置模块未能成功获取GSD槽号列表");
                }).Request();
                if (slotJArray == null)
                {
                    break;
                }
                // An empty slot list ends the work as well, since there would be no positions to
                // place the module in.
                if (slotJArray.Count < 1)
                {
                    break;
                }

                // The module is expanded only once, before the loop, and then cloned for each
                // slot, so two slots give two copies that differ only in PositionName.
                JToken fixedModuleJToken = ModuleService.GetModule(moduleJToken);
                if(fixedModuleJToken == null)
                {
                    break;
                }
                parentJArray = new JArray();
                // A slot without a Name gives a copy whose PositionName holds a null value.
                foreach(JToken slotJToken in slotJArray)
                {
                    string slotName = slotJToken.Value<string>("Name");
                    JToken parentJToken = fixedModuleJToken.DeepClone();
                    parentJToken["PositionName"] = slotName;
                    parentJArray.Add(parentJToken);
                }
            } while (false);

            log.Debug("获取完成");

            // An empty result is reported as null, the same convention the D service tests for.
            if (parentJArray != null && parentJArray.Count>0)
            {
                return parentJArray;
            }
            return null;
        }
        #endregion
    }

    /// <summary>
    /// PROFINET数据链路固定模块D硬件服务实现
    /// </summary>
    [AppService(Name = "DataLinkProfiNetFixedModuleDHardwareService", Type = typeof(IDataLinkProfiNetFixedModuleDHardwareService))]
    public class DataLinkProfiNetFixedModuleDHardwareServiceImpl: IDataLinkProfiNetFixedModuleDHardwareService
    {
        /// <summary>
        /// 日志
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();

        #region 依赖注入

        /// <summary>
        /// 客户端事件服务器
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// PROFINET数据链路固定模块C硬件服务
        /// </summary>
        [AppResource(DataLinkProfiNetFixedModuleCHardwareService.NAME)]
        public IDataLinkProfiNetFixedModuleCHardwareService ModuleService;
        #endregion

        #region 公有方法

        /// <summary>
        /// 业务：获取PROFINET固定模块列表
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        public JArray GetModuleList(string param)
        {
            log.Debug("获取PROFINET固定模块列表...");
            JArray parentJArray = null;

            do
            {
                log.Debug("调用数据库模块获取项目的GSD模块引用列表");
                JArray referenceJArray = null;
                // param is sent unchanged as the request body.
                ServerClient.CreateRequest("/Project/GSD/Module/GetReferenceList", param)
                .Success(referenceListObject => {
                    log.Debug("数据库模块成功获取项目的GSD模块引用列表");
                    referenceJArray = referenceListObject as JArray;
                })
                .Error(ex => {
                    log.Error(ex, "数据库模块未能成功获取项目的GSD模块引用列表");
                }).Request();
                // A failed request or a reply that is not a JArray leaves referenceJArray null.
                if (referenceJArray == null)
                {
                    break;
                }
                if (referenceJArray.Count < 1)
                {
                    break;
                }
                parentJArray = new JArray();
                // A reference that yields null or no modules is skipped, so one bad reference does
                // not stop the others from being added.
                foreach (JToken referenceJToken in referenceJArray)
                {
                    JArray subParentJArray = ModuleService.GetModuleListByReference(referenceJToken);
                    if (subParentJArray == null)
                    {
                        continue;
                    }
                    if (subParentJArray.Count < 1)
                    {
                        continue;
                    }
                    foreach(JToken subParentJToken in subParentJArray)
                    {
                        // Each entry is deep-copied, so the new array holds its own tokens rather
                        // than ones shared with the per-reference array.
                        JToken parentJToken = subParentJToken.DeepClone();
                        parentJArray.Add(parentJToken);
                    }
                }
            } while (false);

            log.Debug("获取完成");

            // If every reference was skipped, the empty array becomes null.
            if (parentJArray != null && parentJArray.Count > 0)
            {
                return parentJArray;
            }
            return null;
        }
        #endregion
    }
}
