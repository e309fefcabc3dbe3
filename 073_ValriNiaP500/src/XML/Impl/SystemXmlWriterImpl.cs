/*
 * Builds a "SYSTEM" element from the system settings view, writing the language, display_time,
 * time_mode, time_zone and password attributes with the same key mapping the system reader uses.
 * All five attributes are always appended, and the element is returned without being attached to
 * parentNode or to doc.
 */
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Xml;

namespace ValriNia.P500.XML.Impl
{
    /// <summary>
    /// 系统属性XML写入器实现类
    /// </summary>
    [AppService(Name = "SystemXmlWriter", Type = typeof(ISystemXmlWriter))]
    public class SystemXmlWriterImpl : ISystemXmlWriter
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        #region Public Methods
        /// <summary>
        /// This returns a new node, while the system reader fills a view passed in, so the two
        /// directions are called in different ways.
        /// </summary>
        public XmlNode ToNode(XmlDocument doc, XmlNode parentNode, JToken sysJToken)
        {
            log.Debug("将系统信息视图转化为系统信息节点...");

            XmlNode sysNode = doc.CreateElement("SYSTEM");

            // 设置操作系统语言
            string language = sysJToken.Value<string>("Language");
            // A missing key or a JSON null, such as the reader stores for an absent attribute,
            // gives a null string here.
            XmlAttribute languageAttr = doc.CreateAttribute("language");
            languageAttr.Value = language;
            sysNode.Attributes.Append(languageAttr);

            // 设置显示时间
            string displayTime = sysJToken.Value<string>("DisplayTime");
            XmlAttribute displayTimeAttr = doc.CreateAttribute("display_time");
            displayTimeAttr.Value = displayTime;
            sysNode.Attributes.Append(displayTimeAttr);

            // 设置时间模式
            string timeMode = sysJToken.Value<string>("TimeMode");
            XmlAttribute timeModeAttr = doc.CreateAttribute("time_mode");
            timeModeAttr.Value = timeMode;
            sysNode.Attributes.Append(timeModeAttr);

            // 设置时区
            string timeZone = sysJToken.Value<string>("TimeZone");
            XmlAttribute timeZoneAttr = doc.CreateAttribute("time_zone");
            timeZoneAttr.Value = timeZone;
            sysNode.Attributes.Append(timeZoneAttr);

            // 设置锁屏密码
            string password = sysJToken.Value<string>("Password");
            XmlAttribute passwordAttr = doc.CreateAttribute("password");
            passwordAttr.Value = password;
            sysNode.Attributes.Append(passwordAttr);

            log.Debug("转化完成");
            return sysNode;
        }
        #endregion
    }
}
