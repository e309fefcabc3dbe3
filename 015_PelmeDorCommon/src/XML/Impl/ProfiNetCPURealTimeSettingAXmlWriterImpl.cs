/*
 * Turns a real-time setting view into a flat RealTimeSetting element whose SendClock and
 * SynchronizationRole attributes copy the view's two keys, the reverse of the real-time setting
 * reader. The element is created in doc and returned without being attached to parentNode, so the
 * caller must insert it.
 */
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Xml;

namespace PelmeDor.Common.XML.Impl
{
    /// <summary>
    /// PROFINET时间同步设置视图设备节点写入器
    /// </summary>
    [AppService(Name = "ProfiNetCPURealTimeSettingAXmlWriter", Type = typeof(IProfiNetCPURealTimeSettingAXmlWriter))]
    public class ProfiNetCPURealTimeSettingAXmlWriterImpl : IProfiNetCPURealTimeSettingAXmlWriter
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 将PROFINET控制器设备时间同步设置视图转化为PROFINET控制器设备时间同步设置节点
        /// </summary>
        /// <param name="doc">PROFINET工程源文件XML对象</param>
        /// <param name="parentNode">父节点</param>
        /// <param name="settingJToken">PROFINET控制器设备时间同步设置视图</param>
        /// <returns>PROFINET控制器设备时间同步设置节点</returns>
        public XmlNode ToNode(XmlDocument doc, XmlNode parentNode, JToken settingJToken)
        {
            log.Debug("将PROFINET控制器设备时间同步设置视图转化为PROFINET控制器设备时间同步设置节点...");
            // Both keys read as null when absent, and a numeric JSON value is converted to its
            // text form.
            string sendClock = settingJToken.Value<string>("SendClock");
            string synchronizationRole = settingJToken.Value<string>("SynchronizationRole");

            XmlNode settingNode = doc.CreateElement("RealTimeSetting");

            // 对应DeviceAccess.xml中的@SendClock
            XmlAttribute attrIn_RealtimeSetting_SendClock = doc.CreateAttribute("SendClock");
            // SendClock is appended before SynchronizationRole, which fixes their order in the
            // written XML.
            attrIn_RealtimeSetting_SendClock.Value = sendClock;
            settingNode.Attributes.Append(attrIn_RealtimeSetting_SendClock);

            // 对应DeviceAccess.xml中的@SynchronizationRole
            XmlAttribute attrIn_RealtimeSetting_SynchronizationRole = doc.CreateAttribute("SynchronizationRole");
            attrIn_RealtimeSetting_SynchronizationRole.Value = synchronizationRole;
            settingNode.Attributes.Append(attrIn_RealtimeSetting_SynchronizationRole);
            log.Debug("转化完成");
            return settingNode;
        }
    }
}
