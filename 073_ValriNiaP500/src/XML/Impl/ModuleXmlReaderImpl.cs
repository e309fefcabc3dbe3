/*
 * Reads the four channel counts of an IO element into a new JSON object: DO, DI, AO and AI become
 * DOCount, DICount, AOCount and AICount. Counts stay as text, so DO with value 8 gives DOCount
 * "8", and a missing attribute is logged and stored as null. DeviceXmlReaderImpl stores the result
 * under the Module key of the device view.
 */
using System.Xml;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;

namespace ValriNia.P500.XML.Impl
{
    [AppService(Name = "ModuleXmlReader", Type = typeof(IModuleXmlReader))]
    public class ModuleXmlReaderImpl : IModuleXmlReader
    {
        // 日志记录对象
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 将扩展模块节点读入扩展模块视图
        /// </summary>
        /// <param name="param">扩展模块节点</param>
        /// <returns>扩展模块视图</returns>
        public JToken ToView(XmlNode param)
        {
            log.Debug("将扩展模块节点转化为扩展模块视图...");
            // 1. 实例化扩展模块视图
            JToken infoJToken = new JObject();

            // 2. 获取组态信息节点的DO属性，并将其转化为扩展模块视图的DOCount属性
            string doCount = null;
            // param must be an element; other node kinds have a null Attributes collection and
            // this lookup throws.
            XmlAttribute doAttri = param.Attributes["DO"];
            if (doAttri != null)
            {
                doCount = doAttri.Value;
            }
            else
            {
                log.Warn("无法获取组态信息节点的DO属性");
            }
            // All four keys are written whether or not their attribute exists, so the view always
            // holds exactly these four properties.
            infoJToken["DOCount"] = doCount;

            // 3. 获取组态信息节点的DI属性，并将其转化为扩展模块视图的DICount属性
            string diCount = null;
            XmlAttribute diAttri = param.Attributes["DI"];
            if (diAttri != null)
            {
                diCount = diAttri.Value;
            }
            else
            {
                log.Warn("无法获取组态信息节点的DI属性");
            }
            infoJToken["DICount"] = diCount;

            // 4. 获取组态信息节点的AO属性，并将其转化为扩展模块视图的AOCount属性
            string aoCount = null;
            XmlAttribute aoAttri = param.Attributes["AO"];
            if (aoAttri != null)
            {
                aoCount = aoAttri.Value;
            }
            else
            {
                log.Warn("无法获取组态信息节点的AO属性");
            }
            infoJToken["AOCount"] = aoCount;

            // 5. 获取组态信息节点的AI属性，并将其转化为扩展模块视图的AICount属性
            string aiCount = null;
            XmlAttribute aiAttri = param.Attributes["AI"];
            if (aiAttri != null)
            {
                aiCount = aiAttri.Value;
            }
            else
            {
                log.Warn("无法获取组态信息节点的AI属性");
            }
            infoJToken["AICount"] = aiCount;

            log.Debug("转化完成");
            // 输出扩展模块视图
            return infoJToken;
        }
    }
}
