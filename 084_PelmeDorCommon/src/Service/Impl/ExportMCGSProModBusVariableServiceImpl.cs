/*
 * Exports the ModBus variables under one parent as a gb2312-encoded CSV for the MCGSPro format.
 * The variable list comes from the database module, and the CSV starts with four fixed metadata
 * lines and a column header line. For each variable the stored offset is converted, then three
 * configuration lookups run in a chain: data type, read/write type, then the address text. A row
 * is written only when all three lookups succeed. CsvField quotes text fields, and the other
 * services in this folder use it as well, including the reverse split on import.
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
    /// ExportMCGSProModBusVariableService服务
    /// </summary>
    [AppService(Name = "ExportMCGSProModBusVariableService", Type = typeof(IExportMCGSProModBusVariableService))]
    public class ExportMCGSProModBusVariableServiceImpl : IExportMCGSProModBusVariableService
    {
        // 日志
        static NLog.Logger log = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// 服务端客户端
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// Reads FilePath, ParentId and Protocol from param. Protocol is only used in the driver
        /// header line. The file is written only when the variable fetch returns a non-empty array.
        /// </summary>
        public void ExportVariableList(JToken param)
        {
            log.Debug("导出MCGSProModBus变量列表...");

            var filePath = param.Value<string>("FilePath");
            var parentId = param.Value<string>("ParentId");
            var protocol = param.Value<string>("Protocol");
            log.Debug("调用数据库模块获取ModBus变量列表");
            JArray variableJArray = null;
            // The callbacks set the local variable, which is checked right after Request(). An
            // error or a result that is not a JArray leaves it null, because `as` yields null on a
            // type mismatch.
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
            // If the list is null or empty, no file is written, but the method still logs
            // completion.
            if (variableJArray != null && variableJArray.Count > 0)
            {
                var csvBuilder = new StringBuilder();
                // These four lines plus the column header are the five lines that the MCGSPro
                // importer skips before it reads any data.
                csvBuilder.AppendLine("组态设备名称:设备1,,,,,,,,,,,");
                csvBuilder.AppendLine("驱动库文件路径:d:\\mcgspro\\program\\drivers\\plc\\garvotia\\demo-modbus-rtu\\demomodbusrtu.ui,,,,,,,,,,,");
                csvBuilder.AppendLine($"驱动构件名称:创恒PLC_Modbus{protocol},,,,,,,,,,,");
                csvBuilder.AppendLine("驱动构件版本:8.007,,,,,,,,,,,");
                csvBuilder.AppendLine("通道号,变量名,变量类型,通道名称,读写类型,寄存器名称,数据类型,寄存器地址,地址偏移,通道采集频次,通道处理,描述,");
                // This is the channel number in column 0. It counts from 0 in list order.
                int metaKey = 0;
                foreach (var variableJToken in variableJArray)
                {
                    string name = variableJToken.Value<string>("Name");
                    string dataType = variableJToken.Value<string>("DataType");
                    string ioType = variableJToken.Value<string>("IOType");
                    int addrOffset = variableJToken.Value<int>("AddrOffset");
                    string description = variableJToken.Value<string>("Description");

                    int mcgsAddrOffset = 0;
                    int mcgsBitOffset = 0;
                    // Example for BOOL: offset 48013 gives 13, so the address is 1 (13 / 8) and
                    // the bit is 5 (13 % 8). An offset below 48000 is kept as the address, with
                    // bit 0.
                    if (dataType == "BOOL")
                    {
                        if (addrOffset >= 48000)
                        {
                            int temp1 = addrOffset - 48000;
                            mcgsAddrOffset = temp1 / 8;
                            mcgsBitOffset = temp1 % 8;
                        }
                        else
                        {
                            mcgsAddrOffset = addrOffset;
                        }
                    }
                    else
                    {
                        // Example for other types: offset 6005 gives 5, so the address is 10 (5 *
                        // 2). An offset below 6000 is kept unchanged. The bit offset stays 0 for
                        // every non-BOOL type.
                        if (addrOffset >= 6000)
                        {
                            int temp1 = addrOffset - 6000;
                            mcgsAddrOffset = temp1 * 2;
                        }
                        else
                        {
                            mcgsAddrOffset = addrOffset;
                        }
                    }

                    log.Debug("调用配置模块获取MCGSProModBus数据类型");
                    JToken dataTypeJToken = null;
                    // The lookup key is the stored data type value. The reply supplies the type
                    // Name, the variable type, the register type and a DataType template that
                    // replaces dataType.
                    ServerClient.CreateRequest("/Config/ModBus/MCGSPro/GetDataTypeByValue", dataType)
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
                        var modbusDataType = dataTypeJToken.Value<string>("Name");
                        var mcgsVariableType = dataTypeJToken.Value<string>("VariableType");
                        var registerType = dataTypeJToken.Value<string>("RegisterType");
                        dataType = dataTypeJToken.Value<string>("DataType");
                        var registerAddress = mcgsAddrOffset.ToString();
                        if (modbusDataType =="VXBT")
                        {
                            // Here dataType is used as a format string. With bit offset 5 the bit
                            // is padded to "05" and fills the {0} slot. A template with no
                            // placeholder is left unchanged.
                            dataType = string.Format(dataType, mcgsBitOffset.ToString().PadLeft(2, '0'));
                        }
                        else if(modbusDataType =="VGBK")
                        {
                            // For this type only, the register address column gets the literal
                            // suffix, so offset 10 becomes "10_80".
                            registerAddress += "_80";
                        }
                        else
                        {

                        }

                        log.Debug("调用配置模块获取MCGSProModBus读写类型");
                        JToken ioTypeJToken = null;
                        // The read/write type is looked up by its stored value. Its Name replaces
                        // ioType for both the Merge request and the CSV column.
                        ServerClient.CreateRequest("/Config/ModBus/MCGSPro/GetIOTypeByValue", ioType)
                            .Success(ioTypeObject =>
                            {
                                log.Debug("配置模块成功获取MCGSProModBus读写类型");
                                ioTypeJToken = ioTypeObject as JToken;
                            })
                            .Error(ex =>
                            {
                                log.Error(ex, "配置模块未能成功获取MCGSProModBus读写类型");
                            }).Request();

                        if (ioTypeJToken != null)
                        {
                            ioType = ioTypeJToken.Value<string>("Name");

                            log.Debug("调用配置模块获取MCGSProModBus地址");
                            string address = null;
                            // The address text is built by the configuration module from the type
                            // names and the converted offsets. A result that is not a string, or
                            // is empty, drops the row.
                            JToken merge = new JObject();
                            merge["IOType"] = ioType;
                            merge["DataType"] = modbusDataType;
                            merge["AddrOffset"] = mcgsAddrOffset;
                            merge["BitOffset"] = mcgsBitOffset;
                            ServerClient.CreateRequest("/Config/ModBus/MCGSPro/Address/Merge", merge)
                                .Success(addressObject =>
                                {
                                    log.Debug("配置模块成功获取MCGSProModBus地址");
                                    address = addressObject as string;
                                })
                                .Error(ex =>
                                {
                                    log.Error(ex, "配置模块未能成功获取MCGSProModBus地址");
                                }).Request();

                            if (address != null && address.Length > 0)
                            {
                                var lineBuilder = new StringBuilder();
                                lineBuilder.Append(metaKey.ToString());
                                lineBuilder.Append(",");
                                lineBuilder.Append(CsvField(name));
                                lineBuilder.Append(",");
                                lineBuilder.Append(mcgsVariableType);
                                lineBuilder.Append(",");
                                lineBuilder.Append(address);
                                lineBuilder.Append(",");
                                lineBuilder.Append(ioType);
                                lineBuilder.Append(",");
                                lineBuilder.Append(registerType);
                                lineBuilder.Append(",");
                                lineBuilder.Append(dataType);
                                lineBuilder.Append(",");
                                lineBuilder.Append(registerAddress);
                                lineBuilder.Append(",");
                                // This fills three columns: an empty address offset, a collection
                                // frequency of 1 and an empty processing field. The description
                                // follows, and the row ends with a trailing comma that matches the
                                // header.
                                lineBuilder.Append(",1,,");
                                lineBuilder.Append(CsvField(description) + ",");
                                csvBuilder.AppendLine(lineBuilder.ToString());
                            }
                        }
                    }
                    // The counter advances even when a lookup fails and the row is skipped, so
                    // skipped variables leave gaps in the channel numbers.
                    metaKey++;
                }
                try
                {
                    // The file is written whenever the list was non-empty, even if every row was
                    // skipped and only the header lines remain. A write error is logged and shown,
                    // and it is not rethrown.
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

        /// <summary>
        /// Returns the field unchanged unless it holds a comma, a quote, CR or LF. A null value is
        /// returned as null, and StringBuilder.Append then writes nothing, which leaves an empty
        /// field.
        /// </summary>
        internal static string CsvField(string value)
        {
            if (value == null || value.IndexOfAny(new[] { ',', '"', '\r', '\n' }) < 0)
            {
                return value;
            }
            // Example: the input a"b,c becomes "a""b,c". Quotes are doubled and the whole field is
            // wrapped, so SplitCsvRow restores the original text.
            return "\"" + value.Replace("\"", "\"\"") + "\"";
        }
    }
}
