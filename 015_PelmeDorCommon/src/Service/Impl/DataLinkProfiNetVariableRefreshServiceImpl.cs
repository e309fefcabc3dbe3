/*
 * Renames the PROFINET variables under a parent from the parent's name and description plus each
 * variable's I/O type and order number. UpdateVariableList fetches the variables for ParentId and
 * calls UpdateVariable for each one, passing the same parameter. UpdateVariable builds the new
 * name and description and sends them to the variable update endpoint. When the data type is not
 * UNKNOWN, it also sends them to the project global variable helper, keyed by the variable Id. A
 * variable with an unrecognised I/O type is skipped with an error log.
 */
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System.Text;

namespace PelmeDor.Common.Service.Impl
{
    /// <summary>  
    /// PROFINET的变量数据链接刷新服务
    /// </summary>  
    [AppService(Name = "DataLinkProfiNetVariableRefreshService", Type = typeof(IDataLinkProfiNetVariableRefreshService))]
    public class DataLinkProfiNetVariableRefreshServiceImpl : IDataLinkProfiNetVariableRefreshService
    {
        /// <summary>
        /// 日志对象
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// 服务端客户端对象
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;
        /// <summary>
        /// PROFINET变量的刷新修改项目全局变量辅助对象
        /// </summary>
        [AppResource("ProfiNetVariableCALVOMEXRefreshHelper")]
        public IProfiNetVariableCALVOMEXRefreshHelper CALVOMEXHelper;

        /// <summary>
        /// 修改PROFINET变量列表
        /// </summary>
        /// <param name="param">参数</param>
        public void UpdateVariableList(JToken param)
        {
            log.Debug("修改PROFINET变量列表...");

            // 获取父级ID
            string parentId = param.Value<string>("ParentId");
            // 调用数据库模块获取PROFINET变量列表
            log.Debug("调用数据库模块获取PROFINET变量列表");
            JArray variableJArray = null;
            // Only the ParentId string is sent to the list endpoint.
            ServerClient.CreateRequest("/ProfiNet/GetVariableList", parentId)
                .Success((variableListObject) =>
                {
                    log.Debug("数据库模块成功获取PROFINET变量列表");
                    // A reply that is not a JArray leaves the list null and ends the refresh like
                    // a failed request.
                    variableJArray = variableListObject as JArray;
                }).Error((ex) =>
                {
                    log.Error(ex, "数据库模块未能成功获取PROFINET变量列表");
                }).Request();
            // 未能获取PROFINET变量列表的情况
            if (variableJArray == null)
            {
                log.Debug("修改完成");
                return;
            }

            // 如果PROFINET变量列表为空的情况
            if (variableJArray.Count < 1)
            {
                log.Debug("修改完成");
                return;
            }

            // 遍历PROFINET变量列表
            foreach (JToken variableJToken in variableJArray)
            {
                // Each variable is handled on its own, so one that is skipped or fails to update
                // does not stop the loop.
                UpdateVariable(param, variableJToken);
            }

            log.Debug("修改完成");
        }

        /// <summary>
        /// 修改PROFINET变量
        /// </summary>
        /// <param name="refreshVariableParam">变量刷新参数</param>
        /// <param name="variableJToken">修改变量所需的信息</param>
        public void UpdateVariable(JToken refreshVariableParam, JToken variableJToken)
        {
            log.Debug("修改PROFINET变量...");

            // 获取变量刷新参数的父级ID
            string parentId = refreshVariableParam.Value<string>("ParentId");
            // 获取变量刷新参数的子级名称
            string name = refreshVariableParam.Value<string>("Name");
            // 获取变量刷新参数的子级描述
            string description = refreshVariableParam.Value<string>("Description");
            // 获取PROFINET变量的ID
            string id = variableJToken.Value<string>("Id");
            // 获取PROFINET变量的数据类型
            string dataType = variableJToken.Value<string>("DataType");
            // 获取PROFINET变量的读写类型
            string ioType = variableJToken.Value<string>("IOType");
            // 获取PROFINET变量的序号
            int orderNumber = variableJToken.Value<int>("OrderNumber");

            // The prefix and the word are chosen together from IOType, which is compared as a
            // string against the constants of ProfiNetVariableIOTypeEnum.
            string ioPrefix = null;
            string ioName = null;
            // 输入变量
            if (ioType == ProfiNetVariableIOTypeEnum.Input)
            {
                ioPrefix = "I";
                ioName = "Input";
            }
            // 输出变量
            else if (ioType == ProfiNetVariableIOTypeEnum.Output)
            {
                ioPrefix = "Q";
                ioName = "Output";
            }
            // 无法识别的读写类型
            else
            {
                // Any other IOType, including a missing one, stops here before any request is
                // sent.
                log.Error("无法识别的读写类型：{0}", ioType);
                log.Debug("修改完成");
                return;
            }

            // 获取修改后的名称
            StringBuilder nameBuilder = new StringBuilder(name);
            // Example: Name "Dev1_M03", Input and order 5 give "Dev1_M03_CHI05". Output with order
            // 12 gives "Dev1_M03_CHQ12", and order 123 stays three digits.
            nameBuilder.Append("_CH");
            nameBuilder.Append(ioPrefix);
            nameBuilder.Append(orderNumber.ToString().PadLeft(2, '0'));
            name = nameBuilder.ToString();

            // 获取修改后的描述
            StringBuilder descriptionBuilder = new StringBuilder(description);
            // Example: Description "Pump", Input and order 5 give "Pump Input Variable(5)". The
            // description keeps the unpadded number.
            descriptionBuilder.Append(" ");
            descriptionBuilder.Append(ioName);
            descriptionBuilder.Append(" Variable(");
            descriptionBuilder.Append(orderNumber.ToString());
            descriptionBuilder.Append(")");
            description = descriptionBuilder.ToString();

            // 调用数据库模块修改PROFINET变量
            log.Debug("调用数据库模块修改PROFINET变量");
            JToken refreshVariableJToken = new JObject();
            refreshVariableJToken["VariableId"] = id;
            refreshVariableJToken["Name"] = name;
            refreshVariableJToken["Description"] = description;
            // A failure is only logged, and the global variable step below still runs with the new
            // name.
            ServerClient.CreateRequest("/Refresh/ProfiNet/UpdateVariable", refreshVariableJToken)
                .Success((_) =>
                {
                    log.Debug("数据库模块成功修改PROFINET变量");
                }).Error((ex) =>
                {
                    log.Error(ex, "数据库模块未能成功修改PROFINET变量");
                }).Request();

            // 数据类型已知时修改变量的全局变量
            if (dataType != "UNKNOWN")
            {
                // A missing DataType is read as null, which is not equal to "UNKNOWN", so such a
                // variable also gets the global variable update.
                log.Debug("修改变量的全局变量");
                JToken updateCALVOMEXParam = new JObject();
                // The helper receives the variable Id as DataId, together with the name and
                // description already built above.
                updateCALVOMEXParam["DataId"] = id;
                updateCALVOMEXParam["Name"] = name;
                updateCALVOMEXParam["Description"] = description;
                CALVOMEXHelper.UpdateVariable(updateCALVOMEXParam);
            }

            log.Debug("修改完成");
        }
    }
}
