/*
 * Fetches one device's MBS record over the event bus by parent id and, when that record is
 * enabled, attaches its variable list before returning it. The Success callback only stores the
 * returned object in a local. The code after Request() reads that local, so it sees a result only
 * if the callback has already run when Request() returns. A failed request, or a reply that is not
 * a JToken, leaves the result null, and null is then returned with no variable lookup.
 */
using System;
using NLog;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Mimevan.Tools.Bus.Local;
using PelmeDor.Common.Builder;
using PelmeDor.Common.Entity;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;

namespace PelmeDor.P600.Builder.Impl
{
    /// <summary>
    /// P600 MBS 构建器 实现
    /// </summary>
    [AppService(Name = "P600MBSBuilder", Type = typeof(IP600MBSBuilder))]
    public class P600MBSBuilderImpl : IP600MBSBuilder, IMBSBuilder
    {
        // 日志对象
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// mbs数据
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// mbs变量
        /// </summary>
        [AppResource("MBSVariableBuilder")]
        public IMBSVariableBuilder VariableBuilder;

        #region 通过ParentId获取设备MBS
        /// <summary>
        /// 通过ParentId获取设备MBS
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        public JToken GetMBSByParentId(string param)
        {
            log.Debug("获取P600MBS...");

            JToken mbsJToken = null;
            log.Debug("调用数据库模块获取P600MBS");
            ServerClient.CreateRequest("/P600/View/MBS/GetMBSByParentId", param)
            .Success(mbsObject =>
            {
                log.Debug("数据库模块成功获取P600MBS");
                // The as cast yields null for any reply that is not a JToken, which skips the
                // enrichment below.
                mbsJToken = mbsObject as JToken;
            })
            .Error(ex =>
            {
                // The error is only logged; the caller sees the same null result as when no record
                // was found.
                log.Error(ex, "数据库模块未能成功获取P600MBS");
            })
            .Request();

            if (mbsJToken != null)
            {
                bool eable = mbsJToken.Value<bool>("Enable");
                if (eable)
                {
                    // The MBS's own Id, not the parent id passed in, is the key for the variable
                    // lookup.
                    string mbsId = mbsJToken.Value<string>("Id");
                    JArray variableList = this.VariableBuilder.GetVariableList(mbsId);
                    if (variableList != null && variableList.Count > 0)
                    {
                        // The key is added only for a non-empty list, so an enabled MBS without
                        // variables has no VariableList property at all rather than an empty
                        // array.
                        mbsJToken["VariableList"] = variableList;
                    }
                }
            }
            log.Debug("获取完成");

            return mbsJToken;
        }
        #endregion
    }
}
