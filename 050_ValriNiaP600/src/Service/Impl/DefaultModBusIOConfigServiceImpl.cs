/*
 * Reads the default ModBus configuration file from a fixed folder under the application base
 * directory and returns parts of it as JSON through injected XML readers. Every method reloads the
 * file from disk on each call, so no state is shared between calls and edits to the file take
 * effect at once. GetDefaultModBusIO converts the whole root element. The protocol methods descend
 * to the MODBUS element and pass its RTU and TCP children to the matching protocol readers. A
 * missing or unparsable file, or a missing element along the way, gives null; only the file cases
 * are logged.
 */
using System;
using System.IO;

using NLog;

using Mimevan.Tools.Bus;
using Mimevan.Tools.Bus.Local;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

using System.Xml;
using ValriNia.P600.XML;
using Mimevan.Tools.App.Local;

namespace ValriNia.P600.Service.Impl
{
    /// <summary>
    /// 默认的ModBusIO配置
    /// </summary>
    [AppService(Name = "DefaultModBusIOConfigService", Type = typeof(IDefaultModBusIOConfigService))]
    public class DefaultModBusIOConfigServiceImpl : IDefaultModBusIOConfigService
    {

        //日志记录
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// All three readers are filled through the AppResource attribute and are called without
        /// null checks, so they must be set before any method runs.
        /// </summary>
        [AppResource("ModBusIOXmlReader")]
        public IModBusIOXmlReader ModBusIOXmlReader;

        [AppResource("ModBusRTUProtocolXmlReader")]
        public IModBusRTUProtocolXmlReader RTUProtocolXmlReader;

        [AppResource("ModBusTCPProtocolXmlReader")]
        public IModBusTCPProtocolXmlReader TCPProtocolXmlReader;

        /// <summary>
        /// 获取数据
        /// </summary>
        /// <returns></returns>
        public JToken GetDefaultModBusIO()
        {
            log.Debug("获取默认的MODBUSIO配置...");

            JToken retValue = null;

            //读取配置文件
            string WORD_PATH = AppDomain.CurrentDomain.BaseDirectory;
            string DATA_PATH = Path.Combine(WORD_PATH, "Data");
            string P600_PATH = Path.Combine(DATA_PATH, "P600");
            string P600_MODBUSIO_PATH = Path.Combine(P600_PATH, "ModBusIO");
            string IO_FILE_PATH = Path.Combine(P600_MODBUSIO_PATH, "modbus_io.xml");

            // A missing file is logged and gives null instead of an exception.
            if (!File.Exists(IO_FILE_PATH))
            {
                log.Error("默认MODBUSIO配置文件不存在: FilePath: {0}", IO_FILE_PATH);

                goto RETURN_VALUE;
            }

            XmlDocument ioDoc = new XmlDocument();
            // Parse errors are caught and logged, so a malformed file also gives null.
            try
            {
                ioDoc.Load(IO_FILE_PATH);

            }
            catch (Exception ex)
            {
                log.Error(ex, "默认MODBUSIO配置文件不合法: FilePath: {0}", IO_FILE_PATH);

                goto RETURN_VALUE;

            }

            XmlNode rootNodeTemp = ioDoc.DocumentElement;
            // DocumentElement is null for a document that has no root element.
            if (rootNodeTemp == null) { goto RETURN_VALUE; }



            // The whole root element is passed on, so the ModBusIO reader alone decides the shape
            // of the result.
            retValue = ModBusIOXmlReader.ToView(rootNodeTemp);

        RETURN_VALUE:;

            log.Debug("获取完成");

            return retValue;

        }

        /// <summary>
        /// 获取默认通信协议
        /// </summary>
        /// <returns></returns>
        public JToken GetDefaultProtocol()
        {

            log.Debug("获取默认的MODBUS组态配置通信协议...");

            JToken retValue = null;

            //读取配置文件
            string WORD_PATH = AppDomain.CurrentDomain.BaseDirectory;
            string DATA_PATH = Path.Combine(WORD_PATH, "Data");
            string P600_PATH = Path.Combine(DATA_PATH, "P600");
            string P600_MODBUSIO_PATH = Path.Combine(P600_PATH, "ModBusIO");
            string IO_FILE_PATH = Path.Combine(P600_MODBUSIO_PATH, "modbus_io.xml");

            if (!File.Exists(IO_FILE_PATH))
            {
                log.Error("默认MODBUSIO配置文件不存在: FilePath: {0}", IO_FILE_PATH);

                goto RETURN_VALUE;
            }

            XmlDocument ioDoc = new XmlDocument();
            try
            {
                ioDoc.Load(IO_FILE_PATH);

            }
            catch (Exception ex)
            {
                log.Error(ex, "默认MODBUSIO配置文件不合法: FilePath: {0}", IO_FILE_PATH);

                goto RETURN_VALUE;

            }

            XmlNode rootNodeTemp = ioDoc.DocumentElement;
            if (rootNodeTemp == null) { goto RETURN_VALUE; }

            // SelectSingleNode with a bare name looks only at direct children, so MODBUS must sit
            // directly under the root, and RTU and TCP directly under MODBUS.
            XmlNode nodeTempModBUS = rootNodeTemp.SelectSingleNode("MODBUS");
            if (nodeTempModBUS == null) { goto RETURN_VALUE; }

            // Created before RTU and TCP are checked, so a MODBUS element with neither child gives
            // an empty object rather than null.
            retValue = new JObject();

            //RTU
            XmlNode nodeTempRTU = nodeTempModBUS.SelectSingleNode("RTU");
            if (nodeTempRTU != null)
            {
                // A reader that returns null leaves its key out, so callers must test for RTU and
                // TCP separately.
                JToken trtuValue = RTUProtocolXmlReader.ToView(nodeTempRTU);
                if (trtuValue != null)
                {
                    retValue["RTU"] = trtuValue;
                }
            }

            //TCP
            XmlNode nodeTempTCP = nodeTempModBUS.SelectSingleNode("TCP");
            if (nodeTempTCP != null)
            {
                JToken ttcpValue = TCPProtocolXmlReader.ToView(nodeTempTCP);
                if (ttcpValue != null)
                {
                    retValue["TCP"] = ttcpValue;
                }
            }

        RETURN_VALUE:;

            log.Debug("获取完成");

            return retValue;

        }

