/*
 * Manages the DP configuration attached to a CM720 device by passing JSON data between callers,
 * the event-server client and the data-link DP configuration service. Each public method reads its
 * fields from a JToken, looks up the device's current config or a template through ServerClient,
 * and hands the actual add, delete or flush to DPConfigService. Removing a config, in both the
 * delete and the update paths, is always followed by two /TMMM/ClearGroup requests: first for the
 * IM block id, then for the QM block id. Errors reported by these server requests are only logged,
 * and the methods then carry on with a null result, a false return or no action.
 */
using Mimevan.Tools;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.Service;
using System;
using NLog;

namespace PelmeDor.P700.Service.Impl
{
    /// <summary>
    /// The attribute names this class CM720DPConfigService and gives ICM720DPConfigService as its
    /// service type.
    /// </summary>
    [AppService(Name = "CM720DPConfigService", Type = typeof(ICM720DPConfigService))]
    public class CM720DPConfigServiceImpl : ICM720DPConfigService
    {
        /// <summary>
        /// One static NLog logger for the class, named after it by GetCurrentClassLogger.
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Nothing in this class assigns this field; it carries the AppResource attribute and must
        /// be set before any method is called, since every method sends requests through it.
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// The resource is requested by the explicit name DataLinkDPConfigService; every add,
        /// delete and flush of the stored configuration is delegated here, and this class never
        /// assigns it.
        /// </summary>
        [AppResource("DataLinkDPConfigService")]
        public IDataLinkDPConfigService DPConfigService;

        /// <summary>
        /// Creates the device's DP configuration by copying a template and returns the new config
        /// id, or null when no template was obtained. The template is chosen by ConfigTemplateId
        /// when that is a non-empty string, and otherwise by ConfigTemplateName; when both are
        /// missing or empty, no request is sent. For example, {ConfigTemplateId: "",
        /// ConfigTemplateName: "a"} skips the id branch because Length is 0 and looks up the
        /// template by file name.
        /// </summary>
        public string AddConfig(JToken param)
        {
            log.Debug("添加CM720从站设备的DP配置...");

            // 取父级Id，父级为从站设备
            string parentId = param.Value<string>("ParentId");

            // 取CM720的Id
            string deviceId = param.Value<string>("DeviceId");

            // 取父级输入数据块Id
            string parentIMBlockId = param.Value<string>("ParentIMBlockId");

            // 取父级输出数据块Id
            string parentQMBlockId = param.Value<string>("ParentQMBlockId");

            // 取父级输入数据块组名 
            string parentGGroupName = param.Value<string>("ParentGGroupName");

            // 取父级输出数据块组名 
            string parentGVariableName = param.Value<string>("ParentGVariableName");

            // 取父级描述
            string parentDescription = param.Value<string>("ParentDescription");

            // 取父级配置模板Id
            string configTemplateId = param.Value<string>("ConfigTemplateId");

            // 取父级配置名
            string configTemplateName = param.Value<string>("ConfigTemplateName");

            // 获取数据模板
            log.Debug("调用数据库模块获取DP配置模板");
            // Stays null unless a Success callback stores a JToken in it; a server error, or a
            // result that is not a JToken (the as cast yields null), leaves it null, so the copy
            // step below is skipped.
            JToken configTemplateJToken = null;

            if (configTemplateId != null && configTemplateId.Length > 0)
            {
                // 传入Id，优先按Id获取模板
                ServerClient.CreateRequest("/DP/Template/GetConfig", configTemplateId)
                    .Success(configTemplateObject =>
                    {
                        log.Debug("数据库模块成功获取DP配置模板");
                        configTemplateJToken = configTemplateObject as JToken;
                    })
                    .Error(ex =>
                    {
                        log.Error(ex, "数据库模块未能成功获取DP配置模板");
                    })
                    .Request();
            }
            else if (configTemplateName != null && configTemplateName.Length > 0)
            {
                // 没有传Id，才用文件名查找配置模板
                JToken param1 = new JObject();
                // The file-name lookup is scoped by the caller's ParentId, while the id lookup
                // sends only the id string.
                param1["ParentId"] = parentId;
                param1["TargeFileName"] = configTemplateName;
                ServerClient.CreateRequest("/DP/Template/GetConfigByFileName", param1)
                    .Success(configTemplateObject =>
                    {
                        log.Debug("数据库模块成功获取DP配置模板");
                        configTemplateJToken = configTemplateObject as JToken;
                    })
                    .Error(ex =>
                    {
                        log.Error(ex, "数据库模块未能成功获取DP配置模板");
                    })
                    .Request();
            }

            string configId = null;
            // Only the template JToken comes from the lookup; the new config's fields come from
            // the caller's parent data, with ParentId replaced by the device id.
            if (configTemplateJToken != null)
            {
                // 复制配置模板
                JToken param1 = new JObject();
                param1["ParentId"] = deviceId;  // 父级配置为此配置
                param1["ParentIMBlockId"] = parentIMBlockId;
                param1["ParentQMBlockId"] = parentQMBlockId;
                param1["ParentGGroupName"] = parentGGroupName;
                param1["ParentGVariableName"] = parentGVariableName;
                param1["ParentDescription"] = parentDescription;

                // DPConfigService builds the new config from the template and the parent fields,
                // and its returned id becomes this method's result.
                configId = DPConfigService.AddConfig(param1, configTemplateJToken);
            }

            log.Debug("添加完成");
            return configId;
        }

