/*
 * Deletes one MBS variable when given only its id. It fetches the stored variable from
 * "/MBS/GetVariable" and hands the full record to the B service, which needs the record's Name for
 * the GUI message and its Id for both deletes. If the fetch fails or returns no JToken, nothing is
 * deleted and the error is only logged.
 */
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.App.Local;

using NLog;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "DataLinkMBSVariableDService", Type = typeof(IDataLinkMBSVariableDService))]
    public class DataLinkMBSVariableDServiceImpl : IDataLinkMBSVariableDService
    {

        static Logger log = LogManager.GetCurrentClassLogger();

        //---------------------------------------------------------------------------------------

        #region <<AppResource>>

        [AppResource]
        public Mimevan.Tools.CSS.Local.IEventServerClient ServerClient;

        [AppResource("DataLinkMBSVariableBService")]
        public IDataLinkMBSVariableBService VariableService;

        #endregion

        //---------------------------------------------------------------------------------------

        public void DeleteVariable(string param)
        {
            log.Debug("删除MBS变量...");

            {
                log.Debug("调用数据库模块获取需要删除的MBS变量");
                JToken variableJToken = null;

                ServerClient.CreateRequest("/MBS/GetVariable", param).Success((variableObject) =>
                {
                    log.Debug("数据库模块成功获取需要删除的MBS变量");
                    variableJToken = variableObject as JToken;

                }).Error((ex) =>
                {
                    log.Error(ex, "数据库模块未能成功获取需要删除的MBS变量");

                }).Request();

                // The B service is never called with a null token, so an id that cannot be fetched
                // removes neither the database row nor its global variable.
                if (variableJToken == null)
                {
                    log.Error("无法获取需要删除的MBS变量");
                }
                else
                {
                    VariableService.DeleteVariable(variableJToken);
                }
            }

            log.Debug("删除完成");
        }
    }
}
