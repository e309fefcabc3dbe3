/*
 * Reads a device's database settings into a new JSON object: one boolean flag and three string
 * values, each taken from an attribute of the node passed in. DeviceXmlReaderImpl passes the
 * SYSTEM element, so these attributes sit directly on that element rather than on a child of it. A
 * missing attribute is logged and leaves the default in place: false for Enable, null for the
 * others.
 */
using System.Xml;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;

namespace ValriNia.P500.XML.Impl
{
    [AppService(Name = "DataBaseXmlReader", Type = typeof(IDataBaseXmlReader))]
    public class DataBaseXmlReaderImpl : IDataBaseXmlReader
    {
        // 日志记录对象
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 将数据库节点数据写入数据库视图
        /// </summary>
        /// <param name="param">数据库节点对象</param>
        /// <returns>数据库视图</returns>
        public JToken ToView(XmlNode param)
        {
            log.Debug("将数据库节点转化为数据库视图...");
            // 1. 实例化数据库视图
            JToken dbJToken = new JObject();

            // 2. 获取数据库节点的enable_database属性，并将其转化为数据库视图的Enable属性 
            bool enable = false;
            XmlAttribute enbaleAttri = param.Attributes["enable_database"];
            if (enbaleAttri != null)
            {
                string enableValue = enbaleAttri.Value;
                // Only the exact text 1 counts as enabled; 0, true, an empty value or an absent
                // attribute all give false.
                enable = enableValue == "1";
            }
            else
            {
                log.Warn("无法获取设备系统信息节点的enable_database属性");
            }
            dbJToken["Enable"] = enable;

            // 3. 获取数据库节点的minTime属性，并将其转化为数据库视图的MinTime属性 
            string minTime = null;
            XmlAttribute minTimeAttri = param.Attributes["minTime"];
            if (minTimeAttri != null)
            {
                // minTime and maxTime are copied as text, with no parsing and no check that
                // MinTime comes before MaxTime.
                minTime = minTimeAttri.Value.ToString();
            }
            else
            {
                log.Warn("无法获取设备系统信息节点的minTime属性");
            }
            dbJToken["MinTime"] = minTime;

            // 4. 获取数据库节点的maxTime属性，并将其转化为数据库视图的MaxTime属性 
            string maxTime = null;
            XmlAttribute maxTimeAttri = param.Attributes["maxTime"];
            if (maxTimeAttri != null)
            {
                maxTime = maxTimeAttri.Value.ToString();
            }
            else
            {
                log.Warn("无法获取设备系统信息节点的maxTime属性");
            }
            dbJToken["MaxTime"] = maxTime;

            // 5. 获取数据库节点的sheet_num属性，并将其转化为数据库视图的SheetCount属性 
            string sheetCount = null;
            XmlAttribute countAttri = param.Attributes["sheet_num"];
            if (countAttri != null)
            {
                sheetCount = countAttri.Value;
            }
            else
            {
                log.Warn("无法获取设备系统信息节点的sheet_num属性");
            }
            // SheetCount stays a string even though it names a count, so an attribute value of 12
            // is stored as the text "12".
            dbJToken["SheetCount"] = sheetCount;
            log.Debug("转化完成");
            // 输出数据库视图
            return dbJToken;
        }
    }
}
