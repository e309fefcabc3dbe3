/*
 * Provides a panel for changing a device password typed from the digits 0 and 1. It has a field
 * for the current password and one for the new password, each with a checkbox that shows or masks
 * its text. Check validates the two fields against the Password value in the JToken stored in Tag
 * and, when a change is accepted, writes the new password back into that JToken. Failures are
 * reported in error message boxes owned by the top of the GUI stack. Typing in the new-password
 * box notifies the current editing form that content changed.
 */
using System;
using System.Windows.Forms;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json.Linq;
using NLog;

namespace ValriNia.P500.GUI
{
    /// <summary>
    /// 密码配置面板
    /// </summary>
    public partial class PasswordConfigPanel : UserControl, IAppUI
    {
        //日志器
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 多语言辅助类对象
        /// </summary>
        [AppResource("LanguageHelper")]
        public TorvoLin.ILanguageHelper LanguageHelper;

        /// <summary>
        /// GUI堆栈对象
        /// </summary>
        [AppResource("GUIStack")]
        public TorvoLin.IGUIStack GUIStack;

        /// <summary>
        /// 类的构造器，其所有属性均为默认属性
        /// </summary>
        public PasswordConfigPanel()
        {
            //初始化窗体
            InitializeComponent();
        }

        /// <summary>
        /// 渲染用户界面
        /// </summary>
        public void RenderUI()
        {
        }

