/*
 * Decides whether a slave device may be placed at a position under a parent. It fetches the
 * parent's position list over the event bus and returns true at once when a position with that
 * Name is in the list. Otherwise it shows an OK/Cancel warning on the root GUI through Invoke and
 * returns true only when OK is pressed.
 */
using System;
using System.Windows.Forms;

using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.DataBase;

using NLog;

namespace PelmeDor.P700.Remoter.Impl
{
    [AppServiceAttribute(Names = new string[] { "SlaveDeviceRemoterUtils" }, Types = new Type[] { typeof(ISlaveDeviceRemoterUtils) })]
    public class SlaveDeviceRemoterUtilsImpl : ISlaveDeviceRemoterUtils
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource("LanguageHelper")]
        public TorvoLin.ILanguageHelper LanguageHelper;

        [AppResource]
        public IEventServerClient ServerClient;

        [AppResource("GUIStack")]
        public TorvoLin.IGUIStack GUIStack;

        // parentId selects the list to fetch, position is compared with each entry's Name, and
        // form owns the dialog.
        public bool JudgeLocation(string parentId, string position, Form form)
        {
            // isCover is read after Invoke returns, so the value set inside the delegate decides
            // the result.
            bool isCover = false;

            log.Debug("调用配置模块获取从站设备位置列表");
            Newtonsoft.Json.Linq.JArray positionJArray = null;
            ServerClient.CreateRequest("/Slave/Position/GetPositionList", parentId).Success(
                (positionListObject) =>
                {
                    log.Debug("配置模块成功获取从站设备位置列表");
                    positionJArray = positionListObject as Newtonsoft.Json.Linq.JArray;
                }
            ).Error(
                (ex) =>
                {
                    log.Error(ex, "配置模块未能成功获取从站设备位置列表");
                }
            ).Request();

            bool have = false;
            // A null or empty list, for example after a failed request, leaves have false, and the
            // user is asked.
            if (positionJArray != null && positionJArray.Count > 0)
            {
                foreach (var positionJToken in positionJArray)
                {
                    var positionName = positionJToken.Value<string>("Name");
                    // The match is an exact, case-sensitive string comparison. Example: names "1"
                    // and "2" with position "3" find no match.
                    if (positionName == position)
                    {
                        have = true;
                        break;
                    }
                }
            }

            if (!have)
            {
                // The translated text is a format string, and the position fills its first
                // placeholder.
                string PositionExistStr = string.Format(LanguageHelper.Translate("${P700.Remote.Slave.PositionExist}"), position);
                string WarningMessageText = LanguageHelper.Translate("${P700.MessageType.Warning}");
                // The dialog is marshalled onto the root GUI, and form is passed as its owner.
                GUIStack.RootGUI.Invoke(new MethodInvoker(() =>
                {
                    var result = MessageBox.Show(form, PositionExistStr, WarningMessageText, MessageBoxButtons.OKCancel, MessageBoxIcon.Warning);
                    if(result == DialogResult.OK)
                    {
                        isCover = true;
                    }
                }));
            }
            else
            {
                isCover = true;
            }

            return isCover;
        }
    }
}
