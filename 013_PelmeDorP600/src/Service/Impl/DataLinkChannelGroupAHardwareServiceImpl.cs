/*
 * Finds one channel group's hardware XML file by name and turns its root element into a JSON view
 * through the injected XML reader. It first asks the event server for the enabled hardware
 * version, then builds the folder under the application base directory. It returns null when the
 * file is missing or lies outside the IO folder.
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
	[AppService(Name = "DataLinkChannelGroupAHardwareService", Type = typeof(IDataLinkChannelGroupAHardwareService))]
	public class DataLinkChannelGroupAHardwareServiceImpl : IDataLinkChannelGroupAHardwareService
	{
		[AppResource]
		public IEventServerClient ServerClient;

		[AppResource("ChannelGroupXmlReader")]
		public IChannelGroupXmlReader GroupXmlReader;

		private static Logger log = LogManager.GetCurrentClassLogger();

		public JToken GetGroupByName(string param)
		{
			JToken token = null;

			string baseDir = AppDomain.CurrentDomain.BaseDirectory;
			string homeDir = Path.Combine(baseDir, "Hardware");
			string uriDir = Path.Combine(homeDir, "P600");

			log.Debug("调用硬件模块获取使用的版本");
			string version = null;
			// The version is read straight after Request(), so this relies on the callbacks having
			// run by then. On error the version stays null.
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

			// With no version the folder is base\Hardware\P600\IO. With version v it becomes
			// base\Hardware\P600\v\IO.
			if (version != null && version.Length > 0)
			{
				uriDir = Path.Combine(uriDir, version);
			}

			string ioDir = Path.Combine(uriDir, "IO");
			// The trailing separator makes the prefix test match whole folder names. A name such
			// as ..\x resolves outside IO and yields null.
			string ioRoot = Path.GetFullPath(ioDir).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
			string itemXmlFile = Path.GetFullPath(Path.Combine(ioDir, param + ".xml"));
			if (itemXmlFile.StartsWith(ioRoot, StringComparison.OrdinalIgnoreCase) && File.Exists(itemXmlFile))
			{
				XmlDocument doc = new XmlDocument();
				// With no resolver, external references are not fetched. Load errors are not
				// caught here and reach the caller.
				doc.XmlResolver = null;
				doc.Load(itemXmlFile);

				XmlNode node = doc.DocumentElement;
				token = this.GroupXmlReader.ToView(node);
			}

			return token;
		}
	}
}
