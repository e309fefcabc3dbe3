/*
 * Adds, updates and deletes global variables in the automation project reached through the
 * MULTIPROG bridge. Each public method turns Config.ObserverEnable off, calls its Core method, and
 * turns it back on. Each Core method reads the configuration and resource names from Config. It
 * then walks the COM tree ActiveProject → Hardware → Configurations → named Configuration →
 * Resources → named Resource → Variables, stopping quietly at the first null. Add and Update both
 * overwrite a variable they find, or create it inside its group when missing, and they stamp
 * attribute 1533 with Config.ProjectId. Every COM object is released through Free in reverse order
 * of acquisition, once the work inside it is done.
 */
using System;
using SYRITIALib;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;

namespace PelmeDor.Common.CALVOMEX.Service.Impl
{
    [AppService(Name = "DataLinkCALVOMEXGlobalVariableService", Type = typeof(IDataLinkCALVOMEXGlobalVariableService))]
    public class DataLinkCALVOMEXGlobalVariableServiceImpl : IDataLinkCALVOMEXGlobalVariableService
    {
        /// <summary>
        /// Supplies the target configuration name, resource name, project id and the ObserverEnable
        /// switch toggled around every edit.
        /// </summary>
        [AppResource("CALVOMEXConfiguration")]
        public ITGVMConfiguration Config;
        /// <summary>
        /// Bridge to the COM application; its ActiveProject is the root of every object tree walked
        /// in this class.
        /// </summary>
        [AppResource("CALVOMEX.MULTIPROG")]
        public IMULTIPROGBridge MULTIPROG;

        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// The observer is off only for the span of AddVariableCore, and the id it returns passes
        /// through unchanged.
        /// </summary>
        public int AddVariable(JToken param)
        {
            log.Debug("添加全局变量...");

            // 关闭观察者
            Config.ObserverEnable = false;

            int variableId = this.AddVariableCore(param);

            // 开启观察者
            Config.ObserverEnable = true;

            log.Debug("添加完成");
            return variableId;
        }

