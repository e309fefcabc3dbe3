/*
 * Writes the MBS variables under one parent as a GB2312 comma-separated file, with Modbus register
 * addresses computed locally. The variable list comes from the database module. For each variable,
 * the register area and address are derived from DataType, AddrOffset and BitOffset, and only the
 * read/write type name is looked up in the configuration module. Rows are built field by field,
 * and text fields are quoted through the MCGSPro exporter's CsvField.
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
    [AppService(Name = "ExportModbusMBSVariableService", Type = typeof(IExportModbusMBSVariableService))]
    public class ExportModbusMBSVariableServiceImpl : IExportModbusMBSVariableService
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
            log.Debug("导出ModbusMBS变量列表...");
            //文件路径
            string filePath = param.Value<string>("FilePath");
            //父级编号
            string parentId = param.Value<string>("ParentId");

            //调用数据库模块获取变量列表
            log.Debug("调用数据库模块获取MBS变量列表");
            // The reply must be a JArray. A failed request or an empty list skips the write, so no
            // file is created or overwritten.
            JArray variableJArray = null;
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
            if (variableJArray != null && variableJArray.Count > 0)
            {
                //文本缓冲
                System.Text.StringBuilder builder = new StringBuilder();
                //添加表头列
                builder.AppendLine("通道号,名称,寄存器类型,读写类型,数据类型,寄存器地址,OPC,描述,");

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
                    //OPC
                    string opc = jToken.Value<bool>("OPC") ? "1" : "0";
                    //描述
                    string description = jToken.Value<string>("Description");

                    //数据类型无效则略过
                    if (string.IsNullOrEmpty(dataType))
                    {
                        // A variable with a null or empty DataType gets no row and does not use up
                        // a channel number.
                        continue;
                    }

                    //计算寄存器地址
                    //寄存器类型
                    string registerType = "";
                    //寄存器地址
                    int address = 0;
                    // BOOL variables are addressed bit by bit in the coil area: addrOffset 3 and
                    // bitOffset 5 give 3 * 8 + 5 + 48000 = 48029. Every other type goes to the
                    // holding area, with the offset halved by integer division and bitOffset
                    // ignored, so addrOffset 7 gives 7 / 2 + 6000 = 6003.
                    if (dataType == "BOOL")
                    {
                        registerType = "[0区]线圈寄存器";
                        address = addrOffset * 8 + bitOffset + 48000;
                    }
                    else
                    {
                        registerType = "[4区]保持寄存器";
                        address = (addrOffset / 2) + 6000;
                    }

                    //调用配置模块获取MBS读写类型
                    log.Debug("调用配置模块获取MBS读写类型");
                    JToken ioTypeJToken = null;
                    // This lookup uses the generic "/Config/MBS/GetIOTypeByValue" path rather than
                    // the MCGSPro one. If no JToken comes back, the variable is left out.
                    ServerClient.CreateRequest("/Config/MBS/GetIOTypeByValue", ioType)
                        .Success((ioTypeObject) =>
                        {
                            log.Debug("数据库模块成功获取MBS读写类型");
                            ioTypeJToken = ioTypeObject as JToken;
                        })
                        .Error((ex) =>
                        {
                            log.Error(ex, "数据库模块未能成功获取MBS读写类型");
                        })
                        .Request();
                    if (ioTypeJToken != null)
                    {
                        //读写类型名称
                        string ioTypeName = ioTypeJToken.Value<string>("Name");

                        //添加变量
                        StringBuilder buffer = new StringBuilder();
                        // The row holds, in order: channel, name, register area, read/write name,
                        // data type, numeric address, the OPC flag as 1 or 0, the description, and
                        // a trailing empty field.
                        buffer.Append(channelNumber.ToString());
                        buffer.Append(",");
                        buffer.Append(ExportMCGSProMBSVariableServiceImpl.CsvField(variableName));
                        buffer.Append(",");
                        buffer.Append(registerType);
                        buffer.Append(",");
                        buffer.Append(ioTypeName);
                        buffer.Append(",");
                        buffer.Append(dataType);
                        buffer.Append(",");
                        buffer.Append(address);
                        buffer.Append(",");
                        buffer.Append(opc);
                        buffer.Append(",");
                        // A name or description with a comma is quoted.
                        buffer.Append(ExportMCGSProMBSVariableServiceImpl.CsvField(description) + ",");
                        builder.AppendLine(buffer.ToString());

                        // The counter advances only inside this branch, so channel numbers stay
                        // consecutive across written rows even when variables are skipped.
                        channelNumber++;
                    }
                }

                // The save is handled as in the MCGSPro export: the file is overwritten in GB2312,
                // and a failure is logged and shown in a message box instead of being thrown.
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
            log.Debug("导出完成");
        }
    }
}
