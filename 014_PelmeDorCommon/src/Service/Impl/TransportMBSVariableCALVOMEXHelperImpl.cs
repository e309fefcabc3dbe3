/*
 * Updates the global variable that mirrors a stored MBS variable by posting the caller's parameter
 * unchanged to "/CALVOMEX/UpdateVariableWithDataType". The Transport MBS variable service calls
 * this after its database update, passing DataId, Name, DataType, OPC and Description. Request
 * errors are only logged, so the caller cannot detect a failed update.
 */
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.App.Local;

using NLog;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "TransportMBSVariableCALVOMEXHelper", Type = typeof(ITransportMBSVariableCALVOMEXHelper))]
    public class TransportMBSVariableCALVOMEXHelperImpl : ITransportMBSVariableCALVOMEXHelper
    {

        static Logger log = LogManager.GetCurrentClassLogger();

        //---------------------------------------------------------------------------------------

        #region <<AppResource>>

        [AppResource]
        public Mimevan.Tools.CSS.Local.IEventServerClient ServerClient;

        #endregion

        //---------------------------------------------------------------------------------------

        public void UpdateVariable(JToken param)
        {
            log.Debug("修改MBS变量的全局变量...");

            log.Debug("调用全局变量模块修改MBS变量的全局变量");

            //GVM调用
            {
                // Unlike the add helper, this one neither clones nor extends the token, so no
                // fixed Category, StorageArea or offsets are sent.
                ServerClient.CreateRequest("/CALVOMEX/UpdateVariableWithDataType", param).Success((_) =>
                {
                    log.Debug("全局变量模块成功修改MBS变量的全局变量");

                }).Error((ex) =>
                {
                    log.Error(ex, "全局变量模块未能成功修改MBS变量的全局变量");

                }).Request();
            }

            log.Debug("修改完成");
        }
    }
}
