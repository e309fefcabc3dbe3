/*
 * Serves channel-type choices for an IO module from ChannelTypes.xml, loaded once in the
 * constructor; if the file is absent ConfigDoc stays null and the queries fall back to an empty
 * array or null. Both queries build an XPath from ModuleType and IOType under the root element,
 * walking IOModuleType, ChannelTypes and ChannelType elements matched on their Value attributes.
 * Each matching ChannelType becomes a JSON object with Name, Value, Description and an OrderNumber
 * taken from its Id, and text written as ${...} keys is translated through LanguageHelper. A
 * requested type not found in the file comes back as a single NotConfigurable placeholder carrying
 * the requested value.
 */
using System;
using System.IO;
using System.Xml;
using Newtonsoft.Json.Linq;
using NLog;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.App.Local;
using System.Text;

namespace ValriNia.P500.Service.Impl
{
	/// <summary>
	/// 通道类型的配置模块实现类
	/// </summary>
	[AppService(Name = "ChannelTypeConfigService", Type = typeof(IChannelTypeConfigService))]
	public class ChannelTypeConfigServiceImpl : IChannelTypeConfigService
	{
		private static Logger log = LogManager.GetCurrentClassLogger();

		/// <summary>
		/// 配置文件的XML解析文档数据模型
		/// </summary>
		private XmlDocument ConfigDoc = null;

		/// <summary>
		/// 语言助手
		/// </summary>
		[AppResource("LanguageHelper")]
		public TorvoLin.ILanguageHelper LanguageHelper;

		public ChannelTypeConfigServiceImpl()
		{
			InitChannelTypeList();
		}

		/// <summary>
		/// 初始化通道类型列表
		/// </summary>
		private void InitChannelTypeList()
		{
			//读取通道类型文件，{当前目录}/../MULTIPROG/Sytavik/Data/P500/Hardware/IO/ChannelTypes.xml
			DirectoryInfo gatewayDirectoryInfo = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
			String parentDirectoryFullPath = gatewayDirectoryInfo.Parent.FullName;
			String multiprogDirectoryFullPath = Path.Combine(parentDirectoryFullPath, "MULTIPROG");
			String sytavikDirectoryFullPath = Path.Combine(multiprogDirectoryFullPath, "Sytavik");
			String dataDirectoryFullPath = Path.Combine(sytavikDirectoryFullPath, "Data");
			String p500DirectoryFullPath = Path.Combine(dataDirectoryFullPath, "P500");
			String hardwareDirectoryFullPath = Path.Combine(p500DirectoryFullPath, "Hardware");
			String iODirectoryFullPath = Path.Combine(hardwareDirectoryFullPath, "IO");
			String configFileFullPath = Path.Combine(iODirectoryFullPath, "ChannelTypes.xml");
			if(File.Exists(configFileFullPath))
			{
				//加载文件
				ConfigDoc = new XmlDocument();
				// Load is not inside a try, so a malformed file makes the constructor throw.
				ConfigDoc.Load(configFileFullPath);
			}
			else
			{
				log.Warn("无法获取通道类型配置文件");
			}
		}

		public JArray GetChannelTypeList(JToken param)
		{
			log.Debug("查询通道类型列表...");
			String ModuleType = param.Value<String>("ModuleType");
			String IOType = param.Value<String>("IOType");
			String ChannelType = param.Value<String>("ChannelType");
			JArray retChannelList = new JArray();
			// GetChannelTypeList never returns null: no loaded file and no matching ChannelTypes
			// node both give an empty array.
			if(ConfigDoc == null)
			{
				return retChannelList;
			}
			// Example: ModuleType "M1" and IOType "DI" give
			// IOModuleType[@Value="M1"]/ChannelTypes[@Value="DI"]/ChannelType, relative to the
			// root element; the inputs are inserted as they are, inside double quotes.
			StringBuilder xPathBuilder = new StringBuilder("IOModuleType[@Value=\"");
			xPathBuilder.Append(ModuleType);
			xPathBuilder.Append("\"]/ChannelTypes[@Value=\"");
			xPathBuilder.Append(IOType);
			xPathBuilder.Append("\"]/ChannelType");
			XmlNodeList channelsDocNodeList =  ConfigDoc.DocumentElement.SelectNodes(xPathBuilder.ToString());
			if(channelsDocNodeList != null && channelsDocNodeList.Count > 0)
			{
				//贴有对应的标签的点位
				log.Debug("检查是否命中通道类型");
				//检查是否有命中当前的通道类型
				Boolean hit = false;
				// The first pass only decides whether ChannelType equals some entry's trimmed
				// Value; the comparison is exact and case-sensitive.
				foreach(XmlNode item in channelsDocNodeList)
				{
					XmlAttribute valueAttribute = item.Attributes["Value"];
					if(valueAttribute != null)
					{
						String value = valueAttribute.Value.Trim();
						if(value != null && value.Length > 0)
						{
							if(value == ChannelType)
							{
								hit = true;
								break;
							}
						}
					}
				}
				
				// On a hit the whole list is returned, not just the matching entry, so the caller
				// gets every choice for that module and IO type.
				if(hit)
				{
					log.Debug("命中了通道类型");
					foreach(XmlNode item in channelsDocNodeList)
					{
						XmlAttribute idAttribute = item.Attributes["Id"];
						if(idAttribute != null)
						{
							// Entries without a non-empty Id are left out of the list; a
							// non-numeric Id makes Convert.ToInt32 throw out of the method.
							String idString = idAttribute.Value.Trim();
							if(idString != null && idString.Length > 0)
							{
								Int32 id = Convert.ToInt32(idString);
								JToken retChannel = new JObject();
								XmlAttribute nameAttribute = item.Attributes["Name"];
								if(nameAttribute != null)
								{
									String name = nameAttribute.Value.Trim();
									if(name != null && name.Length > 0)
									{
										// Only text that both starts with ${ and ends with } is
										// passed to Translate; other text is used as written, so
										// "Analog" stays "Analog".
										if(name.StartsWith("${") && name.EndsWith("}"))
										{
											//需要解析出多语言
											name = LanguageHelper.Translate(name);
										}
										retChannel["Name"] = name;
									}
								}
								XmlAttribute valueAttribute = item.Attributes["Value"];
								if(valueAttribute != null)
								{
									String value = valueAttribute.Value.Trim();
									if(value != null && value.Length > 0)
									{
										retChannel["Value"] = value;
									}
								}
								XmlAttribute descriptionAttribute = item.Attributes["Description"];
								if(descriptionAttribute != null)
								{
									// Unlike Name and Value, Description is not trimmed before the
									// ${ } check.
									String description = descriptionAttribute.Value;
									if(description != null && description.Length > 0)
									{
										if(description.StartsWith("${") && description.EndsWith("}"))
										{
											//需要解析出多语言
											description = LanguageHelper.Translate(description);
										}
										retChannel["Description"] = description;
									}
								}
								retChannel["OrderNumber"] = id;
								retChannelList.Add(retChannel);
							}
						}
					}
				}
				else
				{
					//没有选择有效的通道类型
					log.Warn("未命中通道类型");
					//增加一个返回值
					String name = LanguageHelper.Translate("${P500.ChannelTypes.NotConfigurable}");
					// A requested type missing from the list still gets one entry the caller can
					// show: Value is the requested ChannelType, Name and Description are the
					// translated NotConfigurable text, and OrderNumber is 0.
					JToken retChannel = new JObject();
					retChannel["Name"] = name;
					retChannel["Value"] = ChannelType;
					retChannel["Description"] = name;
					retChannel["OrderNumber"] = 0;
					retChannelList.Add(retChannel);
				}
			}
			log.Debug("查询完成");
			return retChannelList;
		}

