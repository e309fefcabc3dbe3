/*
 * Forwards a variable update straight to VariableService, with no transaction, logging or
 * parameter checks of its own. The request is passed through unchanged.
 */
using System;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.Entity;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.DataBase;

namespace PelmeDor.Common.Service.Impl
{
    /// <summary>
    /// PLC变量观察组件业务逻辑模块
    /// </summary>
    [AppService(Name = "PLCVariableObserverBusinessService", Type = typeof(IPLCVariableObserverBusinessService))]
    public class PLCVariableObserverBusinessServiceImpl : IPLCVariableObserverBusinessService 
    {

        /// <summary>
        /// The data-link service that performs the update; it is this class's only dependency.
        /// </summary>
        [AppResource("DataLinkPLCVariableObserverService")]
        public IDataLinkPLCVariableObserverService VariableService;
        /// <summary>
        /// 修改PLC变量
        /// </summary>
        /// <param name="param">{VariableId: 变量ID, Name: 变量名称, OPC: 是否向OPC发布, Description: 描述}</param>
        public void UpdateVariable(JToken param)
        {
            VariableService.UpdateVariable(param);
        }
    }
}
