/*
 * Reads the channel variables defined per channel type from ChannelVariables.xml, loaded once when
 * the service is constructed. Both lookups walk IOModuleType, ChannelTypes and ChannelType
 * elements matched on Value. GetVariableList returns every child element of the matched channel
 * type, and GetVariable returns only the child named by TabName. Each variable becomes a JSON row:
 * TabName is the element name, PreName and DataType come from attributes, OPC is always false, and
 * OrderNumber is the parsed Id or 0. When the file is missing or fails to load, ConfigXml stays
 * null and both lookups return null.
 */
using System;
using System.IO;
using System.Text;
using System.Xml;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;

namespace ValriNia.P500.Service.Impl
{
	/// <summary>
	/// 通道变量的配置模块实现类
	/// </summary>
	[AppService(Name = "ChannelVariableConfigService", Type = typeof(IChannelVariableConfigService))]
	public class ChannelVariableConfigServiceImpl : IChannelVariableConfigService
	{
		private static Logger log = LogManager.GetCurrentClassLogger();

		/// <summary>
		/// 配置文件的XML解析文档数据模型
		/// </summary>
		private XmlDocument ConfigXml = null;

		public ChannelVariableConfigServiceImpl()
		{
			this.LoadXMLDoc();
		}

		/// <summary>
		/// 加载变量配置文件的XML解析文档模型
		/// </summary>
		private void LoadXMLDoc()
		{
			//读取通道变量文件，{当前目录}/../MULTIPROG/Sytavik/Data/P500/Hardware/IO/ChannelVariables.xml
			DirectoryInfo gatewayDirectoryInfo = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
			String parentDirectoryFullPath = gatewayDirectoryInfo.Parent.FullName;
			String multiprogDirectoryFullPath = Path.Combine(parentDirectoryFullPath, "MULTIPROG");
			String sytavikDirectoryFullPath = Path.Combine(multiprogDirectoryFullPath, "Sytavik");
			String dataDirectoryFullPath = Path.Combine(sytavikDirectoryFullPath, "Data");
			String p500DirectoryFullPath = Path.Combine(dataDirectoryFullPath, "P500");
			String hardwareDirectoryFullPath = Path.Combine(p500DirectoryFullPath, "Hardware");
			String iODirectoryFullPath = Path.Combine(hardwareDirectoryFullPath, "IO");
			String configFileFullPath = Path.Combine(iODirectoryFullPath, "ChannelVariables.xml");
			if(File.Exists(configFileFullPath))
			{
				try
				{
					//加载文件
					XmlDocument doc = new XmlDocument();
					doc.Load(configFileFullPath);
					// The field is set only after Load succeeds, so a malformed file leaves
					// ConfigXml null instead of half-loaded; the error is logged, not thrown.
					ConfigXml = doc;
				}
				catch(Exception ex)
				{
					log.Error(ex, "通道变量配置文件加载失败");
				}
			}
		}

