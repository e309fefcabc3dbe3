/*
 * Adds Siemens PLC variables and deletes variable lists through chained ServerClient requests. For
 * each variable, it first resolves the data type's size. It then computes two positions: a bit
 * index inside the group's memory block, and the PLC address offset, which includes the group
 * offset and is scaled for the "T" and "C" areas. Next it asks the config module for the address
 * string and size prefix, stores the variable, and links it to its group. After that it inserts a
 * memory variable under the group's block, reads back that variable's absolute memory address, and
 * turns it into offsets through "/CALVOMEX/GenerateAddress". Finally it registers a global
 * variable with those offsets. A missing result at most steps throws NullReferenceException and
 * skips the remaining steps.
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
	/// 西门子PLC变量服务实现。实现接口列表：<br />
	///	<see cref="IDataLinkSiemensPLCVariableService"/>
	/// </summary>
	[AppService(Name = "DataLinkSiemensPLCVariableService", Type = typeof(IDataLinkSiemensPLCVariableService))]
	public class DataLinkSiemensPLCVariableServiceImpl : IDataLinkSiemensPLCVariableService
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
		/// 添加西门子PLC变量列表
		/// </summary>
		/// <param name="addVariableListParam">添加西门子PLC变量列表的参数，必要属性如下：<br />
		/// (<see cref="string"/>) ParentId : 父对象的标识<br />
		/// (<see cref="string"/>) StorageArea : 存储区名称<br />
		/// (<see cref="string"/>) GroupId : 分组的标识<br />
		/// (<see cref="int"/>) AddrOffset : 在父对象中的地址偏移量<br />
		/// (<see cref="string"/>) GGroupId : 全局变量分组的标识<br />
		/// (<see cref="string"/>) GGroupName : 全局变量分组的名称<br />
		/// (<see cref="string"/>) MBlockId : 内存分块的标识
		/// </param>
		/// <param name="variableJArray">西门子PLC变量列表的变量对象，变量对象属性包括：<br />
		/// (<see cref="string"/>) Name : 变量名称<br />
		/// (<see cref="string"/>) DataType : 变量的数据类型<br />
		/// (<see cref="string"/>) IOType : 输入输出类型<br />
		/// (<see cref="bool"/>) OPC : 是否开启OPC功能<br />
		/// (<see cref="int"/>) AddrOffset : 所属地址块的偏移位置，从0开始<br />
		/// (<see cref="int"/>) BitOffset : 位偏移，从0开始
		/// </param>
		public void AddVariableList(JToken addVariableListParam, JArray variableJArray)
		{
			log.Debug("添加西门子PLC变量列表...");
			// An empty array adds nothing. An exception thrown for one variable stops the loop, so
			// the variables after it are not added.
			foreach (var variableJToken in variableJArray)
			{
				// Each variable gets its own copy of the shared group parameters.
				AddVariable(addVariableListParam.DeepClone(), variableJToken);
			}
			log.Debug("添加完成");
		}

		/// <summary>
		/// 添加西门子PLC变量
		/// </summary>
		/// <param name="addVariableParam">添加西门子PLC变量的参数，必要属性如下：<br />
		/// (<see cref="string"/>) ParentId : 父对象的标识<br />
		/// (<see cref="string"/>) StorageArea : 存储区名称<br />
		/// (<see cref="string"/>) GroupId : 分组的标识<br />
		/// (<see cref="int"/>) AddrOffset : 在父对象中的地址偏移量<br />
		/// (<see cref="string"/>) GGroupId : 全局变量分组的标识<br />
		/// (<see cref="string"/>) GGroupName : 全局变量分组的名称<br />
		/// (<see cref="string"/>) MBlockId : 内存分块的标识
		/// </param>
		/// <param name="variableJToken">西门子PLC变量对象，变量对象属性包括：<br />
		/// (<see cref="string"/>) Name : 变量名称<br />
		/// (<see cref="string"/>) DataType : 变量的数据类型<br />
		/// (<see cref="string"/>) IOType : 输入输出类型<br />
		/// (<see cref="bool"/>) OPC : 是否开启OPC功能<br />
		/// (<see cref="int"/>) AddrOffset : 所属地址块的偏移位置，从0开始<br />
		/// (<see cref="int"/>) BitOffset : 位偏移，从0开始
		/// </param>
		public void AddVariable(JToken addVariableParam, JToken variableJToken)
		{
			log.Debug("添加西门子PLC变量...");

			var parentId = addVariableParam.Value<string>("ParentId");
			
			var storageArea = addVariableParam.Value<string>("StorageArea");

			var groupId = addVariableParam.Value<string>("GroupId");

			// This is the group's PLC start offset, set by AddGroup, and not the variable's own
			// offset.
			var pLCOffset = addVariableParam.Value<int>("AddrOffset");

			var gGroupId = addVariableParam.Value<string>("GGroupId");

			var gGroupName = addVariableParam.Value<string>("GGroupName");

			var mBlockId = addVariableParam.Value<string>("MBlockId");


			var name = variableJToken.Value<string>("Name");

			var dataType = variableJToken.Value<string>("DataType");

			var ioType = variableJToken.Value<string>("IOType");

			// The variable's offset inside its group. It is used first for the memory bit index
			// and then, after the group offset is added, for the PLC address.
			var variableAddress = variableJToken.Value<int>("AddrOffset");

			var bitOffset = variableJToken.Value<int>("BitOffset");

			var opc = variableJToken.Value<bool>("OPC");


			log.Debug("调用资源模块获取PLC变量的数据类型");
			JToken dataTypeJToken = null;
			ServerClient.CreateRequest("/TRSM/GetDataTypeByName", dataType)
			.Success(dataTypeObject =>
			{
				log.Debug("资源模块成功获取PLC变量的数据类型");
				dataTypeJToken = dataTypeObject as JToken;
			})
			.Error(ex =>
			{
				log.Error(ex, "资源模块未能成功获取PLC变量的数据类型");
			})
			.Request();

			// The data type's Size is needed for the memory insert, so an unknown type stops the
			// add before anything is stored.
			if (dataTypeJToken == null)
			{
				throw new NullReferenceException("无法获取PLC变量的数据类型");
			}

			var size = dataTypeJToken.Value<int>("Size");

			// The bit index inside the group's memory block uses only the variable's own offset.
			// For example, AddrOffset 2 and BitOffset 3 give 2 * 8 + 3 = 19.
			var startIndex = variableAddress * 8 + bitOffset;			
			// From here on, variableAddress is the absolute PLC offset. For example, group offset
			// 10 plus variable offset 2 gives 12.
			variableAddress = pLCOffset + variableAddress;

			// For "T" the offset is divided by 5 using integer division, so 12 becomes 2. For "C"
			// it is divided by 3, so 12 becomes 4. Zero and negative values are left unchanged.
			// Every other area keeps the unscaled offset.
			if (storageArea == "T")
			{
				if (variableAddress > 0)
				{
					variableAddress /= 5;
				}
			}
			else if (storageArea == "C")
			{
				if (variableAddress > 0)
				{
					variableAddress /= 3;
				}
			}

			log.Debug("调用配置模块获取西门子PLC地址字符串");
			JToken addressJToken = null;
			JToken getAddressParam = new JObject();
			getAddressParam["StorageArea"] = storageArea;
			getAddressParam["DataType"] = dataType;
			// The config module and the stored record (below) both receive the scaled offset, not
			// the raw one.
			getAddressParam["AddrOffset"] = variableAddress;
			getAddressParam["BitOffset"] = bitOffset;
			ServerClient.CreateRequest("/Config/PLC/Siemens/GetPLCAdderss", getAddressParam)
			.Success(addressObject =>
			{
				log.Debug("配置模块成功获取西门子PLC地址字符串");
				addressJToken = addressObject as JToken;
			})
			.Error(ex =>
			{
				log.Error(ex, "配置模块未能成功获取西门子PLC地址字符串");
			})
			.Request();

			if (addressJToken == null)
			{
				throw new NullReferenceException("无法获取西门子PLC地址字符串：" + name);
			}

			// Both values are taken from the config reply and stored with the variable; neither is
			// checked for null.
			var plcAddress = addressJToken.Value<string>("PLCAddress");

			var sizePrefix = addressJToken.Value<string>("SizePrefix");

			log.Debug("调用数据库模块添加PLC变量");
			string variableId = null;
			JToken addVariableParam0 = new JObject();
			addVariableParam0["ParentId"] = parentId;
			addVariableParam0["Name"] = name;
			addVariableParam0["DataType"] = dataType;
			addVariableParam0["IOType"] = ioType;
			addVariableParam0["OPC"] = opc;
			addVariableParam0["PLCAddress"] = plcAddress;
			addVariableParam0["StorageArea"] = storageArea;
			addVariableParam0["SizePrefix"] = sizePrefix;
			addVariableParam0["AddrOffset"] = variableAddress;
			addVariableParam0["BitOffset"] = bitOffset;
			// Every variable is stored with OrderNumber 0, like the groups.
			addVariableParam0["OrderNumber"] = 0;
			ServerClient.CreateRequest("/PLC/AddVariable", addVariableParam0)
			.Success(variableIdObject =>
			{
				log.Debug("数据库模块成功添加PLC变量");
				variableId = variableIdObject as string;
			})
			.Error(ex =>
			{
				log.Error(ex, "数据库模块未能成功添加PLC变量");
			})
			.Request();

			// An empty id counts as a failure, the same as a null one.
			if (variableId == null || variableId.Length < 1)
			{
				throw new NullReferenceException("无法添加西门子PLC变量");
			}

			log.Debug("调用数据库模块添加PLC变量分组关系");
			JToken addRelationParam = new JObject();
			addRelationParam["GroupId"] = groupId;
			addRelationParam["VariableId"] = variableId;
			// A failure here is only logged. The add goes on to the memory insert, even though the
			// group relation may be missing.
			ServerClient.CreateRequest("/PLC/VariableGroup/AddRelation", addRelationParam)
			.Success(_ =>
			{
				log.Debug("数据库模块成功添加PLC变量分组关系");
			})
			.Error(ex =>
			{
				log.Error(ex, "数据库模块未能成功添加PLC变量分组关系");
			})
			.Request();

			log.Debug("调用内存管理模块添加PLC变量的内存变量");
			string mVariableId = null;
			JToken insertVariableParam = new JObject();
			// The memory variable is placed under the group's memory block (MBlockId from
			// AddGroup), at the bit index computed above and with the data type's Size.
			insertVariableParam["ParentId"] = mBlockId;
			insertVariableParam["DataId"] = variableId;
			insertVariableParam["StorageArea"] = "M3";
			insertVariableParam["Category"] = "PLC";
			insertVariableParam["StartIndex"] = startIndex;
			insertVariableParam["Size"] = size;
			ServerClient.CreateRequest("/TMMM/InsertVariable", insertVariableParam)
			.Success(mVariableIdObject =>
			{
				log.Debug("内存管理模块成功添加PLC变量的内存变量");
				mVariableId = mVariableIdObject as string;
			})
			.Error(ex =>
			{
				log.Error(ex, "内存管理模块未能成功添加PLC变量的内存变量");
			})
			.Request();

			if (mVariableId == null || mVariableId.Length < 1)
			{
				throw new NullReferenceException("无法添加PLC变量的内存变量：" + name);
			}

			log.Debug("调用内存管理模块获取PLC变量的内存地址");
			// Stays 0 until the lookup succeeds; a failed lookup stops the add.
			int address = 0;
			bool addressFound = false;
			// The absolute address is looked up by the memory variable's id. The flag, and not the
			// value of address, marks success, so a returned 0 is accepted.
			ServerClient.CreateRequest("/TMMM/Variable/GetAbsoluteAddress", mVariableId)
			.Success(addressObject =>
			{
				log.Debug("内存管理模块成功获取PLC变量的内存地址");
				address = (int)addressObject;
				addressFound = true;
			})
			.Error(ex =>
			{
				log.Error(ex, "内存管理模块未能成功获取PLC变量的内存地址");
			})
			.Request();

			if (!addressFound)
			{
				throw new NullReferenceException("无法获取PLC变量的内存地址：" + name);
			}

			log.Debug("调用全局管理模块获取PLC变量的地址");
			JToken addressJToken2 = null;
			// The absolute memory address is sent as the request body. The reply's AddrOffset and
			// BitOffset become the global variable's location in "M3".
			ServerClient.CreateRequest("/CALVOMEX/GenerateAddress", address)
			.Success(addressObject =>
			{
				log.Debug("全局管理模块成功获取PLC变量的地址");
				addressJToken2 = addressObject as JToken;
			})
			.Error(ex =>
			{
				log.Error(ex, "全局管理模块未能成功获取PLC变量的地址");
			})
			.Request();

			var addrOffset = addressJToken2.Value<int>("AddrOffset");

			var bitOffset2 = addressJToken2.Value<int>("BitOffset");

			log.Debug("调用全局变量管理模块添加PLC变量的全局变量");
			JToken addVariableParam2 = new JObject();
			addVariableParam2["Name"] = name;
			addVariableParam2["DataId"] = variableId;
			// The global variable is filed under the global group that the group service passed
			// in, and points back to the stored PLC variable through DataId.
			addVariableParam2["GroupId"] = gGroupId;
			addVariableParam2["GroupName"] = gGroupName;
			addVariableParam2["DataType"] = dataType;
			addVariableParam2["StorageArea"] = "M3";
			addVariableParam2["AddrOffset"] = addrOffset;
			addVariableParam2["BitOffset"] = bitOffset2;
			addVariableParam2["OPC"] = opc;
			addVariableParam2["Category"] = "PLC";
			// A failure here is only logged, so the PLC variable, its relation and its memory
			// variable stay in place.
			ServerClient.CreateRequest("/CALVOMEX/AddVariable", addVariableParam2)
			.Success(_ =>
			{
				log.Debug("全局变量管理模块成功添加PLC变量的全局变量");
			})
			.Error(ex =>
			{
				log.Error(ex, "全局变量管理模块未能成功添加PLC变量的全局变量");
			})
			.Request();

			log.Debug("添加完成");
		}

		/// <summary>
		/// 删除变量列表
		/// </summary>
		/// <param name="param">删除变量列表的参数，包括以下属性：<br />
		/// (<see cref="string"/>) 变量标识
		/// </param>
		public void DeleteVariableList(string param)
		{
			log.Debug("删除西门子PLC变量列表...");
			
			log.Debug("调用数据库模块删除PLC变量列表");
			// One request with the caller's string as its body. A failure is only logged, and no
			// exception reaches the caller.
			ServerClient.CreateRequest("/PLC/DeleteVariableList", param)
			.Success(_ =>
			{
				log.Debug("数据库模块成功删除PLC变量列表");
			})
			.Error(ex =>
			{
				log.Error(ex, "数据库模块未能成功删除PLC变量列表");
			})
			.Request();

			log.Debug("删除完成");
		}

	}
}