        /// <summary>
        /// Brings the device's config in line with ConfigTemplateId. It returns true when a config
        /// was replaced, added or deleted, and false when nothing changed or a lookup failed. The
        /// outcome depends on the old config and the new template: with both present and different
        /// template ids, the config is replaced; with the same id, it returns false; with only the
        /// old config, it deletes; with only the template, it adds; with neither, it returns false.
        /// An empty or missing ConfigTemplateId sends no template request, so any existing config
        /// is then deleted.
        /// </summary>
        public bool UpdateConfig(JToken param)
        {

            log.Debug("修改CM720的DP配置...");

            // Starts true and is set to false only by the two no-change branches; ClearGroup
            // errors are only logged and do not change it.
            bool ret = true;

            // 和父级的关系都是一致的
            // 取父级Id
            string parentId = param.Value<string>("ParentId");

            // 取CM720的Id
            string deviceId = param.Value<string>("DeviceId");

            // 取父级输入数据块Id
            string parentIMBlockId = param.Value<string>("ParentIMBlockId");

            // 取父级输出数据块Id
            string parentQMBlockId = param.Value<string>("ParentQMBlockId");

            // 取父级输入数据块组名 
            string parentGGroupName = param.Value<string>("ParentGGroupName");

            // 取父级输出数据块组名 
            string parentGVariableName = param.Value<string>("ParentGVariableName");

            // 取父级描述
            string parentDescription = param.Value<string>("ParentDescription");

            // 取父级配置模板Id
            string configTemplateId = param.Value<string>("ConfigTemplateId");

            // 获取老数据模板
            log.Debug("调用数据模块获取CM720的DP配置");
            // A failed lookup leaves this null and ends the update without any change.
            JToken oldConfigJToken = null;
            // Set by the Error callback of either lookup, so one flag covers both the old-config
            // request and the template request.
            bool lookupFailed = false;
            // The old config is found by the device id, because AddConfig stores the device id as
            // the ParentId of the config it creates.
            ServerClient.CreateRequest("/DP/GetConfigByParentId", deviceId)
                .Success(oldConfigObject =>
                {
                    log.Debug("数据模块成功获取CM720的DP配置");
                    oldConfigJToken = oldConfigObject as JToken;
                })
                .Error(ex =>
                {
                    log.Error(ex, "数据模块未能成功获取CM720的DP配置");
                    lookupFailed = true;
                })
                .Request();

            JToken configTemplateJToken = null;
            if (configTemplateId != null && configTemplateId.Length > 0)
            {
                // 获取模板
                log.Debug("调用数据库模块获取DP配置模板");
                ServerClient.CreateRequest("/DP/Template/GetConfig", configTemplateId)
                    .Success(configTemplateObject =>
                    {
                        log.Debug("数据库模块成功获取DP配置模板");
                        configTemplateJToken = configTemplateObject as JToken;
                    })
                    .Error(ex =>
                    {
                        log.Error(ex, "数据库模块未能成功获取DP配置模板");
                        lookupFailed = true;
                    })
                    .Request();
            }

            // Checked only after both requests, so a failed old-config lookup still lets the
            // template request run before the method returns false. A Success whose result is not
            // a JToken does not set the flag.
            if (lookupFailed)
            {
                return false;
            }

            if (oldConfigJToken != null)
            {
                // A config without ConfigTemplateId gives null here, which differs from any
                // non-empty requested id, so such a config is replaced.
                string oldConfigTemplateId = oldConfigJToken.Value<string>("ConfigTemplateId");
                if (configTemplateJToken != null)
                {

                    // Plain string equality: an old "T1" and a requested "T2" replace the config,
                    // while "T1" and "T1" return false with no further requests; differences in
                    // case or whitespace count as different ids.
                    if (oldConfigTemplateId != configTemplateId)
                    {
                        // 有老的数据模板，并且新选择的数据模块是不同的，删掉老的，生成新的
                        string oldDeviceConfigId = oldConfigJToken.Value<string>("Id");
                        // The old config is deleted and both memory groups are cleared before the
                        // new copy is added; all of these use the parent block ids from the
                        // current request, not any ids stored in the old config.
                        DPConfigService.DeleteConfig(oldDeviceConfigId);

                        //清空CM720的输入内存
                        log.Debug("调用内存管理模块清空CM720的输入内存分组");
                        ServerClient.CreateRequest("/TMMM/ClearGroup", parentIMBlockId)
                            .Success(_ =>
                            {
                                log.Debug("内存管理模块成功清空CM720的输入内存分组");
                            })
                            .Error(ex =>
                            {
                                log.Error(ex, "内存管理模块未能成功清空CM720的输入内存分组");
                            })
                            .Request();

                        //清空CM720的输出内存
                        log.Debug("调用内存管理模块清空CM720的输出内存分组");
                        ServerClient.CreateRequest("/TMMM/ClearGroup", parentQMBlockId)
                            .Success(_ =>
                            {
                                log.Debug("内存管理模块成功清空CM720的输出内存分组");
                            })
                            .Error(ex =>
                            {
                                log.Error(ex, "内存管理模块未能成功清空CM720的输出内存分组");
                            })
                            .Request();

                        // Same parameter set as in AddConfig, so a replaced config is built
                        // exactly like a new one.
                        JToken param1 = new JObject();
                        param1["ParentId"] = deviceId;  // 父级配置为此配置
                        param1["ParentIMBlockId"] = parentIMBlockId;
                        param1["ParentQMBlockId"] = parentQMBlockId;
                        param1["ParentGGroupName"] = parentGGroupName;
                        param1["ParentGVariableName"] = parentGVariableName;
                        param1["ParentDescription"] = parentDescription;
                        DPConfigService.AddConfig(param1, configTemplateJToken);
                    }
                    else
                    {
                        // 都是一样的配置，不需要修改
                        ret = false;
                    }
                }
                else
                {
                    // 有老的数据模板，但是没有找到数据模板，只能删除老配置了
                    string oldConfigId = oldConfigJToken.Value<string>("Id");
                    // Reached when a config exists but no template was obtained, including when
                    // ConfigTemplateId was empty; ret stays true because a config was removed.
                    DPConfigService.DeleteConfig(oldConfigId);

                    //清空CM720的输入内存
                    log.Debug("调用内存管理模块清空CM720的输入内存分组");
                    ServerClient.CreateRequest("/TMMM/ClearGroup", parentIMBlockId)
                        .Success(_ =>
                        {
                            log.Debug("内存管理模块成功清空CM720的输入内存分组");
                        })
                        .Error(ex =>
                        {
                            log.Error(ex, "内存管理模块未能成功清空CM720的输入内存分组");
                        })
                        .Request();

                    //清空CM720的输出内存
                    log.Debug("调用内存管理模块清空CM720的输出内存分组");
                    ServerClient.CreateRequest("/TMMM/ClearGroup", parentQMBlockId)
                        .Success(_ =>
                        {
                            log.Debug("内存管理模块成功清空CM720的输出内存分组");
                        })
                        .Error(ex =>
                        {
                            log.Error(ex, "内存管理模块未能成功清空CM720的输出内存分组");
                        })
                        .Request();
                }
            }
            else
            {
                // 之前没有选数据配置，但是选择了数据模块
                if (configTemplateJToken != null)
                {
                    // The device had no config before, so the template is added without any delete
                    // or ClearGroup request.
                    JToken param1 = new JObject();
                    param1["ParentId"] = deviceId;  // 父级配置为此配置
                    param1["ParentIMBlockId"] = parentIMBlockId;
                    param1["ParentQMBlockId"] = parentQMBlockId;
                    param1["ParentGGroupName"] = parentGGroupName;
                    param1["ParentGVariableName"] = parentGVariableName;
                    param1["ParentDescription"] = parentDescription;
                    DPConfigService.AddConfig(param1, configTemplateJToken);
                }
                else
                {
                    // 都么有选择数据模块，没什么好改的
                    ret = false;
                }
            }

            log.Debug("修改完成");
            return ret;
        }

