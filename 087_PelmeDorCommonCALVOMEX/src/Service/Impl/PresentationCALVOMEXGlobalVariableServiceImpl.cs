/*
 * Synchronises a batch of global variables, grouped by variable group, into the resource named in
 * Config. It also returns the COM id assigned to each item. RefreshVariableList translates two
 * progress templates, turns the observer off, runs the core and turns the observer back on. The
 * core walks the same COM tree as the other variable services and ensures each group exists. It
 * then creates or updates each listed variable and records DataId → variable Id in a dictionary,
 * which becomes the JSON result. Progress is shown per group and per variable through LoggerGUI.
 */
using System;
using System.Collections.Generic;
using SYRITIALib;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;
using TorvoLin;

namespace PelmeDor.Common.CALVOMEX.Service.Impl
{
    /// <summary>
    /// Registered under its own service name and interface, separate from the single-variable
    /// add/update/delete service.
    /// </summary>
    [AppService(Name = "PresentationCALVOMEXGlobalVariableService", Type = typeof(IPresentationCALVOMEXGlobalVariableService))]
    public class PresentationCALVOMEXGlobalVariableServiceImpl : IPresentationCALVOMEXGlobalVariableService
    {
        [AppResource("CALVOMEXConfiguration")]
        public ITGVMConfiguration Config;
        [AppResource("CALVOMEX.MULTIPROG")]
        public IMULTIPROGBridge MULTIPROG;

        /// <summary>
        /// Turns the ${...} keys into display templates; each template is used with string.Format
        /// and a {0} slot for a group or variable name.
        /// </summary>
        [AppResource("LanguageHelper")]
        public ILanguageHelper LanguageHelper;

        /// <summary>
        /// Receives one message per group and one per variable, so a long refresh shows visible
        /// progress.
        /// </summary>
        [AppResource("LoggerGUI")]
        public ILoggerGUI LoggerGUI;

        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// The two templates are translated once before the observer is disabled and then reused
        /// for every item.
        /// </summary>
        public JToken RefreshVariableList(JArray param)
        {
            log.Debug("刷新全局变量列表...");

            // 生成语言文件
            string langRefreshingGlobalGroup = this.LanguageHelper.Translate("${Common.CALVOMEX.RefreshingGlobalGroup}");
            string langRefreshingGlobalVariable = this.LanguageHelper.Translate("${Common.CALVOMEX.RefreshingGlobalVariable}");

            // 关闭观察者
            Config.ObserverEnable = false;

            // 生成返回值
            JToken returnJToken = this.RefreshVariableListCore(param, langRefreshingGlobalGroup, langRefreshingGlobalVariable);

            // 开启观察者
            Config.ObserverEnable = true;

            log.Debug("刷新完成");
            return returnJToken;
        }

