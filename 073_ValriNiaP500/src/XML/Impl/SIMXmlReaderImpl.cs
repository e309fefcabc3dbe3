/*
 * Builds a JSON view of one SIM card element, copying signal, name, type, iccid and imei into
 * Signal, Name, Type, ICCId and IMEI. Unlike the port readers, it always sets every key: a missing
 * attribute logs a warning and leaves its key holding a JSON null. Debug messages mark the start
 * and end of each conversion.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;
using System.Xml;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using NLog;

namespace ValriNia.P500.XML.Impl
{
    /// <summary>
    /// SIM卡XML读取器实现类
    /// </summary>
    [AppService(Name = "SIMXmlReader", Type = typeof(ISIMXmlReader))]
    public class SIMXmlReaderImpl : ISIMXmlReader
    {
        /// <summary>
        /// One static NLog logger is shared by every instance of this class.
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();

        #region Public Methods
        /// <summary>
        /// Converts a single node only; a null node fails as soon as param.Attributes is read.
        /// </summary>
        public JToken ToView(XmlNode param)
        {
            log.Debug("将SIM卡节点转化为SIM卡视图...");

            // 视图类
            JToken simView = new JObject();

            // 信号
            string signal = null;
            XmlAttribute signalAttr = param.Attributes["signal"];
            if (null != signalAttr)
            {
                signal = signalAttr.Value;
            }
            else {
                log.Warn("无法获取SIM卡节点的signal属性");
            }
            // The key is assigned outside the if, so it exists even when the attribute is missing.
            simView["Signal"] = signal;

            // 名称
            string name = null;
            XmlAttribute nameAttr = param.Attributes["name"];
            if (null != nameAttr)
            {
                name = nameAttr.Value;
            }
            else {
                log.Warn("无法获取SIM卡节点的name属性");
            }
            simView["Name"] = name;

            // 类型
            string type = null;
            XmlAttribute parmA2Attr = param.Attributes["type"];
            if (null != parmA2Attr)
            {
                type = parmA2Attr.Value;
            }
            else {
                log.Warn("无法获取SIM卡节点的type属性");
            }
            simView["Type"] = type;

            // 手机卡号
            string phoneNumber = null;
            XmlAttribute phoneNumberAttr = param.Attributes["iccid"];
            if (null != phoneNumberAttr)
            {
                phoneNumber = phoneNumberAttr.Value;
            }
            else {
                log.Warn("无法获取SIM卡节点的iccid属性");
            }
            // The iccid attribute is stored under "ICCId", the key the SIM writer reads back.
            simView["ICCId"] = phoneNumber;

            // IMEI
            string imei = null;
            XmlAttribute imeiAttr = param.Attributes["imei"];

            if (null != imeiAttr)
            {
                imei = imeiAttr.Value;
            }
            else {
                log.Warn("无法获取SIM卡节点的imei属性");
            }
            simView["IMEI"] = imei;

            log.Debug("转化完成");
            return simView;
        }
        #endregion
    }
}