        /// <summary>
        /// Removes the device's current DP config and clears its IM and QM memory groups, reporting
        /// nothing to the caller. If the lookup fails or finds no config, no delete or clear
        /// request is made.
        /// </summary>
        public void DeleteConfig(JToken param)
        {

            log.Debug("删除CM720的DP配置...");

            // 取父级Id
            string parentId = param.Value<string>("ParentId");

            // 取CM720的Id
            string deviceId = param.Value<string>("DeviceId");

            // 取父级输入数据块Id
            string parentIMBlockId = param.Value<string>("ParentIMBlockId");

            // 取父级输出数据块Id
            string parentQMBlockId = param.Value<string>("ParentQMBlockId");

            log.Debug("调用数据库模块获取需要删除的CM720的DP配置");
            JToken configJToken = null;
            // The request carries no config id, so the config is looked up by the device id; a
            // failure is only logged and leaves configJToken null.
            ServerClient.CreateRequest("/DP/GetConfigByParentId", deviceId)
                .Success(configObject =>
                {
                    log.Debug("数据模块成功获取CM720的DP配置");
                    configJToken = configObject as JToken;
                })
                .Error(ex =>
                {
                    log.Error(ex, "数据模块未能成功获取CM720的DP配置");
                })
                .Request();

            if (configJToken != null)
            {
                string configId = configJToken.Value<string>("Id");

                // The ClearGroup requests run after the delete, and their errors are only logged;
                // they do not undo it.
                DPConfigService.DeleteConfig(configId);

                //清空CM720的输入内存
                log.Debug("调用内存管理模块清空CM720的输入内存分组");
                ServerClient.CreateRequest("/TMMM/ClearGroup", parentIMBlockId)
                    .Success(_ =>
                    {
                        log.Debug("内存管理模块成功清空CM720的输入内存分组");
                    })
                    .Error(ex =>
                    {
                        log.Error(ex, "内存管理模块未能成功清空CM720的输入内存分组");
                    })
                    .Request();

                //清空CM720的输出内存
                log.Debug("调用内存管理模块清空CM720的输出内存分组");
                ServerClient.CreateRequest("/TMMM/ClearGroup", parentQMBlockId)
                    .Success(_ =>
                    {
                        log.Debug("内存管理模块成功清空CM720的输出内存分组");
                    })
                    .Error(ex =>
                    {
                        log.Error(ex, "内存管理模块未能成功清空CM720的输出内存分组");
                    })
                    .Request();
            }

            log.Debug("删除完成");
        }

