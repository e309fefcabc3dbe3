/*
 * Loads a channel-group hardware XML file, chosen by name from a fixed folder chain under the
 * application base directory, and turns its root element into JSON through the injected group XML
 * reader. A null or empty name, or a missing file, gives null, and the missing file is logged as
 * an error.
 */
using System;
using System.IO;

using NLog;

using Mimevan.Tools.Bus;
using Mimevan.Tools.Bus.Local;

using Newtonsoft.Json.Linq;

using System.Xml;
using ValriNia.P600.XML;
using Mimevan.Tools.App.Local;

namespace ValriNia.P600.Service.Impl
{
    /// <summary>
    /// 读取通道分组硬件配置
    /// </summary>
    [AppService(Name = "ChannelGroupAAHardwareReader", Type = typeof(IChannelGroupAAHardwareReader))]
    public class ChannelGroupAAHardwareReaderImpl : IChannelGroupAAHardwareReader
    {

        //日志
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Filled through the AppResource attribute. GetGroupByName uses it whenever the file
        /// exists, so it must be set before that call.
        /// </summary>
        [AppResource("ChannelGroupAXmlReader")]
        public IChannelGroupAXmlReader GroupXmlReader;

        /// <summary>
        /// 根据文件名称，获取通道分组配置
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        public JToken GetGroupByName(string param)
        {
            log.Debug("获取通道分组...");

            JToken retValue = null;

            if (string.IsNullOrEmpty(param)) { goto RETURN_VALUE; }

            //获取路径 
            string WORD_PATH = AppDomain.CurrentDomain.BaseDirectory;
            string P600_PATH = Path.Combine(WORD_PATH, "Hardware");
            string VERSION_HARDWARE_PATH = Path.Combine(P600_PATH, "P600");
            string V1_PATH = Path.Combine(VERSION_HARDWARE_PATH, "V1");
            string IO_PATH = Path.Combine(V1_PATH, "IO");

            // The name gets an .xml suffix, so a name of A1 resolves to A1.xml inside the IO
            // folder.
            string fileName = param + ".xml";
            string HARDWRE_FILE_PATH = Path.Combine(IO_PATH, fileName);

            if (File.Exists(HARDWRE_FILE_PATH))
            {
                //加载
                XmlDocument doc = new XmlDocument();
                doc.Load(HARDWRE_FILE_PATH);

                //顶级元素
                XmlNode guideElem = doc.DocumentElement;

                //返回和
                retValue = GroupXmlReader.ToView(guideElem);


            }
            else
            {
                log.Error("无法获取通道分组硬件配置文件，文件不存在: FilePath: {0}", HARDWRE_FILE_PATH);
            }


        RETURN_VALUE:;

            log.Debug("获取完成");

            return retValue;


        }

    }

}
