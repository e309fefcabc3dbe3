/*
 * Reads a gb2312-encoded MCGSPro CSV and returns the variables it describes as a JArray of JSON
 * objects, or null if it finds none. The first five lines are skipped, matching the exporter's
 * metadata and header lines. Each remaining row is split by SplitCsvRow. Its address text is
 * resolved by the configuration module into read/write type, MCGSPro data type and offsets, and
 * that data type name is then mapped back to a stored data type value. SplitCsvRow is also used by
 * the Modbus importer.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.Bus.Local;

using Newtonsoft.Json.Linq;

using NLog;
using System;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace PelmeDor.Common.Service.Impl
{
    /// <summary>
    /// ImportMCGSProModBusVariableService服务
    /// </summary>
    [AppService(Name = "ImportMCGSProModBusVariableService", Type = typeof(IImportMCGSProModBusVariableService))]
    public class ImportMCGSProModBusVariableServiceImpl : IImportMCGSProModBusVariableService
    {
        // 日志
        static NLog.Logger log = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// /服务端客户端
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// Any failed step skips only that row. A missing path, a missing file, an unreadable file
        /// or a file with no usable rows all give null, never an empty array.
        /// </summary>
        public JArray ImportVariableList(JToken param)
        {
            log.Debug("导入MCGSProModBus变量列表...");

            // 存储变量列表
            JArray jArray = null;

            var filePath = param.Value<string>("FilePath");
            if (filePath != null && filePath.Length > 0)
            {
                if (File.Exists(filePath))
                {
                    string[] csvRowFields = null;
                    try
                    {
                        // A read error is logged and shown, and it is not rethrown. csvRowFields
                        // then stays null and the method returns null.
                        csvRowFields = File.ReadAllLines(filePath, Encoding.GetEncoding("gb2312"));
                    }
                    catch (Exception fileException)
                    {
                        log.Error(fileException, "文件读取失败");
                        MessageBox.Show(fileException.Message, "错误", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    if (csvRowFields != null && csvRowFields.Length > 0)
                    {
                        jArray = new JArray();
                        var rowFieldsLength = csvRowFields.Length;
                        for (int i = 5; i < rowFieldsLength; i++)//前五行不需要
                        {
                            string csvRow = csvRowFields[i];
                            if (csvRow != null && csvRow.Length > 0)
                            {
                                string[] csvColumns = SplitCsvRow(csvRow);
                                if (csvColumns != null && csvColumns.Length > 0)
                                {
                                    int csvColumnsLength = csvColumns.Length;
                                    // Rows with 8 or fewer fields are skipped. An exported row
                                    // splits into 13 fields, because of the trailing comma.
                                    if (csvColumnsLength <= 8)//通道号,变量名,变量类型,通道名称,读写类型,寄存器名称,数据类型,寄存器地址,地址偏移,通道采集频次,通道处理,描述
                                    {
                                        continue;
                                    }
                                    string name = csvColumns[1];
                                    string address = csvColumns[3];
                                    string description = "";
                                    // If the description column is missing, the index error is
                                    // caught and the description stays empty.
                                    try
                                    {
                                        description = csvColumns[11];
                                    }
                                    catch
                                    {
                                        log.Debug(name + "没有描述列");
                                    }
                                    if (name != null && name.Length > 0)
                                    {
                                        if (address != null && address.Length > 0)
                                        {
                                            log.Debug("调用配置模块获取MCGSProModBus变量的地址");
                                            JToken addressJToken = null;
                                            // Only column 3, the address text, is sent. The
                                            // reply's IOType, DataType, AddrOffset and BitOffset
                                            // feed the rest of the row.
                                            ServerClient.CreateRequest("/Config/ModBus/MCGSPro/Address/Resolve", address)
                                                .Success(addressObject =>
                                                {
                                                    log.Debug("配置模块成功获取MCGSProModBus变量的地址");
                                                    addressJToken = addressObject as JToken;
                                                })
                                                .Error(ex =>
                                                {
                                                    log.Error(ex, "配置模块未能成功获取MCGSProModBus变量的地址");
                                                }).Request();
                                            if (addressJToken != null)
                                            {
                                                var ioType = addressJToken.Value<string>("IOType");
                                                var mcgsDataType = addressJToken.Value<string>("DataType");
                                                var addrOffset = addressJToken.Value<int>("AddrOffset");
                                                var bitOffset = addressJToken.Value<int>("BitOffset");

                                                log.Debug("调用配置模块获取MCGSProModBus数据类型");
                                                JToken dataTypeJToken = null;
                                                // The MCGSPro data type name is looked up by name.
                                                // Its Value becomes the stored DataType, so an
                                                // unknown name drops the row.
                                                ServerClient.CreateRequest("/Config/ModBus/MCGSPro/GetDataTypeByName", mcgsDataType)
                                                    .Success(dataTypeObject =>
                                                    {
                                                        log.Debug("配置模块成功获取MCGSProModBus数据类型");
                                                        dataTypeJToken = dataTypeObject as JToken;
                                                    })
                                                    .Error(ex =>
                                                    {
                                                        log.Error(ex, "配置模块未能成功获取MCGSProModBus数据类型");
                                                    }).Request();
                                                if (dataTypeJToken != null)
                                                {
                                                    var modbusDataType = dataTypeJToken.Value<string>("Value");

                                                    JToken variableJToken = new JObject();
                                                    variableJToken["Name"] = name;
                                                    variableJToken["DataType"] = modbusDataType;
                                                    variableJToken["IOType"] = ioType;
                                                    variableJToken["AddrOffset"] = addrOffset;
                                                    variableJToken["BitOffset"] = bitOffset;
                                                    // An imported variable always gets OPC false,
                                                    // because this layout has no OPC column.
                                                    variableJToken["OPC"] = false;
                                                    variableJToken["Description"] = description;
                                                    jArray.Add(variableJToken);
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            log.Debug("导入完成");
            // An array that was created but received no rows is also turned into null.
            if (jArray != null && jArray.Count > 0)
            {
                return jArray;
            }
            return null;
        }

        /// <summary>
        /// Splits a row on the commas outside quotes; a quoted field loses its quotes and its
        /// doubled quotes, as the exporters write them.
        /// </summary>
        internal static string[] SplitCsvRow(string row)
        {
            // Example: the row 1,"a,b",x splits into 1, a,b and x. A trailing comma adds a final
            // empty field, so "a,b," gives three fields, the last empty. A quoted field counts
            // only when a comma or the end follows its closing quote.
            MatchCollection fields = Regex.Matches(row, "(?<=^|,)(?:\"(?<q>(?:[^\"]|\"\")*)\"(?=,|$)|(?<p>[^,]*))");
            string[] columns = new string[fields.Count];
            for (int i = 0; i < fields.Count; i++)
            {
                Group quoted = fields[i].Groups["q"];
                // The q group succeeds only for a quoted field. Its doubled quotes are collapsed,
                // so "a""b" yields a"b. An unquoted field is taken literally.
                columns[i] = quoted.Success ? quoted.Value.Replace("\"\"", "\"") : fields[i].Groups["p"].Value;
            }
            return columns;
        }
    }
}
