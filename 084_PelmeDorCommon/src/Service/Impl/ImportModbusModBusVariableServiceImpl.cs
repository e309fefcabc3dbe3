/*
 * Reads a gb2312-encoded Modbus-layout CSV and returns its variables as a JArray of JSON objects,
 * or null if it finds none. After the single header line, each row is split with the shared
 * SplitCsvRow. Register type and read/write type names are mapped back to stored values by two
 * chained configuration lookups. A row becomes a variable only when both lookups succeed. The
 * column order matches the Modbus exporter's output.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.Bus.Local;

using Newtonsoft.Json.Linq;

using NLog;
using System;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace PelmeDor.Common.Service.Impl
{
    /// <summary>
    /// ImportModbusModBusVariableService服务
    /// </summary>
    [AppService(Name = "ImportModbusModBusVariableService", Type = typeof(IImportModbusModBusVariableService))]
    public class ImportModbusModBusVariableServiceImpl : IImportModbusModBusVariableService
    {
        // 日志
        static NLog.Logger log = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// /服务端客户端
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// A missing path, a missing file, a read error or a file with no usable rows all end in
        /// null rather than an empty array.
        /// </summary>
        public JArray ImportVariableList(JToken param)
        {
            log.Debug("导入ModbusModBus变量列表...");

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
                        // then stays null, so nothing is parsed.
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
                        for (int i = 1; i < rowFieldsLength; i++)//第一行为标题行，不需要
                        {
                            string csvRow = csvRowFields[i];
                            if (csvRow != null && csvRow.Length > 0)
                            {
                                // A quoted field keeps its commas.
                                string[] csvColumns = ImportMCGSProModBusVariableServiceImpl.SplitCsvRow(csvRow);
                                if (csvColumns != null && csvColumns.Length > 0)
                                {
                                    int csvColumnsLength = csvColumns.Length;
                                    // At least eight fields are needed, because columns 1 to 7 are
                                    // read by index. An exported row has nine, counting the empty
                                    // field after the trailing comma.
                                    if (csvColumnsLength < 8)//序号,名称,寄存器类型,读写类型,数据类型,寄存器地址,OPC,描述
                                    {
                                        continue;
                                    }
                                    string name = csvColumns[1];
                                    string registerTypeName = csvColumns[2];
                                    string ioTypeName = csvColumns[3];
                                    string dataType = csvColumns[4];
                                    string addrOffset = csvColumns[5];
                                    // Only the exact text "1" gives true. Any other value,
                                    // including "true", gives false.
                                    bool opc = csvColumns[6] == "1" ? true : false;
                                    string description = "";
                                    // With at least eight fields, index 7 always exists, so the
                                    // description is the column's text, which may be empty.
                                    try
                                    {
                                        description = csvColumns[7];
                                    }
                                    catch
                                    {
                                        log.Debug(name + "没有描述列");
                                    }

                                    if (name != null && name.Length > 0)
                                    {
                                        if (registerTypeName != null && registerTypeName.Length > 0)
                                        {
                                            log.Debug("调用配置模块获取ModbusModBus变量的寄存器类型");
                                            JToken registerTypeJToken = null;
                                            // The register type is looked up by its display name.
                                            // The reply's RegisterType field is the value that
                                            // gets stored.
                                            ServerClient.CreateRequest("/Config/ModBus/Modbus/GetRegisterTypeByName", registerTypeName)
                                                .Success(registerTypeObject =>
                                                {
                                                    log.Debug("配置模块成功获取ModbusModBus变量的寄存器类型");
                                                    registerTypeJToken = registerTypeObject as JToken;
                                                })
                                                .Error(ex =>
                                                {
                                                    log.Error(ex, "配置模块未能成功获取ModbusModBus变量的寄存器类型");
                                                }).Request();
                                            if (registerTypeJToken != null)
                                            {
                                                var registerType = registerTypeJToken.Value<string>("RegisterType");
                                                log.Debug("调用配置模块获取ModbusModBus读写类型");
                                                JToken ioTypeJToken = null;
                                                // This runs only after the register type lookup
                                                // succeeds. A failure here drops the row.
                                                ServerClient.CreateRequest("/Config/ModBus/Modbus/GetIOTypeByName", ioTypeName)
                                                .Success(ioTypeObject =>
                                                {
                                                    log.Debug("配置模块成功获取ModbusModBus读写类型");
                                                    ioTypeJToken = ioTypeObject as JToken;
                                                })
                                                .Error(ex =>
                                                {
                                                    log.Error(ex, "配置模块未能成功获取ModbusModBus读写类型");
                                                }).Request();

                                                if (ioTypeJToken != null)
                                                {
                                                    // The stored read/write value is taken from Value,
                                                    // which reverses the name lookup done on export.
                                                    string ioType = ioTypeJToken.Value<string>("Value");

                                                    JToken variableJToken = new JObject();
                                                    variableJToken["Name"] = name;
                                                    variableJToken["RegisterType"] = registerType;
                                                    // DataType is stored exactly as read, with no
                                                    // lookup. AddrOffset stays a string here, even
                                                    // though the exporters read it back as an int.
                                                    variableJToken["DataType"] = dataType;
                                                    variableJToken["IOType"] = ioType;
                                                    variableJToken["AddrOffset"] = addrOffset;
                                                    variableJToken["OPC"] = opc;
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
            // An array that ended with no rows is turned into null.
            if (jArray != null && jArray.Count > 0)
            {
                return jArray;
            }
            return null;
        }
    }
}
