/*
 * Reads the network settings of a PROFINET device node into a JSON view with IPAddress and
 * SubNetMask. The checks are nested: sub_net_mask is examined only after ip_address is present and
 * non-empty. Any failure logs the first problem found and returns null, with no partial object.
 * For that reason the device reader leaves out its ETH key unless both values exist.
 */
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System.Xml;

namespace PelmeDor.Common.XML.Impl
{
    /// <summary>
    /// PROFINET从站网路端口节点读取实现
    /// </summary>
    [AppServiceAttribute(Name = "ProfiNetSlaveETHPortAXmlReader", Type = typeof(IProfiNetSlaveETHPortAXmlReader))]
    public class ProfiNetSlaveETHPortAXmlReaderImpl : IProfiNetSlaveETHPortAXmlReader
    {
        /// <summary>
        /// Static logger for debug tracing and for reporting missing or empty attributes.
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <see cref="PelmeDor.Common.XML.IProfiNetSlaveETHPortAXmlReader"/>
        public JToken ToView(XmlNode portNode)
        {
            log.Debug("将PROFINET从站网路端口节点转化为PROFINET从站网络端口视图...");
            // portView stays null unless every check passes, so null is the single failure result.
            JToken portView = null;
            XmlAttribute ipAddressAttr = portNode.Attributes["ip_address"];
            if (null == ipAddressAttr)
            {
                log.Error("无法获取PROFINET从站网路端口节点的ip_address属性");
            }
            else
            {
                string ipAddress = ipAddressAttr.Value;
                // An attribute that exists but holds an empty string counts as a failure, just
                // like a missing one.
                if (string.IsNullOrEmpty(ipAddress))
                {
                    log.Error("无法获取PROFINET从站网路端口节点的ip_address属性的字符串");
                }
                else
                {
                    XmlAttribute subNetMaskAttr = portNode.Attributes["sub_net_mask"];
                    if (null == subNetMaskAttr)
                    {
                        log.Error("无法获取PROFINET从站网路端口节点的sub_net_mask属性");
                    }
                    else
                    {
                        string subNetMask = subNetMaskAttr.Value;
                        if (string.IsNullOrEmpty(subNetMask))
                        {
                            log.Error("无法获取PROFINET从站网路端口节点的sub_net_mask属性的字符串");
                        }
                        else
                        {
                            // The object is built only here, once both strings are known to be
                            // non-empty.
                            portView = new JObject();
                            portView["IPAddress"] = ipAddress;
                            portView["SubNetMask"] = subNetMask;
                        }
                    }
                }
            }
            log.Debug("转化完成");
            return portView;
        }
    }
}
