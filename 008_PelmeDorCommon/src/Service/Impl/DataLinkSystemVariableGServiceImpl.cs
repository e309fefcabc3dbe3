/*
 * Puts the batch operations behind one service. Adding a list goes to the C service, which may
 * fetch the list from the hardware module. Deleting a list by ParentId goes to the F service.
 * Neither method adds checks or logging of its own.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using System;

namespace PelmeDor.Common.Service.Impl {
    /// <summary>
    /// 数据链接层系统变量G服务实现
    /// </summary>
    [AppService(
        Name = "DataLinkSystemVariableGService",
        Type = typeof(IDataLinkSystemVariableGService)
    )]
    public class DataLinkSystemVariableGServiceImpl : IDataLinkSystemVariableGService {

        /// <summary>
        /// 数据链接层系统变量C服务
        /// </summary>
        [AppResource("DataLinkSystemVariableCService")]
        public IDataLinkSystemVariableCService VariableCService;

        /// <summary>
        /// 数据链接层系统变量F服务
        /// </summary>
        [AppResource("DataLinkSystemVariableFService")]
        public IDataLinkSystemVariableFService VariableFService;


        /// <summary>
        /// 添加变量列表
        /// </summary>
        /// <param name="addVariableListParam">添加变量列表参数</param>
        /// <param name="variableJArray">变量JArray</param>
        public void AddVariableList(
            JToken addVariableListParam,
            JArray variableJArray
        ) {
            // A null or empty array is passed on unchanged, and the C service then fetches the
            // list itself.
            VariableCService.AddVariableList(addVariableListParam, variableJArray);
        }

        /// <summary>
        /// 删除变量列表
        /// </summary>
        /// <param name="param">变量组ParentId</param>
        public void DeleteVariableList(string param) {
            VariableFService.DeleteVariableList(param);
        }

    }
}
