/*
 * Reads a hub XML node into a JSON object that holds three boolean options and up to two submodule
 * lists. The options come from attributes of an optional InterfaceOptions child; they are always
 * written and default to false. The InterfaceSubModule and PortSubModule children are passed to
 * two injected readers, and each list key is added only when its reader returns a non-empty array.
 * The method returns a new object on every path that does not throw.
 */
using System;
using System.Xml;

using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using NLog;

namespace PelmeDor.Common.XML.Impl
{
    /// <summary>
	/// PROFINET系统子模块集线器XML读取器实现
	/// </summary>
    [AppService(Name = "ProfiNetSystemSubModuleHubAXmlReader", Type = typeof(PelmeDor.Common.XML.IProfiNetSystemSubModuleHubAXmlReader))]
    public class ProfiNetSystemSubModuleHubAXmlReaderImpl : PelmeDor.Common.XML.IProfiNetSystemSubModuleHubAXmlReader
    {
        /// <summary>
		/// PROFINET接口子模块XML读取器
		/// </summary>
        [AppResource("ProfiNetInterfaceSubModuleAXmlReader")]
        public PelmeDor.Common.XML.IProfiNetInterfaceSubModuleAXmlReader InterfaceSubModuleXmlReader;

        /// <summary>
		/// PROFINET端口子模块XML读取器
		/// </summary>
        [AppResource("ProfiNetPortSubModuleAXmlReader")]
        public PelmeDor.Common.XML.IProfiNetPortSubModuleAXmlReader PortSubModuleXmlReader;

        /// <summary>
		/// 将PROFINET系统子模块集线器节点转化为PROFINET系统子模块集线器视图
		/// </summary>
		/// <param name="hubNode">PROFINET系统子模块集线器节点</param>
		/// <returns>PROFINET系统子模块集线器视图</returns>
        public Newtonsoft.Json.Linq.JToken ToView(XmlNode hubNode)
        {
            //日志
            log.Debug("将PROFINET系统子模块集线器节点转化为PROFINET系统子模块集线器视图...");



            //系统子模块集线器对象
            JToken hubObj = new JObject();



            //优先启动选项默认值
            Boolean isPriSeg = false;

            //IO2.2LLDP模式默认值
            Boolean isIOV22 = false;

            //可选IO设置默认值
            Boolean isOptional = false;



            //访问接口选项节点,若不成功,则跳过
            XmlNode intfOpt = hubNode.SelectSingleNode("InterfaceOptions");
            // SelectSingleNode returns the first matching direct child, so any later
            // InterfaceOptions element is ignored. Without one, all three options stay false.
            if (intfOpt != null)
            {

                //访问PROFINET端口设置节点启动特性属性,若不成功,则跳过
                XmlAttribute priSegAttr = intfOpt.Attributes["Startup"];
                if (priSegAttr != null)
                {

                    //转化属性值
                    String priSegStr = priSegAttr.Value;
                    // Only the exact string "1" sets the flag; "0", "true" or an empty value all
                    // give false.
                    isPriSeg = priSegStr == "1";

                }



                //访问PROFINET端口设置节点IO2.2LLDP模式属性,若不成功,则跳过
                XmlAttribute IOV22Attr = intfOpt.Attributes["IECV2_2LLDP"];
                // The XML attribute IECV2_2LLDP feeds the JSON key UseIECV22LLDPMode, set below.
                if (IOV22Attr != null)
                {

                    //转化属性值
                    String IOV22Str = IOV22Attr.Value;
                    // For example, IECV2_2LLDP="1" gives UseIECV22LLDPMode true, and
                    // IECV2_2LLDP="yes" gives false.
                    isIOV22 = IOV22Str == "1";

                }



                //访问PROFINET端口设置节点可选IO设备特性属性,若不成功,则跳过
                XmlAttribute optionAttr = intfOpt.Attributes["OptionalIODevice"];
                if (optionAttr != null)
                {

                    //转化属性值
                    String optionStr = optionAttr.Value;
                    isOptional = optionStr == "1";

                }
            }

            

            //优先启动选项
            hubObj["PrioritizedStartup"] = isPriSeg;
                


            //IO2.2LLDP模式
            hubObj["UseIECV22LLDPMode"] = isIOV22;
                


            //可选IO设置
            hubObj["OptionalIODevice"] = isOptional;



            //PROFINET接口子模块节点列表
            XmlNodeList intfSubModuleNodeList = hubNode.SelectNodes("InterfaceSubModule");
            // Only direct InterfaceSubModule children are read; deeper elements with that name are
            // not.
            if (intfSubModuleNodeList != null && intfSubModuleNodeList.Count > 0) 
            {

                //将PROFINET接口子模块节点转化为PROFINET接口子模块视图
                JArray intfSubModuleArray = this.InterfaceSubModuleXmlReader.ToView(intfSubModuleNodeList);
                if (intfSubModuleArray != null)
                {
                    // A null or empty result leaves the key out, so consumers must treat a missing
                    // InterfaceSubModuleList as having no submodules.
                    if (intfSubModuleArray.Count > 0)
                    {

                        //PROFINET接口子模块视图
                        hubObj["InterfaceSubModuleList"] = intfSubModuleArray;

                    }
                }
            }



            //PROFINET端口子模块节点列表
            XmlNodeList portSubModuleNodeList = hubNode.SelectNodes("PortSubModule");
            // Port submodules follow the same rule and are read after the interface submodules.
            // The object's keys come out in this order: PrioritizedStartup, UseIECV22LLDPMode,
            // OptionalIODevice, then whichever lists are present.
            if (portSubModuleNodeList != null && portSubModuleNodeList.Count > 0) 
            {

                //将PROFINET端口子模块节点转化为PROFINET端口子模块视图
                JArray portSubModuleArray = this.PortSubModuleXmlReader.ToView(portSubModuleNodeList);
                if (portSubModuleArray != null)
                {
                    if (portSubModuleArray.Count > 0)
                    {

                        //PROFINET端口子模块视图
                        hubObj["PortSubModuleList"] = portSubModuleArray;

                    }
                }
            }



            //日志
            log.Debug("转化完成");
            
            return hubObj;
        }

        /// <summary>
        /// 日志
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();

    }
}