        /// <summary>
        /// 验证用户输入
        /// <list>
        /// <item> 1.判断用户是否输入了原始密码和新密码。 </item>
        /// <item> 2.判断新密码的长度是否为8位。 </item>
        /// <item> 3.判断输入的原始密码与参数中的原始密码是否一致。 </item>
        /// <item> 4.检查完成更新</item>
        /// </list>
        /// </summary>
        /// <returns>验证是否通过</returns>
        public bool Check()
        {
            log.Debug("检查用户的输入是否合法...");

            // Starts true so that a panel without a JToken in Tag passes without any check.
            bool result = true;

            //提示用户固定字符串
            string question = LanguageHelper.Translate("${P500.MessageType.Error}");
            string oldPasswordNULL = LanguageHelper.Translate("${P500.Password.OldPasswordNULL}");
            string newPasswordNULL = LanguageHelper.Translate("${P500.Password.NewPasswordNULL}");
            string oldPasswordError = LanguageHelper.Translate("${P500.Password.OldPasswordError}");
            string newPasswordError = LanguageHelper.Translate("${P500.Password.NewPasswordError}");

            //获取参数
            JToken param = this.Tag as JToken;
            if (param != null)
            {
                //解析密码
                string password = param.Value<string>("Password");

                // From here every path must set true explicitly; every branch that shows a message
                // box leaves it false.
                result = false;

                string oldPassword = this.oldPasswordTB.Text;
                string newPassword = this.newPasswordTB.Text;
                // Both fields empty means no change and passes; an old password typed without a
                // new one is rejected with the NewPasswordNULL text.
                if (string.IsNullOrEmpty(newPassword))//用户不想修改密码
                {
                    if (string.IsNullOrEmpty(oldPassword))//用户也不想验证原始密码
                    {
                        result = true;
                    }
                    else//用户想验证原始密码是否正确
                    {
                        MessageBox.Show(this.GUIStack.Peek(), newPasswordNULL, question, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
                else//用户想修改密码
                {
                    // The new password must be exactly 8 characters; e.g. "1010" fails here before
                    // the old password is looked at.
                    if (newPassword.Length != 8)
                    {
                        MessageBox.Show(this.GUIStack.Peek(), newPasswordError, question, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    else
                    {
                        bool oldPasswordPassed = true;
                        // An empty old password is accepted only when the stored Password is null
                        // or empty, that is, when none is set yet.
                        if (string.IsNullOrEmpty(oldPassword))//用户不想验证原始密码
                        {
                            if (!string.IsNullOrEmpty(password))//设备已设置密码
                            {
                                MessageBox.Show(this.GUIStack.Peek(), oldPasswordNULL, question, MessageBoxButtons.OK, MessageBoxIcon.Error);
                                oldPasswordPassed = false;
                            }
                        }
                        else//用户想验证原始密码是否正确
                        {
                            // A plain ordinal string comparison; e.g. a stored "11110000" against
                            // a typed "11110001" fails.
                            if (oldPassword != password)
                            {
                                MessageBox.Show(this.GUIStack.Peek(), oldPasswordError, question, MessageBoxButtons.OK, MessageBoxIcon.Error);
                                oldPasswordPassed = false;
                            }
                        }

                        // Tag is updated only here, so a rejected attempt leaves the stored
                        // Password unchanged. Trace: stored "10101010", old "10101010", new
                        // "01100110" passes every test, Password becomes "01100110" and the result
                        // is true.
                        if (oldPasswordPassed)
                        {
                            //更新配置值到全局配置中
                            param["Password"] = newPassword;
                            result = true;
                        }
                    }
                }
            }

            log.Debug("检查完成");

            return result;
        }

        /// <summary>
        /// 界面释放了相关的资源
        /// </summary>
        public void CloseUI()
        {
            //释放属性
            this.LanguageHelper = null;
            this.GUIStack = null;
        }

        /// <summary>
        /// 原始密码复选框的选项发生变化
        /// </summary>
        /// <param name="sender">触发事件的对象</param>
        /// <param name="e">事件参数</param>
        private void oldPasswordCB_CheckedChanged(object sender, EventArgs e)
        {
            // Checked shows the text, because a PasswordChar of '\0' (new char()) turns masking
            // off; unchecked masks every character with '*'.
            if (this.oldPasswordCB.Checked)
            {
                this.oldPasswordTB.PasswordChar = new char();
            }
            else
            {
                this.oldPasswordTB.PasswordChar = '*';
            }
        }

        /// <summary>
        /// 新密码复选框的选项发生变化
        /// </summary>
        /// <param name="sender">触发事件的对象</param>
        /// <param name="e">事件参数</param>
        private void newPasswordCB_CheckedChanged(object sender, EventArgs e)
        {
            if (this.newPasswordCB.Checked)
            {
                this.newPasswordTB.PasswordChar = new char();
            }
            else
            {
                this.newPasswordTB.PasswordChar = '*';
            }
        }

        /// <summary>
        /// 原始密码文本框的按键事件处理
        /// </summary>
        /// <param name="sender">触发事件的对象</param>
        /// <param name="e">按键事件参数</param>
        private void oldPasswordTB_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Only '0', '1', Enter ('\r') and Backspace (code 8) get through; every other typed
            // character is marked handled, so the box drops it.
            if (e.KeyChar != '0' && e.KeyChar != '1' && e.KeyChar != '\r' && e.KeyChar != 8)
            {
                //屏蔽掉非法的用户输入按键
                e.Handled = true;
            }
        }

        /// <summary>
        /// 新密码文本框的按键事件处理
        /// </summary>
        /// <param name="sender">触发事件的对象</param>
        /// <param name="e">按键事件参数</param>
        private void newPasswordTB_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Same filter as the old-password box.
            if (e.KeyChar != '0' && e.KeyChar != '1' && e.KeyChar != '\r' && e.KeyChar != 8)
            {
                //屏蔽掉非法的用户输入按键
                e.Handled = true;
            }
        }

        /// <summary>
        /// 新密码文本框内容发生改变
        /// </summary>
        /// <param name="sender">触发事件的对象</param>
        /// <param name="e">事件参数</param>
        private void newPasswordTB_TextChanged(object sender, EventArgs e)
        {
            //执行编辑按钮
            Form tmpForm = (Form)this.GUIStack.Peek();
            // Runs on every change of the new-password text, because this class has no guard flag;
            // only this box is wired to it. The cast above requires the top of the GUI stack to be
            // a Form.
            ISytavikEditingForm tmpFrm = tmpForm as ISytavikEditingForm;
            if (tmpFrm != null)
            {
                tmpFrm.OnChanged();
            }
        }
    }
}
