/*
 * Creates and deletes Siemens PLC variable groups by chaining requests through ServerClient.
 * Adding a group looks up the named storage area, finds that area's memory group (storage area
 * "M3", category "PLC"), adds the group record, appends a memory group for it under the area's
 * memory group, and then hands the group's variables to VariableService together with the ids it
 * collected. Each request stores its result in a local variable from its Success callback. When
 * that result is missing, the method throws NullReferenceException and the later steps are not
 * run. Deleting fetches the groups for a key and, for each one, removes its variable relations
 * before the group itself.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Windows.Forms;

namespace PelmeDor.Common.Service.Impl
{
	/// <summary>
	/// 西门子PLC变量分组链表服务实现。实现接口列表：<br />
	///	<see cref="IDataLinkSiemensPLCVariableGroupService"/>
	/// </summary>
	[AppService(Name = "DataLinkSiemensPLCVariableGroupService", Type = typeof(IDataLinkSiemensPLCVariableGroupService))]
	public class DataLinkSiemensPLCVariableGroupServiceImpl : IDataLinkSiemensPLCVariableGroupService
	{
		/// <summary>
		/// One logger shared by every instance of the class.
		/// </summary>
		private static Logger log = LogManager.GetCurrentClassLogger();

		/// <summary>
		/// Injected by the application container; every request in this class goes through it.
		/// </summary>
		[AppResource]
		public IEventServerClient ServerClient;

		/// <summary>
		/// Resolved by the service name that DataLinkSiemensPLCVariableServiceImpl registers, and
		/// used to add a new group's variables.
		/// </summary>
		[AppResource("DataLinkSiemensPLCVariableService")]
		public IDataLinkSiemensPLCVariableService VariableService;

		/// <summary>
		/// 添加西门子PLC变量分组列表
		/// </summary>
		/// <param name="addGroupListParam">添加西门子PLC变量分组列表的参数，属性包含的必要属性如下：<br />
		///	(<see cref="string"/>) ParentId : 父对象的标识<br />
		///	(<see cref="string"/>) GGroupId : 全局变量分组的标识<br />
		///	(<see cref="string"/>) GGroupName : 全局变量分组的名称
		///	</param>
		/// <param name="groupJArray">变量分组对象列表，分组对象属性包括：<br />
		///	(<see cref="string"/>) StorageArea : 存储区名称<br />
		///	(<see cref="int"/>) PLCAddrOffset : 在PLC中开始的偏移量，从0开始<br />
		///	(<see cref="JArray"/>) VariableList : 变量列表
		///	</param>
		public void AddGroupList(JToken addGroupListParam, JArray groupJArray)
		{
			log.Debug("添加西门子PLC变量分组列表...");
			// An empty array adds nothing. An exception thrown for one group stops the loop, so
			// the groups after it are not added.
			foreach (var groupJToken in groupJArray)
			{
				// Each group gets its own copy of the shared parameters, so the same source token
				// is never handed to more than one call.
				AddGroup(addGroupListParam.DeepClone(), groupJToken);
			}
			log.Debug("添加完成");
		}

		/// <summary>
		/// 添加西门子PLC变量分组
		/// </summary>
		/// <param name="addGroupParam">添加西门子PLC变量分组的参数，属性包含的必要属性如下：<br />
		///	(<see cref="string"/>) ParentId : 父对象的标识<br />
		///	(<see cref="string"/>) GGroupId : 全局变量分组的标识<br />
		///	(<see cref="string"/>) GGroupName : 全局变量分组的名称
		///	</param>
		/// <param name="groupJToken">变量分组对象，分组对象属性包括：<br />
		///	(<see cref="string"/>) StorageArea : 存储区名称<br />
		///	(<see cref="int"/>) PLCAddrOffset : 在PLC中开始的偏移量，从0开始<br />
		///	(<see cref="JArray"/>) VariableList : 变量列表
		///	</param>
		public void AddGroup(JToken addGroupParam, JToken groupJToken)
		{
			log.Debug("添加西门子PLC变量分组...");

			var parentId = addGroupParam.Value<string>("ParentId");
			var ggroupId = addGroupParam.Value<string>("GGroupId");
			var ggroupName = addGroupParam.Value<string>("GGroupName");

			var storageArea = groupJToken.Value<string>("StorageArea");
			var plcOffset = groupJToken.Value<int>("PLCAddrOffset");
			// `as JArray` gives null when VariableList is missing or is not an array. In that case
			// the group is still created, but no variables are added.
			var variableList = groupJToken["VariableList"] as JArray;

			log.Debug("调用数据库模块获取PLC存储区域");
			JToken areaJToken = null;
			JToken getAreaParam = new JObject();
			getAreaParam["ParentId"] = parentId;
			getAreaParam["Name"] = storageArea;
			// The check after Request() reads areaJToken, so it relies on the callback having run
			// by the time Request() returns. The same holds for every request below.
			ServerClient.CreateRequest("/PLC/GetStorageAreaByName", getAreaParam)
			.Success(areaObject =>
			{
				log.Debug("数据库模块成功获取PLC存储区域");
				areaJToken = areaObject as JToken;
			})
			.Error(ex =>
			{
				log.Error(ex, "数据库模块未能成功获取PLC存储区域");
			})
			.Request();

			// On an Error callback or a non-token result, areaJToken stays null and the add stops
			// here, before anything is created.
			if (areaJToken == null)
			{
				throw new NullReferenceException("无法获取西门子PLC存储区域：" + storageArea);
			}

			var areaId = areaJToken.Value<string>("Id");

			log.Debug("调用内存管理模块获取PLC存储区域的内存分组");
			JToken areaMBlockJToken = null;
			JToken getAreaMBlockParam = new JObject();
			getAreaMBlockParam["DataId"] = areaId;
			// The area's memory group is keyed by the area record id plus the fixed "M3"/"PLC"
			// pair; the appended group below uses the same pair.
			getAreaMBlockParam["StorageArea"] = "M3";
			getAreaMBlockParam["Category"] = "PLC";
			ServerClient.CreateRequest("/TMMM/GetGroupByKey", getAreaMBlockParam)
			.Success(areaMBlockObject =>
			{
				log.Debug("内存管理模块成功获取PLC存储区域的内存分组");
				areaMBlockJToken = areaMBlockObject as JToken;
			})
			.Error(ex =>
			{
				log.Error(ex, "内存管理模块未能成功获取PLC存储区域的内存分组");
			})
			.Request();

			if (areaMBlockJToken == null)
			{
				throw new NullReferenceException("无法获取PLC存储区域的内存分组：" + areaId);
			}

			var areaMBlockId = areaMBlockJToken.Value<string>("Id");

			log.Debug("调用数据库模块添加PLC变量分组");
			string groupId = null;
			JToken addGroupParam0 = new JObject();
			addGroupParam0["ParentId"] = parentId;
			addGroupParam0["StorageArea"] = storageArea;
			// The group record keeps the group's PLC start offset. The same value is passed on
			// below, so each variable's offset is counted from it.
			addGroupParam0["AddrOffset"] = plcOffset;
			addGroupParam0["OrderNumber"] = 0;
			ServerClient.CreateRequest("/PLC/AddGroup", addGroupParam0)
			.Success(groupIdObject =>
			{
				log.Debug("数据库模块成功添加PLC变量分组");
				groupId = groupIdObject as string;
			})
			.Error(ex =>
			{
				log.Error(ex, "数据库模块未能成功添加PLC变量分组");
			})
			.Request();

			// An empty id counts as a failure, the same as a null one.
			if (groupId == null || groupId.Length < 1)
			{
				throw new NullReferenceException("无法添加PLC变量分组");
			}

			log.Debug("调用内存管理模块添加PLC变量分组的内存分组");
			string groupMBlockId = null;
			JToken appendGroupParam = new JObject();
			// The new memory group is nested under the area's memory group found above, and is
			// tied to the new group record through DataId.
			appendGroupParam["ParentId"] = areaMBlockId;
			appendGroupParam["DataId"] = groupId;
			appendGroupParam["StorageArea"] = "M3";
			appendGroupParam["Category"] = "PLC";
			appendGroupParam["Size"] = 8;
			appendGroupParam["MinSize"] = 8;
			ServerClient.CreateRequest("/TMMM/AppendGroup", appendGroupParam)
			.Success(groupMBlockIdObject =>
			{
				log.Debug("内存管理模块成功添加PLC变量分组的内存分组");
				groupMBlockId = groupMBlockIdObject as string;
			})
			.Error(ex =>
			{
				log.Error(ex, "内存管理模块未能成功添加PLC变量分组的内存分组");
			})
			.Request();

			if (groupMBlockId == null || groupMBlockId.Length < 1)
			{
				throw new NullReferenceException("无法添加PLC变量分组的内存分组：" + groupId);
			}

			// Variables are added only after both the group record and its memory group exist,
			// because each variable needs GroupId and MBlockId.
			if (variableList != null && variableList.Count > 0)
			{
				JToken addVariableListParam = new JObject();
				addVariableListParam["ParentId"] = parentId;
				addVariableListParam["StorageArea"] = storageArea;
				addVariableListParam["GroupId"] = groupId;
				// This is the group's offset. AddVariable adds each variable's own AddrOffset to
				// it to get the PLC address.
				addVariableListParam["AddrOffset"] = plcOffset;
				addVariableListParam["GGroupId"] = ggroupId;
				addVariableListParam["GGroupName"] = ggroupName;
				addVariableListParam["MBlockId"] = groupMBlockId;
				VariableService.AddVariableList(addVariableListParam, variableList);
			}

			log.Debug("添加完成");
		}

		/// <summary>
		/// 删除变量分组列表
		/// </summary>
		/// <param name="param">删除变量分组列表的参数，包括以下属性：<br />
		/// (<see cref="string"/>) 变量标识
		/// </param>
		public void DeleteGroupList(string param)
		{
			log.Debug("删除西门子PLC变量分组列表...");

			log.Debug("调用数据库模块获取需要删除的PLC变量分组列表");
			JArray groupJArray = null;
			// The string parameter is sent as-is as the request body. A failed request or an empty
			// result is only logged, and nothing is deleted.
			ServerClient.CreateRequest("/PLC/GetGroupList", param)
			.Success(groupListObject =>
			{
				log.Debug("数据库模块成功获取需要删除的PLC变量分组列表");
				groupJArray = groupListObject as JArray;
			})
			.Error(ex =>
			{
				log.Error(ex, "数据库模块未能成功获取需要删除的PLC变量分组列表");
			})
			.Request();

			if (groupJArray != null && groupJArray.Count > 0)
			{
				foreach (var groupJToken in groupJArray)
				{
					DeleteGroup(groupJToken);
				}
			}

			log.Debug("删除完成");
		}

		/// <summary>
		/// 删除西门子PLC变量分组
		/// </summary>
		/// <param name="param">删除西门子PLC变量分组的参数，参考分组统一属性。必要的属性如下：<br />
		/// Id : 西门子PLC变量分组的标识
		/// </param>
		public void DeleteGroup(JToken param)
		{
			log.Debug("删除西门子PLC变量分组...");

			var id = param.Value<string>("Id");

			log.Debug("调用数据库模块删除PLC变量分组关系列表");
			// Relations that point at the group are removed before the group itself. Failures in
			// either request are only logged, so the second request is sent even if the first one
			// fails.
			ServerClient.CreateRequest("/PLC/VariableGroup/DeleteRelationListByGroupId", id)
			.Success(_ =>
			{
				log.Debug("数据库模块成功删除PLC变量分组关系列表");
			})
			.Error(ex =>
			{
				log.Error(ex, "数据库模块未能成功删除PLC变量分组关系列表");
			})
			.Request();

			log.Debug("调用数据库模块删除PLC变量分组");
			ServerClient.CreateRequest("/PLC/DeleteGroup", id)
			.Success(_ =>
			{
				log.Debug("数据库模块成功删除PLC变量分组");
			})
			.Error(ex =>
			{
				log.Error(ex, "数据库模块未能成功删除PLC变量分组");
			})
			.Request();

			log.Debug("删除完成");
		}

	}
}
