/*
 * Builds a JSON list of the global variables of one configured resource in the active project,
 * grouped by variable group. GetVariableList walks from the active project down to the resource's
 * variable groups and skips the group named "System Variables". Within each remaining group it
 * keeps the variables whose attribute 1533 does not equal Config.ProjectId. Each kept variable
 * becomes an object with id, name, group, data type, address, OPC flag, comment and a fixed
 * DataSource of "GlobalVariable". Groups with no kept variables are left out, and COM wrappers are
 * passed to Free as the walk unwinds.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Runtime.InteropServices;

namespace PelmeDor.Common.CALVOMEX.Service.Impl
{
	[AppService(Name = "SessionCALVOMEXGlobalVariableService", Type = typeof(ISessionCALVOMEXGlobalVariableService))]
    public class SessionCALVOMEXGlobalVariableServiceImpl : ISessionCALVOMEXGlobalVariableService
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

		[AppResource("CALVOMEXConfiguration")]
		public ITGVMConfiguration Config;
		[AppResource("CALVOMEX.MULTIPROG")]
		public IMULTIPROGBridge MULTIPROG;

		/// <summary>
		/// Returns null rather than an empty array when the configuration or resource name is
		/// missing or nothing qualifies. After a caught error, the groups gathered before it are
		/// still returned.
		/// </summary>
		public JArray GetVariableList()
		{
			log.Debug("获取用户自定义的全局变量列表...");
			JArray result = new JArray();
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
			// ProjectId is the value each variable's attribute 1533 is compared against.
			string projectId = Config.ProjectId;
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
													for (int i = 0; i < count; i++)
													{
														SYRITIALib.VariableGroup variableGroup = variableGroups.Item(i + 1);
														string groupName = variableGroup.Name;
														// Only the group named exactly "System Variables" is
														// skipped; every other group is scanned.
														if (!(groupName == "System Variables"))
														{
															SYRITIALib.Variables _variables = variableGroup.Variables;
															if (_variables != null)
															{
																int variableCount = _variables.Count;
																if (variableCount > 0)
																{
																	JArray jArray = new JArray();
																	for (int j = 0; j < variableCount; j++)
																	{
																		SYRITIALib.Variable variable = _variables.Item(j + 1);
																		// A variable is kept when the attribute is null or
																		// is not the string ProjectId; a non-string
																		// attribute becomes null through the as cast and is
																		// compared as null. Example: with ProjectId "P1", an
																		// attribute of "P1" is skipped, while "P2" or null
																		// is kept.
																		object id = variable.GetAttribute(1533);
																		bool isVm = false;
																		if (id == null)
																		{
																			isVm = true;
																		}
																		else
																		{
																			string value = id as string;
																			if (value != projectId)
																			{
																				isVm = true;
																			}
																		}
																		if (isVm)
																		{
																			JToken variableToken = new JObject();
																			variableToken["VariableId"] = variable.Id;
																			variableToken["VariableName"] = variable.Name;
																			variableToken["Name"] = variable.Name;
																			variableToken["GroupName"] = groupName;
																			variableToken["DataType"] = variable.DataType;
																			variableToken["Address"] = variable.IecAddress;
																			variableToken["OPC"] = variable.OPC;
																			variableToken["Description"] = variable.Comment;
																			variableToken["DataSource"] = "GlobalVariable";
																			jArray.Add(variableToken);
																		}
																	}
																	// A group enters the result only if at least one of
																	// its variables passed the filter, so empty groups
																	// never appear.
																	if (jArray.Count > 0)
																	{
																		JToken groupToken = new JObject();
																		groupToken["Name"] = groupName;
																		groupToken["DataSource"] = "GlobalVariable";
																		groupToken["VariableList"] = jArray;
																		result.Add(groupToken);
																	}
																}
																Free(_variables);
															}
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
				log.Error(ex, "读取全局变量列表时发生错误");
			}
            log.Debug("获取完成");
            // Callers get null for "nothing found", never an empty JArray.
            if (result.Count > 0){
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