        /// <summary>
        /// 获取默认RTU通信协议
        /// </summary>
        /// <returns></returns>
        public JToken GetDefaultRTUProtocol()
        {
            log.Debug("获取默认的MODBUS组态配置RTU通信协议...");

            JToken retValue = null;

            //读取配置文件
            string WORD_PATH = AppDomain.CurrentDomain.BaseDirectory;
            string DATA_PATH = Path.Combine(WORD_PATH, "Data");
            string P600_PATH = Path.Combine(DATA_PATH, "P600");
            string P600_MODBUSIO_PATH = Path.Combine(P600_PATH, "ModBusIO");
            string IO_FILE_PATH = Path.Combine(P600_MODBUSIO_PATH, "modbus_io.xml");

            if (!File.Exists(IO_FILE_PATH))
            {
                log.Error("默认MODBUSIO配置文件不存在: FilePath: {0}", IO_FILE_PATH);

                goto RETURN_VALUE;
            }

            XmlDocument ioDoc = new XmlDocument();
            try
            {
                ioDoc.Load(IO_FILE_PATH);

            }
            catch (Exception ex)
            {
                log.Error(ex, "默认MODBUSIO配置文件不合法: FilePath: {0}", IO_FILE_PATH);

                goto RETURN_VALUE;

            }

            XmlNode rootNodeTemp = ioDoc.DocumentElement;
            if (rootNodeTemp == null) { goto RETURN_VALUE; }

            XmlNode nodeTempModBUS = rootNodeTemp.SelectSingleNode("MODBUS");
            if (nodeTempModBUS == null) { goto RETURN_VALUE; }



            //RTU
            XmlNode nodeTempRTU = nodeTempModBUS.SelectSingleNode("RTU");
            if (nodeTempRTU != null)
            {
                // Unlike GetDefaultProtocol, this returns the RTU view unwrapped, and null when
                // the RTU element is missing.
                retValue = RTUProtocolXmlReader.ToView(nodeTempRTU);
            }

        RETURN_VALUE:;

            log.Debug("获取完成");

            return retValue;

        }

        /// <summary>
        /// 获取默认TCP通信协议
        /// </summary>
        /// <returns></returns>
        public JToken GetDefaultTCPProtocol()
        {
            log.Debug("获取默认的MODBUS组态配置通信协议...");

            JToken retValue = null;

            //读取配置文件
            string WORD_PATH = AppDomain.CurrentDomain.BaseDirectory;
            string DATA_PATH = Path.Combine(WORD_PATH, "Data");
            string P600_PATH = Path.Combine(DATA_PATH, "P600");
            string P600_MODBUSIO_PATH = Path.Combine(P600_PATH, "ModBusIO");
            string IO_FILE_PATH = Path.Combine(P600_MODBUSIO_PATH, "modbus_io.xml");

            if (!File.Exists(IO_FILE_PATH))
            {
                log.Error("默认MODBUSIO配置文件不存在: FilePath: {0}", IO_FILE_PATH);

                goto RETURN_VALUE;
            }

            XmlDocument ioDoc = new XmlDocument();
            try
            {
                ioDoc.Load(IO_FILE_PATH);

            }
            catch (Exception ex)
            {
                log.Error(ex, "默认MODBUSIO配置文件不合法: FilePath: {0}", IO_FILE_PATH);

                goto RETURN_VALUE;

            }

            XmlNode rootNodeTemp = ioDoc.DocumentElement;
            if (rootNodeTemp == null) { goto RETURN_VALUE; }

            XmlNode nodeTempModBUS = rootNodeTemp.SelectSingleNode("MODBUS");
            if (nodeTempModBUS == null) { goto RETURN_VALUE; }


            //TCP
            XmlNode nodeTempTCP = nodeTempModBUS.SelectSingleNode("TCP");
            if (nodeTempTCP != null)
            {
                // Returns the TCP view unwrapped, or null when the TCP element is missing.
                retValue = TCPProtocolXmlReader.ToView(nodeTempTCP);
            }

        RETURN_VALUE:;

            log.Debug("获取完成");

            return retValue;

        }


    }

}
