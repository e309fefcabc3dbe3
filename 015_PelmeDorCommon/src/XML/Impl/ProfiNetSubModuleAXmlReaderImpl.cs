/*
 * Turns SubModule XML nodes back into JSON views, one node at a time or as a list that drops
 * unreadable nodes. A node is accepted only if it has gsd_id, virtual, fixed and id attributes,
 * and virtual and fixed must also be non-empty; slot is optional and defaults to 0. Args children
 * go to the injected argument group reader, and children carrying a type attribute go to the
 * injected variable group reader. Each resulting array is stored only when it is non-empty. The
 * attribute names are the ones ProfiNetSubModuleAXmlWriterImpl writes.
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
	/// PROFINET子模块XML读取器实现
	/// </summary>
    [AppService(Name = "ProfiNetSubModuleAXmlReader", Type = typeof(PelmeDor.Common.XML.IProfiNetSubModuleAXmlReader))]
    public class ProfiNetSubModuleAXmlReaderImpl : PelmeDor.Common.XML.IProfiNetSubModuleAXmlReader
    {
        /// <summary>
		/// PROFINET变量组XML读取器
		/// </summary>
        [AppResource("ProfiNetVariableGroupAXmlReader")]
        public PelmeDor.Common.XML.IProfiNetVariableGroupAXmlReader VariableGroupXmlReader;

        /// <summary>
		/// PROFINET参数组XML读取器
		/// </summary>
        [AppResource("ProfiNetArgumentGroupAXmlReader")]
        public PelmeDor.Common.XML.IProfiNetArgumentGroupAXmlReader ArgumentGroupXmlReader;

        /// <summary>
		/// 将PROFINET子模块节点列表转化为PROFINET子模块视图
		/// </summary>
		/// <param name="moduleNodeList">PROFINET子模块节点</param>
		/// <returns>PROFINET子模块视图,无法转化时返回null</returns>
        public Newtonsoft.Json.Linq.JArray ToView(XmlNodeList moduleNodeList)
        {
            //日志
            log.Debug("将PROFINET子模块节点列表转化为PROFINET子模块视图...");
            

            //PROFINET子模块数组
            JArray moduleJArray = null;

            //需要转换的子模块节点列表不为空时才转换
            if (moduleNodeList != null && moduleNodeList.Count > 0)
            {

                //PROFINET子模块数组
                moduleJArray = new JArray();



                //遍历PROFINET子模块节点列表
                foreach (XmlNode moduleNode in moduleNodeList)
                {

                    // Overload resolution picks ToView(XmlNode) here. A null result, which comes
                    // from a node missing a required attribute, is skipped without stopping the
                    // loop. For example, three nodes of which one lacks gsd_id give an array of
                    // two.
                    JToken moduleObj = this.ToView(moduleNode);
                    if (moduleObj != null)
                    {
                        moduleJArray.Add(moduleObj);
                    }
                }
            }



            //日志
            log.Debug("转化完成");
            

            //判断是否符合返回结果
            bool isBackResult = moduleJArray != null && moduleJArray.Count > 0;
            // A null or empty input list and a list where every node failed both end here as null,
            // never as an empty array.
            if (isBackResult == true)
            {
                return moduleJArray;
            }
            else 
            {
                return null;
            }

        }

        /// <summary>
		/// 将PROFIENT子模块节点转化为PROFINET子模块视图
		/// </summary>
		/// <param name="moduleNode">PROFINET子模块节点</param>
		/// <returns>PROFINET子模块视图,无法转化时返回null</returns>
        public JToken ToView(XmlNode moduleNode)
        {
            //日志
            log.Debug("将PROFIENT子模块节点转化为PROFINET子模块视图...");
            

            //PROFINET子模块对象
            JToken moduleObj = null;



            //访问PROFINET子模块标识属性,若不成功,则返回
            String gsdIdStr = null;
            XmlAttribute gsdIdAttr = moduleNode.Attributes["gsd_id"];
            if (gsdIdAttr != null)
            {
                gsdIdStr = gsdIdAttr.Value;
            }
            else
            {
                log.Error("无法获取PROFINET子模块节点的gsd_id属性");
                log.Debug("转化完成");
                return null;
            }



            //虚模块标识默认否
            Boolean isVirtualB = false;

            //访问虚模块特性属性,若不成功,则返回
            XmlAttribute isVirtualAttr = moduleNode.Attributes["virtual"];
            // Only the exact string "1" reads as true. Any other non-empty value, such as "0" or
            // "true", reads as false.
            if (isVirtualAttr != null)
            {
                //属性值字符串为空,则返回
                String isVirtualStr = isVirtualAttr.Value;
                // An attribute that is present but empty counts as a failure, like a missing one,
                // so virtual="" rejects the whole node.
                if (String.IsNullOrEmpty(isVirtualStr))
                {
                    log.Error("无法获取PROFINET子模块节点的virtual属性值的字符串");
                    log.Debug("转化完成");
                    return null;
                }

                //将字符串转化为虚模块特性
                isVirtualB = isVirtualStr == "1";
            }
            else
            {
                log.Error("无法获取PROFINET子模块节点的virtual属性");
                log.Debug("转化完成");
                return null;
            }


            //子模块固定标识默认否
            Boolean isFixedB = false;

            //访问子模块固定特性属性,若不成功,则返回
            XmlAttribute isFixedAttr = moduleNode.Attributes["fixed"];
            // fixed follows the same rules as virtual: it is required, must be non-empty, and is
            // true only for "1".
            if (isFixedAttr != null)
            {
                //属性值字符串为空,则返回
                String isFixedStr = isFixedAttr.Value;
                if (String.IsNullOrEmpty(isFixedStr))
                {
                    log.Error("无法获取PROFINET子模块节点的fixed属性值的字符串");
                    log.Debug("转化完成");
                    return null;
                }

                //将字符串转化为子模块固定特性
                isFixedB = isFixedStr == "1";
            }
            else
            {
                log.Error("无法获取PROFINET子模块节点的fixed属性");
                log.Debug("转化完成");
                return null;
            }



            //访问PROFINET子模块名称属性,若不成功,则返回
            String posNameStr = null;
            // The id attribute is stored under the PositionName key. An empty id is accepted,
            // unlike an empty virtual or fixed.
            XmlAttribute idAttr = moduleNode.Attributes["id"];
            if (idAttr != null)
            {
                posNameStr = idAttr.Value;
            }
            else
            {
                log.Error("无法获取PROFINET子模块节点的id属性");
                log.Debug("转化完成");
                return null;
            }




            //槽位号默认值
            Int32 devNum = 0;

            //访问槽位号属性,若不成功,则使用默认值
            XmlAttribute slotAttr = moduleNode.Attributes["slot"];
            // slot is the only optional field here. A missing, empty or unparseable value leaves
            // devNum at 0 and does not reject the node.
            if (slotAttr != null)
            {
                //属性值字符串不为空,则转化
                String devStr = slotAttr.Value;
                if (!String.IsNullOrEmpty(devStr))
                {
                    try
                    {
                        // Int32.Parse allows surrounding whitespace and a sign, so " 7 " gives 7
                        // and "-1" gives -1. Inputs such as "x" or "99999999999" throw and are
                        // caught below.
                        devNum = Int32.Parse(devStr);
                    }
                    catch (Exception exp)
                    {
                        // The exception is logged and swallowed, so a bad slot still produces a
                        // view, with OrderNumber 0.
                        log.Error(exp, "无法将字符串转化为数字");
                    }
                }
            }



            //PROFINET子模块对象
            moduleObj = new JObject();

            //PROFINET子模块标识
            moduleObj["GSDId"] = gsdIdStr;

            //虚模块标识
            moduleObj["IsVirtual"] = isVirtualB;

            //子模块固定标识
            moduleObj["IsFixed"] = isFixedB;

            //模块名称
            moduleObj["PositionName"] = posNameStr;

            //槽位号
            moduleObj["OrderNumber"] = devNum;



            //访问参数组节点,若不成功,则跳过
            XmlNodeList progamNodeList = moduleNode.SelectNodes("Args");
            // SelectNodes("Args") matches only direct children named Args. If the argument group
            // reader returns null or an empty array, ArgumentGroupList is left out.
            if (progamNodeList != null && progamNodeList.Count > 0)
            {
                
                //将PROFINET参数组节点转化为PROFINET参数组
                JArray argGroupArray = this.ArgumentGroupXmlReader.ToView(progamNodeList);
                if (argGroupArray != null)
                {
                    if (argGroupArray.Count > 0)
                    {
                        moduleObj["ArgumentGroupList"] = argGroupArray;
                    }
                }
            }

            

            //访问变量组节点,若不成功,则跳过
            XmlNodeList variableGroupNodeList = moduleNode.SelectNodes("*[@type]");
            // The XPath "*[@type]" selects direct child elements of any name that have a type
            // attribute, so an Args child with a type attribute is selected here as well as above.
            if (variableGroupNodeList != null && variableGroupNodeList.Count > 0)
            {

                //将PROFINET变量组节点转化为PROFINET变量组
                JArray varGroupArray = this.VariableGroupXmlReader.ToView(variableGroupNodeList);
                if (varGroupArray != null)
                {
                    if (varGroupArray.Count > 0)
                    {
                        moduleObj["VariableGroupList"] = varGroupArray;
                    }
                }
            }



            //日志
            log.Debug("转化完成");

            
            
            //返回PROFINET子模块视图
            return moduleObj;
        }

        /// <summary>
        /// 日志
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();

    }
}
