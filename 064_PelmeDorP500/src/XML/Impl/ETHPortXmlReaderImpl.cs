/*
 * Converts ETH network-port XML elements into JSON view objects, one per element. The list
 * overload loops over the single-node overload and returns null when nothing was produced. Missing
 * type, mode or path attributes become JSON nulls, while a missing enable or slot falls back to
 * false and 0. Only ports whose mode is exactly "4G" get Time, Intvl and Probes fields, read from
 * an ARG child with defaults.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Xml;

namespace PelmeDor.P500.XML.Impl
{
    /// <summary>
    /// 网络端口XML读取服务接口实现类
    /// </summary>
    [AppService(Name = "ETHPortXmlReader", Type = typeof(IETHPortXmlReader))]
    public class ETHPortXmlReaderImpl : IETHPortXmlReader
    {
        /// <summary>
        /// 日志对象
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();

        #region IETHPortXmlReader

        /// <summary>
        /// 根据XML节点列表获取网络端口视图列表
        /// </summary>
        /// <param name="param">XML节点列表</param>
        /// <returns>网络端口视图列表</returns>
        public JArray ToView(XmlNodeList param)
        {
            log.Debug("将网络端口节点列表转化为网络端口视图列表...");

            JArray portJArray = new JArray();

            // The single-node overload always returns an object, so the array is empty, and the
            // method returns null, only when the input list has no nodes; a null list makes the
            // foreach throw.
            foreach (XmlNode node in param)
            {
                JToken portJToken = ToView(node);
                if (portJToken != null)
                {
                    portJArray.Add(portJToken);
                }
            }

            log.Debug("转化完成");

            // An empty result becomes null, matching the serial-port reader, so callers must
            // null-check it.
            return portJArray.Count > 0 ? portJArray : null;
        }

        /// <summary>
        /// 根据XML节点获取网络端口视图
        /// </summary>
        /// <param name="param">XML节点</param>
        /// <returns>网络端口视图</returns>
        public JToken ToView(XmlNode param)
        {
            log.Debug("将网络端口节点转化为网络端口视图...");

            JToken Port = new JObject();

            string PortType = null;
            // A missing type, mode or path is stored as JSON null, which keeps the key in the view
            // with a null value instead of omitting it.
            XmlAttribute typeAttribute = param.Attributes["type"];
            if (typeAttribute != null)
            {
                PortType = typeAttribute.Value;       
            }
            else
            {
                log.Warn("无法获取网络端口节点的type属性");
            }
            Port["PortType"] = PortType;

            string PortTypeName = null;
            XmlAttribute modeAttribute = param.Attributes["mode"];
            if (modeAttribute != null)
            {
                PortTypeName = modeAttribute.Value;               
            }
            else
            {
                log.Warn("无法获取网络端口节点的mode属性");
            }
            Port["PortTypeName"] = PortTypeName;

            string Path = null;
            XmlAttribute pathAttribute = param.Attributes["path"];
            if (pathAttribute != null)
            {
                Path = pathAttribute.Value;                
            }
            else
            {
                log.Warn("无法获取网络端口节点的path属性");
            }
            Port["Path"] = Path;

            bool Enable = false;
            XmlAttribute enableAttribute = param.Attributes["enable"];
            if (enableAttribute != null)
            {
                // Only the exact text "1" enables the port; any other value, including "true",
                // gives false, matching the "1"/"0" encoding the ETH writer produces.
                Enable = enableAttribute.Value == "1";
            }
            else
            {
                log.Warn("无法获取网络端口节点的enable属性");
            }
            Port["Enable"] = Enable;

            int OrderNumber = 0;
            // slot is parsed with no try block, so non-numeric text such as "a" throws out of this
            // method and stops the list conversion; empty or missing slot keeps 0 with a warning.
            XmlAttribute slotAttribute = param.Attributes["slot"];
            if (slotAttribute != null)
            {
                String slotString = slotAttribute.Value;
                if (slotString != null && slotString.Length > 0)
                {
                    OrderNumber = int.Parse(slotString);
                }
                else {
                    log.Warn("无法获取网络端口节点的slot属性的值字符串");
                }
            }
            else
            {
                log.Warn("无法获取网络端口节点的slot属性");
            }
            Port["OrderNumber"] = OrderNumber;

            //当前为4G网络
            if (PortTypeName == "4G")
            {
                // The "4G" comparison is exact and case-sensitive, so "4g" or a missing mode skips
                // this block and the view gets no Time, Intvl or Probes keys. For a 4G port, the
                // values start at "300", "60" and "5", are written even when ARG is missing, and
                // stay strings.
                string Time = "300";
                string Intvl = "60";
                string Probes = "5";
                
                // Only the first ARG child is consulted, and each missing attribute keeps its
                // default with a warning.
                XmlNode ARGNode = param.SelectSingleNode("ARG");
                if (ARGNode != null)
                {
                    XmlAttribute timeAttribute = ARGNode.Attributes["time"];
                    if (timeAttribute != null)
                    {
                        Time = timeAttribute.Value;
                    }
                    else
                    {
                        log.Warn("无法获取网络端口参数节点的time属性");
                    }

                    XmlAttribute intvlAttribute = ARGNode.Attributes["intvl"];
                    if (intvlAttribute != null)
                    {
                        Intvl = intvlAttribute.Value;
                    }
                    else
                    {
                        log.Warn("无法获取网络端口参数节点的intvl属性");
                    }

                    XmlAttribute probesAttribute = ARGNode.Attributes["probes"];
                    if (probesAttribute != null)
                    {
                        Probes = probesAttribute.Value;
                    }
                    else
                    {
                        log.Warn("无法获取网络端口参数节点的probes属性");
                    }
                }
                else
                {
                    log.Warn("无法获取网络端口参数节点");
                }

                Port["Time"] = Time;
                Port["Intvl"] = Intvl;
                Port["Probes"] = Probes;
            }

            log.Debug("转化完成");

            return Port;
        }

        #endregion
    }
}
