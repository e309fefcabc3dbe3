/*
 * Implements the business refresh service by forwarding each of its three calls unchanged to the
 * transport service registered as TransportCALVOMEXGlobalVariable4Service. It keeps no state and
 * checks nothing itself, so parameter validation, the bus requests and all error logging happen in
 * the transport layer.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using PelmeDor.Common.CALVOMEX.Service;

namespace PelmeDor.Common.CALVOMEX.Service.Impl
{
    /// <summary>
    /// 全局变量业务服务实现
    /// </summary>
    [AppService(Name = "CALVOMEXGlobalVariable4BusinessService", Type = typeof(ITGVMGlobalVariable4BusinessService))]
    public class CALVOMEXGlobalVariable4BusinessServiceImpl : ITGVMGlobalVariable4BusinessService
    {
        #region 作业

        /// <summary>
        /// 全局变量传输服务
        /// </summary>
        [AppResource("TransportCALVOMEXGlobalVariable4Service")]
        public ITransportCALVOMEXGlobalVariable4Service VariableService;

        #endregion
        #region 操作

        /// <summary>
        /// 刷新全局变量表
        /// </summary>
        public void RefreshVariableList()
        {
            VariableService.RefreshVariableList();
        }

        /// <summary>
        /// 根据数据ID刷新全局变量表
        /// </summary>
        /// <param name="param">参数</param>
        public void RefreshVariableListByGroupId(string param)
        {
            // A null or empty DataId is logged as an error by the transport service, which then
            // refreshes nothing.
            VariableService.RefreshVariableListByGroupId(param);
        }

        /// <summary>
        /// 根据数据ID列表刷新全局变量表
        /// </summary>
        /// <param name="param">参数</param>
        public void RefreshVariableListByGroupIdList(JArray param)
        {
            // A null or empty array makes the transport service return before it sends any
            // request.
            VariableService.RefreshVariableListByGroupIdList(param);
        }

        #endregion
    }
}
