/*
 * Fetches one MBS record by sending its id to the server route "/MBS/GetMBS" through the injected
 * event-server client, and returns the reply as a JToken. A request error is logged and leaves the
 * result null, so callers must check for null. The C and H services do this before they read the
 * MBS's GlobalName.
 */
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.App.Local;

using NLog;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "DataLinkMBSHelper", Type = typeof(IDataLinkMBSHelper))]
    public class DataLinkMBSHelperImpl : IDataLinkMBSHelper
    {

        static Logger log = LogManager.GetCurrentClassLogger();

        //---------------------------------------------------------------------------------------

        #region <<AppResource>>

        [AppResource]
        public Mimevan.Tools.CSS.Local.IEventServerClient ServerClient;

        #endregion

        //---------------------------------------------------------------------------------------

        public JToken GetMBS(string param)
        {
            log.Debug("获取MBS...");

            // Stays null unless the Success callback runs with a JToken reply, because the 'as'
            // cast also gives null for any other reply type.
            JToken mbsJToken = null;

            log.Debug("调用数据库模块获取MBS");
            ServerClient.CreateRequest("/MBS/GetMBS", param).Success((mbsObject) =>
            {
                log.Debug("数据库模块成功获取MBS");
                mbsJToken = mbsObject as JToken;

            }).Error((ex) =>
            {
                log.Error(ex, "数据库模块未能成功获取MBS");

            }).Request();

            log.Debug("获取完成");
            return mbsJToken;
        }
    }
}
