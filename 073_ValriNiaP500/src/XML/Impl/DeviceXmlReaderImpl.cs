/*
 * Turns a device XML element into one JSON device view by finding known child elements and handing
 * each to a reader supplied through the AppResource fields. CPU and SYSTEM data are merged
 * straight into the device view through WriteView. Port lists, the IO module, the database
 * settings and the activation data are built as separate tokens and stored under their own keys.
 * Every section is optional: a missing element is logged and its key is left out. The deviceType
 * argument adds sections for two models only: SIM_CARD and GPS for PU510, and SLAVE plus the LOC
 * list under CI for CI510.
 */
using System.Xml;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;
using PelmeDor.Common.XML;

namespace ValriNia.P500.XML.Impl
{
    /// <summary>
    /// Each reader field has no initializer and is called without a null check, so it must be
    /// filled in before ToView runs whenever its matching element is present.
    /// </summary>
    [AppService(Name = "DeviceXmlReader", Type = typeof(IDeviceXmlReader))]
    public class DeviceXmlReaderImpl : IDeviceXmlReader
    {
        /// <summary>
        /// CPU节点读取对象
        /// </summary>
        [AppResource("CPUXmlReader")]
        public ICPUXmlReader CPUXmlReader;
        /// <summary>
        /// 网络端口节点读写对象
        /// </summary>
        [AppResource("ETHPortXmlReader")]
        public IETHPortXmlReader ETHXmlReader;
        /// <summary>
        /// 串口节点读写对象
        /// </summary>
        [AppResource("COMPortXmlReader")]
        public ICOMPortXmlReader COMXmlReader;
        /// <summary>
        /// 扩展模块节点读写对象
        /// </summary>
        [AppResource("ModuleXmlReader")]
        public IModuleXmlReader ModuleXmlReader;
        /// <summary>
        /// 设备系统信息节点读写对象
        /// </summary>
        [AppResource("SystemXmlReader")]
        public ISystemXmlReader SystemXmlReader;
        /// <summary>
        /// 设备数据库节点读写对象
        /// </summary>
        [AppResource("DataBaseXmlReader")]
        public IDataBaseXmlReader DataBaseXmlReader;
        /// <summary>
        /// 设备、软件注册节点读写对象
        /// </summary>
        [AppResource("ActivationXmlReader")]
        public IActivationXmlReader ActivationXmlReader;
        /// <summary>
        /// SIM卡节点读写对象
        /// </summary>
        [AppResource("SIMXmlReader")]
        public SIMXmlReaderImpl SIMXmlReader;
        /// <summary>
        /// GPS节点读取对象
        /// </summary>
        [AppResource("GPSXmlReader")]
        public IGPSXmlReader GPSXmlReader;
        /// <summary>
        /// CI510从站节点读取对象
        /// </summary>
        [AppResource("CI510SlaveXmlReader")]
        public ICI510SlaveXmlReader CI510SlaveXmlReader;
        /// <summary>
        /// 通道控制器节点读写对象
        /// </summary>
        [AppResource("LOCXmlReader")]
        public ILOCXmlReader LOCXmlReader;
        // 日志记录对象
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 将设备节点转化为设备视图
        /// </summary>
        /// <param name="param">设备节点对象</param>
        /// <param name="deviceType">设备类型</param>
        /// <returns>设备视图</returns>
        public JToken ToView(XmlNode param, string deviceType)
        {
            log.Debug("将设备节点转化为设备视图...");
            // 1. 实例化设备视图
            JToken dataJToken = new JObject();

            //----------------------- 2. 写入CPU节点 ---------------------------

            // 2.1. 获取CPU节点的数据，并将其转化为设备视图的CPUInfo属性
            XmlNode cpuNode = param.SelectSingleNode("CPU");
            // SelectSingleNode with a bare name matches only a direct child and takes the first
            // when several CPU children exist. The NET, COM and IO lookups below are relative to
            // this CPU element, so without it none of them are read.
            if (cpuNode != null)
            {
                // Writes DeviceType, Name and the other CPU keys onto the top level of the device
                // view; DeviceXmlWriterImpl later reads DeviceType and Name from that same level.
                CPUXmlReader.WriteView(dataJToken, cpuNode);

                // 2.2. 获取HA正在使用的以太网端口参数配置序列
                XmlNodeList ethPortList = cpuNode.SelectNodes("NET");
                if (ethPortList != null && ethPortList.Count > 0)
                {
                    // ETHList is set only when the reader returns a non-empty array, so an absent
                    // key and an empty port list look the same to consumers.
                    JArray ethJArray = ETHXmlReader.ToView(ethPortList);
                    // 2.3. ETH端口视图集合转化为JSONArray
                    if (ethJArray != null && ethJArray.Count > 0)
                    {
                        dataJToken["ETHList"] = ethJArray;
                    }
                }
                else
                {
                    log.Warn("无法获取网络端口节点列表");
                }

                // 2.4. 读取串行端口组态
                XmlNodeList comList = cpuNode.SelectNodes("COM");
                if (comList != null && comList.Count > 0)
                {
                    // 2.5. 获取设置好参数配置的端口节点集合
                    JArray cpuJArray = COMXmlReader.ToView(comList);
                    // 2.6. 端口视图集合转化为JSONArray
                    if (cpuJArray != null && cpuJArray.Count > 0)
                    {
                        // The COM list follows the same rule: no key unless at least one port view
                        // comes back.
                        dataJToken["COMList"] = cpuJArray;
                    }
                }
                else
                {
                    log.Warn("无法获取串行端口节点列表");
                }

                // 2.7. 读取扩展模块组态
                XmlNode moduleUnitNode = cpuNode.SelectSingleNode("IO");
                if (moduleUnitNode != null)
                {
                    // Only the first IO child is read, and its view is stored as a single object
                    // under Module, not as an array.
                    JToken moduleJToken = ModuleXmlReader.ToView(moduleUnitNode);
                    if (moduleJToken != null)
                    {
                        dataJToken["Module"] = moduleJToken;
                    }
                }
                else
                {
                    log.Warn("无法获取扩展模块节点");
                }
            }
            else
            {
                log.Warn("未能获取CPU节点");
            }

            //----------------------- 3. 写入系统信息节点 ---------------------------

            // 3.1. 获取系统信息节点，并将其转化为设备视图
            XmlNode sysNode = param.SelectSingleNode("SYSTEM");
            if (sysNode != null)
            {
                // The system reader also writes onto the device view itself, so any key it shares
                // with the CPU reader would overwrite the CPU value written earlier.
                SystemXmlReader.WriteView(dataJToken, sysNode);

                // 3.2. 获取设备的数据库节点，并将其转化为设备视图的DataBase属性
                JToken dbJToken = DataBaseXmlReader.ToView(sysNode);
                // The same SYSTEM element goes to the database reader, which reads its attributes
                // from that element. DataBaseXmlReaderImpl, registered under the name this field
                // requests, always returns a new object, so DataBase is set whenever SYSTEM
                // exists.
                if (dbJToken != null)
                {
                    dataJToken["DataBase"] = dbJToken;
                }
            }
            else
            {
                log.Warn("未能获取设备系统信息节点");
            }

            //----------------------- 4. 写入设备软件注册节点 ---------------------------

            // 4.1. 获取注册信息节点，并将其转化为设备视图的Activation属性
            XmlNode actNode = param.SelectSingleNode("ACTIVATION");
            if (actNode != null)
            {
                JToken actJToken = ActivationXmlReader.ToView(actNode);
                if (actJToken != null)
                {
                    dataJToken["Activation"] = actJToken;
                }
            }
            else
            {
                log.Warn("未能获取设备的注册信息节点");
            }

            //----------------------- 4.2. 获取SIM卡节点，并将其转化为设备视图的SIM属性 ---------------------------
            //类型是PU510时读取SIM_CARD节点和GPS节点
            if (deviceType == "PU510")
            {
                // Reached only when deviceType is exactly PU510; a null or differently cased type
                // skips both SIM and GPS.
                XmlNode simNode = param.SelectSingleNode("SIM_CARD");
                if (simNode != null)
                {
                    JToken simJToken = SIMXmlReader.ToView(simNode);
                    if (simJToken != null)
                    {
                        dataJToken["SIM"] = simJToken;
                    }
                }
                else
                {
                    log.Warn("未能获取SIM卡节点");
                }

                //----------------------- 4.3. 获取GPS节点，并将其转化为设备视图的GPS属性 ---------------------------
                XmlNode gpsNode = param.SelectSingleNode("GPS");
                if (gpsNode != null)
                {
                    JToken gpsJToken = GPSXmlReader.ToView(gpsNode);
                    if (gpsJToken != null)
                    {
                        dataJToken["GPS"] = gpsJToken;
                    }
                }
                else
                {
                    log.Warn("未能获取GPS节点");
                }
            }

            //----------------------- 4.4.1. 获取SLAVE节点，并将其转化为设备视图的SLAVE属性 ---------------------------
            if (deviceType == "CI510")
            {
                // Reached only when deviceType is exactly CI510, so SLAVE and LOCList never appear
                // alongside SIM or GPS.
                XmlNode slaveNode = param.SelectSingleNode("SLAVE");
                if (slaveNode != null)
                {
                    JToken slaveJToken = CI510SlaveXmlReader.ToView(slaveNode);
                    if (slaveJToken != null)
                    {
                        dataJToken["SLAVE"] = slaveJToken;
                    }
                }
                else
                {
                    log.Warn("未能获取CI510从站配置参数节点");
                }
                //----------------------- 4.4.2. 获取LOC节点，并将其转化为设备视图的LOCList属性 ---------------------------
                XmlNode ciNode = param.SelectSingleNode("CI");
                // Unlike the other sections, a missing CI element or an empty LOC list is not
                // logged; LOCList is simply left out.
                if (ciNode != null)
                {
                    // LOC elements are read as a list from inside CI, not from the device root.
                    XmlNodeList locNodeList = ciNode.SelectNodes("LOC");
                    if (locNodeList != null && locNodeList.Count > 0)
                    {
                        JArray locJArray = LOCXmlReader.ToView(locNodeList);
                        if (locJArray != null && locJArray.Count > 0)
                        {
                            dataJToken["LOCList"] = locJArray;
                        }
                    }
                }
            }

            // The view is returned even when every section was missing, in which case it is an
            // empty object.
            log.Debug("转化完成");
            // 输出设备视图
            return dataJToken;
        }
    }
}
