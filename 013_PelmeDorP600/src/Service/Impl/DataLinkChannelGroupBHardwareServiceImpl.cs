/*
 * Lists each loadable channel group XML file in the versioned IO folder, pairing its file name
 * with a channel count summed from the root's DO, DI, AO and AI attributes. The version comes from
 * the event server in the same way as in the group A service. A missing folder, no files or no
 * usable files all give null.
 */
using System;
using System.IO;
using System.Xml;

using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using NLog;

using Newtonsoft.Json.Linq;

using PelmeDor.P600.Dao;
using PelmeDor.P600.Entity;
using PelmeDor.P600.XML;

namespace PelmeDor.P600.Service.Impl
{
	[AppService(Name = "DataLinkChannelGroupBHardwareService", Type = typeof(IDataLinkChannelGroupBHardwareService))]
	public class DataLinkChannelGroupBHardwareServiceImpl : IDataLinkChannelGroupBHardwareService
	{
		[AppResource]
		public IEventServerClient ServerClient;

		private static Logger log = LogManager.GetCurrentClassLogger();

		public JArray GetGroupList()
		{
			JArray array = null;

			string baseDir = AppDomain.CurrentDomain.BaseDirectory;
			string homeDir = Path.Combine(baseDir, "Hardware");
			string uriDir = Path.Combine(homeDir, "P600");

			log.Debug("调用硬件模块获取使用的版本");
			string version = null;
			// The version is read right after Request(), so the callbacks must have run by then.
			// On failure it stays null and the folder without a version is used.
			this.ServerClient.CreateRequest("/Hardware/GetEnableVersion", null)
				.Success((object versionObject) =>
				{
					log.Debug("硬件模块成功获取使用的版本");
					version = versionObject as string;
				})
				.Error((Exception ex) =>
				{
					log.Error(ex, "硬件模块未能获取使用的版本");
				})
				.Request();

			if (version != null && version.Length > 0)
			{
				uriDir = Path.Combine(uriDir, version);
			}

			string ioDir = Path.Combine(uriDir, "IO");
			if (Directory.Exists(ioDir))
			{
				// Only the top level of the IO folder is searched.
				string[] filenameList = Directory.GetFiles(ioDir, "*.xml");
				if (filenameList != null && filenameList.Length > 0)
				{
					array = new JArray();

					foreach (var filename in filenameList)
					{
						string name = Path.GetFileNameWithoutExtension(filename);
						// A file named just .xml has an empty name and is skipped.
						if (string.IsNullOrEmpty(name))
						{
							continue;
						}

						int count = 0;

						#region 通道分组的通道数量
						XmlDocument doc = new XmlDocument();
						doc.XmlResolver = null;
						// A file that fails to load is logged and left out of the list entirely.
						try
						{
							doc.Load(filename);
						}
						catch (Exception ex)
						{
							log.Error(ex, "无法加载通道分组硬件配置文件");
							continue;
						}

						XmlNode node = doc.DocumentElement;
						// Without a root element, count stays 0 but the entry is still added.
						if (node != null)
						{
							int snDO = 0;
							int snDI = 0;
							int snAO = 0;
							int snAI = 0;
							

							#region DO
							// All four attributes are parsed the same way. A missing or empty
							// value leaves 0, and a non-integer or out-of-range value is logged
							// and also leaves 0.
							XmlAttribute attrDO = node.Attributes["DO"];
							if (attrDO != null)
							{
								string strDO = attrDO.Value;
								if (strDO != null && strDO.Length > 0)
								{
									try
									{
										snDO = int.Parse(strDO);
									}
									catch (Exception ex)
									{
										log.Error(ex, "无法将字符串转化为数字");
									}
								}
							}
							#endregion

							#region DI
							XmlAttribute attrDI = node.Attributes["DI"];
							if (attrDI != null)
							{
								string strDI = attrDI.Value;
								if (strDI != null && strDI.Length > 0)
								{
									try
									{
										snDI = int.Parse(strDI);
									}
									catch (Exception ex)
									{
										log.Error(ex, "无法将字符串转化为数字");
									}
								}
							}
							#endregion

							#region AO
							XmlAttribute attrAO = node.Attributes["AO"];
							if (attrAO != null)
							{
								string strAO = attrAO.Value;
								if (strAO != null && strAO.Length > 0)
								{
									try
									{
										snAO = int.Parse(strAO);
									}
									catch (Exception ex)
									{
										log.Error(ex, "无法将字符串转化为数字");
									}
								}
							}
							#endregion

							#region AI
							XmlAttribute attrAI = node.Attributes["AI"];
							if (attrAI != null)
							{
								string strAI = attrAI.Value;
								if (strAI != null && strAI.Length > 0)
								{
									try
									{
										snAI = int.Parse(strAI);
									}
									catch (Exception ex)
									{
										log.Error(ex, "无法将字符串转化为数字");
									}
								}
							}
							#endregion

							// Example: DO="8", DI="16", no AO and AI="x" give 8+16+0+0 = 24.
							count = snDO + snDI + snAO + snAI;
						}

						#endregion

						// Each entry has the shape {"Name":"G1","Count":24} for a file G1.xml.
						JToken token = new JObject();
						token["Name"] = name;
						token["Count"] = count;

						array.Add(token);
					}
				}
			}

			// When every file was skipped, the array exists but is empty, so null is returned
			// instead.
			return array == null || array.Count <= 0 ? null : array;
		}
	}
}