        /// <summary>
        /// Behaves as an upsert keyed by variable name across the whole resource. An existing
        /// variable keeps its group and has its other fields overwritten. A missing one is created
        /// in GroupName, and that group is created first if needed. Returns the variable's Id, or 0
        /// when input is incomplete, a step of the tree is null, or a COM call fails.
        /// </summary>
        private int AddVariableCore(JToken param)
        {
            int variableId = 0;

            // 获取配置
            string myConfiguration = Config.Configuration;
            // No configuration or resource name means there is no target, so 0 is returned before
            // any COM access.
            if (string.IsNullOrEmpty(myConfiguration)) return variableId;

            // 获取资源
            string myResource = Config.Resource;
            if (string.IsNullOrEmpty(myResource)) return variableId;

            // 获取项目ID
            string myProjectId = Config.ProjectId;

            // 获取变量名
            string variableName = param.Value<string>("VariableName");
            // VariableName, GroupName and DataType are mandatory; DefaultValue, Address and
            // Description may be null and are handled further down.
            if (string.IsNullOrEmpty(variableName)) return variableId;

            // 获取变量分组名
            string groupName = param.Value<string>("GroupName");
            // GroupName is required even when the variable already exists, although it is only
            // used on the creation path.
            if (string.IsNullOrEmpty(groupName)) return variableId;

            // 获取数据类型
            string dataType = param.Value<string>("DataType");
            if (string.IsNullOrEmpty(dataType)) return variableId;

            // 获取默认值
            string defaultValue = param.Value<string>("DefaultValue");

            // 获取地址
            string address = param.Value<string>("Address");

            // 获取OPC
            bool opcBoolen = false;
            // OPC defaults to false when the key is absent or holds a non-scalar token.
            var opcValue = param["OPC"] as JValue;
            if (opcValue != null)
            {
                opcBoolen = opcValue.Value<bool>();
            }

            // 获取描述
            string comment = param.Value<string>("Description");

            // Any COM exception inside the tree walk is logged and swallowed. The method then
            // returns the variableId set so far, which is 0 unless Id had already been read.
            try
            {
                // 获取项目
                Project mProject = MULTIPROG.Application.ActiveProject;
                // Each null check below ends the walk for that branch without logging. The Free
                // calls after the nested blocks still release what was acquired above.
                if (mProject != null)
                {
                    // 获取硬件
                    Hardware mHardware = mProject.Hardware;
                    if (mHardware != null)
                    {
                        // 获取配置
                        Configurations mConfigurations = mHardware.Configurations;
                        if (mConfigurations != null)
                        {
                            // 获取指定配置
                            Configuration mConfiguration = mConfigurations.Item(myConfiguration);
                            // The configuration and resource are picked by the names held in
                            // Config.
                            if (mConfiguration != null)
                            {
                                // 获取资源
                                Resources mResources = mConfiguration.Resources;
                                if (mResources != null)
                                {
                                    // 获取指定资源
                                    Resource mResource = mResources.Item(myResource);
                                    if (mResource != null)
                                    {
                                        // 获取变量
                                        Variables mVariables = mResource.Variables;
                                        if (mVariables != null)
                                        {
                                            // 尝试获取已有变量
                                            Variable mVariable = null;
                                            // Lookup by name may throw for an unknown name instead
                                            // of returning null. The catch turns that into a plain
                                            // "not found" so the creation path runs.
                                            try
                                            {
                                                mVariable = mVariables.Item(variableName);
                                            }
                                            catch (Exception ex)
                                            {
                                                log.Warn(ex, "无法获取变量[{0}]", variableName);
                                            }

                                            // 如果获取成功
                                            if (mVariable != null)
                                            {
                                                // 覆盖数据类型
                                                mVariable.DataType = dataType;

                                                // 覆盖默认值
                                                if (defaultValue != null)
                                                {
                                                    // A null DefaultValue clears the stored initial
                                                    // value to "", so an update always replaces the old
                                                    // value rather than keeping it.
                                                    mVariable.InitialValue = defaultValue;
                                                }
                                                else
                                                {
                                                    mVariable.InitialValue = "";
                                                }

                                                // 覆盖地址
                                                if (address != null)
                                                {
                                                    // A null Address likewise clears IecAddress to "".
                                                    mVariable.IecAddress = address;
                                                }
                                                else
                                                {
                                                    mVariable.IecAddress = "";
                                                }

                                                // 设置OPC
                                                mVariable.OPC = opcBoolen;

                                                // 覆盖描述
                                                if (comment != null)
                                                {
                                                    // A null Description clears the comment to "".
                                                    mVariable.Comment = comment;
                                                }
                                                else
                                                {
                                                    mVariable.Comment = "";
                                                }

                                                // 判断项目唯一ID是否存在
                                                object oldProjectAttribute = mVariable.GetAttribute(1533);
                                                // 如果类型转换成功
                                                string oldProjectId = null;
                                                // Attribute 1533 is read as a string; any non-string
                                                // value counts as null here.
                                                if (oldProjectAttribute != null)
                                                {
                                                    oldProjectId = oldProjectAttribute as string;
                                                }

                                                // 如果项目唯一ID之前存储过
                                                if (!string.IsNullOrEmpty(oldProjectId))
                                                {
                                                    // Net effect on attribute 1533: it is written when
                                                    // missing, non-string or different from
                                                    // Config.ProjectId. An equal id is left alone, and
                                                    // so is a stored empty string, because only a null
                                                    // oldProjectId leads to SetAttribute.
                                                    if (oldProjectId != myProjectId)
                                                    {
                                                        oldProjectId = null;
                                                    }
                                                }

                                                // 如果不存在
                                                if (oldProjectId == null)
                                                {
                                                    // 保存项目唯一ID
                                                    mVariable.SetAttribute(1533, myProjectId);
                                                }

                                                // 获取变量ID
                                                variableId = mVariable.Id;
                                                // 释放资源
                                                this.Free(mVariable);
                                                // Id is read before Free, because the reference is
                                                // unusable after ReleaseComObject.
                                                mVariable = null;
                                            }
                                            else
                                            {
                                                // 获取变量分组
                                                VariableGroups mGroups = mVariables.Groups;
                                                // Without a Groups collection nothing is created and
                                                // 0 is returned.
                                                if (mGroups != null)
                                                {
                                                    // 尝试获取分组
                                                    VariableGroup mVariableGroup = null;
                                                    try
                                                    {
                                                        // A failed or throwing group lookup falls through to
                                                        // creating the group under that name.
                                                        mVariableGroup = mGroups.Item(groupName);
                                                    }
                                                    catch (Exception ex)
                                                    {
                                                        log.Warn(ex, "无法找到变量分组[{0}]", groupName);
                                                    }

                                                    // 如果获取失败
                                                    if (mVariableGroup == null)
                                                    {
                                                        // 创建新的分组
                                                        mVariableGroup = mGroups.Create(groupName);
                                                    }

                                                    // 获取变量
                                                    Variables mVariable_Group = mVariableGroup.Variables;
                                                    // The variable is created in the group's own
                                                    // collection when it exists, otherwise directly in
                                                    // the resource's variable collection, which leaves
                                                    // it outside the group.
                                                    if (mVariable_Group != null)
                                                    {
                                                        // 创建变量
                                                        mVariable = mVariable_Group.Create(variableName, dataType, SyritiaVariableBlockType.syritiaVarBlockVarGlobal, comment, defaultValue, address, false);

                                                        // 释放资源
                                                        this.Free(mVariable_Group);
                                                        // The group's collection can be released before
                                                        // mVariable is used, since Create returned a
                                                        // separate COM reference.
                                                        mVariable_Group = null;
                                                    }
                                                    else
                                                    {
                                                        // 直接创建变量
                                                        mVariable = mVariables.Create(variableName, dataType, SyritiaVariableBlockType.syritiaVarBlockVarGlobal, comment, defaultValue, address, false);
                                                    }

                                                    // 设置变量OPC
                                                    mVariable.OPC = opcBoolen;
                                                    // 保存项目唯一ID
                                                    mVariable.SetAttribute(1533, myProjectId);

                                                    // 获取变量ID
                                                    variableId = mVariable.Id;
                                                    // 释放资源
                                                    this.Free(mVariable);
                                                    // A newly created variable always gets OPC and
                                                    // attribute 1533 set, with no check for an existing
                                                    // project id.
                                                    mVariable = null;

                                                    // 释放资源
                                                    this.Free(mVariableGroup);
                                                    mVariableGroup = null;

                                                    // 释放资源
                                                    this.Free(mGroups);
                                                    // Released innermost first: variable, group, groups
                                                    // collection; the outer levels follow the same
                                                    // pattern.
                                                    mGroups = null;
                                                }
                                            }

                                            // 释放资源
                                            this.Free(mVariables);
                                            // Reached whether the variable was updated, created or
                                            // neither.
                                            mVariables = null;
                                        }

                                        // 释放资源
                                        this.Free(mResource);
                                        mResource = null;
                                    }

                                    // 释放资源
                                    this.Free(mResources);
                                    mResources = null;
                                }

                                // 释放资源
                                this.Free(mConfiguration);
                                mConfiguration = null;
                            }

                            // 释放资源
                            this.Free(mConfigurations);
                            mConfigurations = null;
                        }

                        // 释放资源
                        this.Free(mHardware);
                        mHardware = null;
                    }

                    // 释放资源
                    this.Free(mProject);
                    mProject = null;
                }
            }
            catch (Exception ex)
            {
                // Logs and continues, so the caller sees only the returned id.
                log.Error(ex, "添加全局变量时发生错误");
            }

            // 0 means no variable was touched. A positive value is the COM Id of the updated or
            // created variable.
            return variableId;
        }

