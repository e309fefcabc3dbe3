/*
 * Reads an MCGSPro variable file, in the layout ExportMCGSProMBSVariableServiceImpl writes, back
 * into a JArray of MBS variable objects. ImportVariableList reads every line as GB2312, skips the
 * first five, and splits each row with SplitCsvRow. For each row that has a name and a channel
 * name, it asks the configuration module to resolve the channel text into read/write type, data
 * type name and offsets, then maps that type name back to its stored value. A row is added only
 * when both lookups succeed.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using System;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "ImportMCGSProMBSVariableService", Type = typeof(IImportMCGSProMBSVariableService))]
    public class ImportMCGSProMBSVariableServiceImpl : IImportMCGSProMBSVariableService
    {
        /// <summary>
        /// 服务器客户端
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 导入变量列表
        /// </summary>
        /// <param name="param">文件路径</param>
        /// <returns>MBS变量列表</returns>
        public JArray ImportVariableList(JToken param)
        {
            log.Debug("导入MCGSProMBS变量列表...");
            JArray result = null;
            //文件路径
            string filePath = param.Value<string>("FilePath");
            // A missing or empty FilePath, or a path that does not exist, skips all reading and
            // leads to a null return without any message.
            if (filePath != null && filePath.Length > 0)
            {
                if (File.Exists(filePath))
                {
                    //读取文件
                    string[] lines = null;
                    // A read failure is logged and shown in a message box. lines then stays null,
                    // and the method returns null.
                    try
                    {
                        lines = File.ReadAllLines(filePath, Encoding.GetEncoding("gb2312"));
                    }
                    catch (Exception ex)
                    {
                        log.Error(ex, "文件读取失败");
                        MessageBox.Show(ex.Message, "错误", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    if (lines != null && lines.Length > 0)
                    {
                        result = new JArray();
                        int rowCount = lines.Length;
                        // Rows start at index 5 because the exporter writes four preamble lines
                        // and a column header before the first variable. A file with five or fewer
                        // lines yields no variables.
                        for (int i = 5; i < rowCount; i++)
                        {
                            string line = lines[i];
                            if (line != null && line.Length > 0)
                            {
                                string[] items = SplitCsvRow(line);
                                if (items != null && items.Length > 0)
                                {
                                    int itemCount = items.Length;
                                    // At least nine fields are required. An exported row has
                                    // thirteen, the last being the empty field after the trailing
                                    // comma.
                                    if (itemCount > 8)
                                    {
                                        //变量名
                                        string variableName = items[1];
                                        //通道名称
                                        string channelName = items[3];
                                        //描述
                                        string description = "";
                                        // A row with nine to eleven fields has no index 11. The
                                        // IndexOutOfRangeException is caught, and description
                                        // stays empty.
                                        try
                                        {
                                            description = items[11];
                                        }
                                        catch
                                        {
                                            log.Debug(variableName + "没有描述列");
                                        }
                                        // A row without a variable name, or without a channel name
                                        // at index 3 (where the exporter writes the merged
                                        // address), is skipped. Columns other than 1, 3 and 11 are
                                        // not read.
                                        if (variableName != null && variableName.Length > 0)
                                        {
                                            if (channelName != null && channelName.Length > 0)
                                            {
                                                //调用配置模块解析MCGSProMBS变量的地址
                                                log.Debug("调用配置模块获取MCGSProMBS变量的地址");
                                                JToken addressJToken = null;
                                                // The channel text is resolved into IOType,
                                                // DataType, AddrOffset and BitOffset. If no JToken
                                                // comes back, the row is dropped.
                                                ServerClient.CreateRequest("/Config/MBS/MCGSPro/Address/Resolve", channelName)
                                                    .Success((addressObject) =>
                                                    {
                                                        log.Debug("配置模块成功获取MCGSProMBS变量的地址");
                                                        addressJToken = addressObject as JToken;
                                                    })
                                                    .Error((ex) =>
                                                    {
                                                        log.Error(ex, "配置模块未能成功获取MCGSProMBS变量的地址");
                                                    }).Request();
                                                if (addressJToken != null)
                                                {
                                                    //读写类型名称
                                                    string ioType = addressJToken.Value<string>("IOType");
                                                    //数据类型名称
                                                    string dataTypeName = addressJToken.Value<string>("DataType");
                                                    //地址偏移
                                                    int addrOffset = addressJToken.Value<int>("AddrOffset");
                                                    //位偏移
                                                    int bitOffset = addressJToken.Value<int>("BitOffset");
                                                    //调用配置模块获取MCGSProMBS数据类型
                                                    log.Debug("调用配置模块获取MCGSProMBS数据类型");
                                                    JToken dataTypeJToken = null;
                                                    // The resolved DataType is a type name.
                                                    // GetDataTypeByName returns the matching entry, and
                                                    // its Value, the stored form, replaces dataTypeName.
                                                    // The exporter, by contrast, looks types up by
                                                    // value.
                                                    ServerClient.CreateRequest("/Config/MBS/MCGSPro/GetDataTypeByName", dataTypeName)
                                                        .Success((dataTypeObject) =>
                                                        {
                                                            log.Debug("配置模块成功获取MCGSProMBS数据类型");
                                                            dataTypeJToken = dataTypeObject as JToken;
                                                        })
                                                        .Error((ex) =>
                                                        {
                                                            log.Error(ex, "配置模块未能成功获取MCGSProMBS数据类型");
                                                        }).Request();
                                                    if (dataTypeJToken != null)
                                                    {
                                                        //数据类型
                                                        dataTypeName = dataTypeJToken.Value<string>("Value");

                                                        //变量
                                                        JToken variableJToken = new JObject();
                                                        // The variable takes the name and description from
                                                        // the file and the offsets and read/write type from
                                                        // the resolved address. OPC is set to false for
                                                        // every imported row.
                                                        variableJToken["Name"] = variableName;
                                                        variableJToken["DataType"] = dataTypeName;
                                                        variableJToken["IOType"] = ioType;
                                                        variableJToken["AddrOffset"] = addrOffset;
                                                        variableJToken["BitOffset"] = bitOffset;
                                                        variableJToken["OPC"] = false;
                                                        variableJToken["Description"] = description;
                                                        result.Add(variableJToken);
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
            }
            log.Debug("导入完成");
            // An array with no variables is returned as null, so callers see the same result for
            // an unreadable file and for a file with no usable rows.
            return (result != null && result.Count > 0) ? result : null;
        }

        /// <summary>
        /// Splits a row on the commas outside quotes; a quoted field loses its quotes and its
        /// doubled quotes, as the exporters write them.
        /// </summary>
        private static string[] SplitCsvRow(string row)
        {
            // Each match is one field. The lookbehind anchors a match at the start of the row or
            // right after a comma. The first branch takes a quoted field only if a comma or the
            // end of the row follows its closing quote; otherwise the second branch takes
            // everything up to the next comma. So the row "a,b",c, gives the fields a,b and c and
            // an empty last field.
            MatchCollection fields = Regex.Matches(row, "(?<=^|,)(?:\"(?<q>(?:[^\"]|\"\")*)\"(?=,|$)|(?<p>[^,]*))");
            string[] columns = new string[fields.Count];
            for (int i = 0; i < fields.Count; i++)
            {
                Group quoted = fields[i].Groups["q"];
                // A quoted field loses its outer quotes, and each doubled quote inside becomes
                // one. An unquoted field is kept as written, including any quotes it contains.
                columns[i] = quoted.Success ? quoted.Value.Replace("\"\"", "\"") : fields[i].Groups["p"].Value;
            }
            return columns;
        }
    }
}
