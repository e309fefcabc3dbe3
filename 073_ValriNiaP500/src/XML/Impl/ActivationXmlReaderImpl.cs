/*
 * Turns an ACTIVATION XML node into a JSON view, keeping both attribute values as strings.
 */
using System.Xml;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;

namespace ValriNia.P500.XML.Impl
{
    /// <summary>
    /// 设备注册信息节点（ACTIVATION）读取对象: status and remain_day become Status and RemainDay.
    /// </summary>
    [AppService(Name = "ActivationXmlReader", Type = typeof(IActivationXmlReader))]
    public class ActivationXmlReaderImpl : IActivationXmlReader
    {
        public JToken ToView(XmlNode param)
        {
            JToken actJToken = new JObject();
            // A missing attribute stores null under its key instead of leaving the key out.
            actJToken["Status"] = param.Attributes["status"]?.Value;
            actJToken["RemainDay"] = param.Attributes["remain_day"]?.Value;
            return actJToken;
        }
    }
}
