/*
 * Reads global variables from the resource named in Config without changing them. It offers
 * lookups of an id by name and of a full variable record by id or by name. Each public method logs
 * around its Core method. Unlike the editing services it leaves Config.ObserverEnable alone. Each
 * Core method walks ActiveProject → Hardware → Configurations → Resource → Variables, stopping at
 * the first null and releasing each COM object through Free on the way out. Records come back as
 * JObjects whose keys match the fields the editing services read.
 */
using System;
using SYRITIALib;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;

namespace PelmeDor.Common.CALVOMEX.Service.Impl
{
    [AppService(Name = "TransportCALVOMEXGlobalVariableService", Type = typeof(ITransportCALVOMEXGlobalVariableService))]
    public class TransportCALVOMEXGlobalVariableServiceImpl : ITransportCALVOMEXGlobalVariableService
    {
        /// <summary>
        /// Only the configuration and resource names are read here; ProjectId and ObserverEnable
        /// are not used.
        /// </summary>
        [AppResource("CALVOMEXConfiguration")]
        public ITGVMConfiguration Config;
        /// <summary>
        /// Root of the COM object tree, reached through Application.ActiveProject.
        /// </summary>
        [AppResource("CALVOMEX.MULTIPROG")]
        public IMULTIPROGBridge MULTIPROG;

        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Returns 0 when the variable does not exist, when input or configuration is missing, or
        /// on any COM failure; a caller cannot tell these apart.
        /// </summary>
        public int GetVariableId(JToken param)
        {
            log.Debug("获取全局变量ID...");

            int variableId = this.GetVariableIdCore(param);

            log.Debug("获取完成");
            return variableId;
        }

        /// <summary>
        /// Finds a variable by name across the whole resource, in any group, and returns its COM
        /// Id.
        /// </summary>
        private int GetVariableIdCore(JToken param)
        {
            // 初始化返回编号
            int variableId = 0;

            // 获取配置
            string myConfiguration = Config.Configuration;
            if (string.IsNullOrEmpty(myConfiguration)) return variableId;

            // 获取资源
            string myResource = Config.Resource;
            if (string.IsNullOrEmpty(myResource)) return variableId;

            // 获取变量名
            string variableName = param.Value<string>("VariableName");
            // An empty name returns 0 without touching COM.
            if (string.IsNullOrEmpty(variableName)) return variableId;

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
                                            // 尝试获取该变量
                                            try
                                            {
                                                // The lookup has its own try because an unknown name
                                                // may throw rather than return null. Either way the
                                                // result is 0 and the walk goes on to release the
                                                // collections.
                                                Variable mVariable = mVariables.Item(variableName);
                                                if (mVariable != null)
                                                {
                                                    // 获取变量ID
                                                    variableId = mVariable.Id;

                                                    // 释放资源
                                                    this.Free(mVariable);
                                                    mVariable = null;
                                                }
                                            }
                                            catch (Exception ex)
                                            {
                                                // A failed lookup is logged as a warning, while
                                                // failures elsewhere in the tree are logged as
                                                // errors.
                                                log.Warn(ex, "无法获取变量[{0}]", variableName);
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
                // An exception outside the inner lookup leaves variableId at 0 or at an Id already
                // read.
                log.Error(ex, "获取全局变量ID时发生错");
            }

            return variableId;
        }

        /// <summary>
        /// Returns the record built by GetVariableByIdCore, or null.
        /// </summary>
        public JToken GetVariableById(int param)
        {
            log.Debug("根据ID获取全局变量...");

            JToken returnJToken = this.GetVariableByIdCore(param);

            log.Debug("获取完成");
            return returnJToken;
        }

