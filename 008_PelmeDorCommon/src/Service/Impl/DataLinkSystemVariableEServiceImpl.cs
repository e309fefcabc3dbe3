/*
 * Deletes a system variable together with its references. The reference B service first clears the
 * references held under the variable's Id. The D service then removes the global variable and the
 * database record.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;

namespace PelmeDor.Common.Service.Impl {
    /// <summary>
    /// 数据链接层系统变量E服务实现
    /// </summary>
    [AppService(
        Name = "DataLinkSystemVariableEService",
        Type = typeof(IDataLinkSystemVariableEService)
    )]
    public class DataLinkSystemVariableEServiceImpl : IDataLinkSystemVariableEService {
        /// <summary>
        /// 日志
        /// </summary>
        static private Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 数据链接层系统变量D服务
        /// </summary>
        [AppResource("DataLinkSystemVariableDService")]
        public IDataLinkSystemVariableDService VariableSerivce;

        /// <summary>
        /// 数据链接层系统变量引用B服务
        /// </summary>
        [AppResource("DataLinkSystemVariableReferenceBService")]
        public IDataLinkSystemVariableReferenceBService ReferenceSerivce;


        /// <summary>
        /// 删除变量
        /// </summary>
        /// <param name="param">变量JToken</param>
        public void DeleteVariable(JToken param) {
            log.Debug("删除系统变量...");

            string variableId = param.Value<string>("Id");


            // References are cleared first, while the variable they point to still exists.
            ReferenceSerivce.DeleteReferenceList(variableId);
            // The whole token is passed on because the D service reads its "Id" field itself.
            VariableSerivce.DeleteVariable(param);

            log.Debug("删除完成");
        }

    }
}
