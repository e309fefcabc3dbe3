/*
 * Deletes one MBS variable described by a JToken that carries its Id and Name. It shows a
 * translated message containing the name, asks the CALVOMEX releaser to remove the global variable
 * linked to that id, and then sends the id to the database route "/MBS/DeleteVariable". Errors
 * from the database call are only logged, and nothing is returned to the caller.
 */
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.App.Local;

using NLog;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "DataLinkMBSVariableBService", Type = typeof(IDataLinkMBSVariableBService))]
    public class DataLinkMBSVariableBServiceImpl : IDataLinkMBSVariableBService
    {

        static Logger log = LogManager.GetCurrentClassLogger();

        //---------------------------------------------------------------------------------------

        #region <<AppResource>>

        [AppResource]
        public Mimevan.Tools.CSS.Local.IEventServerClient ServerClient;

        [AppResource("LanguageHelper")]
        public TorvoLin.ILanguageHelper LanguageHelper;

        [AppResource("LoggerGUI")]
        public TorvoLin.ILoggerGUI LoggerGUI;

        [AppResource("DataLinkMBSVariableCALVOMEXReleaser")]
        public IDataLinkMBSVariableCALVOMEXReleaser CALVOMEXReleaser;

        #endregion

        //---------------------------------------------------------------------------------------

        public void DeleteVariable(JToken param)
        {
            log.Debug("删除MBS变量...");

            {
                // The format is filled with the name alone, so it may use no placeholder beyond
                // {0}.
                string showMsgFmt = LanguageHelper.Translate("${MBS.Component.DeleteVariable}");

                string variableId = param.Value<string>("Id");
                string name = param.Value<string>("Name");

                string showMessage = string.Format(showMsgFmt, name);
                LoggerGUI.ShowMessage(showMessage);

                // The global variable is removed first. The releaser reports no result, so the
                // database delete below does not depend on whether that removal worked.
                CALVOMEXReleaser.DeleteVariableByDataId(variableId);

                log.Debug("调用数据库模块删除MBS变量");

                ServerClient.CreateRequest("/MBS/DeleteVariable", variableId).Success((_) =>
                {
                    log.Debug("数据库模块成功删除MBS变量");

                }).Error((ex) =>
                {
                    log.Error(ex, "数据库模块未能成功删除MBS变量");

                }).Request();
            }

            log.Debug("删除完成");
        }
    }
}
