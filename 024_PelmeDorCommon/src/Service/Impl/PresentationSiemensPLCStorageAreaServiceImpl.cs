/*
 * Refreshes the storage areas of a Siemens PLC. For each area name in the request, it looks up the
 * area record and flushes it. Flushing clears the area through AreaService and reloads the area's
 * variables. If there are any variables, it fetches the device's global variable group and the
 * area's memory group, then passes them, along with a copy of the area token carrying its memory
 * group, to VariableService.AllocVariableList. When a variable list comes back empty, the area is
 * only cleared.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace PelmeDor.Common.Service.Impl
{
	/// <summary>
	/// 西门子PLC存储区域表示服务实现。实现接口列表：<br />
	///	<see cref="IPresentationSiemensPLCStorageAreaService"/>
	/// </summary>
	[AppService(Name = "PresentationSiemensPLCStorageAreaService", Type = typeof(IPresentationSiemensPLCStorageAreaService))]
	public class PresentationSiemensPLCStorageAreaServiceImpl : IPresentationSiemensPLCStorageAreaService
	{
		/// <summary>
		/// One logger shared by every instance of the class.
		/// </summary>
		private static Logger log = LogManager.GetCurrentClassLogger();

		[AppResource]
		public IEventServerClient ServerClient;

		/// <summary>
		/// Resolved by service name and used to clear an area before its variables are allocated
		/// again.
		/// </summary>
		[AppResource("TransportSiemensPLCStorageAreaService")]
		public ITransportSiemensPLCStorageAreaService AreaService;

		[AppResource("PresentationSiemensPLCVariableService")]
		public IPresentationSiemensPLCVariableService VariableService;

		/// <summary>
		/// 刷新存储区域列表
		/// </summary>
		/// <param name="param">刷新存储区域列表的参数，必要属性包括：<br />
		/// (<see cref="string"/>) ParentId : 父对象的标识<br />
		/// (<see cref="JArray"/>) StorageAreaList : 存储区域列表
		/// </param>
		public void FlushAreaList(JToken param)
		{
			log.Debug("刷新西门子PLC存储区域列表...");

			var parentId = param.Value<string>("ParentId");

			List<string> storageAreaList = null;
			// If StorageAreaList is missing, not an array, or empty, the list stays null and
			// nothing is flushed.
			if (param["StorageAreaList"] is JArray jArray)
			{
				if (jArray.Count > 0)
				{
					storageAreaList = jArray.ToObject<List<string>>();
				}

			}

			if (storageAreaList != null && storageAreaList.Count > 0)
			{
				foreach (var areatorageArea in storageAreaList)
				{
					log.Debug("调用数据库模块获取PLC存储区域");
					JToken areaJToken = null;
					JToken getAreaParam = new JObject();
					getAreaParam["ParentId"] = parentId;
					getAreaParam["Name"] = areatorageArea;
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

					// An unknown area name throws and stops the loop. Areas flushed earlier in the
					// list stay flushed.
					if (areaJToken == null)
					{
						throw new NullReferenceException("无法获取需要刷新的PLC存储区域");
					}

					// The area record itself is passed on, because FlushArea reads Id, ParentId
					// and Name from it.
					FlushArea(areaJToken);

				}
			}

			log.Debug("刷新完成");
		}

		/// <summary>
		/// 刷新存储区域
		/// </summary>
		/// <param name="param">刷新存储区域的参数，必要属性如下：<br />
		/// (<see cref="string"/>) Id : 存储区域的标识
		/// </param>
		public void FlushArea(JToken param)
		{
			log.Debug("刷新西门子PLC存储区域...");

			var id = param.Value<string>("Id");
			
			var parentId = param.Value<string>("ParentId");
			
			var storageArea = param.Value<string>("Name");

			// Clearing comes first, so the area is emptied even when the variable list turns out
			// to be empty.
			AreaService.ClearArea(param);

			log.Debug("调用数据库模块获取需要分配的PLC变量列表");
			JArray variableJArray = null;
			// The flag separates a failed request, which throws, from an empty or non-array
			// result, which only leaves the area cleared.
			var variableListFailed = false;
			JToken getAreaParam = new JObject();
			getAreaParam["ParentId"] = parentId;
			getAreaParam["StorageArea"] = storageArea;
			ServerClient.CreateRequest("/PLC/GetVariableListByArea", getAreaParam)
			.Success(variableListObject =>
			{
				log.Debug("数据库模块成功获取需要分配的PLC变量列表");
				variableJArray = variableListObject as JArray;
			})
			.Error(ex =>
			{
				log.Error(ex, "数据库模块未能成功获取需要分配的PLC变量列表");
				variableListFailed = true;
			})
			.Request();

			if (variableListFailed)
			{
				throw new InvalidOperationException("无法获取需要分配的PLC变量列表");
			}

			if (variableJArray != null && variableJArray.Count > 0)
			{

				log.Debug("调用全局变量管理模块获取PLC设备的全局变量分组");
				JToken gGroupJToken = null;
				// The global group is looked up by the PLC device id (ParentId), not by the area
				// id.
				ServerClient.CreateRequest("/CALVOMEX/GetGroupByDataId", parentId)
				.Success(gGroupObject =>
				{
					log.Debug("全局变量管理模块成功获取PLC设备的全局变量分组");
					gGroupJToken = gGroupObject as JToken;
				})
				.Error(ex =>
				{
					log.Error(ex, "全局变量管理模块未能成功获取PLC设备的全局变量分组");
				})
				.Request();

				if (gGroupJToken == null)
				{
					throw new NullReferenceException("无法获取PLC设备的全局变量分组");
				}

				log.Debug("调用内存管理模块获取PLC存储区域的内存分组");
				JToken mBlockJToken = null;
				JToken getMBlockParam = new JObject();
				getMBlockParam["DataId"] = id;
				getMBlockParam["StorageArea"] = "M3";
				getMBlockParam["Category"] = "PLC";
				ServerClient.CreateRequest("/TMMM/GetGroupByKey", getMBlockParam)
				.Success(mBlockObject =>
				{
					log.Debug("内存管理模块成功获取PLC存储区域的内存分组");
					mBlockJToken = mBlockObject as JToken;
				})
				.Error(ex =>
				{
					log.Error(ex, "内存管理模块未能成功获取PLC存储区域的内存分组");
				})
				.Request();

				if (mBlockJToken == null)
				{
					throw new NullReferenceException("无法获取PLC存储区域的内存分组");
				}

				JToken addVariableListParam = new JObject();

				addVariableListParam["ParentId"] = parentId;

				addVariableListParam["GGroup"] = gGroupJToken;

				// A copy is made so that adding MBlock does not change the caller's token.
				var StorageAreaParam = param.DeepClone();

				StorageAreaParam["MBlock"] = mBlockJToken;

				addVariableListParam["StorageArea"] = StorageAreaParam;


				VariableService.AllocVariableList(addVariableListParam, variableJArray);
			}

			log.Debug("刷新完成");
		}


	}
}
