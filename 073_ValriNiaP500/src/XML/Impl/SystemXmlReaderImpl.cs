/*
 * Copies system settings from an XML node into an existing JSON view: language, display_time,
 * time_mode, time_zone and password become Language, DisplayTime, TimeMode, TimeZone and Password.
 * It fills the caller's object instead of returning a new one, so other keys already in it survive
 * while these five are overwritten. Each missing attribute logs a warning and stores a JSON null.
 */
using System;
using System.Windows.Forms;
using System.Xml;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using NLog;

namespace ValriNia.P500.XML.Impl
{
    /// <summary>
    /// 操作系统参数XML读取器实现类
    /// </summary>
    [AppService(Name = "SystemXmlReader", Type = typeof(ISystemXmlReader))]
    public class SystemXmlReaderImpl : ISystemXmlReader
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        #region Public Methods
        /// <summary>
        /// sysJToken must be a JObject, since assigning by key on an array or value token throws;
        /// sysNode must not be null.
        /// </summary>
        public void WriteView(JToken sysJToken, XmlNode sysNode)
        {
            log.Debug("将系统信息节点写入系统信息视图...");

            // 写入操作系统语言
            string language = null;
            XmlAttribute languageAttr = sysNode.Attributes["language"];
            if (null != languageAttr)
            {
                language = languageAttr.Value;
            }
            else {
                log.Warn("无法获取设备系统信息节点的language属性");
            }
            // This is set after the if, so when the attribute is absent Language is overwritten
            // with null rather than keeping its earlier value.
            sysJToken["Language"] = language;

            // 写入显示时间
            string displayWait = null;
            XmlAttribute displayWaitAttr = sysNode.Attributes["display_time"];
            if (null != displayWaitAttr)
            {
                displayWait = displayWaitAttr.Value;
            }
            else {
                log.Warn("无法获取设备系统信息节点的display_time属性");
            }
            sysJToken["DisplayTime"] = displayWait;

            // 写入时间模式
            string netWait = null;
            XmlAttribute netWaitAttr = sysNode.Attributes["time_mode"];
            if (null != netWaitAttr)
            {
                netWait = netWaitAttr.Value;
            }
            else {
                log.Warn("无法获取设备系统信息节点的time_mode属性");
            }
            sysJToken["TimeMode"] = netWait;

            // 写入时区
            string timeZone = null;
            XmlAttribute timeZoneAttr = sysNode.Attributes["time_zone"];
            if (null != timeZoneAttr)
            {
                timeZone = timeZoneAttr.Value;
            }
            else {
                log.Warn("无法获取设备系统信息节点的time_zone属性");
            }
            sysJToken["TimeZone"] = timeZone;

            // 写入锁屏密码
            string password = null;
            XmlAttribute passwordAttr = sysNode.Attributes["password"];
            if (null != passwordAttr)
            {
                password = passwordAttr.Value;
            }
            else {
                log.Warn("无法获取设备系统信息节点的password属性");
            }
            // The password text is copied into the view exactly as it is stored in the attribute.
            sysJToken["Password"] = password;

            log.Debug("写入完成");
        }
        #endregion
    }
}
