/*
 * Reads the CPU system variable definitions from an XML file under the configured data directory.
 * The XML variable reader turns them into a JSON array. An empty DataPath or ProductFamily, a
 * missing file, a load or parse error, or no VAR nodes all lead to a null result. Errors are
 * logged rather than thrown.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.IO;
using System.Xml;
using PelmeDor.Common.XML;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "SystemVariableHardwareService", Type = typeof(ISystemVariableHardwareService))]
    public class SystemVariableHardwareServiceImpl : ISystemVariableHardwareService
    {
        #region 定义静态变量

        //日志记录
        private static ILogger log = LogManager.GetCurrentClassLogger();

        #endregion

        #region 定义XML访问资源

        /// <summary>
        /// XML系统变量读取器
        /// </summary>
        [AppResource("SystemVariableXmlReader")]
        public ISystemVariableXmlReader VariableXmlReader;

        #endregion

        #region 定义配置文件资源

        /// <summary>
        /// 数据目录
        /// </summary>
        [AppResource("DataPath")]
        public string DataPath;

        /// <summary>
        /// 产品系列
        /// </summary>
        [AppResource("ProductFamily")]
        public string ProductFamily;

        #endregion

        #region 定义业务逻辑方法

        /// <summary>
        /// 获取变量列表
        /// </summary>
        /// <returns>变量列表</returns>
        public JArray GetVariableList()
        {
            log.Debug("获取系统变量列表...");

            // Path example: DataPath C:\Data and ProductFamily F give
            // C:\Data\F\Hardware\CPU\SystemVariables.xml. Path.Combine discards the earlier parts
            // if a later part is a rooted path.
            JArray variableJArray = null;

            //判断数据目录是否存在
            if (!string.IsNullOrEmpty(this.DataPath))
            {
                //判断产品系列是否为空
                if (!string.IsNullOrEmpty(this.ProductFamily))
                {
                    //拼接系列目录
                    var familyPath = Path.Combine(this.DataPath, this.ProductFamily);

                    //拼接硬件目录
                    var hardwarePath = Path.Combine(familyPath, "Hardware");

                    //拼接CPU目录
                    var cpuPath = Path.Combine(hardwarePath, "CPU");

                    //拼接变量文件
                    var filePath = Path.Combine(cpuPath, "SystemVariables.xml");

                    //判断文件是否存在
                    if (File.Exists(filePath))
                    {
                        //变量节点集合
                        XmlNodeList nodeList;

                        //读取文件
                        try
                        {
                            //实例化文档
                            var doc = new XmlDocument();

                            //加载文档
                            doc.Load(filePath);

                            //获取变量节点
                            nodeList = doc.DocumentElement.SelectNodes("VAR");

                            //判断节点存在
                            if (nodeList != null && nodeList.Count > 0)
                            {
                                //转换为视图文件
                                variableJArray = VariableXmlReader.ToView(nodeList);
                            }
                        }
                        catch (Exception ex)
                        {
                            // The try covers loading, node selection and the reader's conversion,
                            // so an exception thrown in ToView is also logged and leaves the
                            // result null.
                            log.Error(ex, "读取系统变量配置文件时发生错误");
                        }
                    }
                }
            }

            log.Debug("获取完成");

            // SelectNodes("VAR") takes only VAR elements that are direct children of the root. An
            // empty array from the reader is returned as null.
            if (variableJArray != null && variableJArray.Count > 0)
            {
                return variableJArray;
            }
            else
            {
                return null;
            }
        }

        #endregion
    }
}
