/*
 * Vets a variable group rename before it takes effect. BeforeChange reads the new name from the
 * changed group and the group id from the old JSON, then asks the global variable module whether
 * that name is already taken. On a clash it shows a translated error box and sets Cancel;
 * otherwise it sends the new name with that id to the business module's MBS update.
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
    [AppService(Name = "MBSObsersver", Type = typeof(IMBSObsersver))]
    public class MBSObsersverImpl : IMBSObsersver
    {
        ///<summary>获取或设置通讯客户端</summary>
        [AppResource]
        public IEventServerClient ServerClient;
        ///<summary>获取或设置语言助手</summary>
        [AppResource("LanguageHelper")]
        public ILanguageHelper LanguageHelper;

        ///<summary>日志对象</summary>
        private static Logger log = LogManager.GetCurrentClassLogger();

        public void BeforeChange(JToken oldGroupJToken, ref SYRITIALib.VariableGroup NewVariableGroup,ref bool Cancel)
        {
            // 获取新的分组名称
            string name = NewVariableGroup.Name;
            // An empty new name skips both the check and the update and leaves Cancel as it came
            // in.
            if (string.IsNullOrEmpty(name))
                return;

            // 获取其他参数
            string variableGroupId= oldGroupJToken.Value<string>("DataId");

            // 检查变量分组名称是否重复
            log.Debug("调用全局变量管理模块检查变量分组名称是否重复");
            bool repeat = false;
            JToken request = new JObject();
            request["Name"] = name;
            request["DataId"] = variableGroupId;
            // The reply must be a boxed bool; if the request fails, repeat stays false and the
            // rename goes ahead.
            ServerClient.CreateRequest("/CALVOMEX/Repeat/Group/Check",request)
                .Success((object repeatObject) => {
                    log.Debug("公共模块成功获取变量分组");
                    repeat = (bool)repeatObject;
                }).Error((ex) => {
                    log.Error(ex, "公共模块未能成功获取变量分组");
                }).Request();
            if (repeat)
            {
                string message = LanguageHelper.Translate("${MBS.Observer.NameRepeat}");
                string caption = LanguageHelper.Translate("${MBS.MessageType.Error}");
                MessageBox.Show(message, caption, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                Cancel = true;
                return;
            }

            // 调用业务模块修改MBS
            log.Debug("调用业务模块修改MBS");
            JToken groupRequest = new JObject();
            // The group's DataId is sent as MBSId; Cancel is not reset on this path, so it keeps
            // its incoming value.
            groupRequest["MBSId"] = variableGroupId;
            groupRequest["Name"] = name;
            ServerClient.CreateRequest("/Business/Observer/MBS/UpdateMBS",groupRequest)
                .Success((object _) => {
                    log.Debug("业务模块成功修改MBS");
                }).Error((ex) => {
                    log.Error(ex, "业务模块未能成功MBS");
                }).Request();
        }

    }
}
