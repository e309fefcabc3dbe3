/*
 * Vets an edit to a single variable before it is applied. BeforeChange compares the edited
 * Variable with its previous JSON form: a changed data type is always refused, and a changed name
 * is first checked for duplicates by the global variable module. A refusal shows a translated
 * error box and sets Cancel; otherwise the new name, OPC flag, initial value and comment go to the
 * business module under the old record's DataId.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Windows.Forms;
using PelmeDor.Common.XML;
using TorvoLin;

namespace PelmeDor.Common.Observers.Impl
{
    [AppService(Name = "MBSVariableObserver", Type = typeof(IMBSVariableObserver))]
    public class MBSVariableObserverImpl : IMBSVariableObserver
    {
        ///<summary>获取或设置通讯客户端</summary>
        [AppResource]
        public IEventServerClient ServerClient;
        ///<summary>获取或设置语言助手</summary>
        [AppResource("LanguageHelper")]
        public ILanguageHelper LanguageHelper;
        
        ///<summary>日志对象</summary>
        private static Logger log = LogManager.GetCurrentClassLogger();

        public void BeforeChange(JToken oldVariableJToken, ref SYRITIALib.Variable NewVariable,ref bool Cancel)
        {
            // 获取新的变量
            string name = NewVariable.Name;
            string dataType = NewVariable.DataType;

            // 获取其他参数
            string oldName = oldVariableJToken.Value<string>("Name");
            string oldDataType = oldVariableJToken.Value<string>("DataType");

            // 获取提示内容
            string msg1 = LanguageHelper.Translate("${MBS.Observer.Variable.NameRepeat}");
            string msg2 = LanguageHelper.Translate("${MBS.Observer.Variable.DataTypeError}");
            string msg3 = LanguageHelper.Translate("${MBS.Observer.Variable.AddressError}");
            string caption = LanguageHelper.Translate("${MBS.MessageType.Error}");

            // 检查变量数据类型是否已更改
            if (oldDataType != dataType)
            {
                // The comparison is ordinal, so even a case-only change of the type string is
                // refused; the data type cannot be edited through this path.
                MessageBox.Show(msg2, caption, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                Cancel = true;
                return;
            }

            // 获取其他参数
            string variableId = oldVariableJToken.Value<string>("DataId");

            // 检查变量名称是否重复
            if (oldName != name)
            {
                // A rename is the only case that triggers the duplicate check; an unchanged name
                // goes straight to the update.
                log.Debug("调用全局变量模块检查变量名称是否重复");
                bool repeat = false;
                JToken checkVariableRequest = new JObject();
                checkVariableRequest["Name"] = name;
                checkVariableRequest["DataId"] = (oldName);
                // If the request fails, repeat stays false and the update proceeds.
                ServerClient.CreateRequest("/CALVOMEX/Repeat/Variable/Check", checkVariableRequest)
                    .Success((object repeatObject) => {
                        log.Debug("全局变量模块成功检查变量名称是否重复");
                        repeat = (bool)repeatObject;
                    }).Error((ex) => {
                        log.Error(ex, "全局变量模块未能成功检查变量名称是否重复");
                    }).Request();
                if (repeat)
                {
                    MessageBox.Show(msg1, caption, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    Cancel = true;
                    return;
                }
            }

            // 调用业务模块修改MBS变量
            log.Debug("调用业务模块修改MBS变量");
            JToken variableRequest = new JObject();
            // The data type is not sent because it cannot differ from the old one by this point;
            // InitialValue and Comment travel as DefaultValue and Description.
            variableRequest["VariableId"] = variableId;
            variableRequest["Name"] = NewVariable.Name;
            variableRequest["OPC"] = NewVariable.OPC;
            variableRequest["DefaultValue"] = NewVariable.InitialValue;
            variableRequest["Description"] = NewVariable.Comment;
            ServerClient.CreateRequest("/Business/Observer/MBS/UpdateVariable", variableRequest)
                .Success((object _) => {
                    log.Debug("业务模块成功修改MBS变量");
                }).Error((ex) => {
                    log.Error(ex, "业务模块未能成功修改MBS变量");
                }).Request();
        }
    }
}
