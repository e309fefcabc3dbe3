/*
 * Maps /CALVOMEX/Remote/RefreshVariableList to the remoter registered as
 * RefreshVariableListRemoter, which runs the business refresh behind a waiting form.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.CALVOMEX.Remoter;

namespace PelmeDor.Common.CALVOMEX.Remoter
{
    /// <summary>
    /// TGVM远程控制器
    /// </summary>
    [AppController("/CALVOMEX/Remote")]
    public class RefreshVariableListRemoteController
    {
        /// <summary>
        /// 刷新全局变量表远程服务
        /// </summary>
        [AppResource("RefreshVariableListRemoter")]
        public IRefreshVariableListRemoter VariableRemoter;
        /// <summary>
        /// 刷新全局变量表
        /// </summary>
        [AppUri("RefreshVariableList")]
        public void RefreshVariableList()
        {
            // Takes no input and returns nothing; the remoter only logs the outcome.
            VariableRemoter.RefreshVariableList();
        }
    }
}
