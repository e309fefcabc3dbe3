/*
 * Creates a DX output channel in three dependent steps and returns the new channel's ID. The
 * database module stores the channel, the memory helper reserves a variable for it, and the global
 * variable helper registers it at the offsets that reservation returns. Each step runs only if the
 * previous one produced a usable result. Only the database step decides the return value: a
 * channel ID is returned even when the memory or global variable step fails afterwards.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Linq;
using System.Text;

namespace PelmeDor.P600.Service.Impl
{
// 数据连接DXQ类型通道服务实现类
[AppService(Name = "DataLinkDXQChannelAService", Type = typeof(IDataLinkDXQChannelAService))]
public class DataLinkDXQChannelAServiceImpl : IDataLinkDXQChannelAService
{
	private static Logger log = LogManager.GetCurrentClassLogger();

	#region 成员属性

	/// <summary>
	/// 事件服务器客户端
	/// </summary>
	[AppResource]
	public IEventServerClient ServerClient;

	/// <summary>
	/// 数据连接内存辅助类服务
	/// </summary>
	[AppResource("DataLinkChannelAMemoryHelper")]
	public IDataLinkChannelAMemoryHelper MemoryHelper;

	/// <summary>
	/// 数据连接全局变量管理器辅助类服务
	/// </summary>
	[AppResource("DataLinkChannelATGVMHelper")]
	public IDataLinkChannelATGVMHelper CALVOMEXHelper;

	#endregion

	#region 接口实现

	/// <summary>
	/// 添加通道
	/// </summary>
	/// <param name="addChannelParam">添加通道参数</param>
	/// <param name="channelJToken">通道数据</param>
	/// <returns>返回通道ID，通道添加失败则返回null</returns>
	public string AddChannel(JToken addChannelParam, JToken channelJToken)
	{
		// addChannelParam carries the context shared by a batch (parent, base name, storage area,
		// group, block), while channelJToken holds the one channel being added.
		log.Debug("添加DX输出通道...");

		// 提取参数

		string parentId = addChannelParam.Value<string>("ParentId");
		// The base name and base description are used only when the channel has no name or
		// description of its own.
		string baseName = addChannelParam.Value<string>("Name");
		string baseDescription = addChannelParam.Value<string>("Description");
		string moduleType = addChannelParam.Value<string>("ModuleType");
		string signalType = addChannelParam.Value<string>("SignalType");
		string ioType = addChannelParam.Value<string>("IOType");
		string storageArea = addChannelParam.Value<string>("StorageArea");
		string groupId = addChannelParam.Value<string>("GGroupId");
		string groupName = addChannelParam.Value<string>("GGroupName");
		string blockId = addChannelParam.Value<string>("MBlockId");
		// NameNumber is optional. When present it replaces OrderNumber as the number used in the
		// generated name and description.
		JValue nameNumberJValue = addChannelParam["NameNumber"] as JValue;

		// 提取通道数据

		string name = channelJToken.Value<string>("Name");
		string dataType = channelJToken.Value<string>("DataType");
		string channelType = channelJToken.Value<string>("ChannelType");
		bool opc = channelJToken.Value<bool>("OPC");
		int orderNumber = channelJToken.Value<int>("OrderNumber");
		// The display number defaults to the channel's order number, so without NameNumber both
		// are equal.
		int nameNumber = orderNumber;
		if (nameNumberJValue != null)
		{
			nameNumber = nameNumberJValue.Value<int>();
		}
		string description = channelJToken.Value<string>("Description");

		// 处理数据

		string strNumber = nameNumber.ToString().PadLeft(2, '0');
		string defaultName = "CHQ" + strNumber;

		// 名称数量处理

		if (string.IsNullOrEmpty(name) || name == defaultName)
		{
			StringBuilder sb = new StringBuilder(baseName);
			sb.Append("_CHQ");
			sb.Append(strNumber);
			name = sb.ToString();
		}

		// 描述处理

		if (string.IsNullOrEmpty(description))
		{
			// The description keeps the unpadded number: baseDescription "Pump" with nameNumber 3
			// gives "Pump Output Channel(3)".
			StringBuilder sb = new StringBuilder(baseDescription);
			sb.Append(" Output Channel(");
			sb.Append(nameNumber.ToString());
			sb.Append(")");
			description = sb.ToString();
		}

		// This stays null unless the database step returns a string ID, and null is what the
		// method returns on failure.
		string channelId = null;

		// 调用数据库模块添加通道

		log.Debug("调用数据库模块添加通道");

		JToken channelParam = new JObject();
		channelParam["ParentId"] = parentId;
		channelParam["Name"] = name;
		channelParam["SignalType"] = signalType;
		channelParam["IOType"] = ioType;
		channelParam["DataType"] = dataType;
		channelParam["ChannelType"] = channelType;
		channelParam["OPC"] = opc;
		channelParam["OrderNumber"] = orderNumber;
		channelParam["Description"] = description;
		// channelId is read right after Request(), so it stays null unless the Success callback
		// has set it by then. A result that is not a string also leaves it null.
		ServerClient.CreateRequest("/Channel/AddChannel", channelParam).Success(channelIdObject =>
		{
			log.Debug("数据库模块成功添加通道");
			channelId = channelIdObject as string;
		}).Error(ex =>
		{
			log.Error(ex, "数据库模块未能成功添加通道");
		}).Request();

		// Without an ID no variables can be linked to the channel, so both later steps are
		// skipped.
		if (string.IsNullOrEmpty(channelId))
		{
			log.Error("无法获取新添加的通道的ID");
		}
		else
		{
			// 调用数据连接内存辅助类服务添加通道的内存变量

			log.Debug("添加DX输出通道的内存变量");

			JToken addVariableParam = new JObject();
			// The channel ID is the key that links the memory variable, and later the global
			// variable, back to this channel.
			addVariableParam["DataId"] = channelId;
			addVariableParam["MBlockId"] = blockId;
			addVariableParam["StorageArea"] = storageArea;
			addVariableParam["DataType"] = dataType;
			addVariableParam["Description"] = description;
			JToken resultJson = MemoryHelper.AddVariable(addVariableParam);
			// A null result means no memory was reserved, so there are no offsets to give the
			// global variable and that step is skipped.
			if (resultJson == null)
			{
				log.Error("无法添加DX输出通道的内存变量");
			}
			else
			{
				// The offsets come from the memory allocation and are passed on unchanged, so the
				// global variable points at the reserved address.
				int addrOffset = resultJson.Value<int>("AddrOffset");
				int bitOffset = resultJson.Value<int>("BitOffset");

				// 调用数据连接全局变量管理器辅助类服务添加通道的全局变量

				log.Debug("添加DX输出通道的全局变量");

				JToken variableParam = new JObject();
				variableParam["DataId"] = channelId;
				variableParam["GroupId"] = groupId;
				variableParam["GroupName"] = groupName;
				variableParam["Name"] = name;
				variableParam["DataType"] = dataType;
				variableParam["StorageArea"] = storageArea;
				variableParam["AddrOffset"] = addrOffset;
				variableParam["BitOffset"] = bitOffset;
				variableParam["OPC"] = opc;
				variableParam["Description"] = description;
				// The result of this call is not checked, so a failure here does not change the
				// returned ID.
				CALVOMEXHelper.AddVariable(variableParam);
			}
		}

		log.Debug("添加完成");

		return channelId;
	}

	#endregion
}
}
