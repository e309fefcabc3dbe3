/*
 * Builds a new CPU element from a JSON view, the reverse of CPUXmlReaderImpl. Each of eight view
 * keys is read as a string and written to the attribute the reader takes it from, for example
 * DeviceType to model and SerialNumber to sn_number. The element is created by doc but not
 * attached anywhere, so the caller must append the returned node itself. Every attribute is
 * appended whether or not the view holds its key, and the append order fixes the attribute order
 * in the saved XML.
 */
using System.Xml;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;
using PelmeDor.Common.XML;

namespace ValriNia.P500.XML.Impl
{
    /// <summary>
    /// Exposed under the service name CPUXmlWriter through the ICPUXmlWriter interface.
    /// </summary>
    [AppService(Name = "CPUXmlWriter", Type = typeof(ICPUXmlWriter))]
    public class CPUXmlWriterImpl : ICPUXmlWriter
    {
        // 日志记录对象
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 将CPU信息视图转化为CPU信息节点
        /// </summary>
        /// <param name="doc">CPU节点的XML操作对象</param>
        /// <param name="parentNode">CPU节点的父节点对象（Root_Node）</param>
        /// <param name="cpuJToken">CPU信息视图</param>
        /// <returns>CPU信息节点</returns>
        public XmlNode ToNode(XmlDocument doc, XmlNode parentNode, JToken cpuJToken)
        {
            // cpuJToken must be an object token: Value<string> indexes it by key and yields null
            // for any key it does not contain.
            log.Debug("将CPU信息视图转化为CPU信息节点...");
            // 1. 创建CPU信息节点对象
            XmlNode cpuNode = doc.CreateElement("CPU");

            // 2. 获取CPU信息视图的DeviceType属性，并将其转化为CPU节点的model属性 
            string model = cpuJToken.Value<string>("DeviceType");
            XmlAttribute typeAttri = doc.CreateAttribute("model");
            typeAttri.Value = model;
            cpuNode.Attributes.Append(typeAttri);

            // 3.获取CPU信息视图的Name属性，并将其转化为CPU节点的name属性 
            string name = cpuJToken.Value<string>("Name");
            XmlAttribute nameAttri = doc.CreateAttribute("name");
            nameAttri.Value = name;
            cpuNode.Attributes.Append(nameAttri);

            // 4. 获取CPU信息视图的HardwareVersion属性，并将其转化为CPU节点的hw_ver属性 
            string hardVer = cpuJToken.Value<string>("HardwareVersion");
            XmlAttribute hardVerAttri = doc.CreateAttribute("hw_ver");
            hardVerAttri.Value = hardVer;
            cpuNode.Attributes.Append(hardVerAttri);

            // 5. 获取CPU信息视图的SoftwareVersion属性，并将其转化为CPU节点的sw_ver属性 
            string softVer = cpuJToken.Value<string>("SoftwareVersion");
            XmlAttribute softVerAttri = doc.CreateAttribute("sw_ver");
            softVerAttri.Value = softVer;
            cpuNode.Attributes.Append(softVerAttri);

            // 6. 获取CPU信息视图的SerialNumber属性，并将其转化为CPU节点的sn_number属性 
            string sn = cpuJToken.Value<string>("SerialNumber");
            XmlAttribute snAttri = doc.CreateAttribute("sn_number");
            snAttri.Value = sn;
            cpuNode.Attributes.Append(snAttri);

            // 7. 获取CPU信息视图的SoftwareTime属性，并将其转化为CPU节点的sw_date属性 
            string softTime = cpuJToken.Value<string>("SoftwareTime");
            XmlAttribute softTimeAttri = doc.CreateAttribute("sw_date");
            softTimeAttri.Value = softTime;
            cpuNode.Attributes.Append(softTimeAttri);

            // 8. 获取CPU信息视图的CurrentTime属性，并将其转化为CPU节点的cur_time属性 
            string curTime = cpuJToken.Value<string>("CurrentTime");
            XmlAttribute curTimeAttri = doc.CreateAttribute("cur_time");
            curTimeAttri.Value = curTime;
            cpuNode.Attributes.Append(curTimeAttri);

            // 9. 获取CPU信息视图的RunTime属性，并将其转化为CPU节点的run_time属性 
            string runTime = cpuJToken.Value<string>("RunTime");
            XmlAttribute runTimeAttri = doc.CreateAttribute("run_time");
            runTimeAttri.Value = runTime;
            cpuNode.Attributes.Append(runTimeAttri);

            // This method sets only attributes; the CPU element gets no child elements here.
            log.Debug("转化完成");
            // 输出CPU信息节点
            return cpuNode;
        }
    }
}