		/// <summary>
		/// 获取指定IO模块类型、IO类型、通道类型下有效的通道变量列表
		/// 入参格式：{ModuleType, IOType, ChannelType}
		/// </summary>
		/// <param name="param"></param>
		/// <returns>用于展示列表的通道变量列表，JSON格式的数组</returns>
        public JArray GetVariableList(JToken param)
        {
			log.Debug("获取通道变量列表...");
			JArray retList = null;
			if(ConfigXml != null)
			{
				//读“IOModuleType[@Value="{ModuleType}"]/ChannelTypes[@Value="{IOType}"]/ChannelType[@Value="{ChannelType}"]/*”节点
				String ModuleType = param.Value<String>("ModuleType");
				String IOType = param.Value<String>("IOType");
				String ChannelType = param.Value<String>("ChannelType");
				StringBuilder xPathBuilder = new StringBuilder("IOModuleType[@Value=\"");
				xPathBuilder.Append(ModuleType);
				xPathBuilder.Append("\"]/ChannelTypes[@Value=\"");
				xPathBuilder.Append(IOType);
				xPathBuilder.Append("\"]/ChannelType[@Value=\"");
				xPathBuilder.Append(ChannelType);
				xPathBuilder.Append("\"]/*");
				XmlNodeList varListNodes = ConfigXml.DocumentElement.SelectNodes(xPathBuilder.ToString());
				if(varListNodes != null && varListNodes.Count > 0)
				{
					//获取有效的变量
					retList = new JArray();
					foreach (XmlNode item in varListNodes)
					{
						//获取节点的名字
						String varCategory = item.Name;
						String varName = null;
						XmlAttribute nodeNameAttribute = item.Attributes["Name"];
						if(nodeNameAttribute != null)
						{
							varName = nodeNameAttribute.Value;
						}
						String varDataType = null;
						XmlAttribute nodeDataTypeAttribute = item.Attributes["DataType"];
						if(nodeDataTypeAttribute != null)
						{
							varDataType = nodeDataTypeAttribute.Value;
						}
						// Id defaults to 0 when the attribute is missing or empty; a non-numeric
						// value such as "x" makes Int32.Parse throw, which is logged and leaves 0.
						Int32 id = 0;
						XmlAttribute nodeIdAttribute = item.Attributes["Id"];
						if(nodeIdAttribute != null)
						{
							String idString = nodeIdAttribute.Value;
							if(!String.IsNullOrEmpty(idString))
							{
								try
								{
									id = Int32.Parse(idString);
								}
								catch(Exception ex)
								{
									log.Error(ex, "无法将字符串转化为数字");
								}
							}
						}
						// Example: a child <Status Name="S" DataType="INT" Id="2"/> yields TabName
						// Status, PreName S, DataType INT, OPC false, OrderNumber 2; missing Name
						// or DataType attributes give null values.
						JToken retRow = new JObject();
						retRow["TabName"] = varCategory;
						retRow["PreName"] = varName;
						retRow["DataType"] = varDataType;
						retRow["OPC"] = false;
						retRow["OrderNumber"] = id;
						retList.Add(retRow);
					}
				}
			}
			log.Debug("获取完成");
			// An empty result is turned into null, so callers see null both for no file and for a
			// channel type without variables.
			if(retList != null && retList.Count > 0)
			{
				return retList;
			}
			else
			{
				return null;
			}
		}

		public JToken GetVariable(JToken param)
		{
			log.Debug("获取通道变量...");
			// Stays null when the file is not loaded or no element matches the path.
			JToken variable = null;
			if(ConfigXml != null)
			{
				//读“IOModuleType[@Value="{ModuleType}"]/ChannelTypes[@Value="{IOType}"]/ChannelType[@Value="{ChannelType}"]/{TabName}”节点
				String ModuleType = param.Value<String>("ModuleType");
				String IOType = param.Value<String>("IOType");
				String ChannelType = param.Value<String>("ChannelType");
				String TabName = param.Value<String>("TabName");
				StringBuilder xPathBuilder = new StringBuilder("IOModuleType[@Value=\"");
				xPathBuilder.Append(ModuleType);
				xPathBuilder.Append("\"]/ChannelTypes[@Value=\"");
				xPathBuilder.Append(IOType);
				xPathBuilder.Append("\"]/ChannelType[@Value=\"");
				xPathBuilder.Append(ChannelType);
				xPathBuilder.Append("\"]/");
				// TabName is appended as a bare element step, not quoted, so it has to be an
				// element name, such as one returned in a GetVariableList row.
				xPathBuilder.Append(TabName);
				XmlNode varNode = ConfigXml.DocumentElement.SelectSingleNode(xPathBuilder.ToString());
				if(varNode != null)
				{
					//获取有效的变量
					String varName = null;
					XmlAttribute nodeNameAttribute = varNode.Attributes["Name"];
					if(nodeNameAttribute != null)
					{
						varName = nodeNameAttribute.Value;
					}
					String varDataType = null;
					XmlAttribute nodeDataTypeAttribute = varNode.Attributes["DataType"];
					if(nodeDataTypeAttribute != null)
					{
						varDataType = nodeDataTypeAttribute.Value;
					}
					Int32 id = 0;
					XmlAttribute nodeIdAttribute = varNode.Attributes["Id"];
					if(nodeIdAttribute != null)
					{
						String idString = nodeIdAttribute.Value;
						if(!String.IsNullOrEmpty(idString))
						{
							try
							{
								id = Int32.Parse(idString);
							}
							catch(Exception ex)
							{
								log.Error(ex, "无法将字符串转化为数字");
							}
						}
					}
					variable = new JObject();
					// TabName in the result echoes the request, while PreName, DataType and
					// OrderNumber follow the same rules as the list rows.
					variable["TabName"] = TabName;
					variable["PreName"] = varName;
					variable["DataType"] = varDataType;
					variable["OPC"] = false;
					variable["OrderNumber"] = id;
				}
			}
			log.Debug("获取完成");
			return variable;
        }
    }
}
