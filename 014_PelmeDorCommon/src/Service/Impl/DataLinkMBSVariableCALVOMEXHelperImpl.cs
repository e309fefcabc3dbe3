/*
 * Registers the global variable that mirrors a stored MBS variable by posting to
 * "/CALVOMEX/AddVariable". The caller's parameter is deep-cloned, so the fixed fields added here
 * do not alter the caller's token. Request errors are logged and not reported back.
 */
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.App.Local;

using NLog;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "DataLinkMBSVariableCALVOMEXHelper", Type = typeof(IDataLinkMBSVariableCALVOMEXHelper))]
    public class DataLinkMBSVariableCALVOMEXHelperImpl : IDataLinkMBSVariableCALVOMEXHelper
    {

        static Logger log = LogManager.GetCurrentClassLogger();

        //---------------------------------------------------------------------------------------

        #region <<AppResource>>

        [AppResource]
        public Mimevan.Tools.CSS.Local.IEventServerClient ServerClient;

        #endregion

        //---------------------------------------------------------------------------------------

        public void AddVariable(JToken param)
        {
            log.Debug("添加MBS变量的全局变量...");

            log.Debug("调用全局变量管理模块添加MBS变量的全局变量");

            //GVM调用
            {
                // The fields set below override any same-named input fields. Category is always
                // "MBS", StorageArea is always "None", and both offsets are always 0, whatever
                // offsets the stored variable has.
                JToken addJToken = param.DeepClone();

                addJToken["Category"] = "MBS";
                addJToken["StorageArea"] = "None";
                addJToken["AddrOffset"] = 0;
                addJToken["BitOffset"] = 0;

                ServerClient.CreateRequest("/CALVOMEX/AddVariable", addJToken).Success((_) =>
                {
                    log.Debug("全局变量管理模块成功添加MBS变量的全局变量");

                }).Error((ex) =>
                {
                    log.Error(ex, "全局变量管理模块未能成功添加MBS变量的全局变量");

                }).Request();
            }

            log.Debug("添加完成");
        }
    }
}
