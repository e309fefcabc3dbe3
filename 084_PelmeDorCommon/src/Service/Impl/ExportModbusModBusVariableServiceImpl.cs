/*
 * Exports the ModBus variables under one parent as a gb2312-encoded CSV in the Modbus layout, with
 * a single header line. The variable list comes from the database module. For each variable, the
 * stored storage area value and the read/write value are turned into display names by two
 * configuration lookups. A row is written only when both lookups succeed. The row layout matches
 * what ImportModbusModBusVariableServiceImpl reads back by column index.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.Bus.Local;

using Newtonsoft.Json.Linq;

using NLog;
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace PelmeDor.Common.Service.Impl
{
    /// <summary>
    /// ExportModbusModBusVariableService服务
    /// </summary>
    [AppService(Name = "ExportModbusModBusVariableService", Type = typeof(IExportModbusModBusVariableService))]
    public class ExportModbusModBusVariableServiceImpl : IExportModbusModBusVariableService
    {
        // 日志
        static NLog.Logger log = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// 服务端客户端
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// Protocol is read from param but is not used in this layout. The file is written only
        /// when the variable fetch returns a non-empty array.
        /// </summary>
        public void ExportVariableList(JToken param)
        {
            log.Debug("导出ModbusModBus变量列表...");

            var filePath = param.Value<string>("FilePath");
            var parentId = param.Value<string>("ParentId");
            var protocol = param.Value<string>("Protocol");
            log.Debug("调用数据库模块获取ModBus变量列表");
            JArray variableJArray = null;
            // An error or a non-array result leaves variableJArray null. The user then sees a
            // message box and no file is written.
            ServerClient.CreateRequest("/ModBusVariable/GetVariableList", parentId)
                .Success(variableListObject =>
                {
                    log.Debug("数据库模块成功获取ModBus变量列表");
                    variableJArray = variableListObject as JArray;
                })
                .Error(ex =>
                {
                    log.Error(ex, "数据库模块未能成功获取ModBus变量列表");
                    MessageBox.Show("数据库模块未能成功获取ModBus变量列表", "错误", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }).Request();
            if (variableJArray != null && variableJArray.Count > 0)
            {
                var csvBuilder = new StringBuilder();
                // There are eight named columns plus a trailing comma. The importer skips this
                // first line and expects at least eight fields in each data row.
                csvBuilder.AppendLine("通道号,名称,寄存器类型,读写类型,数据类型,寄存器地址,OPC,描述,");
                int metaKey = 0;
                foreach (var variableJToken in variableJArray)
                {
                    string name = variableJToken.Value<string>("Name");
                    string registerType = variableJToken.Value<string>("ModBusStorageArea");
                    string dataType = variableJToken.Value<string>("DataType");
                    string ioType = variableJToken.Value<string>("IOType");
                    int addrOffset = variableJToken.Value<int>("AddrOffset");
                    // A true OPC flag is written as "1" and false as "0". The importer maps only
                    // "1" back to true.
                    string opc = variableJToken.Value<bool>("OPC") ? "1" : "0";
                    string description = variableJToken.Value<string>("Description");

                    string registerTypeName = "";
                    log.Debug("调用配置模块获取ModbusModBus寄存器类型");
                    JToken registerTypeJToken = null;
                    // The lookup key is the ModBusStorageArea value. Its Name fills the register
                    // type column. If the lookup fails, the variable is skipped without a row.
                    ServerClient.CreateRequest("/Config/ModBus/Modbus/GetRegisterTypeByValue", registerType)
                        .Success(registerTypeObject =>
                        {
                            log.Debug("配置模块成功获取ModbusModBus寄存器类型");
                            registerTypeJToken = registerTypeObject as JToken;
                        })
                        .Error(ex =>
                        {
                            log.Error(ex, "配置模块未能成功获取ModbusModBus寄存器类型");
                        }).Request();
                    if (registerTypeJToken != null)
                    {
                        registerTypeName = registerTypeJToken.Value<string>("Name");
                        log.Debug("调用配置模块获取ModbusModBus读写类型");
                        JToken ioTypeJToken = null;
                        // This lookup runs only after the register type lookup succeeds, so any
                        // failure in the chain drops the row.
                        ServerClient.CreateRequest("/Config/ModBus/Modbus/GetIOTypeByValue", ioType)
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
                            ioType = ioTypeJToken.Value<string>("Name");

                            var lineBuilder = new StringBuilder();
                            lineBuilder.Append(metaKey.ToString());
                            lineBuilder.Append(",");
                            lineBuilder.Append(ExportMCGSProModBusVariableServiceImpl.CsvField(name));
                            lineBuilder.Append(",");
                            lineBuilder.Append(registerTypeName);
                            lineBuilder.Append(",");
                            lineBuilder.Append(ioType);
                            lineBuilder.Append(",");
                            lineBuilder.Append(dataType);
                            lineBuilder.Append(",");
                            // The stored offset is written as is, with no conversion. The MCGSPro
                            // exporter converts offsets instead.
                            lineBuilder.Append(addrOffset);
                            lineBuilder.Append(",");
                            lineBuilder.Append(opc);
                            lineBuilder.Append(",");
                            // A name or description with a comma is quoted, as the importers read it.
                            lineBuilder.Append(ExportMCGSProModBusVariableServiceImpl.CsvField(description) + ",");
                            csvBuilder.AppendLine(lineBuilder.ToString());
                            // The counter advances only for written rows, so channel numbers stay
                            // consecutive from 0 even when variables are skipped.
                            metaKey++;
                        }
                    }
                }
                try
                {
                    // A non-empty list always produces a file, even if it holds only the header. A
                    // write error is logged and shown, and it is not rethrown.
                    File.WriteAllText(filePath, csvBuilder.ToString(), Encoding.GetEncoding("gb2312"));
                }
                catch (Exception fileException)
                {
                    log.Error(fileException, "文件保存失败");
                    MessageBox.Show(fileException.Message, "错误", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }

            log.Debug("导出完成");
        }
    }
}
