/*
 * Converts PROFINET variable group XML elements into JSON objects. The tag becomes TabName and the
 * type attribute becomes the string IOType, which defaults to "1". The addr_in, addr_out, size and
 * slot attributes become the integers AddrIn, AddrOut, Size and OrderNumber. Direct VAR children
 * become VariableList through the injected ChannelXmlReader. Numeric attributes that are missing,
 * empty or unparsable fall back to 0, with empty or bad values logged as errors. The list overload
 * returns null instead of an empty array.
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
    /// PROFINET变量分组A的XML阅读器的实现
    /// </summary>
    [AppService(Name = "ProfiNetVariableGroupAXmlReader", Type = typeof(IProfiNetVariableGroupAXmlReader))]
    public class ProfiNetVariableGroupAXmlReaderImpl : IProfiNetVariableGroupAXmlReader
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// PROFINET变量阅读器
        /// </summary>
        [AppResource("ProfiNetVariableXmlReader")]
        public IProfiNetVariableXmlReader ChannelXmlReader;

        /// <summary>
        /// 将PROFINET变量分组节点列表转化为PROFINET变量分组视图列表
        /// </summary>
        /// <param name="groupNodeList">PROFINET变量分组节点列表</param>
        /// <returns>PROFINET变量分组视图列表</returns>
        public JArray ToView(XmlNodeList groupNodeList)
        {
            log.Debug("将PROFINET变量分组节点列表转化为PROFINET变量分组视图列表...");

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

            // A null or empty group list ends here with null, so callers must check for null.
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
        /// 将PROFINET变量分组节点转化为PROFINET变量分组视图
        /// </summary>
        /// <param name="groupNode">PROFINET变量分组节点</param>
        /// <returns>PROFINET变量分组视图</returns>
        public JToken ToView(XmlNode groupNode)
        {
            log.Debug("将PROFINET变量分组节点转化为PROFINET变量分组视图...");

            JToken jToken = new JObject();

            // 【Tab页名称】
            string tabName = groupNode.Name;

            // TabName is the element's tag; the A group writer recreates the element under this
            // name, so it round-trips only as a valid XML name.
            jToken["TabName"] = tabName;

            // 【变量类型】
            string ioType = "1";

            // type is kept as raw text with no validation; when the attribute is missing "1"
            // stays, but type="" gives an empty IOType.
            XmlAttribute ioTypeAttribute = groupNode.Attributes["type"];

            if (ioTypeAttribute != null)
            {
                ioType = ioTypeAttribute.Value;
            }

            jToken["IOType"] = ioType;

            // 【输入地址】
            int addrIn = 0;

            XmlAttribute addrInAttribute = groupNode.Attributes["addr_in"];
            
            if (addrInAttribute != null)
            {
                string addrInString = addrInAttribute.Value;
                
                if (string.IsNullOrEmpty(addrInString))
                {
                    // Only addr_in="" reaches this branch; a missing attribute is silent and also
                    // leaves 0.
                    log.Error("无法获取PROFINET变量分组的输入地址字符串");
                }
                else
                {
                    try
                    {
                        // For example, addr_in="256" gives 256 and "-4" gives -4, while "0x100" or
                        // "256.0" throws, is caught and leaves 0.
                        addrIn = int.Parse(addrInString);
                    }
                    catch (Exception e)
                    {
                        log.Error(e, "无法将字符串转化为数字");
                    }
                }
            }

            // AddrIn is written on every path, so the JSON always has it even when the attribute
            // is absent.
            jToken["AddrIn"] = addrIn;

            // 【输出地址】
            int addrOut = 0;

            XmlAttribute addrOutAttribute = groupNode.Attributes["addr_out"];

            if (addrOutAttribute != null)
            {
                string addrOutString = addrOutAttribute.Value;

                if (string.IsNullOrEmpty(addrOutString))
                {
                    log.Error("无法获取PROFINET变量分组的输出地址字符串");
                }
                else
                {
                    try
                    {
                        // Same parsing rule as the input address: addr_out="64" gives 64, and bad
                        // text keeps 0.
                        addrOut = int.Parse(addrOutString);
                    }
                    catch (Exception e)
                    {
                        log.Error(e, "无法将字符串转化为数字");
                    }
                }
            }

            jToken["AddrOut"] = addrOut;

            // 【大小】
            int size = 0;

            XmlAttribute sizeAttribute = groupNode.Attributes["size"];

            if (sizeAttribute != null)
            {
                string sizeString = sizeAttribute.Value;

                if (string.IsNullOrEmpty(sizeString))
                {
                    log.Error("无法获取PROFINET变量分组的大小字符串");
                }
                else
                {
                    try
                    {
                        // size follows the same rule; for instance size="8" gives 8, while size=""
                        // logs an error and keeps 0.
                        size = int.Parse(sizeString);
                    }
                    catch (Exception e)
                    {
                        log.Error(e, "无法将字符串转化为数字");
                    }
                }
            }

            jToken["Size"] = size;

            // 【顺序号】
            int orderNumber = 0;

            // The slot attribute feeds OrderNumber; the A group writer writes OrderNumber back as
            // slot, so the two names map to each other.
            XmlAttribute orderNumberAttribute = groupNode.Attributes["slot"];

            if (orderNumberAttribute != null)
            {
                string orderNumberString = orderNumberAttribute.Value;

                if (string.IsNullOrEmpty(orderNumberString))
                {
                    log.Error("无法获取PROFINET变量分组的顺序字符串");
                }
                else
                {
                    try
                    {
                        // A value such as "3" becomes 3, and anything int.Parse rejects leaves
                        // OrderNumber at 0.
                        orderNumber = int.Parse(orderNumberString);
                    }
                    catch (Exception e)
                    {
                        log.Error(e, "无法将字符串转化为数字");
                    }
                }
            }

            jToken["OrderNumber"] = orderNumber;

            // 【PROFINET变量列表】
            XmlNodeList variableXmlNodeList = groupNode.SelectNodes("VAR");
            // SelectNodes("VAR") finds only direct VAR children; VariableList is set only when the
            // variable reader returns entries.
            if (variableXmlNodeList != null && variableXmlNodeList.Count > 0)
            {
                JArray variableJArray = ChannelXmlReader.ToView(variableXmlNodeList);

                if (variableJArray != null && variableJArray.Count > 0)
                {
                    jToken["VariableList"] = variableJArray;
                }
            }

            log.Debug("转化完成");

            return jToken;
        }
    }
}
