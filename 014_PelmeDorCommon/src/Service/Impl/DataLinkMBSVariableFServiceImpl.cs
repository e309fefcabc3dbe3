/*
 * Deletes a set of MBS variables with a single request to "/MBS/DeleteVariableList", passing the
 * string parameter through unchanged. Unlike the single-variable path in the B service, no GUI
 * message is shown here and no linked global variables are released. Request errors are only
 * logged.
 */
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.App.Local;

using NLog;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "DataLinkMBSVariableFService", Type = typeof(IDataLinkMBSVariableFService))]
    public class DataLinkMBSVariableFServiceImpl : IDataLinkMBSVariableFService
    {

        static Logger log = LogManager.GetCurrentClassLogger();

        //---------------------------------------------------------------------------------------

        #region <<AppResource>>

        [AppResource]
        public Mimevan.Tools.CSS.Local.IEventServerClient ServerClient;

        #endregion

        //---------------------------------------------------------------------------------------

        public void DeleteVariableList(string param)
        {
            log.Debug("删除MBS变量列表...");

            //Server调用
            {
                log.Debug("调用数据库模块删除MBS变量列表");

                // The whole string parameter is the request body. Its format is defined by the
                // receiving route and is not checked here.
                ServerClient.CreateRequest("/MBS/DeleteVariableList", param).Success((_) =>
                {
                    log.Debug("数据库模块成功删除MBS变量列表");

                }).Error((ex) =>
                {
                    log.Error(ex, "数据库模块未能成功删除MBS变量列表");

                }).Request();
            }

            log.Debug("删除完成");
        }
    }
}
