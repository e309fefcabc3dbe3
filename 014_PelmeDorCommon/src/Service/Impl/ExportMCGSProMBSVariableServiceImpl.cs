/*
 * Writes the MBS variables under one parent as a GB2312 comma-separated file that
 * ImportMCGSProMBSVariableServiceImpl reads back. ExportVariableList first fetches the parent's
 * protocol to pick RTU or TCP for the header, then fetches the variable list. For each variable it
 * asks the configuration module for the MCGSPro data type, the read/write type name and a merged
 * address, and it appends a row only when all three lookups give a result. Each lookup stores its
 * reply in a local variable through the Success callback, and that local is read right after
 * Request() returns.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using System;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "ExportMCGSProMBSVariableService", Type = typeof(IExportMCGSProMBSVariableService))]
    public class ExportMCGSProMBSVariableServiceImpl : IExportMCGSProMBSVariableService
    {
        /// <summary>
        /// 服务器客户端
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 导出变量列表
        /// </summary>
        /// <param name="param">文件路径、父级编号</param>
        public void ExportVariableList(JToken param)
        {
            // ParentId is the key for both database requests, and FilePath is used only by the
            // final write.
            log.Debug("导出MCGSProMBS变量列表...");
            //文件路径
            string filePath = param.Value<string>("FilePath");
            //父级编号
            string parentId = param.Value<string>("ParentId");

            //调用数据库模块获取协议
            log.Debug("调用数据库模块获取MBS协议");
            // The reply is captured through the closure. If the Error callback runs, or the reply
            // is not a JToken, protocolJToken stays null and the whole export is skipped without
            // writing a file.
            JToken protocolJToken = null;
            ServerClient.CreateRequest("/MBS/GetProtocolByParentId", parentId)
                .Success((protocolObject) =>
                {
                    log.Debug("数据库模块成功获取MBS协议");
                    protocolJToken = protocolObject as JToken;
                })
                .Error((ex) =>
                {
                    log.Error(ex, "数据库模块未能成功获取MBS协议");
                })
                .Request();
            if (protocolJToken != null)
            {
                //协议
                string protocol = protocolJToken.Value<string>("Protocol");
                // Only the exact string "MODBUS_RTU" selects RTU. Any other value, including a
                // missing Protocol, selects TCP. The choice affects only the driver component name
                // line of the header.
                if (protocol == "MODBUS_RTU")
                {
                    protocol = "RTU";
                }
                else
                {
                    protocol = "TCP";
                }

                //调用数据库模块获取变量列表
                log.Debug("调用数据库模块获取MBS变量列表");
                JArray variableJArray = null;
                // The variable list is fetched with the same parent id, and the reply must be a
                // JArray; otherwise variableJArray stays null.
                ServerClient.CreateRequest("/MBS/GetVariableList", parentId)
                    .Success((variableListObject) =>
                    {
                        log.Debug("数据库模块成功获取MBS变量列表");
                        variableJArray = variableListObject as JArray;
                    })
                    .Error((ex) =>
                    {
                        log.Error(ex, "数据库模块未能成功获取MBS变量列表");
                    })
                    .Request();
                // A failed or empty list leaves any existing file at FilePath untouched. Otherwise
                // four preamble lines and the column header are written, five lines in all, which
                // is why the importer starts reading rows at index 5.
                if (variableJArray != null && variableJArray.Count > 0)
                {
                    //文本缓冲
                    System.Text.StringBuilder builder = new StringBuilder();
                    //添加变量设备名
                    builder.AppendLine("组态设备名称:设备1,,,,,,,,,,,");
                    //添加驱动库文件路径
                    builder.AppendLine("驱动库文件路径:d:\\mcgspro\\program\\drivers\\plc\\凯远\\ky-modbus-rtu\\kymodbusrtu.ui,,,,,,,,,,,");
                    //添加驱动构件名称
                    builder.AppendLine($"驱动构件名称:凯远PLC_Modbus{ protocol },,,,,,,,,,,");
                    //添加驱动构件版本
                    builder.AppendLine("驱动构件版本:8.007,,,,,,,,,,,");
                    //添加表头列
                    builder.AppendLine("通道号,变量名,变量类型,通道名称,读写类型,寄存器名称,数据类型,寄存器地址,地址偏移,通道采集频次,通道处理,描述,");
                    //通道号
                    int channelNumber = 0;
                    foreach (JToken jToken in variableJArray)
                    {
                        //变量名
                        string variableName = jToken.Value<string>("Name");
                        //数据类型
                        string dataType = jToken.Value<string>("DataType");
                        //读写类型
                        string ioType = jToken.Value<string>("IOType");
                        //地址偏移
                        int addrOffset = jToken.Value<int>("AddrOffset");
                        //位偏移
                        int bitOffset = jToken.Value<int>("BitOffset");
                        //描述
                        string description = jToken.Value<string>("Description");

                        //调用配置模块获取MCGSProMBS数据类型
                        log.Debug("调用配置模块获取MCGSProMBS数据类型");
                        JToken dataTypeJToken = null;
                        // The variable's stored DataType value is sent as the key. The reply
                        // supplies the MCGSPro type Name, VariableType and RegisterType, plus a
                        // DataType text that replaces the stored one in the row. If the lookup
                        // fails, the variable gets no row.
                        ServerClient.CreateRequest("/Config/MBS/MCGSPro/GetDataTypeByValue", dataType)
                            .Success((dataTypeObject) =>
                            {
                                log.Debug("配置模块成功获取MCGSProMBS数据类型");
                                dataTypeJToken = dataTypeObject as JToken;
                            })
                            .Error((ex) =>
                            {
                                log.Error(ex, "配置模块未能成功获取MCGSProMBS数据类型");
                            })
                            .Request();
                        if (dataTypeJToken != null)
                        {
                            //数据类型名称
                            string dataTypeName = dataTypeJToken.Value<string>("Name");
                            //变量类型
                            string variableType = dataTypeJToken.Value<string>("VariableType");
                            //寄存器类型
                            string registerType = dataTypeJToken.Value<string>("RegisterType");
                            //数据类型
                            dataType = dataTypeJToken.Value<string>("DataType");
                            //地址偏移文本
                            string effectiveAddrOffset = addrOffset.ToString();
                            // Two type names change the row. For "VXBT", the returned DataType
                            // text is used as a format string and filled with the bit offset
                            // padded to two digits, so bit 5 gives "05" and bit 12 gives "12". For
                            // "VGBK", "_80" is appended to the offset text, so offset 10 becomes
                            // "10_80". Other types keep both values as returned.
                            if (dataTypeName == "VXBT")
                            {
                                //替换bit变量和bit数组的通道offset
                                dataType = string.Format(dataType, bitOffset.ToString().PadLeft(2, '0'));
                            }
                            else if (dataTypeName == "VGBK")
                            {
                                //替换bit变量数组的偏移
                                effectiveAddrOffset += "_80";
                            }
                            else
                            {

                            }

                            //调用配置模块获取MCGSProMBS读写类型
                            log.Debug("调用配置模块获取MCGSProMBS读写类型");
                            JToken ioTypeJToken = null;
                            // The stored IOType value is the lookup key. The returned Name
                            // replaces ioType and is used both in the address merge and in the
                            // row.
                            ServerClient.CreateRequest("/Config/MBS/MCGSPro/GetIOTypeByValue", ioType)
                                .Success((ioTypeObject) =>
                                {
                                    log.Debug("配置模块成功获取MCGSProMBS读写类型");
                                    ioTypeJToken = ioTypeObject as JToken;
                                })
                                .Error((ex) =>
                                {
                                    log.Error(ex, "配置模块未能成功获取MCGSProMBS读写类型");
                                })
                                .Request();
                            if (ioTypeJToken != null)
                            {
                                //读写类型名称
                                ioType = ioTypeJToken.Value<string>("Name");

                                //调用配置模块合并MCGSProMBS地址
                                log.Debug("调用配置模块获取MCGSProMBS地址");
                                string address = null;
                                // The merge request carries the MCGSPro type name and read/write
                                // name rather than the stored values, along with the raw address
                                // and bit offsets. A null, empty or non-string reply leaves the
                                // variable out.
                                JToken addressJToken = new JObject();
                                addressJToken["IOType"] = ioType;
                                addressJToken["DataType"] = dataTypeName;
                                addressJToken["AddrOffset"] = addrOffset;
                                addressJToken["BitOffset"] = bitOffset;
                                ServerClient.CreateRequest("/Config/MBS/MCGSPro/Address/Merge", addressJToken)
                                    .Success((addressObject) =>
                                    {
                                        log.Debug("配置模块成功获取MCGSProMBS地址");
                                        address = addressObject as string;
                                    })
                                    .Error((ex) =>
                                    {
                                        log.Error(ex, "配置模块未能成功获取MCGSProMBS地址");
                                    })
                                    .Request();
                                if (address != null && address.Length > 0)
                                {
                                    //添加变量
                                    StringBuilder buffer = new StringBuilder();
                                    // The row has thirteen comma-separated fields, in this order:
                                    // channel, name, variable type, address, read/write name,
                                    // register type, data type, offset text, empty, "1", empty,
                                    // description, and a trailing empty field. The importer reads
                                    // the name at index 1, the address at index 3 and the
                                    // description at index 11.
                                    buffer.Append(channelNumber.ToString());
                                    buffer.Append(",");
                                    buffer.Append(CsvField(variableName));
                                    buffer.Append(",");
                                    buffer.Append(variableType);
                                    buffer.Append(",");
                                    buffer.Append(address);
                                    buffer.Append(",");
                                    buffer.Append(ioType);
                                    buffer.Append(",");
                                    buffer.Append(registerType);
                                    buffer.Append(",");
                                    buffer.Append(dataType);
                                    buffer.Append(",");
                                    buffer.Append(effectiveAddrOffset);
                                    buffer.Append(",,1,,");
                                    // A name or description with a comma is quoted, as the importer reads it.
                                    buffer.Append(CsvField(description) + ",");
                                    builder.AppendLine(buffer.ToString());
                                }
                            }
                        }

                        // The counter advances for every variable in the list, whether or not a
                        // row was written, so a skipped variable leaves a gap in the channel
                        // numbers.
                        channelNumber++;
                    }

                    // WriteAllText creates or overwrites the file in one call, using the GB2312
                    // encoding the importer reads with. A failure such as a bad path is logged and
                    // shown in a message box rather than thrown, and completion is still logged.
                    try
                    {
                        //保存到文件
                        File.WriteAllText(filePath, builder.ToString(), Encoding.GetEncoding("gb2312"));
                    }
                    catch (Exception ex)
                    {
                        log.Error(ex, "文件保存失败");
                        MessageBox.Show(ex.Message, "错误", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
            }
            log.Debug("导出完成");
        }

        /// <summary>
        /// Returns the value unchanged when it is null or contains no comma, double quote, CR or
        /// LF. Otherwise it wraps the value in double quotes and doubles every inner quote, so
        /// a,"b" becomes "a,""b""". The importer's SplitCsvRow reverses this.
        /// </summary>
        internal static string CsvField(string value)
        {
            if (value == null || value.IndexOfAny(new[] { ',', '"', '\r', '\n' }) < 0)
            {
                return value;
            }
            return "\"" + value.Replace("\"", "\"\"") + "\"";
        }
    }
}
