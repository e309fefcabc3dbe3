/*
 * Copies eight attributes of a CPU XML element into a JSON view the caller already owns. Each is
 * renamed (model to DeviceType, hw_ver to HardwareVersion, run_time to RunTime and so on) and kept
 * as a raw string. The view is filled in place, not returned: DeviceXmlReaderImpl passes its whole
 * device view, so these keys land at its top level beside the keys other readers add. An absent
 * attribute never stops the copy; it is logged as a warning and its key is still written with a
 * null value.
 */
using System.Xml;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;

namespace ValriNia.P500.XML.Impl
{
    /// <summary>
    /// Exposed under the service name CPUXmlReader, the same name DeviceXmlReaderImpl gives in the
    /// AppResource attribute on its CPU reader field.
    /// </summary>
    [AppService(Name = "CPUXmlReader", Type = typeof(ICPUXmlReader))]
    public class CPUXmlReaderImpl : ICPUXmlReader
    {
        // 日志记录对象
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 将CPU信息节点数据写入CPU信息视图
        /// </summary>
        /// <param name="cpuJToken">CPU信息视图</param>
        /// <param name="cpuNode">CPU信息节点</param>
        public void WriteView(JToken cpuJToken, XmlNode cpuNode)
        {
            // Each of the eight steps below follows one pattern: look up the attribute by its
            // exact, case-sensitive name, fall back to null with a warning, then assign the key.
            // The assignment overwrites any value the view already held under that key.
            log.Debug("将CPU信息节点写入CPU信息视图...");
            // 1. 获取CPU节点的model属性，并将其转化为CPU信息视图的DeviceType属性
            string deviceType = null;
            // Attributes is null for XmlNode kinds other than elements, so cpuNode must be an
            // element or this lookup throws.
            XmlAttribute typeAttri = cpuNode.Attributes["model"];
            if (typeAttri != null)
            {
                deviceType = typeAttri.Value;
            }
            else
            {
                log.Warn("无法获取CPU节点的model属性");
            }
            // The key is set even when deviceType is null, so consumers see DeviceType present
            // with a null value rather than missing; the same holds for the seven keys that
            // follow.
            cpuJToken["DeviceType"] = deviceType;

            // 2. 获取CPU节点的name属性，并将其转化为CPU信息视图的Name属性
            string name = null;
            XmlAttribute nameAttri = cpuNode.Attributes["name"];
            if (nameAttri != null)
            {
                name = nameAttri.Value;
            }
            else
            {
                log.Warn("无法获取CPU节点的name属性");
            }
            cpuJToken["Name"] = name;

            // 3. 获取CPU节点的hw_ver属性，并将其转化为CPU信息视图的HardwareVersion属性
            string hardVer = null;
            XmlAttribute hardverAttri = cpuNode.Attributes["hw_ver"];
            if (hardverAttri != null)
            {
                hardVer = hardverAttri.Value;
            }
            else
            {
                log.Warn("无法获取CPU节点的hw_ver属性");
            }
            cpuJToken["HardwareVersion"] = hardVer;

            // 4. 获取CPU节点的sw_ver属性，并将其转化为CPU信息视图的SoftwareVersion属性
            string softVer = null;
            XmlAttribute softverAttri = cpuNode.Attributes["sw_ver"];
            if (softverAttri != null)
            {
                softVer = softverAttri.Value;
            }
            else
            {
                log.Warn("无法获取CPU节点的sw_ver属性");
            }
            cpuJToken["SoftwareVersion"] = softVer;

            // 5. 获取CPU节点的sn_number属性，并将其转化为CPU信息视图的SerialNumber属性
            string sn = null;
            XmlAttribute snAttri = cpuNode.Attributes["sn_number"];
            if (snAttri != null)
            {
                sn = snAttri.Value;
            }
            else
            {
                log.Warn("无法获取CPU节点的sn_number属性");
            }
            cpuJToken["SerialNumber"] = sn;

            // 6. 获取CPU节点的sw_date属性，并将其转化为CPU信息视图的SoftwareTime属性
            string softTime = null;
            XmlAttribute softTimeAttri = cpuNode.Attributes["sw_date"];
            if (softTimeAttri != null)
            {
                softTime = softTimeAttri.Value;
            }
            else
            {
                log.Warn("无法获取CPU节点的sw_date属性");
            }
            cpuJToken["SoftwareTime"] = softTime;

            // 7. 获取CPU节点的cur_time属性，并将其转化为CPU信息视图的CurrentTime属性
            string curTime = null;
            XmlAttribute curTimeAttri = cpuNode.Attributes["cur_time"];
            if (curTimeAttri != null)
            {
                curTime = curTimeAttri.Value;
            }
            else
            {
                log.Warn("无法获取CPU节点的cur_time属性");
            }
            cpuJToken["CurrentTime"] = curTime;

            // 8. 获取CPU节点的run_time属性，并将其转化为CPU信息视图的RunTime属性
            string runTime = null;
            XmlAttribute runTimeAttri = cpuNode.Attributes["run_time"];
            if (runTimeAttri != null)
            {
                runTime = runTimeAttri.Value;
            }
            else
            {
                log.Warn("无法获取CPU节点的run_time属性");
            }
            cpuJToken["RunTime"] = runTime;
            log.Debug("写入完成");
        }
    }
}
