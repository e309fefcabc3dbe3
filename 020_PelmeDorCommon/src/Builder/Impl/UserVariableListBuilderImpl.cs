/*
 * Combines the global and local variable group lists from the two injected builders into one
 * JObject with GlobalVariableList and LocalVariableList keys. It returns null when both lists are
 * null or empty.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;

namespace PelmeDor.Common.Builder.Impl
{
    [AppService(Name = "UserVariableListBuilder", Type = typeof(IUserVariableListBuilder))]
    public class UserVariableListBuilderImpl : IUserVariableListBuilder
    {
        [AppResource("UserGlobalVariableListBuilder")]
        public IUserGlobalVariableListBuilder GroupGroupBuilder;

        [AppResource("UserLocalVariableListBuilder")]
        public IUserLocalVariableListBuilder LocalGroupBuilder;

        private static Logger log = LogManager.GetCurrentClassLogger();

        public JToken GetVariableList()
        {
            log.Debug("获取用户变量列表...");
            JToken variableListJToken = null;
            JArray globalGroupListJArray = this.GroupGroupBuilder.GetVariableList();
            JArray localGroupListJArray = this.LocalGroupBuilder.GetVariableList();
            // One non-empty list is enough. Both keys are still written, so one may carry the
            // other builder's null result. UserVariableListXmlWriterImpl skips that result through
            // its as JArray check.
            if ((globalGroupListJArray != null && globalGroupListJArray.Count > 0) || (localGroupListJArray != null && localGroupListJArray.Count > 0))
            {
                variableListJToken = new JObject();
                variableListJToken["GlobalVariableList"] = globalGroupListJArray;
                variableListJToken["LocalVariableList"] = localGroupListJArray;
            }
            log.Debug("获取完成");
            return variableListJToken;
        }
    }
}
