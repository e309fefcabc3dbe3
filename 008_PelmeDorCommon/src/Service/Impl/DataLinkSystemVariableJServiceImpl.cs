using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;

namespace PelmeDor.Common.Service.Impl {
    /// <summary>
    /// 数据链接层系统变量j服务实现
    /// </summary>
    [AppService(
        Name = "DataLinkSystemVariableJService",
        Type = typeof(IDataLinkSystemVariableJService)
    )]
    public class DataLinkSystemVariableJServiceImpl : IDataLinkSystemVariableJService {

        /// <summary>
        /// 数据链接层系统变量h服务
        /// </summary>
        [AppResource("DataLinkSystemVariableHService")]
        public IDataLinkSystemVariableHService VariableHService;

        /// <summary>
        /// 数据链接层系统变量i服务
        /// </summary>
        [AppResource("DataLinkSystemVariableIService")]
        public IDataLinkSystemVariableIService VariableIService;


        /// <summary>
        /// 添加变量
        /// </summary>
        /// <param name="addVariableParam">添加变量参数</param>
        /// <param name="variableJToken">变量JToken</param>
        /// <returns>变量Id</returns>
        public string AddVariable(
            JToken addVariableParam,
            JToken variableJToken
        ) {
            // Returns whatever Id the H service returns, which may be null.
            return VariableHService.AddVariable(addVariableParam, variableJToken);
        }

        /// <summary>
        /// 根据变量Name删除变量
        /// </summary>
        /// <param name="param">变量ParentId、Name和DataId</param>
        public void DeleteVariableByName(JToken param) {
            VariableIService.DeleteVariableByName(param);
        }

    }
}