        /// <summary>
        /// Expects each element of param to carry GroupName and a VariableList array. Each list
        /// entry carries DataId, VariableName, DataType, DefaultValue, Address, OPC and
        /// Description. Returns a JObject mapping each DataId to the Id of the created or updated
        /// variable, or null when nothing was recorded.
        /// </summary>
        private JToken RefreshVariableListCore(JArray param, string langRefreshingGlobalGroup, string langRefreshingGlobalVariable)
        {
            JToken returnJToken = null;

            // 获取配置
            string myConfiguration = Config.Configuration;
            if (string.IsNullOrEmpty(myConfiguration)) return returnJToken;

            // 获取资源
            string myResource = Config.Resource;
            if (string.IsNullOrEmpty(myResource)) return returnJToken;

            // 获取项目ID
            string myProjectId = Config.ProjectId;

            // A null or empty batch returns null, the same result as a failed refresh.
            if (param == null) return returnJToken;
            if (param.Count < 1) return returnJToken;

            // 指示表
            Dictionary<string, int> dataIdIdMap = new Dictionary<string, int>();

            // dataIdIdMap fills up as variables are processed. If an exception ends the walk
            // early, the entries already added are still returned below.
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
                                            // 获取变量分组
                                            VariableGroups mGroups = mVariables.Groups;
                                            if (mGroups != null)
                                            {
                                                // Groups are handled in array order. Within each
                                                // group the variable list is processed in order too,
                                                // and both loops run before any outer COM object is
                                                // released.
                                                foreach (var groupJToken in param)
                                                {
                                                    // 获取分组名称
                                                    string groupName = groupJToken.Value<string>("GroupName");
                                                    // With a template such as "Refreshing {0}", a group
                                                    // named Main shows "Refreshing Main".
                                                    LoggerGUI.ShowMessage(string.Format(langRefreshingGlobalGroup, groupName));

                                                    // 尝试获取分组
                                                    VariableGroup mVariableGroup = null;
                                                    try
                                                    {
                                                        // An unknown group may throw instead of returning
                                                        // null; either way the group is created just below.
                                                        mVariableGroup = mGroups.Item(groupName);
                                                    }
                                                    catch (Exception ex)
                                                    {
                                                        log.Warn(ex, "无法获取变量分组[{0}]", groupName);
                                                    }

                                                    // 如果获取失败
                                                    if (mVariableGroup == null)
                                                    {
                                                        // 创建新的分组
                                                        mVariableGroup = mGroups.Create(groupName);
                                                    }

                                                    // 获取变量
                                                    Variables mVariable_Group = mVariableGroup.Variables;
                                                    // When the group has no Variables collection, its
                                                    // whole VariableList is skipped and none of its
                                                    // DataIds reach the result.
                                                    if (mVariable_Group != null)
                                                    {
                                                        // 获取变量列表
                                                        var variableListJArray = groupJToken["VariableList"] as JArray;
                                                        // A missing or empty VariableList still creates the
                                                        // group but adds nothing to the map.
                                                        if (variableListJArray != null && variableListJArray.Count > 0)
                                                        {
                                                            foreach (var variableJToken in variableListJArray)
                                                            {
                                                                // 获取对应关系
                                                                string dataId = variableJToken.Value<string>("DataId");
                                                                // 获取变量名称
                                                                string variableName = variableJToken.Value<string>("VariableName");
                                                                // 获取变量类型
                                                                string dataType = variableJToken.Value<string>("DataType");
                                                                // 获取默认值
                                                                string defaultValue = variableJToken.Value<string>("DefaultValue");
                                                                // 获取地址
                                                                string address = variableJToken.Value<string>("Address");
                                                                // 获取OPC
                                                                bool opc = variableJToken.Value<bool>("OPC");
                                                                // 获取描述
                                                                string comment = variableJToken.Value<string>("Description");

                                                                LoggerGUI.ShowMessage(string.Format(langRefreshingGlobalVariable, variableName));

                                                                Variable mVariable = null;

                                                                // 尝试获取变量
                                                                try
                                                                {
                                                                    // The lookup runs on the resource-wide collection,
                                                                    // so a variable that already exists in another group
                                                                    // is updated where it is and not moved into this
                                                                    // group.
                                                                    mVariable = mVariables.Item(variableName);
                                                                }
                                                                catch (Exception ex)
                                                                {
                                                                    log.Warn(ex, "无法获取变量[{0}]", variableName);
                                                                }

                                                                // 如果获取成功
                                                                if (mVariable != null)
                                                                {
                                                                    // 覆盖变量名称
                                                                    mVariable.Name = variableName;

                                                                    // 覆盖数据类型
                                                                    mVariable.DataType = dataType;

                                                                    // 覆盖地址
                                                                    if (address != null)
                                                                    {
                                                                        // The update path writes name, type, address, OPC
                                                                        // and attribute 1533, but leaves InitialValue and
                                                                        // Comment as they were. DefaultValue and Description
                                                                        // only take effect when a variable is created.
                                                                        mVariable.IecAddress = address;
                                                                    }
                                                                    else
                                                                    {
                                                                        mVariable.IecAddress = "";
                                                                    }

                                                                    // 设置OPC
                                                                    mVariable.OPC = opc;

                                                                    // 保存项目唯一ID
                                                                    mVariable.SetAttribute(1533, myProjectId);
                                                                }
                                                                else
                                                                {
                                                                    // 创建变量
                                                                    mVariable = mVariable_Group.Create(variableName, dataType, SyritiaVariableBlockType.syritiaVarBlockVarGlobal, comment, defaultValue, address, false);
                                                                    // 设置变量OPC
                                                                    mVariable.OPC = opc;
                                                                    // 保存项目唯一ID
                                                                    mVariable.SetAttribute(1533, myProjectId);
                                                                }

                                                                // 保存编号
                                                                dataIdIdMap.Add(dataId, mVariable.Id);

                                                                // 释放资源
                                                                this.Free(mVariable);
                                                                // Dictionary.Add just above throws on a repeated or
                                                                // null DataId. That exception reaches the outer
                                                                // catch and ends the refresh for all remaining
                                                                // items.
                                                                mVariable = null;
                                                            }
                                                        }

                                                        // 释放资源
                                                        this.Free(mVariable_Group);
                                                        // The group's variable collection is released after
                                                        // all of its list entries are done.
                                                        mVariable_Group = null;
                                                    }

                                                    // 释放资源
                                                    this.Free(mVariableGroup);
                                                    mVariableGroup = null;
                                                }

                                                // 释放资源
                                                this.Free(mGroups);
                                                mGroups = null;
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
                // After logging, control reaches the result step with whatever ids were collected.
                log.Error(ex, "刷新全局变量列表时发生错误");
            }

            // Only a non-empty map produces a result, serialised as a flat object such as {"d1":
            // 17, "d2": 18}.
            if (dataIdIdMap.Count > 0)
            {
                returnJToken = JObject.FromObject(dataIdIdMap);
            }

            return returnJToken;
        }

        /// <summary>
        /// Releases the COM wrapper of its argument; arguments that are not COM objects are
        /// ignored.
        /// </summary>
        private void Free(Object param)
        {
            if (System.Runtime.InteropServices.Marshal.IsComObject(param)) System.Runtime.InteropServices.Marshal.ReleaseComObject(param);
        }
    }
}
