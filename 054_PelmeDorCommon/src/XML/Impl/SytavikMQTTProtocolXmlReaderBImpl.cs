/*
 * Reads an MQTT protocol element into one flat JSON object of broker, connection, login, TLS and
 * history-record settings. Every setting starts from a default. The broker, general, user and ca
 * sections under config, and a record child directly under the node, each overwrite only the
 * defaults they supply, and a warning is logged for each missing section or attribute. Sections
 * are read independently, so a missing one does not stop the others. The view is assembled only at
 * the end, so every key is always present.
 */
namespace PelmeDor.Common.XML.Impl
{
    using Mimevan.Tools.Bus.Local;
    using Newtonsoft.Json.Linq;
    using NLog;
    using System;
    using System.Xml;

    [AppService(Name = "SytavikMQTTProtocolXmlReaderB", Type = typeof (ISytavikMQTTProtocolXmlReaderB))]
    public class SytavikMQTTProtocolXmlReaderBImpl : ISytavikMQTTProtocolXmlReaderB
    {
        // 日志
        private static Logger log = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// 转化.
        /// </summary>
        /// <param name="param">
        /// 创恒MQTT协议节点.
        /// </param>
        /// <returns>
        /// 创恒MQTT协议视图.
        /// </returns>
        public JToken ToView(XmlNode param)
        {
            // 日志
            log.Debug("将创恒MQTT协议节点转化为创恒MQTT协议视图...");

            // 视图
            JToken view = new JObject();
            // 默认的协议视图
            // 默认的broker地址
            string address = "127.0.0.1";
            //  自动获取broker地址
            bool autoGetBrokerAddress = true;
            // 默认的broker端口
            string port = "1883";
            // 默认的设备ID
            string deviceId = null;
            // 默认的连接超时时间(s)
            int timeout = 30;
            // 默认的心跳超时时间(s)
            int keepAlive = 30;
            // 默认的清理回话标志位为true
            bool session = true;
            // 默认的重连标志位为true
            bool reconnect = true;
            // 默认的飞行时间为20
            int inflight = 20;
            // 默认的协议版本
            string version = "v5";
            // 默认的是否允许用户名/密码登录认证标志位为false
            bool userEnable = false;
            // 默认的用户名
            string userName = null;
            // 默认的密码
            string password = null;
            // 默认的是否允许连接使用TLS/SSL协议访问的标志位为false
            bool caEnable = false;
            // 默认的访问broker的协议
            string protocol = "tlsv1.2";
            // 默认的CA证书证书存储路径
            string caFile = null;
            // 默认的服务器证书路径
            string certFile = null;
            // 默认的服务器密钥路径
            string keyFile = null;
            // 默认的历史数据主题
            string historyTopic = "/sytavik/{0}/{1}/history_data";
            // 默认的一个表格最多包含的数据条数
            int singleTableMax = 100;
            // 默认的QoS等级
            string qos = "2";
            // 默认的pub历史数据主题的消息标志位，1为发给broker设备最新的消息将被保留，0为不保存
            bool retain = true;
            // 转化
            //  broker
            XmlNode brokerNode = param.SelectSingleNode("config/broker");
            // config/broker is a path relative to param: a config child, then its broker child. If
            // either is absent, every broker default stays and one warning is logged.
            if (brokerNode != null)
            {
                //   地址
                XmlAttribute brokerAddressAtt = brokerNode.Attributes["address"];
                if (brokerAddressAtt != null)
                {
                    address = brokerAddressAtt.Value;
                }
                else
                {
                    log.Warn("无法获取broker节点的address属性");
                }
                //   端口
                XmlAttribute brokerPortAtt = brokerNode.Attributes["port"];
                if (brokerPortAtt != null)
                {
                    // The port is kept as text, so port="8883" gives "8883" and never a number; it
                    // is not validated.
                    port = brokerPortAtt.Value;
                }
                else
                {
                    log.Warn("无法获取broker节点的port属性");
                }
                //   设备ID
                XmlAttribute brokerIdAtt = brokerNode.Attributes["id"];
                if (brokerIdAtt != null)
                {
                    // DeviceId has no default and stays null unless the id attribute exists.
                    deviceId = brokerIdAtt.Value;
                }
                else
                {
                    log.Warn("无法获取broker节点的id属性");
                }
                //   自动获取broker地址
                XmlAttribute brokerTypeAtt = brokerNode.Attributes["type"];
                if (brokerTypeAtt != null)
                {
                    // Only type="1" turns automatic address lookup off. The values "0" and "2", or
                    // an empty value, all leave AutoGetAddress true.
                    if (brokerTypeAtt.Value == "1")
                    {
                        autoGetBrokerAddress = false;
                    }
                }
                else
                {
                    log.Warn("无法获取broker节点的type属性");
                }
            }
            else
            {
                log.Warn("无法获取创恒MQTT协议节点的broker子节点");
            }
            //  general
            XmlNode generalNode = param.SelectSingleNode("config/general");
            // Each general attribute falls back on its own, so a section that holds only
            // keep_alive_interval still keeps the defaults for timeout, session, reconnect,
            // inflight and version.
            if (generalNode != null)
            {
                //   连接超时
                XmlAttribute connTimeoutAtt = generalNode.Attributes["connection_timeout"];
                if (connTimeoutAtt != null)
                {
                    string connTmSt = connTimeoutAtt.Value;
                    // An empty connection_timeout keeps 30 and logs a warning. A non-numeric value
                    // such as "30s" makes int.Parse throw, and the exception leaves ToView.
                    if ((connTmSt != null) && (connTmSt.Length > 0))
                    {
                        timeout = int.Parse(connTmSt);
                    }
                    else
                    {
                        log.Warn("无法获取general节点的connection_timeout属性的值的字符串");
                    }
                }
                else
                {
                    log.Warn("无法获取general节点的connection_timeout属性");
                }
                //   心跳超时
                XmlAttribute kpAliveAtt = generalNode.Attributes["keep_alive_interval"];
                if (kpAliveAtt != null)
                {
                    string kpAliveStr = kpAliveAtt.Value;
                    // Keep-alive follows the same empty and non-numeric rules as the connection
                    // timeout and defaults to 30.
                    if ((kpAliveStr != null) && (kpAliveStr.Length > 0))
                    {
                        keepAlive = int.Parse(kpAliveStr);
                    }
                    else
                    {
                        log.Warn("无法获取general节点的keep_alive_interval属性的值的字符串");
                    }
                }
                else
                {
                    log.Warn("无法获取general节点的keep_alive_interval属性");
                }
                //   清理回话标志位
                XmlAttribute cleanSAtt = generalNode.Attributes["clean_session"];
                if (cleanSAtt != null)
                {
                    string cleanSStr = cleanSAtt.Value;
                    // An empty clean_session keeps the default of true.
                    if ((cleanSStr != null) && (cleanSStr.Length > 0))
                    {
                        // The comparison is exact and case-sensitive. "true" gives true, while
                        // "True", "1" or "yes" give false rather than keeping the default.
                        session = cleanSStr == "true";
                    }
                    else
                    {
                        log.Warn("无法获取general节点的clean_session属性的值的字符串");
                    }
                }
                else
                {
                    log.Warn("无法获取general节点的clean_session属性");
                }
                //   重连标志位
                XmlAttribute autoReconnectAtt = generalNode.Attributes["auto_reconnect"];
                if (autoReconnectAtt != null)
                {
                    string reconnSstr = autoReconnectAtt.Value;
                    if ((reconnSstr != null) && (reconnSstr.Length > 0))
                    {
                        // Auto-reconnect uses the same exact "true" test, so reconnect="1" turns
                        // it off.
                        reconnect = reconnSstr == "true";
                    }
                    else
                    {
                        log.Warn("无法获取general节点的auto_reconnect属性的值的字符串");
                    }
                }
                else
                {
                    log.Warn("无法获取general节点的auto_reconnect属性");
                }
                //   飞行时间
                XmlAttribute infAtt = generalNode.Attributes["max_inflight"];
                if (infAtt != null)
                {
                    string infStr = infAtt.Value;
                    // max_inflight defaults to 20, keeps it when empty, and throws on non-numeric
                    // text.
                    if ((infStr != null) && (infStr.Length > 0))
                    {
                        inflight = int.Parse(infStr);
                    }
                    else
                    {
                        log.Warn("无法获取general节点的max_inflight属性的值的字符串");
                    }
                }
                else
                {
                    log.Warn("无法获取general节点的max_inflight属性");
                }
                //   协议版本
                XmlAttribute vAtt = generalNode.Attributes["mqtt_version"];
                if (vAtt != null)
                {
                    // mqtt_version replaces v5 with whatever text is present, including an empty
                    // string, and is not checked against known versions.
                    version = vAtt.Value;
                }
                else
                {
                    log.Warn("无法获取general节点的mqtt_version属性");
                }
            }
            else
            {
                log.Warn("无法获取创恒MQTT协议节点的general子节点");
            }
            //  user
            XmlNode userNode = param.SelectSingleNode("config/user");
            // The user section's enable switch expects the text "true", unlike the ca section,
            // which expects "1".
            if (userNode != null)
            {
                //   开关
                XmlAttribute uEnableAtt = userNode.Attributes["enable"];
                if (uEnableAtt != null)
                {
                    string uEnableStr = uEnableAtt.Value;
                    if ((uEnableStr != null) && (uEnableStr.Length > 0))
                    {
                        // enable="true" turns login on, and any other non-empty text turns it off.
                        userEnable = uEnableStr == "true";
                    }
                    else
                    {
                        log.Warn("无法获取user节点的enable属性的值的字符串");
                    }
                }
                else
                {
                    log.Warn("无法获取user节点的enable属性");
                }
                //   用户名
                XmlAttribute uNameAtt = userNode.Attributes["name"];
                if (uNameAtt != null)
                {
                    // The name and password are copied as is; each stays null when its attribute
                    // is absent.
                    userName = uNameAtt.Value;
                }
                else
                {
                    log.Warn("无法获取user节点的name属性");
                }
                //   密码
                XmlAttribute uPasswordAtt = userNode.Attributes["password"];
                if (uPasswordAtt != null)
                {
                    password = uPasswordAtt.Value;
                }
                else
                {
                    log.Warn("无法获取user节点的password属性");
                }
            }
            else
            {
                log.Warn("无法获取创恒MQTT协议节点的user子节点");
            }
            //  ca
            XmlNode caNode = param.SelectSingleNode("config/ca");
            // The ca section supplies the TLS switch, the protocol name and three file paths, each
            // of which falls back independently.
            if (caNode != null)
            {
                //   证书开关
                XmlAttribute cEnableAtt = caNode.Attributes["enable"];
                if (cEnableAtt != null)
                {
                    string cEnableStr = cEnableAtt.Value;
                    if ((cEnableStr != null) && (cEnableStr.Length > 0))
                    {
                        // The ca switch is on only for the exact text "1", so enable="true" leaves
                        // CAEnable false.
                        caEnable = cEnableStr == "1";
                    }
                    else
                    {
                        log.Warn("无法获取ca节点的enable属性的值的字符串");
                    }
                }
                else
                {
                    log.Warn("无法获取ca节点的enable属性");
                }
                //   协议
                XmlAttribute cProtAtt = caNode.Attributes["protocol"];
                if (cProtAtt != null)
                {
                    // Protocol defaults to tlsv1.2 and otherwise takes the attribute text
                    // unchecked.
                    protocol = cProtAtt.Value;
                }
                else
                {
                    log.Warn("无法获取ca节点的protocol属性");
                }
                //   CA证书证书存储路径
                XmlAttribute cCaFileAtt = caNode.Attributes["ca_file"];
                if (cCaFileAtt != null)
                {
                    // CAFile, CertFile and KeyFile default to null and are read independently; the
                    // paths are not checked for existence.
                    caFile = cCaFileAtt.Value;
                }
                else
                {
                    log.Warn("无法获取ca节点的ca_file属性");
                }
                //   服务器证书路径
                XmlAttribute cCertFileAtt = caNode.Attributes["cert_file"];
                if (cCertFileAtt != null)
                {
                    certFile = cCertFileAtt.Value;
                }
                else
                {
                    log.Warn("无法获取ca节点的cert_file属性");
                }
                //   服务器密钥路径
                XmlAttribute cKeyFileAtt = caNode.Attributes["key_file"];
                if (cKeyFileAtt != null)
                {
                    keyFile = cKeyFileAtt.Value;
                }
                else
                {
                    log.Warn("无法获取ca节点的key_file属性");
                }
            }
            else
            {
                log.Warn("无法获取创恒MQTT协议节点的ca子节点");
            }
            //  record
            XmlNode recordNode = param.SelectSingleNode("record");
            // record is looked up directly under param, not under config. When it is missing, all
            // four history defaults stay.
            if (recordNode != null)
            {
                //   历史数据主题
                XmlAttribute recordTopicAtt = recordNode.Attributes["topic"];
                if (recordTopicAtt != null)
                {
                    // The default history topic contains two composite-format placeholders.
                    // Neither the default nor a configured value is formatted here; both are
                    // stored as written.
                    historyTopic = recordTopicAtt.Value;
                }
                else
                {
                    log.Warn("无法获取创恒MQTT协议节点的topic属性");
                }
                //   一个历史数据表格最多包含的数据条数
                XmlAttribute recordMaxAtt = recordNode.Attributes["single_tab_max"];
                if (recordMaxAtt != null)
                {
                    string recordMaxStr = recordMaxAtt.Value;
                    // single_tab_max defaults to 100 and follows the same empty and non-numeric
                    // rules as the general numbers.
                    if ((recordMaxStr != null) && (recordMaxStr.Length > 0))
                    {
                        singleTableMax = int.Parse(recordMaxStr);
                    }
                    else
                    {
                        log.Warn("无法获取创恒MQTT协议节点的single_tab_max属性的值的字符串");
                    }
                }
                else
                {
                    log.Warn("无法获取创恒MQTT协议节点的single_tab_max属性");
                }
                //   QoS等级
                XmlAttribute recordQosAtt = recordNode.Attributes["qos"];
                if (recordQosAtt != null)
                {
                    // QoS remains a string, such as "2", as it does in the history-topic reader.
                    qos = recordQosAtt.Value;
                }
                else
                {
                    log.Warn("无法获取创恒MQTT协议节点的qos属性");
                }
                //   pub历史数据主题的消息标志位，1为发给broker设备最新的消息将被保留，0为不保存
                XmlAttribute recordRtAtt = recordNode.Attributes["retain"];
                if (recordRtAtt != null)
                {
                    string recordRtStr = recordRtAtt.Value;
                    // This attribute has no emptiness check. retain="" gives false, retain="1"
                    // gives true, and only a missing attribute keeps the default of true.
                    retain = recordRtStr == "1";
                }
                else
                {
                    log.Warn("无法获取创恒MQTT协议节点的retain属性");
                }
            }
            else
            {
                log.Warn("无法获取创恒MQTT协议节点的record子节点");
            }
            // 设置视图
            view["Address"] = address;
            view["AutoGetAddress"] = autoGetBrokerAddress;
            view["Port"] = port;
            view["DeviceId"] = deviceId;
            // Timeout, KeepAlive, Inflight and SingleTabMax are JSON integers, while Port,
            // Version, Protocol and QoS are strings.
            view["Timeout"] = timeout;
            view["KeepAlive"] = keepAlive;
            view["Session"] = session;
            view["Reconnect"] = reconnect;
            view["Inflight"] = inflight;
            view["Version"] = version;
            view["UserEnable"] = userEnable;
            view["UserName"] = userName;
            view["Password"] = password;
            view["CAEnable"] = caEnable;
            view["Protocol"] = protocol;
            view["CAFile"] = caFile;
            view["CertFile"] = certFile;
            view["KeyFile"] = keyFile;
            view["HistoryTopic"] = historyTopic;
            view["SingleTabMax"] = singleTableMax;
            view["QoS"] = qos;
            view["Retain"] = retain;

            // 日志
            log.Debug("转化完成");

            // A new JObject is built on every call, so nothing carries over from one call to the
            // next.
            return view;
        }
    }
}
