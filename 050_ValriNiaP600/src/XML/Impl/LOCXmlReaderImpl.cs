/*
 * Reads an io_module element into a JSON view. The number, disperse, coil, input and hold
 * attributes become the Number, Disperse, Coil, Input and Hold strings. The io child elements are
 * handed to the injected ChannelGroupBXmlReader, and its array becomes ModuleList. A null node
 * gives null, and missing attributes become null fields. ModuleList is left out when there are no
 * io children or when the group reader returns nothing.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using System.Xml;
using NLog;

namespace ValriNia.P600.XML.Impl
{
    [AppService(Name = "LOCXmlReader", Type = typeof(ILOCXmlReader))]
    public class LOCXmlReaderImpl : ILOCXmlReader
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        /**
         * 通道分组XML读工具AppService
         */
        [AppResource("ChannelGroupBXmlReader")]
        public IChannelGroupBXmlReader GroupXmlReader;

        /**
         * 将机箱节点转化为机箱视图
         */
        public JToken ToView(XmlNode locNode)
        {
            log.Debug("将通道控制器节点转化为通道控制器视图...");
            JToken locJToken = null;
            if (locNode != null)
            {
                locJToken = new JObject();
                //获取主机地址
                string number = null;
                XmlAttribute numberAttr = locNode.Attributes["number"];
                if (numberAttr != null)
                {
                    number = numberAttr.Value;
                }
                // Attribute values are kept as strings, so "1" stays "1" in the view, which
                // matches what LOCXmlWriterImpl writes back.
                locJToken["Number"] = number;

                //获取机箱类型名称
                string disperse = null;
                XmlAttribute disperseAttr = locNode.Attributes["disperse"];
                if (disperseAttr != null)
                {
                    disperse = disperseAttr.Value;
                }
                locJToken["Disperse"] = disperse;
                
                //线圈
                string coil = null;
                XmlAttribute coilAttr = locNode.Attributes["coil"];
                if (coilAttr != null)
                {
                    coil = coilAttr.Value;
                }
                locJToken["Coil"] = coil;

                //输入
                string input = null;
                XmlAttribute inputAttr = locNode.Attributes["input"];
                if (inputAttr != null)
                {
                    input = inputAttr.Value;
                }
                locJToken["Input"] = input;

                //寄存器
                string hold = null;
                XmlAttribute holdAttr = locNode.Attributes["hold"];
                if (holdAttr != null)
                {
                    hold = holdAttr.Value;
                }
                locJToken["Hold"] = hold;

                //获取机箱模块列表
                XmlNodeList groupNodeList = locNode.SelectNodes("io");
                if (groupNodeList != null && groupNodeList.Count > 0)
                {
                    JArray moduleJArray = this.GroupXmlReader.ToView(groupNodeList);
                    // ModuleList is set only for a non-empty array, so readers of the view must
                    // treat a missing key as no modules.
                    if (moduleJArray != null && moduleJArray.Count > 0)
                    {
                        locJToken["ModuleList"] = moduleJArray;
                    }
                }
            }
            log.Debug("转化完成");
            return locJToken;
        }
    }
}
