/*
 * Edits the global variable groups of one configured resource in the active project through a COM
 * object model. It can add, rename, delete and empty groups, and it offers a check that can be run
 * before deletion. Each editing method reads the configuration and resource names from Config. It
 * then walks project, hardware, configurations, configuration, resources, resource, variables and
 * groups, and stops quietly at the first null link. Config.ObserverEnable is switched off before
 * the walk and on again after it. Errors in between are caught and logged, so the switch is
 * restored. Wrappers are handed to Free innermost first, once everything reached through them is
 * done.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace PelmeDor.Common.CALVOMEX.Service.Impl
{
	/// <summary>
	/// The AppService attribute ties this implementation to its interface under the given service
	/// name; the class keeps no state beyond the two resource fields.
	/// </summary>
	[AppService(Name = "DataLinkCALVOMEXGlobalGroupService", Type = typeof(IDataLinkCALVOMEXGlobalGroupService))]
    public class DataLinkCALVOMEXGlobalGroupServiceImpl : IDataLinkCALVOMEXGlobalGroupService
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

		/// <summary>
		/// Supplies the configuration and resource names every method navigates to, and the
		/// ObserverEnable switch turned off while groups are edited.
		/// </summary>
		[AppResource("CALVOMEXConfiguration")]
		public ITGVMConfiguration Config;
		/// <summary>
		/// Gives access to the application's active project; BeforeDeleteGroupJudge also reads its
		/// IsExpress flag.
		/// </summary>
		[AppResource("CALVOMEX.MULTIPROG")]
		public IMULTIPROGBridge MULTIPROG;

		/// <summary>
		/// Makes sure a group named by param's GroupName exists under the configured resource. It
		/// creates one only when the lookup finds none; an existing group is left untouched, so a
		/// second call with the same name adds nothing.
		/// </summary>
		public void AddGroup(JToken param)
		{
			log.Debug("添加全局变量分组...");
			// Turned off before any edit and turned back on at the end in every case, because all
			// failures inside are caught.
			Config.ObserverEnable = false;
			string deviceName = Config.Configuration;
			// Each name is read only if the one before it is non-empty, so a missing
			// configuration, resource, param or GroupName leaves groupName null and the method
			// only toggles the observer switch.
			string resource = string.IsNullOrEmpty(deviceName) ? null : Config.Resource;
			string groupName = (string.IsNullOrEmpty(resource) || param == null) ? null : param.Value<string>("GroupName");
			if (!string.IsNullOrEmpty(groupName))
			{
				// All COM work sits in one try, so a failure anywhere along the chain is logged as
				// an error and control still reaches the re-enable step.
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
													// The lookup by name is guarded separately because
													// an absent group may throw instead of returning
													// null; the warning is logged and the method goes on
													// to create the group.
													try
													{
														variableGroup = variableGroups.Item(groupName);
													}
													catch (Exception findEx)
													{
														log.Warn(findEx, "无法找到变量分组[{0}]", new object[]
														{
															groupName
														});
													}
													if (variableGroup == null)
													{
														// Create runs only when the lookup returned null or
														// threw.
														variableGroup = variableGroups.Create(groupName);
													}
													// Release goes from the innermost wrapper outward,
													// each parent being freed after every object reached
													// through it.
													Free(variableGroup);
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
					log.Error(ex, "添加变量分组时发生错误");
				}
			}
			Config.ObserverEnable = true;
            log.Debug("添加完成");
        }

		/// <summary>
		/// Renames the group OldGroupName to NewGroupName, falling back first to a group already
		/// called NewGroupName and then to creating one. When the walk succeeds, a group named
		/// NewGroupName exists afterwards.
		/// </summary>
		public void UpdateGroup(JToken param)
		{
			log.Debug("修改全局变量分组...");
			Config.ObserverEnable = false;
			string deviceName = Config.Configuration;
			string resource = string.IsNullOrEmpty(deviceName) ? null : Config.Resource;
			string oldGroupName = (string.IsNullOrEmpty(resource) || param == null) ? null : param.Value<string>("OldGroupName");
			// NewGroupName is read only when OldGroupName is non-empty, so a request without an
			// old name changes nothing.
			string newGroupName = string.IsNullOrEmpty(oldGroupName) ? null : param.Value<string>("NewGroupName");
			if (!string.IsNullOrEmpty(newGroupName))
			{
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
													try
													{
														variableGroup = variableGroups.Item(oldGroupName);
													}
													catch (Exception findOldEx)
													{
														log.Warn(findOldEx, "无法找到变量分组[{0}]", new object[]
														{
															oldGroupName
														});
													}
													// Example: if old "A" exists it is renamed to "B";
													// if "A" is absent but "B" exists, "B" is set to the
													// same name again; if neither exists, "B" is
													// created.
													if (variableGroup == null)
													{
														try
														{
															variableGroup = variableGroups.Item(newGroupName);
														}
														catch (Exception findNewEx)
														{
															log.Warn(findNewEx, "无法找到变量分组[{0}]", new object[]
															{
																newGroupName
															});
														}
													}
													if (variableGroup == null)
													{
														variableGroup = variableGroups.Create(newGroupName);
													}
													else
													{
														// A group found under either name is renamed in
														// place rather than recreated.
														variableGroup.Name = newGroupName;
													}
													Free(variableGroup);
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
					log.Error(ex, "修改变量分组时发生错误");
				}
			}
			Config.ObserverEnable = true;
            log.Debug("修改完成");
        }

		/// <summary>
		/// Returns true only when the bridge is not in express mode and the active project reports
		/// a non-empty logical name for its active view. A failure to read that name is logged as a
		/// warning and leaves the result false.
		/// </summary>
		public bool BeforeDeleteGroupJudge()
		{
			bool result = false;
			if (!MULTIPROG.IsExpress)
			{
				string projectName = null;
				try
				{
					SYRITIALib.Project project = MULTIPROG.Application.ActiveProject;
					if (project != null)
					{
						projectName = project.GetLogicalNameOfActiveView();
						if (Marshal.IsComObject(project)) Marshal.ReleaseComObject(project);
					}
				}
				catch (Exception ex)
				{
					log.Warn(ex, "获取当前打开的文档名称失败");
				}
				if (!string.IsNullOrEmpty(projectName))
				{
					result = true;
				}
			}
			return result;
		}

		/// <summary>
		/// Deletes every group whose name equals GroupName exactly, scanning the whole collection
		/// instead of using a name lookup, so several groups with the same name are all removed.
		/// </summary>
		public void DeleteGroup(JToken param)
		{
			log.Debug("删除全局变量分组...");
			Config.ObserverEnable = false;
			string deviceName = Config.Configuration;
			string resource = string.IsNullOrEmpty(deviceName) ? null : Config.Resource;
			string groupName = (string.IsNullOrEmpty(resource) || param == null) ? null : param.Value<string>("GroupName");
			if (!string.IsNullOrEmpty(groupName))
			{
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
													// Count is read once and Item is 1-based, hence
													// Item(i + 1); for example, a count of 3 visits
													// items 1, 2 and 3.
													int count = variableGroups.Count;
													if (count > 0)
													{
														List<SYRITIALib.VariableGroup> list = new List<SYRITIALib.VariableGroup>();
														for (int i = 0; i < count; i++)
														{
															SYRITIALib.VariableGroup variableGroup = variableGroups.Item(i + 1);
															if (variableGroup.Name == groupName)
															{
																// Matches are only collected during the scan and
																// deleted after it, so removing a group cannot shift
																// indices still to be visited; non-matching groups
																// are freed at once.
																list.Add(variableGroup);
															}
															else
															{
																Free(variableGroup);
															}
														}
														if (list.Count > 0)
														{
															foreach (SYRITIALib.VariableGroup groupToDelete in list)
															{
																groupToDelete.Delete();
																Free(groupToDelete);
															}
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
					log.Error(ex, "删除变量分组时发生错误");
				}
			}
			Config.ObserverEnable = true;
            log.Debug("删除完成");
        }

		/// <summary>
		/// Deletes all variables of every group named GroupName, but keeps the group itself.
		/// </summary>
		public void ClearGroup(JToken param)
		{
			log.Debug("清空全局变量分组...");
			Config.ObserverEnable = false;
			string deviceName = Config.Configuration;
			string resource = string.IsNullOrEmpty(deviceName) ? null : Config.Resource;
			string groupName = (string.IsNullOrEmpty(resource) || param == null) ? null : param.Value<string>("GroupName");
			if (!string.IsNullOrEmpty(groupName))
			{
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
													int count = variableGroups.Count;
													if (count > 0)
													{
														// Variables are gathered from the matching groups
														// before any is deleted, so deletions cannot disturb
														// the 1-based index walks over the groups and their
														// variables.
														List<SYRITIALib.Variable> list = new List<SYRITIALib.Variable>();
														for (int i = 0; i < count; i++)
														{
															SYRITIALib.VariableGroup variableGroup = variableGroups.Item(i + 1);
															if (variableGroup.Name == groupName)
															{
																SYRITIALib.Variables groupVariables = variableGroup.Variables;
																if (groupVariables != null)
																{
																	int variableCount = groupVariables.Count;
																	for (int j = 0; j < variableCount; j++)
																	{
																		SYRITIALib.Variable variable = groupVariables.Item(j + 1);
																		list.Add(variable);
																	}
																	Free(groupVariables);
																}
															}
															// The group wrapper is freed whether or not it
															// matched; the variables taken from it stay in list
															// until each is deleted and freed.
															Free(variableGroup);
														}
														if (list.Count > 0)
														{
															foreach (SYRITIALib.Variable variableToDelete in list)
															{
																variableToDelete.Delete();
																Free(variableToDelete);
															}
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
					log.Error(ex, "删除变量分组时发生错误");
				}
			}
			Config.ObserverEnable = true;
            log.Debug("清空完成");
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