        /// <summary>
        /// Same observer wrapping as AddVariable; the result is UpdateVariableCore's id.
        /// </summary>
        public int UpdateVariable(JToken param)
        {
            log.Debug("修改全局变量...");

            // 关闭观察者
            Config.ObserverEnable = false;

            int variableId = this.UpdateVariableCore(param);

            // 开启观察者
            Config.ObserverEnable = true;

            log.Debug("修改完成");
            return variableId;
        }

        /// <summary>
        /// Finds the variable by VariableId, then OldVariableName, then VariableName. It renames it
        /// and overwrites its fields, or creates it under the new name in GroupName when none of
        /// the three match. Unlike the add path, variableId starts from the caller's value.
        /// </summary>
        private int UpdateVariableCore(JToken param)
        {
            // 初始化变量ID
            int variableId = 0;

            // 获取配置
            string myConfiguration = Config.Configuration;
            if (string.IsNullOrEmpty(myConfiguration)) return variableId;

            // 获取资源
            string myResource = Config.Resource;
            if (string.IsNullOrEmpty(myResource)) return variableId;

            // 获取项目ID
            string myProjectId = Config.ProjectId;

            // 获取变量ID
            variableId = param.Value<int>("VariableId");

            // 获取变量名
            string oldVariableName = param.Value<string>("OldVariableName");
            // From here on early returns give back the caller's VariableId, not 0. For example,
            // VariableId 12 with an empty OldVariableName returns 12 untouched.
            if (string.IsNullOrEmpty(oldVariableName)) return variableId;

            // 获取变量名
            string variableName = param.Value<string>("VariableName");
            // VariableName is the target name; it is applied even when the variable was found by
            // id or by the old name.
            if (string.IsNullOrEmpty(variableName)) return variableId;

            // 获取变量分组名
            string groupName = param.Value<string>("GroupName");
            if (string.IsNullOrEmpty(groupName)) return variableId;

            // 获取数据类型
            string dataType = param.Value<string>("DataType");
            if (string.IsNullOrEmpty(dataType)) return variableId;

            // 获取默认值
            string defaultValue = param.Value<string>("DefaultValue");

            // 获取地址
            string address = param.Value<string>("Address");

            // 获取OPC
            bool opcBoolen = false;
            var opcValue = param["OPC"] as JValue;
            if (opcValue != null)
            {
                opcBoolen = opcValue.Value<bool>();
            }

            // 获取描述
            string comment = param.Value<string>("Description");

            try
            {
                // 获取项目
                Project mProject = MULTIPROG.Application.ActiveProject;
                if (mProject != null)
                {
                    // 获取硬件
                    Hardware mHardware = mProject.Hardware;
                    if (mHardware != null)
                    {
                        // 获取配置
                        Configurations mConfigurations = mHardware.Configurations;
                        if (mConfigurations != null)
                        {
                            // 获取指定配置
                            Configuration mConfiguration = mConfigurations.Item(myConfiguration);
                            if (mConfiguration != null)
                            {
                                // 获取资源
                                Resources mResources = mConfiguration.Resources;
                                if (mResources != null)
                                {
                                    // 获取指定资源
                                    Resource mResource = mResources.Item(myResource);
                                    if (mResource != null)
                                    {
                                        // 获取变量
                                        Variables mVariables = mResource.Variables;
                                        if (mVariables != null)
                                        {
                                            // 尝试获取指定变量
                                            Variable mVariable = null;
                                            // Lookup by id is tried only for a positive id; 0 or a
                                            // negative id goes straight to the name searches.
                                            if (variableId > 0)
                                            {
                                                try
                                                {
                                                    mVariable = mVariables.ItemById(variableId);
                                                }
                                                catch (Exception ex)
                                                {
                                                    log.Warn(ex, "无法找到变量[ID: {0}]", variableId.ToString());
                                                }
                                            }

                                            // 如果获取失败
                                            if (mVariable == null)
                                            {
                                                // 更换为变量名搜索
                                                try
                                                {
                                                    // The old name is the second fallback, for a caller
                                                    // whose id was missing or stale.
                                                    mVariable = mVariables.Item(oldVariableName);
                                                }
                                                catch (Exception ex)
                                                {
                                                    log.Warn(ex, "无法找到变量[{0}]", oldVariableName);
                                                }
                                            }

                                            // 如果还是获取失败
                                            if (mVariable == null)
                                            {
                                                // 尝试新名称搜索
                                                try
                                                {
                                                    // Searching by the new name also finds a variable
                                                    // that was already renamed earlier.
                                                    mVariable = mVariables.Item(variableName);
                                                }
                                                catch (Exception ex)
                                                {
                                                    log.Warn(ex, "无法找到变量[{0}]", variableName);
                                                }
                                            }

                                            // 如果变量获取成功
                                            if (mVariable != null)
                                            {
                                                // 覆盖变量名称
                                                mVariable.Name = variableName;

                                                // 覆盖数据类型
                                                mVariable.DataType = dataType;

                                                // 覆盖默认值
                                                if (defaultValue != null)
                                                {
                                                    // Field handling from here matches AddVariableCore:
                                                    // null DefaultValue, Address and Description clear
                                                    // to "", and OPC is always written.
                                                    mVariable.InitialValue = defaultValue;
                                                }
                                                else
                                                {
                                                    mVariable.InitialValue = "";
                                                }

                                                // 覆盖地址
                                                if (address != null)
                                                {
                                                    mVariable.IecAddress = address;
                                                }
                                                else
                                                {
                                                    mVariable.IecAddress = "";
                                                }

                                                // 设置OPC
                                                mVariable.OPC = opcBoolen;

                                                // 覆盖描述
                                                if (comment != null)
                                                {
                                                    mVariable.Comment = comment;
                                                }
                                                else
                                                {
                                                    mVariable.Comment = "";
                                                }

                                                // 判断项目唯一ID是否存在
                                                object oldProjectAttribute = mVariable.GetAttribute(1533);
                                                // 如果类型转换成功
                                                string oldProjectId = null;
                                                // Attribute 1533 follows the same rules as in
                                                // AddVariableCore: it is written when missing,
                                                // non-string or different, and left alone when equal
                                                // or an empty string.
                                                if (oldProjectAttribute != null)
                                                {
                                                    oldProjectId = oldProjectAttribute as string;
                                                }

                                                // 如果项目唯一ID之前存储过
                                                if (!string.IsNullOrEmpty(oldProjectId))
                                                {
                                                    if (oldProjectId != myProjectId)
                                                    {
                                                        oldProjectId = null;
                                                    }
                                                }

                                                // 如果不存在
                                                if (oldProjectId == null)
                                                {
                                                    // 保存项目唯一ID
                                                    mVariable.SetAttribute(1533, myProjectId);
                                                }

                                                // 获取变量ID
                                                variableId = mVariable.Id;
                                                // 释放资源
                                                this.Free(mVariable);
                                                // The returned id is the COM Id just read, which can
                                                // differ from the caller's VariableId when the match
                                                // came from a name.
                                                mVariable = null;
                                            }
                                            else
                                            {
                                                // 获取变量分组
                                                VariableGroups mGroups = mVariables.Groups;
                                                // Nothing matched, so this branch creates a new
                                                // variable under VariableName, exactly as
                                                // AddVariableCore does.
                                                if (mGroups != null)
                                                {
                                                    // 尝试获取分组
                                                    VariableGroup mVariableGroup = null;
                                                    try
                                                    {
                                                        mVariableGroup = mGroups.Item(groupName);
                                                    }
                                                    catch (Exception ex)
                                                    {
                                                        log.Warn(ex, "无法找到变量分组[{0}]", groupName);
                                                    }

                                                    // 如果分组获取失败
                                                    if (mVariableGroup == null)
                                                    {
                                                        // 尝试创建分组
                                                        mVariableGroup = mGroups.Create(groupName);
                                                    }

                                                    // 尝试获取变量
                                                    Variables mVariable_Group = mVariableGroup.Variables;
                                                    // A null group collection puts the new variable at
                                                    // resource level instead.
                                                    if (mVariable_Group != null)
                                                    {
                                                        // 创建变量
                                                        mVariable = mVariable_Group.Create(variableName, dataType, SyritiaVariableBlockType.syritiaVarBlockVarGlobal, comment, defaultValue, address, false);

                                                        // 释放资源
                                                        this.Free(mVariable_Group);
                                                        mVariable_Group = null;
                                                    }
                                                    else
                                                    {
                                                        // 直接创建变量
                                                        mVariable = mVariables.Create(variableName, dataType, SyritiaVariableBlockType.syritiaVarBlockVarGlobal, comment, defaultValue, address, false);
                                                    }

                                                    // 设置变量OPC
                                                    mVariable.OPC = opcBoolen;
                                                    // 保存项目唯一ID
                                                    mVariable.SetAttribute(1533, myProjectId);

                                                    // 获取变量ID
                                                    variableId = mVariable.Id;
                                                    // 释放资源
                                                    this.Free(mVariable);
                                                    // The created variable's Id replaces the caller's id
                                                    // as the return value.
                                                    mVariable = null;

                                                    // 释放资源
                                                    this.Free(mVariableGroup);
                                                    mVariableGroup = null;

                                                    // 释放资源
                                                    this.Free(mGroups);
                                                    mGroups = null;
                                                }
                                            }

                                            // 释放资源
                                            this.Free(mVariables);
                                            mVariables = null;
                                        }

                                        // 释放资源
                                        this.Free(mResource);
                                        mResource = null;
                                    }

                                    // 释放资源
                                    this.Free(mResources);
                                    mResources = null;
                                }

                                // 释放资源
                                this.Free(mConfiguration);
                                mConfiguration = null;
                            }

                            // 释放资源
                            this.Free(mConfigurations);
                            mConfigurations = null;
                        }

                        // 释放资源
                        this.Free(mHardware);
                        mHardware = null;
                    }

                    // 释放资源
                    this.Free(mProject);
                    mProject = null;
                }
            }
            catch (Exception ex)
            {
                // After an exception the method returns whatever variableId holds, which is the
                // caller's value unless a COM Id was already read.
                log.Error(ex, "修改全局变量时发生错误");
            }

            // The caller can get back its own id when nothing was changed, so a returned id alone
            // does not show that an update happened.
            return variableId;
        }

