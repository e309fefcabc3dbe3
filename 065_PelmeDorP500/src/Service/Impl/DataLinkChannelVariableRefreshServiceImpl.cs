/*
 * Renames every variable under one channel. UpdateVariableList loads the variable list for
 * ParentId and calls UpdateVariable on each entry. UpdateVariable joins the parent name with the
 * variable's PreName and builds a description from its OrderNumber. It then sends both to the
 * variable helper and to the database. This is the bottom of the cascade that starts in
 * DataLinkChannelGroupRefreshServiceImpl, and nothing is called further down.
 */
using System.Text;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;

namespace PelmeDor.P500.Service.Impl
{
    [AppService(Name = "DataLinkChannelVariableRefreshService", Type = typeof(IDataLinkChannelVariableRefreshService))]
    public class DataLinkChannelVariableRefreshServiceImpl : IDataLinkChannelVariableRefreshService
    {
        private static Logger log = LogManager.GetCurrentClassLogger();
        #region Event Bus

        [AppResource]
        public IEventServerClient ServerClient;

        [AppResource("ChannelVariableCALVOMEXRefreshHelper")]
        public IChannelVariableCALVOMEXRefreshHelper CALVOMEXHelper;

        #endregion

        public void UpdateVariableList(JToken param)
        {
            log.Debug("修改通道变量列表...");

            // The same param is passed whole to UpdateVariable, which also reads ParentName and
            // ParentDescription from it.
            var parentId = param.Value<string>("ParentId");

            log.Debug("调用数据库模块获取需要修改的通道变量列表");
            JArray variableJArray = null;
            // The raw ParentId string is the request body. variableJArray stays null unless the
            // Success callback assigns it, and a reply that is not a JArray also leaves it null.
            ServerClient.CreateRequest("/Channel/GetVariableList", parentId)
                .Success(variableListObject => {
                    log.Debug("数据库模块成功获取需要修改的通道变量列表");
                    variableJArray = variableListObject as JArray;
                })
                .Error(ex => {
                    log.Error(ex, "数据库模块未能成功获取需要修改的通道变量列表");
                })
                .Request();
            // A missing list and an empty list both end the method without touching any variable.
            if (variableJArray == null) {
                goto END;
            }
            if (variableJArray.Count < 1) {
                goto END;
            }
            foreach (var variableJToken in variableJArray) {
                UpdateVariable(param, variableJToken);
            }
			
            END:
            log.Debug("修改完成");
        }
        public void UpdateVariable(JToken updateVariableParam, JToken variableJToken)
        {
            log.Debug("修改通道变量...");

            var parentId = updateVariableParam.Value<string>("ParentId");
            var parentName = updateVariableParam.Value<string>("ParentName");
            var parentDescription = updateVariableParam.Value<string>("ParentDescription");

            var variableId = variableJToken.Value<string>("Id");
            var variablePreName = variableJToken.Value<string>("PreName");
            // A variable without a PreName is skipped entirely, so it is not renamed in either
            // module. The caller's loop still continues with the next variable.
            if (string.IsNullOrEmpty(variablePreName)){ 
                log.Error("无法获取通道变量的预名称");
                goto END;
            }
            var variableOrderNumber = variableJToken.Value<string>("OrderNumber");

            // For example, ParentName G1_CH3 and PreName Temp give G1_CH3_Temp. The name does not
            // use OrderNumber.
            StringBuilder nameBuilder = new StringBuilder(parentName);
            nameBuilder.Append("_");
            nameBuilder.Append(variablePreName);
            var variableName = nameBuilder.ToString();

            // For example, ParentDescription Pump A Channel(3) and OrderNumber 2 give Pump A
            // Channel(3) Variable(2).
            StringBuilder descriptionBuilder = new StringBuilder(parentDescription);
            descriptionBuilder.Append(" Variable(");
            descriptionBuilder.Append(variableOrderNumber);
            descriptionBuilder.Append(")");
            var variableDescription = descriptionBuilder.ToString();

            log.Debug("修改通道变量的全局变量");
            // The id is keyed as DataId for the helper and as VariableId for the database request
            // below, with the same name and description in both.
            JToken variableCALVOMEXParam = new JObject();
            variableCALVOMEXParam["DataId"] = variableId;
            variableCALVOMEXParam["Name"] = variableName;
            variableCALVOMEXParam["Description"] = variableDescription;
            CALVOMEXHelper.UpdateVariable(variableCALVOMEXParam);

            log.Debug("调用数据库模块修改通道变量");
            JToken variableDatabaseParam = new JObject();
            variableDatabaseParam["VariableId"] = variableId;
            variableDatabaseParam["Name"] = variableName;
            variableDatabaseParam["Description"] = variableDescription;
            ServerClient.CreateRequest("/Refresh/Channel/UpdateVariable", variableDatabaseParam)
                .Success(_ => {
                    log.Debug("数据库模块成功修改通道变量");
                })
                .Error(ex => {
                    log.Error(ex, "数据库模块未能成功修改通道变量");
                })
                .Request();

			END:
            log.Debug("修改完成");
        }
    }
}
