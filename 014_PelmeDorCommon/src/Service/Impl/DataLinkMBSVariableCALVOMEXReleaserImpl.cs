/*
 * Removes the global variable tied to a stored MBS variable by sending that variable's id to
 * "/CALVOMEX/DeleteVariableByDataId". The B service calls this before it deletes the database row.
 * Request errors are only logged, so the caller cannot tell whether anything was removed.
 */
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.App.Local;

using NLog;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "DataLinkMBSVariableCALVOMEXReleaser", Type = typeof(IDataLinkMBSVariableCALVOMEXReleaser))]
    public class DataLinkMBSVariableCALVOMEXReleaserImpl : IDataLinkMBSVariableCALVOMEXReleaser
    {

        static Logger log = LogManager.GetCurrentClassLogger();

        //---------------------------------------------------------------------------------------

        #region <<AppResource>>

        [AppResource]
        public Mimevan.Tools.CSS.Local.IEventServerClient ServerClient;

        #endregion

        //---------------------------------------------------------------------------------------

        public void DeleteVariableByDataId(string param)
        {
            log.Debug("删除MBS变量的全局变量...");

            log.Debug("调用全局变量模块删除MBS变量的全局变量");

            // The argument is the stored variable's id, which is the same value the A service
            // wrote into DataId when it registered the global variable.
            ServerClient.CreateRequest("/CALVOMEX/DeleteVariableByDataId", param).Success((_) =>
            {
                log.Debug("全局变量模块成功删除MBS变量的全局变量");

            }).Error((ex) =>
            {
                log.Error(ex, "全局变量模块未能成功删除MBS变量的全局变量");

            }).Request();

            log.Debug("删除完成");
        }
    }
}
