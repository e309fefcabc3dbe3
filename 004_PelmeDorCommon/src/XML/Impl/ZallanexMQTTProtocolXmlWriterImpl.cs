/*
 * Writes an MQTT protocol JSON object back to XML. keepalive, upMinTime and upMaxTime go onto
 * parentNode as attributes, next to fixed dataMinTime and dataMaxTime values. A new ARG element is
 * built with the client id, user name and password plus fixed connection fields. The names
 * keepalive, upMinTime, upMaxTime, client_id, user_name and password match what
 * ZallanexMQTTProtocolXmlReaderImpl reads back.
 */
using System;
using Mimevan.Tools;
using Mimevan.Tools.Bus.Local;
using NLog;
using System.Xml;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.XML.Impl {
	
	/// <summary>
	/// 施耐德MQTT协议XML读写视图对象的服务实现类。
	/// </summary>
	[AppService(Name = "ZallanexMQTTProtocolXmlWriter", Type = typeof(IZallanexMQTTProtocolXmlWriter))]
	public class ZallanexMQTTProtocolXmlWriterImpl : IZallanexMQTTProtocolXmlWriter{
		
		private static Logger log=LogManager.GetCurrentClassLogger();
		
		public XmlNode ToNode(XmlDocument doc,XmlNode parentNode,JToken protocolJToken) {
			log.Debug("将施耐德MQTT协议视图转化为施耐德MQTT协议节点...");
			// Value<string> converts the integers CheckProtocol stored into text, so 30 becomes
			// "30"; a missing key yields null.
			string keepAlive=protocolJToken.Value<string>("KeepAlive");
			string upDataMinTimeout=protocolJToken.Value<string>("UpDataMinTimeout");
			string upDataMaxTimeout=protocolJToken.Value<string>("UpDataMaxTimeout");
			string clientId=protocolJToken.Value<string>("ClientId");
			string userName=protocolJToken.Value<string>("UserName");
			string password=protocolJToken.Value<string>("Password");
			
			XmlAttribute keepAliveAttribute=doc.CreateAttribute("keepalive");
			keepAliveAttribute.Value=keepAlive;
			// Attributes.Append replaces an existing attribute of the same name, so writing to the
			// same node twice does not duplicate keepalive.
			parentNode.Attributes.Append(keepAliveAttribute);
			
			XmlAttribute dataMinTimeAttribute=doc.CreateAttribute("dataMinTime");
			// dataMinTime and dataMaxTime get fixed values rather than values from the JSON, and
			// the reader does not read them back.
			dataMinTimeAttribute.Value="1";
			parentNode.Attributes.Append(dataMinTimeAttribute);
			
			XmlAttribute dataMaxTimeAttribute=doc.CreateAttribute("dataMaxTime");
			dataMaxTimeAttribute.Value="3";
			parentNode.Attributes.Append(dataMaxTimeAttribute);
			
			XmlAttribute upMinTimeAttribute=doc.CreateAttribute("upMinTime");
			upMinTimeAttribute.Value=upDataMinTimeout;
			parentNode.Attributes.Append(upMinTimeAttribute);
			
			XmlAttribute upMaxTimeAttribute=doc.CreateAttribute("upMaxTime");
			upMaxTimeAttribute.Value=upDataMaxTimeout;
			parentNode.Attributes.Append(upMaxTimeAttribute);
			
			/*---------------------------前置配置(ARG START)*/
			XmlNode argNode=doc.CreateElement("ARG");
			//server_url
			XmlAttribute serverUrlAttribute=doc.CreateAttribute("server_url");
			// The server address and port are fixed here and are not taken from the JSON.
			serverUrlAttribute.Value="mqtt-hub.example";
			argNode.Attributes.Append(serverUrlAttribute);
			//port
			XmlAttribute portAttribute=doc.CreateAttribute("port");
			portAttribute.Value="8883";
			argNode.Attributes.Append(portAttribute);
			//clientId(client_id)
			XmlAttribute clientIdAttribute=doc.CreateAttribute("client_id");
			clientIdAttribute.Value=clientId;
			argNode.Attributes.Append(clientIdAttribute);
			//userName(user_name)
			XmlAttribute userNameAttribute=doc.CreateAttribute("user_name");
			userNameAttribute.Value=userName;
			argNode.Attributes.Append(userNameAttribute);
			//password
			XmlAttribute passwordAttribute=doc.CreateAttribute("password");
			passwordAttribute.Value=password;
			argNode.Attributes.Append(passwordAttribute);
			//ca_file
			XmlAttribute caFileAttribute=doc.CreateAttribute("ca_file");
			// Each remaining ARG field is written empty except geolocation, which is set to "0",
			// so the element carries the full attribute set every time.
			caFileAttribute.Value="";
			argNode.Attributes.Append(caFileAttribute);
			//product_key
			XmlAttribute productKeyAttribute=doc.CreateAttribute("product_key");
			productKeyAttribute.Value="";
			argNode.Attributes.Append(productKeyAttribute);
			//product_secret
			XmlAttribute productSecretAttribute=doc.CreateAttribute("product_secret");
			productSecretAttribute.Value="";
			argNode.Attributes.Append(productSecretAttribute);
			//device_name
			XmlAttribute deviceNameAttribute=doc.CreateAttribute("device_name");
			deviceNameAttribute.Value="";
			argNode.Attributes.Append(deviceNameAttribute);
			//device_secret
			XmlAttribute deviceSecretAttribute=doc.CreateAttribute("device_secret");
			deviceSecretAttribute.Value="";
			argNode.Attributes.Append(deviceSecretAttribute);
			//version
			XmlAttribute versionAttribute=doc.CreateAttribute("version");
			versionAttribute.Value="";
			argNode.Attributes.Append(versionAttribute);
			//expire_time
			XmlAttribute expireTimeAttribute=doc.CreateAttribute("expire_time");
			expireTimeAttribute.Value="";
			argNode.Attributes.Append(expireTimeAttribute);
			//geolocation
			XmlAttribute geolocationAttribute=doc.CreateAttribute("geolocation");
			geolocationAttribute.Value="0";
			argNode.Attributes.Append(geolocationAttribute);
			/*---------------------------前置配置(ARG END)*/
			
			log.Debug("转化完成");
			// The ARG element is created from doc but only returned, never attached to parentNode
			// here, so the caller decides where it goes.
			return argNode;
		}
	}
}
