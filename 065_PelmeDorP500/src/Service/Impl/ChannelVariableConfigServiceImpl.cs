/*
 * Reads channel variable definitions from Sytavik/Data/P500/Hardware/IO/ChannelVariables.xml under
 * the application base directory, loaded once by the constructor. Variables are the child elements
 * of a ChannelType node found by module type, IO type and channel type values; each element name
 * becomes TabName, and its Name, DataType and Id attributes become PreName, DataType and
 * OrderNumber. GetVariableList returns all of them in document order and GetVariable picks one by
 * element name; both report OPC as false and return null when nothing is found.
 */
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.IO;
using System.Text;
using System.Xml;

namespace PelmeDor.P500.Service.Impl
{

    [AppService(Name = "ChannelVariableConfigService", Type = typeof(IChannelVariableConfigService))]
    public class ChannelVariableConfigServiceImpl : IChannelVariableConfigService
    {
        private static Logger log = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Null when the file is missing or could not be parsed; every query then returns null.
        /// </summary>
        private XmlDocument ConfigXml;
        public ChannelVariableConfigServiceImpl()
        {
            LoadXMLDoc();
        }
        //加载XML文档
        private void LoadXMLDoc()
        {
            string rootPath = AppDomain.CurrentDomain.BaseDirectory;
            string sytavikPath = Path.Combine(rootPath, "Sytavik");
            string dataPath = Path.Combine(sytavikPath, "Data");
            string p500Path = Path.Combine(dataPath, "P500");
            string hardwarePath = Path.Combine(p500Path, "Hardware");
            string ioPath = Path.Combine(hardwarePath, "IO");
            string xmlFilename = Path.Combine(ioPath, "ChannelVariables.xml");

            // A missing file is not logged here, unlike a file that fails to load.
            if (File.Exists(xmlFilename))
            {
                try
                {
                    // ConfigXml is assigned only after Load succeeds, so a file that fails to parse
                    // leaves it null.
                    XmlDocument doc = new XmlDocument();
                    doc.Load(xmlFilename);
                    ConfigXml = doc;
                }
                catch (Exception e)
                {
                    // Catching here keeps a bad file from making the constructor throw; the
                    // service then answers every query with null.
                    log.Error(e, "通道变量配置文件加载失败");
                }
            }
        }
        public JArray GetVariableList(JToken param)
        {
            log.Debug("获取通道变量列表...");
            JArray variableListJArray = null;
            if (ConfigXml != null)
            {
                string moduleType = param.Value<string>("ModuleType");
                string ioType = param.Value<string>("IOType");
                string channelType = param.Value<string>("ChannelType");

                StringBuilder sb = new StringBuilder("IOModuleType[@Value=\"");
                sb.Append(moduleType);
                sb.Append("\"]/ChannelTypes[@Value=\"");
                sb.Append(ioType);
                sb.Append("\"]/ChannelType[@Value=\"");
                sb.Append(channelType);
                sb.Append("\"]/*");
                XmlNodeList nodeList = ConfigXml.DocumentElement.SelectNodes(sb.ToString());
                if (nodeList != null && nodeList.Count > 0)
                {
                    variableListJArray = new JArray();

                    foreach (XmlNode node in nodeList)
                    {
                        // For example a child <Temp Name="T" DataType="REAL" Id="3"/> yields
                        // TabName "Temp", PreName "T", DataType "REAL" and OrderNumber 3.
                        string tabName = node.Name;
                        string preName = null;
                        XmlAttribute nameAttrib = node.Attributes["Name"];
                        if (nameAttrib != null)
                        {
                            preName = nameAttrib.Value;
                        }
                        string dataType = null;
                        XmlAttribute typeAttrib = node.Attributes["DataType"];
                        if (typeAttrib != null)
                        {
                            dataType = typeAttrib.Value;
                        }
                        // OrderNumber defaults to 0 when Id is missing, empty or not an integer; a
                        // parse failure is logged and the entry is still added.
                        int order = 0;
                        XmlAttribute idAttrib = node.Attributes["Id"];
                        if (idAttrib != null)
                        {
                            string innerText0 = idAttrib.Value;
                            if (!string.IsNullOrEmpty(innerText0))
                            {
                                try
                                {
                                    order = int.Parse(innerText0);
                                }
                                catch(Exception e)
                                {
                                    log.Error(e, "无法将字符串转化为数字");
                                }
                            }
                        }

                        var variableJToken = new JObject();
                        variableJToken["TabName"] = tabName;
                        variableJToken["PreName"] = preName;
                        variableJToken["DataType"] = dataType;
                        // OPC is never read from the file and always starts as false.
                        variableJToken["OPC"] = false;

                        variableJToken["OrderNumber"] = order;
                        variableListJArray.Add(variableJToken);
                    }
                }
            }
            log.Debug("获取完成");
            // An empty or absent list is reported as null, never as an empty array.
            if (variableListJArray != null && variableListJArray.Count > 0)
            {
                return variableListJArray;
            }
            else
            {
                return null;
            }
        }

        public JToken GetVariable(JToken param)
        {
            log.Debug("获取通道变量...");
            JToken result = null;
            // With no loaded document the parameter is not read at all and the result is null.
            if (ConfigXml != null)
            {
                string moduleType = param.Value<string>("ModuleType");
                string ioType = param.Value<string>("IOType");
                string channelType = param.Value<string>("ChannelType");
                string tabName = param.Value<string>("TabName");

                StringBuilder sb = new StringBuilder("IOModuleType[@Value=\"");
                sb.Append(moduleType);
                sb.Append("\"]/ChannelTypes[@Value=\"");
                sb.Append(ioType);
                sb.Append("\"]/ChannelType[@Value=\"");
                sb.Append(channelType);
                // TabName becomes the last location step, so it must be the element name of one
                // variable under the ChannelType; the first such element in document order is
                // returned.
                sb.Append("\"]/");
                sb.Append(tabName);
                XmlNode node = ConfigXml.DocumentElement.SelectSingleNode(sb.ToString());
                if(node != null)
                {
                    string preName = null;
                    XmlAttribute nameAttrib = node.Attributes["Name"];
                    if (nameAttrib != null)
                    {
                        preName = nameAttrib.Value;
                    }
                    string dataType = null;
                    XmlAttribute typeAttrib = node.Attributes["DataType"];
                    if (typeAttrib != null)
                    {
                        dataType = typeAttrib.Value;
                    }
                    // Same Id handling as in GetVariableList: 0 when missing, empty or
                    // unparseable.
                    int order = 0;
                    XmlAttribute idAttrib = node.Attributes["Id"];
                    if (idAttrib != null)
                    {
                        string innerText0 = idAttrib.Value;
                        if (!string.IsNullOrEmpty(innerText0))
                        {
                            try
                            {
                                order = int.Parse(innerText0);
                            }
                            catch (Exception e)
                            {
                                log.Error(e, "无法将字符串转化为数字");
                            }
                        }
                    }

                    result = new JObject();
                    // TabName is echoed from the request rather than read from the node, and it
                    // equals the element name the path selected.
                    result["TabName"] = tabName;
                    result["PreName"] = preName;
                    result["DataType"] = dataType;
                    result["OPC"] = false;

                    result["OrderNumber"] = order;
                }
            }
            log.Debug("获取完成");
            return result;
        }
    }
}
