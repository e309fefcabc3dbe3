/*
 * Supplies the PU710 configuration for the base upload flow: a new document whose root is the node
 * the injected PU710 writer builds from the request parameters.
 */
using System;
using System.Xml;

using Newtonsoft.Json.Linq;

using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;

using ValriNia.P700.XML;

namespace ValriNia.P700.Remoter.Impl
{
	/// <summary>
	/// 修改参数
	/// </summary>
	[AppService(Name = "PU710UpdateDeviceRemoter", Type = typeof(IPU710UpdateDeviceRemoter))]
	public class PU710UpdateDeviceRemoterImpl : BaseUpdateDeviceRemoter, IPU710UpdateDeviceRemoter
	{
		[AppResource("PU710XmlWriter")]
		public IPU710XmlWriter DeviceXmlWriter;

		/// <summary>
		/// 获取参数XML
		/// </summary>
		/// <param name="param">参数</param>
		/// <returns>参数XML</returns>
		public override XmlDocument GetDeviceXml(JToken param)
		{
			XmlDocument xmlDoc = new XmlDocument();

			// The writer gets null as its parent node; when it returns null, the document is
			// returned empty.
			XmlNode node = DeviceXmlWriter.ToNode(xmlDoc, null, param);
			if (node != null)
				xmlDoc.AppendChild(node);

			return xmlDoc;
		}
	}
}
