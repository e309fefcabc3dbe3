/*
 * Shows a device's current hardware and software version, taken from the JToken in Tag, and runs a
 * firmware upgrade for it. The user picks a firmware file either by typing a path and pressing
 * Enter or through the file dialog. A worker thread sends that path to
 * "/Actuator/Upgrade/CI610/GetFile" and fills the upgrade-version boxes and the path from the
 * reply. The upgrade button checks the fields and the versions, then sends NetworkCardId,
 * IPAddress and FilePath to "/Remoter/CI610/UpgradeFirmware" on another worker thread.
 * ServerClient, LanguageHelper and GUIStack are set through the AppResource attributes, and
 * RenderUI must run before the handlers because it loads every message text they show.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Net;
using System.Threading;
using System.Windows.Forms;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using NLog;
using TorvoLin;

namespace ValriNia.P600.GUI
{
    [ToolboxItem(false)]
    [AppUI(Name = "CI610UpdateFirmwarePageControl", Type = typeof(CI610UpdateFirmwarePageControl))]
    public partial class CI610UpdateFirmwarePageControl : UserControl, IAppUI, IAppUIRender, IAppUICloser
    {
        //记录器
        private static Logger log = LogManager.GetCurrentClassLogger();
        //阻塞事件标志
        private bool ShieldEvent = false;

        //网络客户端
        [AppResource]
        public IEventServerClient ServerClient;
        //语言助手
        [AppResource("LanguageHelper")]
        public TorvoLin.ILanguageHelper LanguageHelper;
        //GUI堆栈
        [AppResource("GUIStack")]
        public TorvoLin.IGUIStack GUIStack;

        #region 显示语言
        //错误文本
        private string ErrorText;
        //疑问文本
        private string QuestionText;
        //固件路径为空
        private string FilePathNULLText;
        //硬件版本为空
        private string HardwareVersionNULLText;
        //软件版本为空
        private string SoftwareVersionNULLText;
        //升级硬件版本为空
        private string UpdateHardwareVersionNULLText;
        //升级软件版本为空
        private string UpdateSoftwareVersionNULLText;
        //硬件版本错误
        private string HardwareVersionErrorText;
        //较低版本
        private string LessVersionText;
        //相同版本
        private string EqualVersionText;
        //文件不存在
        private string FileNotExistText;
        //文件错误
        private string FileErrorText;
        #endregion

        /// <summary>
        /// 创建CI610升级固件页面控件
        /// </summary>
        public CI610UpdateFirmwarePageControl()
        {
            // Builds the layout and wires fileTB KeyPress, fileBtn Click and upgradeBtn Click;
            // Tag, the injected fields and the message texts are not set here, so the handlers
            // depend on RenderUI having run with a JToken Tag.
            InitializeComponent();
        }

        /// <summary>
        /// 渲染UI
        /// </summary>
        public void RenderUI()
        {
            //尝试将界面标签转换为json数据
            JToken recordJToken = Tag as JToken;

            //首次获取标签
            if (recordJToken != null)
            {
                //获取当前硬件版本
                string hardwareVersion = recordJToken.Value<string>("HardwareVersion");
                // Value<string> gives null when the record has no "HardwareVersion" key, and a
                // null Text shows as empty, so the upgrade button then stops at the
                // HardwareVersionNULL message.
                currentHardwareVersionTB.Text = hardwareVersion;
                //获取当前软件版本
                string softwareVersion = recordJToken.Value<string>("SoftwareVersion");
                // The same null-to-empty rule applies here; the misspelled control name is the one
                // the upgrade check reads back.
                currentSofewareVersionTB.Text = softwareVersion;

                //加载文本条目
                ErrorText = LanguageHelper.Translate("${P600.MessageType.Error}");
                // These translations are loaded only in this branch, so if Tag is not a JToken
                // every message field stays null and the dialogs show empty text; all three
                // handlers read only these fields for their messages.
                QuestionText = LanguageHelper.Translate("${P600.MessageType.Question}");
                // Shown by the upgrade button when the trimmed path box is empty, including after
                // a GetFile reply with no FilePath.
                FilePathNULLText = LanguageHelper.Translate("${P600.Upgrade.FilePathNULL}");
                // This message and the next three match the upgrade button's empty-field checks,
                // which run in this same order and stop at the first empty box.
                HardwareVersionNULLText = LanguageHelper.Translate("${P600.Upgrade.HardwareVersionNULL}");
                SoftwareVersionNULLText = LanguageHelper.Translate("${P600.Upgrade.SoftwareVersionNULL}");
                UpdateHardwareVersionNULLText = LanguageHelper.Translate("${P600.Upgrade.UpdateHardwareVersionNULL}");
                UpdateSoftwareVersionNULLText = LanguageHelper.Translate("${P600.Upgrade.UpdateSoftwareVersionNULL}");
                // Shown when the current hardware version is not one of the ';'-separated entries
                // in the upgrade hardware field.
                HardwareVersionErrorText = LanguageHelper.Translate("${P600.Upgrade.HardwareVersionError}");
                // This text and the next one are Yes/No prompts: a lower or equal upgrade version
                // goes ahead only when the user answers Yes.
                LessVersionText = LanguageHelper.Translate("${P600.Upgrade.LessVersion}");
                EqualVersionText = LanguageHelper.Translate("${P600.Upgrade.EqualVersion}");
                // Used by all three handlers when File.Exists is false for the chosen or typed
                // path.
                FileNotExistText = LanguageHelper.Translate("${P600.Upgrade.FileNotExist}");
                // Shown by the worker threads when GetFile reports an error or returns no JToken.
                FileErrorText = LanguageHelper.Translate("${P600.Upgrade.FileError}");
            }
        }

        /// <summary>
        /// 关闭UI
        /// </summary>
        public void CloseUI()
        {
            // Worker threads that were started earlier use copies of ServerClient and GUIStack
            // taken before they started. After this call those fields are null.
            ServerClient = null;
            // After this, a RenderUI call with a JToken Tag would fail on the null helper, so
            // RenderUI must not follow CloseUI.
            LanguageHelper = null;
            // Handlers that run on the UI thread call GUIStack.Peek() directly, so a click or
            // Enter after close reaches a null field.
            GUIStack = null;
        }


        /// <summary>
        /// 处理文件条目键盘按下事件
        /// </summary>
        /// <param name="sender">事件对象</param>
        /// <param name="e">事件消息</param>
        private void fileTB_KeyPress(object sender, KeyPressEventArgs e)
        {
            //检查是否是回车
            if (e.KeyChar == '\r' || e.KeyChar == '\n')
            {
                //检查阻塞事件标志
                if (ShieldEvent == false)
                {
                    //开启阻塞事件标志
                    ShieldEvent = true;

                    //尝试将界面标签转换为Json数据
                    JToken recordJToken = Tag as JToken;
                    // With no JToken record the key press does nothing, and an empty trimmed path
                    // is also ignored without a message; spaces around a typed path are removed
                    // before File.Exists.
                    if (recordJToken != null)
                    {
                        //获取文件路径
                        string filePath = fileTB.Text.Trim();

                        //检查文件路径
                        if (!string.IsNullOrEmpty(filePath))
                        {
                            //检查文件是否存在
                            if (File.Exists(filePath))
                            {
                                //通知任务模块解析固件文件
                                log.Debug("调用异步任务模块分析固件升级文件");

                                // The lambda reads these locals and the captured filePath. It
                                // still reads the FileErrorText and ErrorText fields and the
                                // controls on this instance.
                                IEventServerClient serverClient = ServerClient;
                                TorvoLin.IGUIStack guiStack = GUIStack;
                                // A new Thread is a foreground thread, so it keeps the process
                                // alive until Request returns. ShieldEvent is cleared as soon as
                                // Start returns, so the flag only blocks re-entry during the
                                // synchronous part of the handler, not while GetFile runs.
                                new Thread(() =>
                                {
                                    //设置任务文件为空
                                    JToken fileJToken = null;

                                    //通知本地任务模块分析固件
                                    serverClient.CreateRequest("/Actuator/Upgrade/CI610/GetFile", filePath)
                                        .Success((fileObject) =>
                                        {
                                            //获取任务文件
                                            log.Debug("异步任务模块成功分析固件升级文件");
                                            // The null check below expects Request to have run
                                            // either this callback or the Error callback before it
                                            // returns. A reply that is not a JToken leaves
                                            // fileJToken null and gives the same FileError message
                                            // as a failure.
                                            fileJToken = fileObject as JToken;
                                        })
                                        .Error((ex) =>
                                        {
                                            //打印异常文本
                                            log.Error(ex, "异步任务模块未能成功分析固件升级文件");
                                        })
                                        .Request();


                                    //检查解析文件
                                    if (fileJToken != null)
                                    {
                                        //切换到界面线程
                                        guiStack.RootGUI.BeginInvoke(new MethodInvoker(() =>
                                        {
                                            //获取硬件版本
                                            string hardwareVersion = fileJToken.Value<string>("HardwareVersion");
                                            //获取软件版本
                                            string softwareVersion = fileJToken.Value<string>("SoftwareVersion");
                                            //获取文件路径
                                            string theFilePath = fileJToken.Value<string>("FilePath");

                                            //刷新升级固件文本
                                            upgradeHardwareVersionTB.Text = hardwareVersion;
                                            // Both upgrade boxes are read-only, so this reply is
                                            // the only way they are filled, and the upgrade button
                                            // needs both to be non-empty.
                                            upgradeSoftwareVersionTB.Text = softwareVersion;
                                            // The path box takes the reply's FilePath, and the
                                            // upgrade button sends that text. If the reply has no
                                            // FilePath, the box becomes empty and the upgrade
                                            // stops at FilePathNULL. Setting Text does not raise
                                            // KeyPress, so no second GetFile request follows.
                                            fileTB.Text = theFilePath;
                                        }));
                                    }
                                    else
                                    {
                                        //切换到界面线程
                                        guiStack.RootGUI.BeginInvoke(new MethodInvoker(() =>
                                        {
                                            //显示错误信息
                                            MessageBox.Show(guiStack.Peek(), FileErrorText, ErrorText, MessageBoxButtons.OK, MessageBoxIcon.Error);
                                        }));
                                    }
                                }).Start();
                            }
                            else
                            {
                                //显示错误信息
                                MessageBox.Show(GUIStack.Peek(), FileNotExistText, ErrorText, MessageBoxButtons.OK, MessageBoxIcon.Error);
                            }
                        }
                    }

                    //关闭阻塞事件标志
                    ShieldEvent = false;
                }
            }
        }

        /// <summary>
        /// 处理文件按钮单击事件
        /// </summary>
        /// <param name="sender">事件对象</param>
        /// <param name="e">事件消息</param>
        private void fileBtn_Click(object sender, EventArgs e)
        {
            //检查阻塞事件标志
            if (ShieldEvent == false)
            {
                //开启阻塞事件标志
                ShieldEvent = true;

                //尝试将界面标签转换为Json数据
                JToken recordJToken = Tag as JToken;
                // Without a JToken record no dialog opens. Cancel or any result other than OK ends
                // the handler with no message. The dialog is owned by the top form of GUIStack.
                if (recordJToken != null)
                {
                    //打开文件选择窗口
                    DialogResult dialogResult = openFileDialog.ShowDialog(GUIStack.Peek());
                    //检查用户是否打开文件
                    if (dialogResult == DialogResult.OK)
                    {
                        //获取文件路径
                        string filePath = openFileDialog.FileName;

                        //检查文件路径
                        if (!string.IsNullOrEmpty(filePath))
                        {
                            //检查文件是否存在
                            if (File.Exists(filePath))
                            {
                                //通知任务模块解析固件文件
                                log.Debug("调用异步任务模块分析固件升级文件");

                                // From here the flow matches the Enter path in fileTB_KeyPress
                                // step for step: the same request, the same reply handling and the
                                // same messages. A change to one path usually has to be made in
                                // the other as well.
                                IEventServerClient serverClient = ServerClient;
                                TorvoLin.IGUIStack guiStack = GUIStack;
                                // As in the Enter path, ShieldEvent is cleared when this thread
                                // has started, not when GetFile has finished.
                                new Thread(() =>
                                {
                                    //设置任务文件为空
                                    JToken fileJToken = null;

                                    //通知本地任务模块分析固件
                                    serverClient.CreateRequest("/Actuator/Upgrade/CI610/GetFile", filePath)
                                        .Success((fileObject) =>
                                        {
                                            //获取任务文件
                                            log.Debug("异步任务模块成功分析固件升级文件");
                                            // A null result or a result that is not a JToken leads
                                            // to the FileError message, the same as the Error
                                            // callback.
                                            fileJToken = fileObject as JToken;
                                        })
                                        .Error((ex) =>
                                        {
                                            //打印异常文本
                                            log.Error(ex, "异步任务模块未能成功分析固件升级文件");
                                        })
                                        .Request();


                                    //检查解析文件
                                    if (fileJToken != null)
                                    {
                                        //切换到界面线程
                                        guiStack.RootGUI.BeginInvoke(new MethodInvoker(() =>
                                        {
                                            //获取硬件版本
                                            string hardwareVersion = fileJToken.Value<string>("HardwareVersion");
                                            //获取软件版本
                                            string softwareVersion = fileJToken.Value<string>("SoftwareVersion");
                                            //获取文件路径
                                            string theFilePath = fileJToken.Value<string>("FilePath");

                                            //刷新升级固件文本
                                            upgradeHardwareVersionTB.Text = hardwareVersion;
                                            // The upgrade-version boxes are filled only through
                                            // this reply, since both are read-only.
                                            upgradeSoftwareVersionTB.Text = softwareVersion;
                                            // The reply's path replaces the path chosen in the
                                            // dialog, and the upgrade button sends the text in
                                            // this box.
                                            fileTB.Text = theFilePath;
                                        }));
                                    }
                                    else
                                    {
                                        //切换到界面线程
                                        guiStack.RootGUI.BeginInvoke(new MethodInvoker(() =>
                                        {
                                            //显示错误信息
                                            MessageBox.Show(guiStack.Peek(), FileErrorText, ErrorText, MessageBoxButtons.OK, MessageBoxIcon.Error);
                                        }));
                                    }
                                }).Start();
                            }
                            else
                            {
                                //显示错误信息
                                MessageBox.Show(GUIStack.Peek(), FileNotExistText, ErrorText, MessageBoxButtons.OK, MessageBoxIcon.Error);
                            }
                        }
                    }
                }

                //关闭阻塞事件标志
                ShieldEvent = false;
            }
        }

        /// <summary>
        /// 处理升级按钮单击事件
        /// </summary>
        /// <param name="sender">事件对象</param>
        /// <param name="e">事件消息</param>
        private void upgradeBtn_Click(object sender, EventArgs e)
        {
            //检查阻塞事件标志
            if (ShieldEvent == false)
            {
                //开启阻塞事件标志
                ShieldEvent = true;

                //尝试将界面标签转换为json数据
                JToken recordJToken = Tag as JToken;
                //检查记录
                if (recordJToken != null)
                {
                    //获取网卡ID
                    string networkCardId = recordJToken.Value<string>("NetworkCardId");
                    //检查网卡ID
                    if (string.IsNullOrEmpty(networkCardId))
                    {
                        //打印错误日志
                        log.Error("无法获取设备的网卡ID");
                    }
                    else
                    {
                        //获取IP地址
                        string ipAddress = recordJToken.Value<string>("IPAddress");
                        // A missing NetworkCardId or IPAddress only writes a log entry and shows
                        // no message. When both are present, the checks below stop at the first
                        // failure: the current versions, then the upgrade versions, the path and
                        // the file's existence. After those, the current hardware version must
                        // equal one of the upgrade hardware entries split on ';' with empty
                        // entries dropped. For example, "A;B;" gives A and B, so a current version
                        // of "B" passes and "b" fails, because List.Contains compares exactly.
                        if (string.IsNullOrEmpty(ipAddress))
                        {
                            //打印错误日志
                            log.Error("无法获取设备的IP地址");
                        }
                        else
                        {
                            //获取硬件版本
                            string hardwareVersion = currentHardwareVersionTB.Text.Trim();
                            //获取软件版本
                            string softwareVersion = currentSofewareVersionTB.Text.Trim();
                            //获取升级硬件版本
                            string upgradeHardwareVersion = upgradeHardwareVersionTB.Text.Trim();
                            //获取升级软件版本
                            string upgradeSoftwareVersion = upgradeSoftwareVersionTB.Text.Trim();
                            //获取文件路径
                            string filePath = fileTB.Text.Trim();

                            //检查硬件版本字段是否为空
                            if (string.IsNullOrEmpty(hardwareVersion))
                            {
                                //显示错误信息
                                MessageBox.Show(GUIStack.Peek(), HardwareVersionNULLText, ErrorText, MessageBoxButtons.OK, MessageBoxIcon.Error);
                            }
                            //检查软件版本字段是否为空
                            else if (string.IsNullOrEmpty(softwareVersion))
                            {
                                //显示错误信息
                                MessageBox.Show(GUIStack.Peek(), SoftwareVersionNULLText, ErrorText, MessageBoxButtons.OK, MessageBoxIcon.Error);
                            }
                            //检查升级字段是否为空
                            else if (string.IsNullOrEmpty(upgradeHardwareVersion))
                            {
                                //显示错误信息
                                MessageBox.Show(GUIStack.Peek(), UpdateHardwareVersionNULLText, ErrorText, MessageBoxButtons.OK, MessageBoxIcon.Error);
                            }
                            //检查升级字段是否为空
                            else if (string.IsNullOrEmpty(upgradeSoftwareVersion))
                            {
                                //显示错误信息
                                MessageBox.Show(GUIStack.Peek(), UpdateSoftwareVersionNULLText, ErrorText, MessageBoxButtons.OK, MessageBoxIcon.Error);
                            }
                            //检查文件名
                            else if (string.IsNullOrEmpty(filePath))
                            {
                                //显示错误信息
                                MessageBox.Show(GUIStack.Peek(), FilePathNULLText, ErrorText, MessageBoxButtons.OK, MessageBoxIcon.Error);
                            }
                            //检查文件是否存在
                            else if (!File.Exists(filePath))
                            {
                                //显示错误信息
                                MessageBox.Show(GUIStack.Peek(), FileNotExistText, ErrorText, MessageBoxButtons.OK, MessageBoxIcon.Error);
                            }
                            else
                            {
                                //分割升级硬件版本
                                string[] upgradeHardwareVersions = upgradeHardwareVersion.Split(';');
                                //设置升级硬件版本新数组
                                List<string> upgradeHardwareVersionArray = new List<String>();

                                //遍历分割字符串
                                foreach (string v in upgradeHardwareVersions)
                                {
                                    //检查变量
                                    if ((v != null) && (v.Length > 0))
                                    {
                                        //记录变量
                                        upgradeHardwareVersionArray.Add(v);
                                    }
                                }

                                //检查硬件版本是否在升级硬件版本内
                                if (!upgradeHardwareVersionArray.Contains(hardwareVersion))
                                {
                                    //显示错误信息
                                    MessageBox.Show(GUIStack.Peek(), HardwareVersionErrorText, ErrorText, MessageBoxButtons.OK, MessageBoxIcon.Error);
                                }
                                else
                                {
                                    //比较软件版本
                                    Version upgradeVersion, currentVersion;
                                    // TrimStart removes every leading 'V'. Version.TryParse then
                                    // needs two to four numeric parts. If both sides parse, they
                                    // are compared as versions: "V2.0.1" against "V1.10.0" gives v
                                    // = 1, so no prompt is shown and result stays Yes. If either
                                    // side fails to parse, such as "V3" (one part) or "V1.2a", the
                                    // whole strings are compared with String.Compare, which sorts
                                    // culture-sensitively rather than by number.
                                    int v = Version.TryParse(upgradeSoftwareVersion.TrimStart('V'), out upgradeVersion) && Version.TryParse(softwareVersion.TrimStart('V'), out currentVersion)
                                        ? upgradeVersion.CompareTo(currentVersion)
                                        : String.Compare(upgradeSoftwareVersion, softwareVersion);
                                    //描述用户响应
                                    DialogResult result = DialogResult.Yes;

                                    //检查版本
                                    if (v < 0)
                                    {
                                        // Versions such as "V1.10.0" are compared as numbers after
                                        // the leading "V", so "V1.9" is lower than "V1.10" and
                                        // needs confirmation here.
                                        result = MessageBox.Show(GUIStack.Peek(), LessVersionText, QuestionText, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                                    }
                                    else if (v == 0)
                                    {
                                        // Equal needs the same number of parts: "1.2" parses with
                                        // Build -1 and "1.2.0" with Build 0. So upgrading "V1.2.0"
                                        // over current "V1.2" gives v = 1 with no prompt, while
                                        // "V1.2.0" against "1.2.0" gives 0 and shows this prompt.
                                        result = MessageBox.Show(GUIStack.Peek(), EqualVersionText, QuestionText, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                                    }

                                    //分析响应
                                    if (result == DialogResult.Yes)
                                    {
                                        //提示用户操作
                                        log.Debug("调用远程任务模块升级固件");

                                        //创建升级固件参数
                                        JToken upgradeFirmwareParam = new JObject();
                                        //赋值网卡ID
                                        upgradeFirmwareParam["NetworkCardId"] = networkCardId;
                                        //赋值IP地址
                                        upgradeFirmwareParam["IPAddress"] = ipAddress;
                                        //赋值文件路径
                                        upgradeFirmwareParam["FilePath"] = filePath;

                                        // The parameters are built on the UI thread from the
                                        // record and the trimmed path box. The thread uses this
                                        // copy of the client. The outcome only goes to the log,
                                        // and the user sees no message for success or failure.
                                        IEventServerClient serverClient = ServerClient;
                                        // ShieldEvent is cleared right after Start, so pressing
                                        // upgrade again while this request runs starts another
                                        // upgrade request. The Success callback ignores the
                                        // returned payload.
                                        new Thread(() =>
                                        {
                                            //通知远程任务模块升级固件
                                            serverClient.CreateRequest("/Remoter/CI610/UpgradeFirmware", upgradeFirmwareParam)
                                                .Success((_) =>
                                                {
                                                    //打印成功日志
                                                    log.Debug("远程任务模块成功升级固件");
                                                })
                                                .Error((ex) =>
                                                {
                                                    //打印异常文本
                                                    log.Error(ex, "远程任务模块未能成功升级固件");
                                                })
                                                .Request();
                                        }).Start();
                                    }
                                }


                            }
                        }
                    }                   
                }

                //关闭阻塞事件更新
                ShieldEvent = false;
            }
        }
    }
}