        /// <summary>
        /// Same observer wrapping as the other edits; nothing is returned, so a missing variable
        /// and a failed delete look the same to the caller.
        /// </summary>
        public void DeleteVariable(JToken param)
        {
            log.Debug("删除全局变量...");

            // 关闭观察者
            Config.ObserverEnable = false;

            this.DeleteVariableCore(param);

            // 开启观察者
            Config.ObserverEnable = true;

            log.Debug("删除完成");
        }

        /// <summary>
        /// Deletes one variable chosen by VariableId, or by VariableName when the id is not
        /// positive. Missing configuration or resource names end it before any COM access.
        /// </summary>
        private void DeleteVariableCore(JToken param)
        {
            // 获取配置
            string myConfiguration = Config.Configuration;
            if (string.IsNullOrEmpty(myConfiguration)) return;

            // 获取资源
            string myResource = Config.Resource;
            if (string.IsNullOrEmpty(myResource)) return;

            // 获取变量ID
            int variableId = param.Value<int>("VariableId");

            // 获取变量名
            string variableName = param.Value<string>("VariableName");

            try
            {
                // 获取项目
                Project mProject = MULTIPROG.Application.ActiveProject;
                if (mProject != null)
                {
                    // 获取硬件
                    Hardware mHardware = mProject.Hardware;
                    if (mHardware != null)
                    {
                        // 获取配置
                        Configurations mConfigurations = mHardware.Configurations;
                        if (mConfigurations != null)
                        {
                            // 获取指定配置
                            Configuration mConfiguration = mConfigurations.Item(myConfiguration);
                            if (mConfiguration != null)
                            {
                                // 获取资源
                                Resources mResources = mConfiguration.Resources;
                                if (mResources != null)
                                {
                                    // 获取指定资源
                                    Resource mResource = mResources.Item(myResource);
                                    if (mResource != null)
                                    {
                                        // 获取变量
                                        Variables mVariables = mResource.Variables;
                                        if (mVariables != null)
                                        {
                                            // 变量指针
                                            Variable mVariable = null;
                                            // A positive id takes priority and there is no
                                            // fallback: when VariableId is 7 and no variable 7
                                            // exists, VariableName is ignored and nothing is
                                            // deleted.
                                            if (variableId > 0)
                                            {
                                                try
                                                {
                                                    mVariable = mVariables.ItemById(variableId);
                                                }
                                                catch (Exception ex)
                                                {
                                                    log.Warn(ex, "无法找到变量[ID: {0}]", variableId.ToString());
                                                }
                                            }
                                            else
                                            {
                                                // An empty or null name with a non-positive id
                                                // leaves mVariable null, so nothing is deleted.
                                                if (variableName != null && variableName.Length > 0)
                                                {
                                                    try
                                                    {
                                                        mVariable = mVariables.Item(variableName);
                                                    }
                                                    catch (Exception ex)
                                                    {
                                                        log.Warn(ex, "无法找到变量[{0}]", variableName);
                                                    }
                                                }
                                            }

                                            // 如果获取成功
                                            if (mVariable != null)
                                            {
                                                // 删除变量
                                                mVariable.Delete();

                                                // 释放资源
                                                this.Free(mVariable);
                                                // The reference is released after Delete, once the
                                                // variable is gone from the collection.
                                                mVariable = null;
                                            }

                                            // 释放资源
                                            this.Free(mVariables);
                                            mVariables = null;
                                        }

                                        // 释放资源
                                        this.Free(mResource);
                                        mResource = null;
                                    }

                                    // 释放资源
                                    this.Free(mResources);
                                    mResources = null;
                                }

                                // 释放资源
                                this.Free(mConfiguration);
                                mConfiguration = null;
                            }

                            // 释放资源
                            this.Free(mConfigurations);
                            mConfigurations = null;
                        }

                        // 释放资源
                        this.Free(mHardware);
                        mHardware = null;
                    }

                    // 释放资源
                    this.Free(mProject);
                    mProject = null;
                }
            }
            catch (Exception ex)
            {
                // Failures are logged only; the observer is still turned back on by
                // DeleteVariable.
                log.Error(ex, "删除全局变量时发生错误");
            }
        }

        /// <summary>
        /// Releases the runtime callable wrapper of a COM object; non-COM values and null pass
        /// through without effect.
        /// </summary>
        private void Free(Object param)
        {
            // IsComObject returns false for null, so ReleaseComObject is reached only for live COM
            // references.
            if (System.Runtime.InteropServices.Marshal.IsComObject(param)) System.Runtime.InteropServices.Marshal.ReleaseComObject(param);
        }
    }
}
