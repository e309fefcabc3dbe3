/*
 * Converts PROFINET argument group XML elements into JSON objects. The element's own tag becomes
 * Category and gsd_index becomes the integer GSDIndex. The group's direct ARG children become
 * ArgumentList. Conversion of each argument is delegated to ArgumentXmlReader, which must be set
 * before ToView reaches a group that has ARG children. The list overload returns null for a null
 * or empty node list. A missing, empty or non-numeric gsd_index is logged and becomes 0.
 */
using System;
using System.Xml;
using Mimevan.Tools.Bus;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.App;
using Mimevan.Tools.App.Local;
using Newtonsoft.Json.Linq;
using NLog;

namespace PelmeDor.Common.XML.Impl
{
    /// <summary>
    /// PROFINET参数分组A的XML阅读器的实现
    /// </summary>
    [AppService(Name = "ProfiNetArgumentGroupAXmlReader", Type = typeof(IProfiNetArgumentGroupAXmlReader))]
    public class ProfiNetArgumentGroupAXmlReaderImpl : IProfiNetArgumentGroupAXmlReader
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// PROFINET参数阅读器
        /// </summary>
        [AppResource("ProfiNetArgumentAXmlReader")]
        public IProfiNetArgumentAXmlReader ArgumentXmlReader;

        /// <summary>
        /// 将PROFINET参数分组节点列表转化为PROFINET参数分组视图列表
        /// </summary>
        /// <param name="groupNodeList">PROFINET参数分组节点列表</param>
        /// <returns>PROFINET参数分组视图列表</returns>
        public JArray ToView(XmlNodeList groupNodeList)
        {
            log.Debug("将PROFINET参数分组节点列表转化为PROFINET参数分组视图列表...");

            JArray jArray = null;

            if (groupNodeList != null && groupNodeList.Count > 0)
            {
                jArray = new JArray();

                foreach (XmlNode groupNode in groupNodeList)
                {
                    JToken jToken = ToView(groupNode);
                    if (jToken != null)
                    {
                        jArray.Add(jToken);
                    }
                }
            }

            log.Debug("转化完成");

            // A null or empty group list ends here with null rather than an empty array.
            if (jArray != null && jArray.Count > 0)
            {
                return jArray;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// 将PROFINET参数分组节点转化为PROFINET参数分组视图
        /// </summary>
        /// <param name="groupNode">PROFINET参数分组节点</param>
        /// <returns>PROFINET参数分组视图</returns>
        public JToken ToView(XmlNode groupNode)
        {
            log.Debug("将PROFINET参数分组节点转化为PROFINET参数分组视图...");

            JToken jToken = new JObject();

            // 【结构名称】
            string category = groupNode.Name;

            // Category comes from the element's tag name, not from an attribute, so groups stored
            // under different tags keep that distinction.
            jToken["Category"] = category;

            // 【GSD参数索引】
            int gsdIndex = 0;

            XmlAttribute gsdIndexAttribute = groupNode.Attributes["gsd_index"];

            if (gsdIndexAttribute != null)
            {
                string gsdIndexString = gsdIndexAttribute.Value;

                if (string.IsNullOrEmpty(gsdIndexString))
                {
                    // This branch runs for gsd_index="", which is logged as an error while
                    // GSDIndex stays 0.
                    log.Error("无法获取PROFINET参数分组的顺序字符串");
                }
                else
                {
                    try
                    {
                        // For example, gsd_index="2" gives 2, while "2a" or an out-of-range number
                        // throws, is caught below and leaves 0.
                        gsdIndex = int.Parse(gsdIndexString);
                    }
                    catch (Exception e)
                    {
                        log.Error(e, "无法将字符串转化为数字");
                    }
                }
            }

            jToken["GSDIndex"] = gsdIndex;

            // 【PROFINET参数列表】
            XmlNodeList argumentXmlNodeList = groupNode.SelectNodes("ARG");
            // SelectNodes("ARG") matches only direct ARG children, not ARG elements nested deeper.
            if (argumentXmlNodeList != null && argumentXmlNodeList.Count > 0)
            {
                JArray argumentJArray = ArgumentXmlReader.ToView(argumentXmlNodeList);

                if (argumentJArray != null && argumentJArray.Count > 0)
                {
                    // ArgumentList is set only when at least one argument converts, so consumers
                    // must treat a missing key as an empty list.
                    jToken["ArgumentList"] = argumentJArray;
                }
            }

            log.Debug("转化完成");

            return jToken;
        }
    }
}
