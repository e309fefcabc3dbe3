/*
 * Checks an edit to a channel variable before it takes effect and, if the checks pass, writes it
 * to the server. BeforeChange compares the stored record in oldVariableJToken with the proposed
 * NewVariable. It rejects a change of data type, then rejects a new name the server reports as a
 * duplicate, and only then sends the update. Each rejection shows a translated error box and sets
 * Cancel so the caller drops the change.
 */
using SYRITIALib;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using NLog;
using Newtonsoft.Json.Linq;
using System.Windows.Forms;
using Mimevan.Tools.App.Local;
using TorvoLin;
using TorvoLin.Common.TATK;

namespace PelmeDor.P500.Observers.Impl {
    [AppService(Name = "ChannelVariableObserver", Type = typeof(IChannelVariableObserver))]
    public class ChannelVariableObserverImpl : IChannelVariableObserver {

        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;

        #pragma warning disable 649  // 禁止报warning: never assigned LanguageHelper  
        [AppResource("LanguageHelper")]
        public ILanguageHelper LanguageHelper;
        #pragma warning restore 649

        public void BeforeChange(JToken oldVariableJToken, ref Variable NewVariable, ref bool Cancel)
        {
            // 旧数据
            string oldVariableDataId = oldVariableJToken.Value<string>("DataId");
            string oldVariableName = oldVariableJToken.Value<string>("Name");
            string oldVariableDataType = oldVariableJToken.Value<string>("DataType");
            string oldVariableAddress = oldVariableJToken.Value<string>("Address");

            // 多语言文字
            string variableRepeatInfoWord = LanguageHelper.Translate("${P500.Channel.Observer.Variable.NameRepeat}");
            string dataTypeInfoWord = LanguageHelper.Translate("${P500.Channel.Observer.Variable.DataTypeError}");
            string errorWord = LanguageHelper.Translate("${P500.Channel.MessageType.Error}");

            // 检查变量的数据类型是否更改
            if (oldVariableDataType != NewVariable.DataType)
            {
                // Any difference in the DataType string rejects the edit, including null against a
                // value. The return skips the name check and the update.
                MessageBox.Show(dataTypeInfoWord, errorWord, MessageBoxButtons.OK, MessageBoxIcon.Error);
                Cancel = true;
                return;
            }

            // 检查变量的名称是否重复
            if (oldVariableName != NewVariable.Name)
            {
                // The duplicate check runs only when the name changed, sending the new name with
                // the variable's DataId. repeat starts false, so if the request fails the rename
                // is not blocked and the update still runs.
                var newVariableName = NewVariable.Name;
                log.Debug("调用全局变量管理模块检查变量名称是否重复");
                bool repeat = false;
                JToken checkVariableVarNameBody = new JObject();
                checkVariableVarNameBody["Name"] = newVariableName;
                checkVariableVarNameBody["DataId"] = oldVariableDataId;
                ServerClient.CreateRequest("/CALVOMEX/Repeat/Variable/Check", checkVariableVarNameBody)
                            .Success(repeatObject => {
                                log.Debug("全局变量管理模块成功检查变量名称是否重复");
                                repeat = (bool)repeatObject;
                            })
                            .Error(ex => {
                                log.Error(ex, "全局变量管理模块未能成功检查变量名称是否重复");
                            })
                            .Request();
                if (repeat)
                {
                    MessageBox.Show(variableRepeatInfoWord, errorWord, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    Cancel = true;
                    return;
                }
            }

            // 更新数据库中的变量数据
            log.Debug("调用业务模块修改通道变量");
            JToken updateVariableBody = new JObject();
            // The update is keyed by the old DataId and carries name, OPC, initial value and
            // comment. Data type and address are not sent; data type was already checked to be
            // unchanged.
            updateVariableBody["VariableId"] = oldVariableDataId;
            updateVariableBody["Name"] = NewVariable.Name;
            updateVariableBody["OPC"] = NewVariable.OPC;
            updateVariableBody["DefaultValue"] = NewVariable.InitialValue;
            updateVariableBody["Description"] = NewVariable.Comment;
            // A failed update is logged and sets Cancel, so the caller does not take the change.
            bool updateFailed = false;
            ServerClient.CreateRequest("/Business/Observer/Channel/UpdateVariable", updateVariableBody)
                        .Success(_ => {
                            log.Debug("业务模块成功修改通道变量");
                        })
                        .Error(ex => {
                            log.Error(ex, "业务模块未能成功修改通道变量");
                            updateFailed = true;
                        })
                        .Request();
            // The OR keeps any Cancel the caller passed in; this line can only add cancellation,
            // never clear it.
            Cancel |= updateFailed;
        }
    }
}
