/*
 * Reads a real-time setting XML element into a JSON view with two text keys, SendClock and
 * SynchronizationRole. Each key is always present and holds null when its attribute is missing.
 * Only a single node is handled; there is no list overload.
 */
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Xml;

namespace PelmeDor.Common.XML.Impl
{
    /// <summary>
    /// PROFINET时间同步设置视图设备节点读取器
    /// </summary>
    [AppService(Name = "ProfiNetCPURealTimeSettingAXmlReader", Type = typeof(IProfiNetCPURealTimeSettingAXmlReader))]
    public class ProfiNetCPURealTimeSettingAXmlReaderImpl : IProfiNetCPURealTimeSettingAXmlReader
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 将PROFINET控制器设备时间同步设置节点转化为PROFINET控制器设备时间同步设置视图
        /// </summary>
        /// <param name="settingNode">PROFINET控制器设备时间同步设置节点</param>
        /// <returns>PROFINET控制器设备时间同步设置视图</returns>
        public JToken ToView(XmlNode settingNode)
        {
            // settingNode must be a non-null element, because its Attributes collection is used
            // directly. Lookups are case-sensitive.
            log.Debug("将PROFINET控制器设备时间同步设置节点转化为PROFINET控制器设备时间同步设置视图...");
            JToken settingJToken = new JObject();

            // 1.对应DeviceAccess.xml中的@SendClock
            string sendClock = null;
            XmlAttribute sendClockAttr = settingNode.Attributes["SendClock"];
            if (sendClockAttr != null)
            {
                sendClock = sendClockAttr.Value;
            }
            // Values stay text, so a SendClock of "1" is stored as the string "1" with no range or
            // format check.
            settingJToken["SendClock"] = sendClock;

            // 2.对应DeviceAccess.xml中的@SynchronizationRole
            string synchronizationRole = null;
            XmlAttribute synchronizationRoleAttr = settingNode.Attributes["SynchronizationRole"];
            if (synchronizationRoleAttr != null)
            {
                synchronizationRole = synchronizationRoleAttr.Value;
            }
            settingJToken["SynchronizationRole"] = synchronizationRole;
            log.Debug("转化完成");
            return settingJToken;
        }
    }
}
