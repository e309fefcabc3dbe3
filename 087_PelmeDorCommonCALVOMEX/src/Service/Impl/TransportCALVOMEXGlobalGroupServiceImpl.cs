/*
 * Looks up variable groups of the configured resource in the active project by name and reports
 * them as JSON objects holding only GroupName. Both methods first check the configuration name,
 * resource name and requested name, and return null when any is missing. They then walk from the
 * active project down to the resource's variable groups, freeing each COM wrapper on the way back
 * out. GetGroupByName relies on a single name lookup, while GetGroupListByName scans the whole
 * 1-based collection for exact matches. Neither method changes the project, and errors are logged
 * rather than thrown.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Runtime.InteropServices;

namespace PelmeDor.Common.CALVOMEX.Service.Impl
{
	[AppService(Name = "TransportCALVOMEXGlobalGroupService", Type = typeof(ITransportCALVOMEXGlobalGroupService))]
    public class TransportCALVOMEXGlobalGroupServiceImpl : ITransportCALVOMEXGlobalGroupService
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

		[AppResource("CALVOMEXConfiguration")]
		public ITGVMConfiguration Config;
		[AppResource("CALVOMEX.MULTIPROG")]
		public IMULTIPROGBridge MULTIPROG;

		/// <summary>
		/// Returns an object holding the found group's name, or null when the inputs are empty, the
		/// group is absent or the walk fails.
		/// </summary>
		public JToken GetGroupByName(string param)
		{
			log.Debug("获取变量分组...");
			JToken result = null;
			string deviceName = Config.Configuration;
			if (string.IsNullOrEmpty(deviceName))
			{
				log.Debug("获取完成");
				return null;
			}
			string resource = Config.Resource;
			if (string.IsNullOrEmpty(resource))
			{
				log.Debug("获取完成");
				return null;
			}
			// An empty or null group name is logged as an error, unlike the silent returns for a
			// missing configuration or resource.
			if (string.IsNullOrEmpty(param))
			{
				log.Error("无法获取需要获取的变量分组名称");
				log.Debug("获取完成");
				return null;
			}
			try
			{
				SYRITIALib.Project project = MULTIPROG.Application.ActiveProject;
				if (project != null)
				{
					SYRITIALib.Hardware hardware = project.Hardware;
					if (hardware != null)
					{
						SYRITIALib.Configurations configurations = hardware.Configurations;
						if (configurations != null)
						{
							SYRITIALib.Configuration configuration = configurations.Item(deviceName);
							if (configuration != null)
							{
								SYRITIALib.Resources resources = configuration.Resources;
								if (resources != null)
								{
									SYRITIALib.Resource _resource = resources.Item(resource);
									if (_resource != null)
									{
										SYRITIALib.Variables variables = _resource.Variables;
										if (variables != null)
										{
											SYRITIALib.VariableGroups variableGroups = variables.Groups;
											if (variableGroups != null)
											{
												SYRITIALib.VariableGroup variableGroup = null;
												// The lookup by name is guarded on its own because
												// an absent group may throw instead of returning
												// null; that case is logged as a warning and leaves
												// result null.
												try
												{
													variableGroup = variableGroups.Item(param);
												}
												catch (Exception findEx)
												{
													log.Warn(findEx, "无法找到变量分组[{0}]", new object[]
													{
														param
													});
												}
												if (variableGroup != null)
												{
													result = new JObject();
													// The reported name is read back from the group
													// object, not copied from param.
													result["GroupName"] = variableGroup.Name;
													Free(variableGroup);
												}
												Free(variableGroups);
											}
											Free(variables);
										}
										Free(_resource);
									}
									Free(resources);
								}
								Free(configuration);
							}
							Free(configurations);
						}
						Free(hardware);
					}
					Free(project);
				}
			}
			catch (Exception ex)
			{
				log.Error(ex, "获取变量分组时发生错误");
			}
            log.Debug("获取完成");
            return result;
		}

        /// <summary>
        /// Returns every group named exactly param as an array of GroupName objects. No match, no
        /// groups or a caught error before any match all give null rather than an empty array.
        /// </summary>
        public JArray GetGroupListByName(string param)
        {
            log.Debug("获取变量分组列表...");
            JArray result = null;
            string deviceName = Config.Configuration;
            if (string.IsNullOrEmpty(deviceName))
            {
                log.Debug("获取完成");
                return null;
            }
            string resource = Config.Resource;
            if (string.IsNullOrEmpty(resource))
            {
                log.Debug("获取完成");
                return null;
            }
            // A null name returns quietly, while an empty one falls through to the next check,
            // which logs an error before returning null.
            if (param == null)
            {
                log.Debug("获取完成");
                return null;
            }
            if (string.IsNullOrEmpty(param))
            {
                log.Error("无法获取需要获取变量分组列表的名称");
                log.Debug("获取完成");
                return null;
            }
            try
            {
                SYRITIALib.Project project = MULTIPROG.Application.ActiveProject;
                if (project != null)
                {
                    SYRITIALib.Hardware hardware = project.Hardware;
                    if (hardware != null)
                    {
                        SYRITIALib.Configurations configurations = hardware.Configurations;
                        if (configurations != null)
                        {
                            SYRITIALib.Configuration configuration = configurations.Item(deviceName);
                            if (configuration != null)
                            {
                                SYRITIALib.Resources resources = configuration.Resources;
                                if (resources != null)
                                {
                                    SYRITIALib.Resource _resource = resources.Item(resource);
                                    if (_resource != null)
                                    {
                                        SYRITIALib.Variables variables = _resource.Variables;
                                        if (variables != null)
                                        {
                                            SYRITIALib.VariableGroups variableGroups = variables.Groups;
                                            if (variableGroups != null)
                                            {
                                                // Count is read once and Item is 1-based, so a count
                                                // of 2 visits items 1 and 2; result is created only
                                                // when at least one group exists.
                                                int count = variableGroups.Count;
                                                if (count > 0)
                                                {
                                                    result = new JArray();
                                                    for (int i = 0; i < count; i++)
                                                    {
                                                        SYRITIALib.VariableGroup variableGroup = variableGroups.Item(i + 1);
                                                        if (variableGroup.Name == param)
                                                        {
                                                            JToken groupToken = new JObject();
                                                            groupToken["GroupName"] = variableGroup.Name;
                                                            result.Add(groupToken);
                                                        }
                                                        Free(variableGroup);
                                                    }
                                                }
                                                Free(variableGroups);
                                            }
                                            Free(variables);
                                        }
                                        Free(_resource);
                                    }
                                    Free(resources);
                                }
                                Free(configuration);
                            }
                            Free(configurations);
                        }
                        Free(hardware);
                    }
                    Free(project);
                }
            }
            catch (Exception ex)
            {
                log.Error(ex, "获取变量分组列表时发生错误");
            }
            log.Debug("获取完成");
            // The empty array left when groups exist but none match is turned into null here.
            if (result != null && result.Count > 0){
                return result;
            }
            else{
                return null;
            }
        }
        /// <summary>
        /// Releases a runtime callable wrapper through Marshal.ReleaseComObject; objects that are
        /// not COM wrappers are ignored.
        /// </summary>
        private void Free(object param)
		{
			if (Marshal.IsComObject(param)) Marshal.ReleaseComObject(param);
		}
	}
}
