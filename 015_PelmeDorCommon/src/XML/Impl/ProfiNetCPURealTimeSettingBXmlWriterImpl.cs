/*
 * Turns a real-time setting view into the nested RealTimeSettings element of the engineering XML.
 * SendClock goes onto an IOCommunication child and SynchronizationRole onto a Synchronization
 * child, appended in that order. Both values come from the same two keys the flat writer reads.
 * The result is created in doc but not attached to parentNode, so the caller places it.
 */
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Xml;

namespace PelmeDor.Common.XML.Impl
{
    [AppService(Name = "ProfiNetCPURealTimeSettingBXmlWriter", Type = typeof(IProfiNetCPURealTimeSettingBXmlWriter))]
    public class ProfiNetCPURealTimeSettingBXmlWriterImpl : IProfiNetCPURealTimeSettingBXmlWriter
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
            // Both keys are read first; a missing key gives null and a numeric value gives its
            // text.
            string sendClock = settingJToken.Value<string>("SendClock");
            string synchronizationRole = settingJToken.Value<string>("SynchronizationRole");

            // 对应*_eng.xml中的RealTimeSettings
            XmlNode settingNode = doc.CreateElement("RealTimeSettings");

            // 对应*_eng.xml中的RealTimeSettings元素中的IOCommunication
            XmlNode ioComNode = doc.CreateElement("IOCommunication");

            // 对应*_eng.xml中的IOCommunication元素中的@SendClock
            XmlAttribute attrIn_IOCommunication_SendClock = doc.CreateAttribute("SendClock");
            attrIn_IOCommunication_SendClock.Value = sendClock;
            ioComNode.Attributes.Append(attrIn_IOCommunication_SendClock);

            // IOCommunication is appended before Synchronization, which fixes the child order of
            // RealTimeSettings.
            settingNode.AppendChild(ioComNode);

            // 对应*_eng.xml中的RealTimeSettings元素中的Synchronization
            XmlNode synchNode = doc.CreateElement("Synchronization");

            // 对应*_eng.xml中的Synchronization元素中的@SynchronizationRole
            XmlAttribute attrIn_Synchronization_SynchronizationRole = doc.CreateAttribute("SynchronizationRole");
            // SynchronizationRole is copied as text with no check against any set of roles.
            attrIn_Synchronization_SynchronizationRole.Value = synchronizationRole;
            synchNode.Attributes.Append(attrIn_Synchronization_SynchronizationRole);

            settingNode.AppendChild(synchNode);
            log.Debug("转化完成");
            return settingNode;
        }
    }
}
