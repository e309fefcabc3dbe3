/*
 * Writes the database view back as four attributes on an existing node, the inverse of
 * DataBaseXmlReaderImpl. Enable becomes 1 or 0, and MinTime, MaxTime and SheetCount are copied as
 * strings. Nothing besides the attributes is created, so the node passed in, which the reader
 * takes to be the SYSTEM element, receives them directly.
 */
using System.Xml;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;

namespace ValriNia.P500.XML.Impl
{
    [AppService(Name = "DataBaseXmlWriter", Type = typeof(IDataBaseXmlWriter))]
    public class DataBaseXmlWriterImpl : IDataBaseXmlWriter
    {
        // 日志记录对象
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 将数据库视图写入数据库节点
        /// </summary>
        /// <param name="doc">配置文件XML文档对象</param>
        /// <param name="node">数据库节点</param>
        /// <param name="dbJToken">数据库视图</param>
        public void WriteNode(XmlDocument doc, XmlNode node, JToken dbJToken)
        {
            log.Debug("将数据库视图写入数据库节点...");
            // 1. 获取数据库视图的Enable属性，并将其转化为数据库节点的enable_database属性
            bool enable = dbJToken.Value<bool>("Enable");
            XmlAttribute enableAttri = doc.CreateAttribute("enable_database");
            // A missing Enable key reads as false through Value<bool>, so it is written as 0,
            // which the reader maps back to false.
            enableAttri.Value = enable ? "1" : "0";
            // An attribute of the same name already on the node is replaced rather than
            // duplicated, so writing the view twice still leaves a single enable_database.
            node.Attributes.Append(enableAttri);

            // 2. 获取数据库视图的MinTime属性，并将其转化为数据库节点的minTime属性
            string minTime = dbJToken.Value<string>("MinTime");
            XmlAttribute minTimeAttri = doc.CreateAttribute("minTime");
            minTimeAttri.Value = minTime;
            node.Attributes.Append(minTimeAttri);

            // 3. 获取数据库视图的MaxTime属性，并将其转化为数据库节点的maxTime属性
            string maxTime = dbJToken.Value<string>("MaxTime");
            XmlAttribute maxTimeAttri = doc.CreateAttribute("maxTime");
            maxTimeAttri.Value = maxTime;
            node.Attributes.Append(maxTimeAttri);

            // 4. 获取数据库视图的SheetCount属性，并将其转化为数据库节点的sheet_num属性
            string count = dbJToken.Value<string>("SheetCount");
            XmlAttribute countAttri = doc.CreateAttribute("sheet_num");
            countAttri.Value = count;
            node.Attributes.Append(countAttri);

            log.Debug("写入完成");
        }
    }
}