        /// <summary>
        /// Looks up a variable through the int overload of Item and copies its fields into a
        /// JObject. Returns null when the configuration is incomplete, the variable or its group is
        /// missing, or a COM call throws.
        /// </summary>
        private JToken GetVariableByIdCore(int param)
        {
            // 生成返回JToken
            JToken returnJToken = null;

            // 获取配置
            string myConfiguration = Config.Configuration;
            if (string.IsNullOrEmpty(myConfiguration)) return returnJToken;

            // 获取资源
            string myResource = Config.Resource;
            if (string.IsNullOrEmpty(myResource)) return returnJToken;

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
                                            // 获取该变量
                                            Variable mVariable = mVariables.Item(param);
                                            // This lookup has no inner try, so an unknown id that
                                            // throws ends up in the outer catch and logs at error
                                            // level.
                                            if (mVariable != null)
                                            {
                                                // 生成返回Object
                                                VariableGroup mGroup = mVariable.Group;
                                                // The record is built only when the variable has a
                                                // group. A variable with no group returns null, just
                                                // like a missing one.
                                                if (mGroup != null)
                                                {
                                                    // returnJToken is created only inside this branch,
                                                    // so a partly filled object is never returned.
                                                    returnJToken = new JObject();
                                                    string groupName = mGroup.Name;

                                                    // Keys match those that the DataLink service's add
                                                    // and update read, so a record can be edited and
                                                    // sent back there.
                                                    returnJToken["VariableId"] = mVariable.Id;
                                                    returnJToken["VariableName"] = mVariable.Name;
                                                    returnJToken["GroupName"] = groupName;

                                                    returnJToken["DataType"] = mVariable.DataType;

                                                    // InitialValue is exposed as DefaultValue and
                                                    // IecAddress as Address, the same renames the
                                                    // editing side applies in reverse.
                                                    returnJToken["DefaultValue"] = mVariable.InitialValue;
                                                    returnJToken["Address"] = mVariable.IecAddress;

                                                    returnJToken["OPC"] = mVariable.OPC;
                                                    returnJToken["Description"] = mVariable.Comment;

                                                    // 释放资源
                                                    this.Free(mGroup);
                                                    // The group reference is released after its Name has
                                                    // been copied into the record.
                                                    mGroup = null;
                                                }

                                                // 释放资源
                                                this.Free(mVariable);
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
                // Any COM failure returns null, the same value as "not found".
                log.Error(ex, "获取全局变量时发生错误");
            }

            // Either a complete record or null; there is no partial result.
            return returnJToken;
        }

        /// <summary>
        /// Returns the record built by GetVariableByNameCore, or null.
        /// </summary>
        public JToken GetVariableByName(string param)
        {
            log.Debug("根据名称获取全局变量...");

            JToken returnJToken = this.GetVariableByNameCore(param);

            log.Debug("获取完成");
            return returnJToken;
        }

        /// <summary>
        /// Same as GetVariableByIdCore but searches by name through the string overload of Item. A
        /// null or empty name is passed straight to COM.
        /// </summary>
        private JToken GetVariableByNameCore(string param)
        {
            // 生成返回JToken
            JToken returnJToken = null;

            // 获取配置
            string myConfiguration = Config.Configuration;
            if (string.IsNullOrEmpty(myConfiguration)) return returnJToken;

            // 获取资源
            string myResource = Config.Resource;
            if (string.IsNullOrEmpty(myResource)) return returnJToken;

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
                                            // 获取该变量
                                            Variable mVariable = mVariables.Item(param);
                                            // As in the id lookup, a name the collection rejects
                                            // by throwing goes to the outer catch rather than to
                                            // this null check.
                                            if (mVariable != null)
                                            {
                                                // 生成返回Object
                                                VariableGroup mGroup = mVariable.Group;
                                                if (mGroup != null)
                                                {
                                                    returnJToken = new JObject();
                                                    string groupName = mGroup.Name;

                                                    returnJToken["VariableId"] = mVariable.Id;
                                                    returnJToken["VariableName"] = mVariable.Name;
                                                    returnJToken["GroupName"] = groupName;

                                                    returnJToken["DataType"] = mVariable.DataType;

                                                    returnJToken["DefaultValue"] = mVariable.InitialValue;
                                                    returnJToken["Address"] = mVariable.IecAddress;

                                                    returnJToken["OPC"] = mVariable.OPC;
                                                    returnJToken["Description"] = mVariable.Comment;

                                                    // 释放资源
                                                    this.Free(mGroup);
                                                    mGroup = null;
                                                }

                                                // 释放资源
                                                this.Free(mVariable);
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
                // Unlike the id lookup, failures here are logged as warnings.
                log.Warn(ex, "获取全局变量时发生错误");
            }

            // Null covers a missing configuration, an unknown name, a variable with no group, and
            // COM failures alike.
            return returnJToken;
        }

        /// <summary>
        /// Releases the runtime callable wrapper of a COM object and leaves any other value
        /// untouched.
        /// </summary>
        private void Free(Object param)
        {
            if (System.Runtime.InteropServices.Marshal.IsComObject(param)) System.Runtime.InteropServices.Marshal.ReleaseComObject(param);
        }
    }
}
