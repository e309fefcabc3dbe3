/*
 * Converts channel controller views into LOC elements. The list overload walks the array and hands
 * each entry to the single overload. That overload maps eight view keys to LOC attributes, then
 * asks the injected channel group writer to turn the entry's ModuleList into child elements of
 * that LOC. No element is ever appended to parentNode; the caller attaches the returned LOC nodes.
 */
using System.Collections.Generic;
using System.Xml;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;

namespace ValriNia.P500.XML.Impl
{
    [AppService(Name = "LOCXmlWriter", Type = typeof(ILOCXmlWriter))]
    public class LOCXmlWriterImpl : ILOCXmlWriter
    {
        /// <summary>
        /// 扩展模块组态信息节点写入对象
        /// </summary>
        [AppResource("ChannelGroupXmlWriter")]
        public IChannelGroupXmlWriter ModuleWriter;

        // 日志记录对象
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 将通道控制器视图列表转化为通道控制器节点列表
        /// </summary>
        /// <param name="doc">模块节点列表的XML操作对象</param>
        /// <param name="parentNode">模块节点列表的父节点对象（Root_Node）</param>
        /// <param name="locJArray">通道控制器视图列表</param>
        /// <returns>通道控制器节点列表</returns>
        public List<XmlNode> ToNode(XmlDocument doc, XmlNode parentNode, JArray locJArray)
        {
            // locJArray must not be null, since iterating it would throw.
            log.Debug("将通道控制器视图列表转化为通道控制器节点列表...");
            // 1. 实例化输出的通道控制器节点列表
            List<XmlNode> locNodeList = new List<XmlNode>();
            // 2. 遍历通道控制器视图列表
            foreach (JToken locJToken in locJArray)
            {
                // 2.1. 将单个通道控制器视图转化为通道控制器节点
                XmlNode locNode = ToNode(doc, parentNode, locJToken);
                // 2.2. 如果成功转换获得节点对象则将其添加到通道控制器节点列表
                if (locNode != null)
                {
                    // The loop variable is typed JToken, so the single-item overload is chosen
                    // even if an entry is itself an array. That overload always returns a new
                    // element, so every entry adds one node.
                    locNodeList.Add(locNode);
                }
            }
            log.Debug("转化完成");
            // 3. 输出导出的通道控制器节点列表
            if (locNodeList.Count > 0)
            {
                return locNodeList;
            }
            // An empty input array therefore yields null rather than an empty list, so callers
            // must check for null before iterating. For example, an array of three views gives a
            // list of three nodes, and an empty array gives null.
            return null;
        }

        /// <summary>
        /// 将通道控制器视图转化为通道控制器节点
        /// </summary>
        /// <param name="doc">模块节点（MODULE）的XML操作对象</param>
        /// <param name="parentNode">模块节点（MODULE）的父节点对象（Root_Node）</param>
        /// <param name="locJToken">通道控制器视图</param>
        /// <returns>通道控制器节点</returns>
        public XmlNode ToNode(XmlDocument doc, XmlNode parentNode, JToken locJToken)
        {
            // locJToken must be an object token; a plain value token cannot be indexed by key and
            // makes Value<string> throw.
            log.Debug("将通道控制器视图转化为通道控制器节点...");
            // 1. 创建通道控制器节点对象
            XmlNode locNode = doc.CreateElement("LOC");

            // 2. 获取通道控制器视图的LOCType值
            string locType = locJToken.Value<string>("LOCType");
            XmlAttribute typeAttri = doc.CreateAttribute("type");
            typeAttri.Value = locType;
            locNode.Attributes.Append(typeAttri);

            // 3. 获取通道控制器视图的LOCTypeName值
            string name = locJToken.Value<string>("LOCTypeName");
            XmlAttribute nameAttri = doc.CreateAttribute("name");
            nameAttri.Value = name;
            locNode.Attributes.Append(nameAttri);

            // 4. 获取通道控制器视图的Protocol值
            string socket = locJToken.Value<string>("Protocol");
            // The view key Protocol is stored under the XML attribute interface.
            XmlAttribute socketAttri = doc.CreateAttribute("interface");
            socketAttri.Value = socket;
            locNode.Attributes.Append(socketAttri);

            // 5. 获取通道控制器视图的DOCount值
            string doCount = locJToken.Value<string>("DOCount");
            // The four channel counts DOCount, DICount, AOCount and AICount become DO, DI, AO and
            // AI, the same attribute names ModuleXmlReaderImpl reads on the IO element.
            XmlAttribute doAttri = doc.CreateAttribute("DO");
            doAttri.Value = doCount;
            locNode.Attributes.Append(doAttri);

            // 6. 获取通道控制器视图的DICount值
            string diCount = locJToken.Value<string>("DICount");
            XmlAttribute diAttri = doc.CreateAttribute("DI");
            diAttri.Value = diCount;
            locNode.Attributes.Append(diAttri);

            // 7. 获取通道控制器视图的AOCount值
            string aoCount = locJToken.Value<string>("AOCount");
            XmlAttribute aoAttri = doc.CreateAttribute("AO");
            aoAttri.Value = aoCount;
            locNode.Attributes.Append(aoAttri);

            // 8. 获取通道控制器视图的AICount值
            string aiCount = locJToken.Value<string>("AICount");
            XmlAttribute aiAttri = doc.CreateAttribute("AI");
            aiAttri.Value = aiCount;
            locNode.Attributes.Append(aiAttri);

            // 9. 获取通道控制器视图的OrderNumber值
            string ordNumber = locJToken.Value<string>("OrderNumber");
            // OrderNumber is written as the element's id attribute.
            XmlAttribute ordNumberAttri = doc.CreateAttribute("id");
            ordNumberAttri.Value = ordNumber;
            locNode.Attributes.Append(ordNumberAttri);

            // 10. 获取通道控制器视图的模块列表
            JArray moduleJArray = locJToken["ModuleList"] as JArray;
            // A missing, non-array or empty ModuleList leaves the LOC element without children.
            if (moduleJArray != null && moduleJArray.Count > 0)
            {
                // 10.1. 将模块列表转化为模块节点列表
                List<XmlNode> moduleNodeList = ModuleWriter.ToNode(doc, locNode, moduleJArray);
                // 10.2. 将模块节点列表添加到通道控制器节点
                if (moduleNodeList != null && moduleNodeList.Count > 0)
                {
                    // The LOC element is passed to the channel group writer as the parent, and its
                    // results are appended in the order returned.
                    foreach (XmlNode moduleNode in moduleNodeList)
                    {
                        locNode.AppendChild(moduleNode);
                    }
                }
            }

            log.Debug("转化完成");
            // 输出创建的通道控制器节点
            return locNode;
        }
    }
}