		public JToken GetChannelType(JToken param)
		{
			log.Debug("根据通道类型的值获取通道类型...");
			String ModuleType = param.Value<String>("ModuleType");
			String IOType = param.Value<String>("IOType");
			String ChannelType = param.Value<String>("ChannelType");
			// GetChannelType returns null when no file is loaded or when the matched element has
			// no usable Id; an unmatched type gives the placeholder instead.
			JToken retChannel = null;
			if(ConfigDoc != null)
			{
				//查询通道类型
				StringBuilder xPathBuilder = new StringBuilder("IOModuleType[@Value=\"");
				xPathBuilder.Append(ModuleType);
				xPathBuilder.Append("\"]/ChannelTypes[@Value=\"");
				xPathBuilder.Append(IOType);
				xPathBuilder.Append("\"]/ChannelType[@Value=\"");
				xPathBuilder.Append(ChannelType);
				xPathBuilder.Append("\"]");
				// Same path as the list query plus ChannelType as a third predicate, so
				// SelectSingleNode returns the first ChannelType element with that Value.
				XmlNode channel =  ConfigDoc.DocumentElement.SelectSingleNode(xPathBuilder.ToString());
				if(channel != null)
				{
					//找到通道类型
					XmlAttribute idAttribute = channel.Attributes["Id"];
					if(idAttribute != null)
					{
						String idString = idAttribute.Value.Trim();
						if(idString != null && idString.Length > 0)
						{
							Int32 id = Convert.ToInt32(idString);
							retChannel = new JObject();
							XmlAttribute nameAttribute = channel.Attributes["Name"];
							if(nameAttribute != null)
							{
								String name = nameAttribute.Value.Trim();
								if(name != null && name.Length > 0)
								{
									//解析多语言
									if(name.StartsWith("${") && name.EndsWith("}"))
									{
										//需要解析出多语言
										name = LanguageHelper.Translate(name);
									}
									retChannel["Name"] = name;
								}
							}
							XmlAttribute valueAttribute = channel.Attributes["Value"];
							if(valueAttribute != null)
							{
								String value = valueAttribute.Value.Trim();
								if(value != null && value.Length > 0)
								{
									retChannel["Value"] = value;
								}
							}
							XmlAttribute descriptionAttribute = channel.Attributes["Description"];
							if(descriptionAttribute != null)
							{
								String description = descriptionAttribute.Value;
								if(description != null && description.Length > 0)
								{
									//解析多语言
									if(description.StartsWith("${") && description.EndsWith("}"))
									{
										//需要解析出多语言
										description = LanguageHelper.Translate(description);
									}
									retChannel["Description"] = description;
								}
							}
							retChannel["OrderNumber"] = id;
						}
					}
				}
				else
				{
					//没有选择有效的通道类型
					//增加一个返回值
					String name = LanguageHelper.Translate("${P500.ChannelTypes.NotConfigurable}");
					retChannel = new JObject();
					retChannel["Name"] = name;
					retChannel["Value"] = ChannelType;
					retChannel["Description"] = name;
					retChannel["OrderNumber"] = 0;
				}
			}
			log.Debug("查询完成");
			return retChannel;
		}
	}
}
