/*
 * Turns an MQTT protocol XML node into a JSON object with KeepAlive, UpDataMinTimeout,
 * UpDataMaxTimeout, ClientId, UserName and Password. The three numbers come from attributes of the
 * node itself and fall back to defaults when an attribute is absent or empty. The three strings
 * come from its ARG child and stay null when missing. Each fallback is logged as a warning instead
 * of failing.
 */
using System;
using NLog;
using Mimevan.Tools;
using Mimevan.Tools.Bus.Local;
using System.Xml;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.XML.Impl {
	
	/// <summary>
	/// 施耐德MQTT协议XML读写视图对象的服务实现类。
	/// </summary>
	[AppService(Name = "ZallanexMQTTProtocolXmlReader", Type = typeof(IZallanexMQTTProtocolXmlReader))]
	public class ZallanexMQTTProtocolXmlReaderImpl : IZallanexMQTTProtocolXmlReader{
	
		private static Logger log=LogManager.GetCurrentClassLogger();
	
		public JToken ToView(XmlNode param){
			log.Debug("将施耐德MQTT协议节点转化为施耐德MQTT协议视图...");
			JToken protocol=new JObject();
			XmlAttribute keepAliveAttribute;
			string keepAliveString;
			// These are the defaults used when the attribute is missing or empty: keepalive 10,
			// upMinTime 1, upMaxTime 10*60 = 600.
			int keepAlive=10;
			XmlAttribute upMinTimeAttribute;
			string upMinTimeString;
			int upMinTime=1;
			XmlAttribute upMaxTimeAttribute;
			string upMaxTimeString;
			int upMaxTime=10*60;
			string clientId=null;
			string userName=null;
			string password=null;
			XmlNode argNode;
			XmlAttribute clientIdAttribute;
			XmlAttribute userNameAttribute;
			XmlAttribute passwordAttribute;
			/**-------------keepAlive属性-------------*/
			keepAliveAttribute=param.Attributes["keepalive"];
			if(keepAliveAttribute!=null){
				keepAliveString=keepAliveAttribute.Value;
				if(keepAliveString!=null&&keepAliveString.Length>0){
					// Convert.ToInt32 throws FormatException for non-numeric text such as "10s",
					// so only a missing or empty attribute falls back to the default.
					keepAlive=System.Convert.ToInt32(keepAliveString);
				}else{
					log.Warn("无法获取MQTT节点的keepalive属性的值字符串");
				}
			}else{
				log.Warn("无法获取MQTT节点的keepalive属性");
			}
			// The key is written unconditionally, so a node without keepalive still yields
			// KeepAlive 10.
			protocol["KeepAlive"]=keepAlive;
			/**-------------upMinTime属性-------------*/
			upMinTimeAttribute=param.Attributes["upMinTime"];
			if(upMinTimeAttribute!=null){
				upMinTimeString=upMinTimeAttribute.Value;
				if(upMinTimeString!=null&&upMinTimeString.Length>0){
					upMinTime=System.Convert.ToInt32(upMinTimeString);
				}else{
					log.Warn("无法获取MQTT节点的upMinTime属性的值字符串");
				}
			}else{
				log.Warn("无法获取MQTT节点的upMinTime属性");
			}
			protocol["UpDataMinTimeout"]=upMinTime;
			/**-------------upMaxTime属性-------------*/
			upMaxTimeAttribute=param.Attributes["upMaxTime"];
			if(upMaxTimeAttribute!=null){
				upMaxTimeString=upMaxTimeAttribute.Value;
				if(upMaxTimeString!=null&&upMaxTimeString.Length>0){
					upMaxTime=System.Convert.ToInt32(upMaxTimeString);
				}else{
					log.Warn("无法获取MQTT节点的upMaxTime属性的值字符串");
				}
			}else{
				log.Warn("无法获取MQTT节点的upMaxTime属性");
			}
			// For example, upMaxTime="" logs a warning and stores 600.
			protocol["UpDataMaxTimeout"]=upMaxTime;
			/**------------------------ARG信息------------------------**/
			argNode=param.SelectSingleNode("ARG");
			// Only the first child element named ARG is read; without one, all three strings stay
			// null.
			if(argNode!=null){
				/**-------------client_id属性-------------*/
				clientIdAttribute=argNode.Attributes["client_id"];
				if(clientIdAttribute!=null){
					string clientIdString=clientIdAttribute.Value;
					if(clientIdString!=null&&clientIdString.Length>0){
						clientId=clientIdString;
					}else{
						log.Warn("无法获取MQTT参数节点的client_id属性的值字符串");
					}
				}else{
					log.Warn("无法获取MQTT参数节点的client_id属性");
				}
				/**-------------user_name属性-------------*/
				userNameAttribute=argNode.Attributes["user_name"];
				if(userNameAttribute!=null){
					string userNameString=userNameAttribute.Value;
					if(userNameString!=null&&userNameString.Length>0){
						userName=userNameString;
					}else{
						log.Warn("无法获取MQTT参数节点的user_name属性的值字符串");
					}
				}else{
					log.Warn("无法获取MQTT参数节点的user_name属性");
				}
				/**-------------password属性-------------*/
				passwordAttribute=argNode.Attributes["password"];
				if(passwordAttribute!=null){
					string passwordString=passwordAttribute.Value;
					if(passwordString!=null&&passwordString.Length>0){
						password=passwordString;
					}else{
						log.Warn("无法获取MQTT参数节点的password属性的值字符串");
					}
				}else{
					log.Warn("无法获取MQTT参数节点的password属性");
				}
			}else{
				log.Warn("无法获取MQTT参数节点");
			}
			// Null strings are still stored, so these keys exist with null values, and the edit
			// panel shows empty boxes for them.
			protocol["ClientId"]=clientId;
			protocol["UserName"]=userName;
			protocol["Password"]=password;
			log.Debug("转化完成");
			return protocol;
		}

	}
}