        /// <summary>
        /// Sends updated parent fields for the device's existing config to
        /// DPConfigService.FlushConfig. The config is looked up by device id, and only when it is
        /// found does its Id go out as ConfigId, together with the device id as ParentId, the group
        /// name and the description; when no config is found, nothing is sent.
        /// </summary>
        public void FlushConfig(JToken param)
        {
            log.Debug("刷新CM720的DP配置...");

            // 取父级Id
            string parentId = param.Value<string>("ParentId");

            // 取CM720的Id
            string deviceId = param.Value<string>("DeviceId");

            // 取父级输入数据块组名 
            string parentGGroupName = param.Value<string>("ParentGGroupName");

            // 取父级输出数据块组名 
            string parentGVariableName = param.Value<string>("ParentGVariableName");

            // 取父级描述
            string parentDescription = param.Value<string>("ParentDescription");

            log.Debug("调用数据库模块获取需要刷新的CM720的DP配置");
            JToken configJToken = null;
            ServerClient.CreateRequest("/DP/GetConfigByParentId", deviceId)
                .Success(configObject =>
                {
                    log.Debug("数据模块成功获取CM720的DP配置");
                    configJToken = configObject as JToken;
                })
                .Error(ex =>
                {
                    log.Error(ex, "数据模块未能成功获取CM720的DP配置");
                })
                .Request();

            if (configJToken != null)
            {
                string configId = configJToken.Value<string>("Id");

                // Unlike the add path, no IM or QM block ids are sent here; the config is
                // addressed by ConfigId.
                JToken param1 = new JObject();
                param1["ParentId"] = deviceId;
                param1["ParentGGroupName"] = parentGGroupName;
                param1["ParentDescription"] = parentDescription;
                param1["ConfigId"] = configId;

                DPConfigService.FlushConfig(param1);
            }

            log.Debug("刷新完成");
        }
    }
}
