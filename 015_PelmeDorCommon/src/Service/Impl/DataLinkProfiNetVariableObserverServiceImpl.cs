/*
 * Applies an edit to a PROFINET variable, first in the global variable management (CALVOMEX)
 * module and then in the database. The caller's VariableId, Name, OPC, DefaultValue and
 * Description are copied into two request bodies. Both requests are sent in that order on every
 * call, and a failure in one is only logged and does not stop the other.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;

namespace PelmeDor.Common.Service.Impl
{

    /// <summary>
    /// PROFINET变量观察员服务实现类
    /// </summary>
    [AppService(Name = "DataLinkProfiNetVariableObserverService", Type = typeof(IDataLinkProfiNetVariableObserverService))]
    public class DataLinkProfiNetVariableObserverServiceImpl: IDataLinkProfiNetVariableObserverService
    {
        /// <summary>
        /// 日志
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// CSS客户端
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// 修改PROFINET变量
        /// </summary>
        /// <param name="param">修改PROFINET变量参数</param>
        public void UpdateVariable(JToken param)
        {
            // There is no early exit; the plain braces only scope the locals, so both requests
            // always run.
            log.Debug("修改PROFINET变量...");
            {
                //获取参数
                var variableId = param.Value<string>("VariableId");
                var name = param.Value<string>("Name");
                // A missing OPC key reads as false, and that false is sent in both requests.
                var opc = param.Value<bool>("OPC");
                var defaultValue = param.Value<string>("DefaultValue");
                var description = param.Value<string>("Description");

                //调用全局变量管理模块修改变量
                log.Debug("调用全局变量管理模块修改变量");
                JToken calvomexParam = new JObject();
                // The variable is identified in this request by its VariableId, sent under the key
                // DataId.
                calvomexParam["DataId"] = variableId;
                calvomexParam["Name"] = name;
                calvomexParam["OPC"] = opc;
                calvomexParam["DefaultValue"] = defaultValue;
                calvomexParam["Description"] = description;
                ServerClient.CreateRequest("/CALVOMEX/Observer/UpdateVariable", calvomexParam)
                    .Success(_ =>
                    {
                        log.Debug("全局变量管理模块成功修改变量");
                    })
                    .Error(ex =>
                    {
                        log.Error(ex, "全局变量管理模块未能成功修改变量");
                    })
                    .Request();

                //修改数据库中的PROFINET变量name、OPC、description
                log.Debug("调用数据库模块修改PROFINET变量");
                // Unlike the global variable request, this body leaves out DefaultValue.
                JToken dbParam = new JObject();
                dbParam["VariableId"] = variableId;
                dbParam["Name"] = name;
                dbParam["OPC"] = opc;
                dbParam["Description"] = description;
                ServerClient.CreateRequest("/Observer/ProfiNet/UpdateVariable", dbParam)
                    .Success(_ =>
                    {
                        log.Debug("数据库模块成功修改PROFINET变量");
                    })
                    .Error(ex =>
                    {
                        log.Error(ex, "数据库模块未能成功修改PROFINET变量");
                    })
                    .Request();
            }
            log.Debug("修改完成");
        }
    }
}
