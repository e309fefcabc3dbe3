/*
 * A WinForms page for editing named custom slave-station controllers: a list of controller names,
 * a name box, the groups assigned to the chosen controller (leftIOLB) and every available group
 * (rightIOLB). All data goes through ServerClient with the same chain, CreateRequest(path,
 * argument).Success(...).Error(...).Request(), and each caller reads the values set by the
 * callbacks right after Request() returns. rightPanel.Tag holds the current controller name and is
 * shared by refresh, selection, save and delete. ShieldEvent is set for the length of each
 * handler, so list events raised by the handler's own changes are ignored. Loading calls RenderUI;
 * choosing a controller loads its groups; the add, update and delete buttons save and then reload
 * the lists.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using TorvoLin;

namespace PelmeDor.P500.GUI
{
    /// <summary>
    /// 更改自定义的从站控制器的列表的页面
    /// </summary>
    [AppUI(Name = "UpdateCustomCIListPageControl", Type = typeof(UpdateCustomCIListPageControl))]
    public partial class UpdateCustomCIListPageControl : UserControl, IAppUI, IAppUIRender, IAppUICloser
    {
        // 日志对象
        private static Logger log = LogManager.GetCurrentClassLogger();

        #region 资源
        /// <summary>
        /// 事件服务器客户端
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;
        /// <summary>
        /// 语言帮助器
        /// </summary>
        [AppResource("LanguageHelper")]
        public ILanguageHelper LanguageHelper;
        /// <summary>
        /// GUI栈
        /// </summary>
        [AppResource("GUIStack")]
        public IGUIStack GUIStack;
        #endregion
        #region 变量
        /// <summary>
        /// 屏蔽这一次的触发事件
        /// </summary>
        private bool ShieldEvent = false;
        /// <summary>
        /// 自定义的从站控制器的允许使用的最大从站基条个数
        /// </summary>
        private const int MaxIO = 5;
        #endregion
        #region 构造
        /// <summary>
        /// 构造代码
        /// </summary>
        public UpdateCustomCIListPageControl()
        {
            // Builds the controls and wires the list, button and Load handlers. Load calls
            // RenderUI, which uses ServerClient, so the resource fields must be set before the
            // control loads.
            InitializeComponent();
        }
        #endregion
        #region 渲染
        /// <summary>
        /// 渲染UI
        /// </summary>
        public void RenderUI()
        {
            // Fills the controller list first, reselecting the name in rightPanel.Tag if there is
            // one, then fills the available groups. The assigned-group list is not filled here; it
            // is filled when a controller is selected.
            RefreshCIList();
            RefreshAddibleModuleList();
        }
        #endregion
        #region 关闭
        /// <summary>
        /// 关闭UI
        /// </summary>
        public void CloseUI()
        {
            // After this, any refresh, check or button handler throws a NullReferenceException,
            // because each of them uses these fields.
            ServerClient = null;
            LanguageHelper = null;
            GUIStack = null;
        }
        #endregion
        #region 方法
        /// <summary>
        /// After a save: on success the saved name is put in the Tag before the reload, so it is
        /// selected again; on failure the request's error is shown and the edits stay.
        /// </summary>
        private void ReloadAfterSave(Exception saveError, string name)
        {
            if (saveError == null)
            {
                rightPanel.Tag = name;
                // Selecting the saved name in RefreshCIList raises SelectedIndexChanged. Every
                // caller of this method still holds ShieldEvent, so that handler does nothing, and
                // the name box and assigned groups keep the values that were just saved.
                RefreshCIList();
            }
            else
            {
                // The dialog takes GUIStack.Peek() as its owner window, and the text is the
                // exception message from the failed request.
                MessageBox.Show(GUIStack.Peek(), saveError.Message, LanguageHelper.Translate("${P500.Custom.MessageType.Error}"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// 刷新自定义的从站控制器列表
        /// </summary>
        private void RefreshCIList()
        {
            // BeginUpdate stops repainting until EndUpdate below. Clearing first means a failed or
            // empty request leaves the list empty rather than stale.
            ciLB.BeginUpdate();
            ciLB.Items.Clear();

            log.Debug("调用硬件配置模块获取自定义的从站控制器列表");
            JArray ciJArray = null;
            // Success stores the result in ciJArray, and the check below reads it after Request().
            // A failure is only logged, so the list simply stays empty.
            ServerClient.CreateRequest("/Hardware/CI/Custom/GetCIList", null)
                .Success((object ciListObject) =>
                {
                    log.Debug("硬件配置模块成功获取自定义的从站控制器列表");

                    ciJArray = ciListObject as JArray;
                })
                .Error((Exception ex) =>
                {
                    log.Error(ex, "硬件配置模块未能成功获取自定义的从站控制器列表");
                })
                .Request();
            if (ciJArray != null && ciJArray.Count > 0)
            {
                // The server's array is converted to a list of names. Both an empty array and a
                // null or non-array result skip the fill.
                List<string> ciList = ciJArray.ToObject<List<string>>();
                if (ciList != null && ciList.Count > 0)
                {
                    foreach (string itemName in ciList)
                    {
                        ciLB.Items.Add(itemName);
                    }
                    // Reselects the controller named in rightPanel.Tag. That tag is set after a
                    // save or by a user selection, and is null at first load and after a delete.
                    string ciName = rightPanel.Tag as string;
                    if (ciName != null && ciName.Length > 0)
                    {
                        ciLB.SelectedItem = ciName;
                    }
                }
            }

            ciLB.EndUpdate();
        }
        /// <summary>
        /// 刷新可添加的从站基座模块列表
        /// </summary>
        private void RefreshAddibleModuleList()
        {
            rightIOLB.BeginUpdate();
            rightIOLB.Items.Clear();

            log.Debug("调用硬件配置模块获取从站分组列表");
            JArray ciJArray = null;
            // Fetches the full group list with no argument. Unlike the assigned list, it does not
            // depend on which controller is selected.
            ServerClient.CreateRequest("/Hardware/ChannelGroup/GetGroupList", null)
                .Success((object ciListObject) =>
                {
                    log.Debug("硬件配置模块成功获取从站分组列表");

                    ciJArray = ciListObject as JArray;
                })
                .Error((Exception ex) =>
                {
                    log.Error(ex, "硬件配置模块未能成功获取从站分组列表");
                })
                .Request();
            if (ciJArray != null && ciJArray.Count > 0)
            {
                List<string> ioList = ciJArray.ToObject<List<string>>();
                if (ioList != null && ioList.Count > 0)
                {
                    foreach (string ioName in ioList)
                    {
                        // Items stay here after they are added to the left list, so the same group
                        // can be added to a controller more than once.
                        rightIOLB.Items.Add(ioName);
                    }
                }
            }

            rightIOLB.EndUpdate();
        }
        /// <summary>
        /// 刷新已添加的从站基座模块列表
        /// </summary>
        private void RefreshAddedCIList()
        {
            leftIOLB.BeginUpdate();
            leftIOLB.Items.Clear();

            // The groups shown are those of the controller in rightPanel.Tag. With no name in the
            // tag, the list stays empty and only the add-button state below is updated.
            string ciName = rightPanel.Tag as string;
            if (ciName != null && ciName.Length > 0)
            {
                log.Debug("调用硬件配置模块获取自定义的从站控制器的从站分组列表");
                JArray ciJArray = null;
                // Passes the controller name as the request argument. A failed request leaves the
                // list empty, the same as a controller that has no groups.
                ServerClient.CreateRequest("/Hardware/CI/Custom/GetModuleList", ciName)
                    .Success((object ciListObject) =>
                    {
                        log.Debug("硬件配置模块成功获取自定义的从站控制器的从站分组列表");

                        ciJArray = ciListObject as JArray;
                    })
                    .Error((Exception ex) =>
                    {
                        log.Error(ex, "硬件配置模块未能成功获取自定义的从站控制器的从站分组列表");
                    })
                    .Request();
                if (ciJArray != null && ciJArray.Count > 0)
                {
                    List<string> ioList = ciJArray.ToObject<List<string>>();
                    if (ioList != null && ioList.Count > 0)
                    {
                        foreach (string ioName in ioList)
                        {
                            leftIOLB.Items.Add(ioName);
                        }
                    }
                }
            }
            
            leftIOLB.EndUpdate();
            // Limits a controller to MaxIO (5) groups: with 5 loaded, adding is disabled; with 4
            // or fewer it is enabled again.
            if (leftIOLB.Items.Count >= MaxIO)
            {
                addIOBtn.Enabled = false;
            }
            else
            {
                addIOBtn.Enabled = true;
            }
        }
        /// <summary>
        /// 检查输入
        /// </summary>
        /// <returns>成功就返回实体，失败就提示，并且返回null</returns>
        private JToken Check()
        {
            // Builds the entity sent to AddCI and UpdateCI. The name is trimmed, so "  A  "
            // becomes "A". An empty name is the only rejection; it shows an error and returns
            // null.
            log.Debug("检查用户输入的数据是否正确...");
            // 提示
            string nameNull = LanguageHelper.Translate("${P500.Custom.GUI.CI.NameNULL}");
            string title = LanguageHelper.Translate("${P500.Custom.MessageType.Error}");
            // 提示信息
            string hintMessage = null;
            // 实体
            JToken ciData = null;
            // 名称
            string name = nameTB.Text.Trim();
            // 从站分组名称表
            List<string> ioList = null;
            // 再解析出从站分组名称
            if (leftIOLB.Items != null && leftIOLB.Items.Count > 0)
            {
                // Copies the assigned groups in their on-screen order, skipping entries that are
                // not non-empty strings. The order set with the up and down buttons is the order
                // that is saved.
                ioList = new List<string>();
                foreach (object ioObject in leftIOLB.Items)
                {
                    string ioName = ioObject as string;
                    if (ioName != null && ioName.Length > 0)
                    {
                        ioList.Add(ioName);
                    }
                }
            }
            // 检查是否为空了
            if (name == null || name.Length < 1) hintMessage = nameNull;
            else
            {
                // 生成实体
                ciData = new JObject();
                // The result has the shape {"Name": name, "ModuleList": [groups]}. "ModuleList" is
                // left out entirely when no groups are assigned.
                ciData["Name"] = name;
                // 从站分组列表
                if (ioList != null && ioList.Count > 0)
                {
                    JArray ioJArray = JArray.FromObject(ioList);
                    ciData["ModuleList"] = ioJArray;
                }
            }
            log.Debug("检查完成");
            // 最后到判断处断流
            if (hintMessage != null && hintMessage.Length > 0)
            {
                // The message is shown only after the entity is built. Because a hint is set only
                // when the name is empty, a returned non-null entity always has a name.
                MessageBox.Show(GUIStack.Peek(), hintMessage, title, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return null;
            }
            return ciData;
        }
        #endregion
        #region 事件
        // 点击条目
        private void ciLB_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Runs only for a selection the user makes. When RefreshCIList selects a name inside a
            // button handler, ShieldEvent is already true and this handler does nothing.
            if (ShieldEvent == false)
            {
                ShieldEvent = true;

                // When the selection is cleared, SelectedItem is null. The tag is then cleared,
                // the name box is emptied and the assigned list is emptied by RefreshAddedCIList.
                string ciName = ciLB.SelectedItem as string;
                rightPanel.Tag = ciName;
                nameTB.Text = ciName;
                // Replaces any unsaved edits in the assigned list with the server's groups for the
                // newly selected controller.
                RefreshAddedCIList();

                ShieldEvent = false;
            }
        }
        // 添加从站分组的按钮点击事件
        private void addIOBtn_Click(object sender, EventArgs e)
        {
            log.Debug("添加从站分组的按钮点击事件...");
            if (ShieldEvent == false)
            {
                ShieldEvent = true;

                // Items are added in the order of the selected collection until the limit is
                // reached. For example, with 3 assigned and 4 selected, two are added, the count
                // reaches 5, the button is disabled and the other two are skipped.
                ListBox.SelectedObjectCollection selectedObjects = rightIOLB.SelectedItems;
                if (selectedObjects != null && selectedObjects.Count > 0)
                {
                    leftIOLB.BeginUpdate();
                    foreach (object selectedObject in selectedObjects)
                    {
                        string ioType = selectedObject as string;
                        if (ioType != null && ioType.Length > 0)
                        {
                            leftIOLB.Items.Add(ioType);
                            // 个数满了就提前结束
                            if (leftIOLB.Items.Count >= MaxIO)
                            {
                                addIOBtn.Enabled = false;
                                break;
                            }
                        }
                    }
                    leftIOLB.EndUpdate();
                }

                ShieldEvent = false;
            }
            log.Debug("事件完成");
        }
        // 上移从站分组的按钮点击事件
        private void upIOBtn_Click(object sender, EventArgs e)
        {
            log.Debug("上移从站分组的按钮点击事件...");
            if (ShieldEvent == false)
            {
                ShieldEvent = true;

                int selectedIndex = leftIOLB.SelectedIndex;
                // An index of 0 (already at the top) or -1 (nothing selected) leaves the list
                // unchanged.
                if (selectedIndex > 0)
                {
                    object ioObject = leftIOLB.Items[selectedIndex];
                    string ioType = ioObject as string;
                    if (ioType != null && ioType.Length > 0)
                    {
                        // 翻转
                        string ioType_tmp = ioType;
                        int targetIndex = selectedIndex - 1;
                        // 操作UI
                        leftIOLB.BeginUpdate();
                        // Moves the item by removing it and reinserting it one place earlier. For
                        // example, index 2 becomes index 1, and the selection moves with it so
                        // that repeated clicks keep moving the same item.
                        leftIOLB.Items.RemoveAt(selectedIndex);
                        leftIOLB.Items.Insert(targetIndex, ioType_tmp);
                        leftIOLB.SelectedIndex = targetIndex;
                        leftIOLB.EndUpdate();
                    }
                }

                ShieldEvent = false;
            }
            log.Debug("事件完成");
        }
        // 下移从站分组的按钮点击事件
        private void downIOBtn_Click(object sender, EventArgs e)
        {
            log.Debug("下移从站分组的按钮点击事件...");
            if (ShieldEvent == false)
            {
                ShieldEvent = true;

                int selectedIndex = leftIOLB.SelectedIndex;
                // Excludes both the last item and having nothing selected (-1). For example, with
                // 4 items, only indices 0 to 2 can move down.
                if (selectedIndex >= 0 && selectedIndex < (leftIOLB.Items.Count - 1))
                {
                    object ioObject = leftIOLB.Items[selectedIndex];
                    string ioType = ioObject as string;
                    if (ioType != null && ioType.Length > 0)
                    {
                        // 翻转
                        string ioType_tmp = ioType;
                        int targetIndex = selectedIndex + 1;
                        // 操作UI
                        leftIOLB.BeginUpdate();
                        leftIOLB.Items.RemoveAt(selectedIndex);
                        leftIOLB.Items.Insert(targetIndex, ioType_tmp);
                        leftIOLB.SelectedIndex = targetIndex;
                        leftIOLB.EndUpdate();
                    }
                }

                ShieldEvent = false;
            }
            log.Debug("事件完成");
        }
        // 删除从站分组按钮点击事件
        private void deleteIOBtn_Click(object sender, EventArgs e)
        {
            log.Debug("删除从站分组按钮点击事件...");
            if (ShieldEvent == false)
            {
                ShieldEvent = true;

                // Rebuilds the list from the items that are not selected instead of removing by
                // index, because each removal would shift the indices after it. For example, with
                // A,B,C,D and indices 1 and 3 selected, the result is A,C.
                ListBox.SelectedIndexCollection selectedIndexCollection = leftIOLB.SelectedIndices;
                if (selectedIndexCollection != null && selectedIndexCollection.Count > 0)
                {
                    List<string> ioTypeList = new List<string>();
                    // 得到暂存的列表
                    for (int i = 0; i < leftIOLB.Items.Count; i++)
                    {
                        if (selectedIndexCollection.Contains(i) == false)
                        {
                            object ioObject = leftIOLB.Items[i];
                            string ioType = ioObject as string;
                            if (ioType != null && ioType.Length > 0)
                            {
                                string ioType_tmp = ioType;
                                ioTypeList.Add(ioType_tmp);
                            }
                        }
                    }
                    // 刷新UI
                    leftIOLB.BeginUpdate();
                    leftIOLB.Items.Clear();
                    if (ioTypeList != null && ioTypeList.Count > 0)
                    {
                        foreach (string ioType in ioTypeList)
                        {
                            leftIOLB.Items.Add(ioType);
                        }
                    }
                    leftIOLB.EndUpdate();
                    // Deleting groups can bring the count below MaxIO, so the add button's state
                    // is worked out again here.
                    if (leftIOLB.Items.Count >= MaxIO)
                    {
                        addIOBtn.Enabled = false;
                    }
                    else
                    {
                        addIOBtn.Enabled = true;
                    }
                }

                ShieldEvent = false;
            }
            log.Debug("事件完成");
        }
        // 添加按钮点击事件
        private void addBtn_Click(object sender, EventArgs e)
        {
            log.Debug("添加从站控制器的按钮点击事件...");
            // 问题语句
            string questionMessage = LanguageHelper.Translate("${P500.Custom.MessageType.Question}");
            // The confirmation text is formatted with the controller name as its {0} argument.
            string overwriteConfirmMessage = LanguageHelper.Translate("${P500.Custom.GUI.CI.Question.OverwriteByName}");

            if (ShieldEvent == false)
            {
                ShieldEvent = true;

                // Check has already shown its own error when it returns null, so nothing more
                // happens here.
                JToken ciData = Check();
                if (ciData != null)
                {
                    string name = ciData.Value<string>("Name");
                    // 检查是否有一样的名字，没有才能直接添加
                    bool repeat = false;
                    log.Debug("调用业务模块检查自定义的从站控制器是否重复");
                    // Whether the name already exists decides between adding and overwriting. If
                    // this request fails, repeat stays false and the entity is sent to AddCI.
                    ServerClient.CreateRequest("/Business/CI/Custom/CheckRepeat", name)
                        .Success((object repeatObject) =>
                        {
                            log.Debug("业务模块成功检查自定义的从站控制器是否重复");
                            repeat = (bool)repeatObject;
                        })
                        .Error((Exception ex) =>
                        {
                            log.Error(ex, "业务模块未能成功检查自定义的从站控制器是否重复");
                        })
                        .Request();
                    // 重复了，提是否进行覆盖添加
                    if (repeat == true)
                    {
                        string finalConfirmMessage = string.Format(overwriteConfirmMessage, name);
                        // Answering No cancels the operation and sends nothing to the server.
                        DialogResult result = MessageBox.Show(GUIStack.Peek(), finalConfirmMessage, questionMessage, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                        // 再检查结果
                        if (result == DialogResult.Yes)
                        {
                            Exception saveError = null;
                            log.Debug("调用业务模块修改自定义的从站控制器");
                            ServerClient.CreateRequest("/Business/CI/Custom/UpdateCI", ciData)
                                .Success((object _) =>
                                {
                                    log.Debug("业务模块成功修改自定义的从站控制器");
                                })
                                .Error((Exception ex) =>
                                {
                                    log.Error(ex, "业务模块未能成功修改自定义的从站控制器");
                                    saveError = ex;
                                })
                                .Request();

                            // Both the overwrite path and the add path go through ReloadAfterSave,
                            // so a failed request leaves the form as the user edited it.
                            ReloadAfterSave(saveError, name);
                        }
                    }
                    // 直接添加
                    else
                    {
                        Exception addError = null;
                        log.Debug("调用业务模块添加自定义的从站控制器");
                        ServerClient.CreateRequest("/Business/CI/Custom/AddCI", ciData)
                            .Success((object _) =>
                            {
                                log.Debug("业务模块成功添加自定义的从站控制器");
                            })
                            .Error((Exception ex) =>
                            {
                                log.Error(ex, "业务模块未能成功添加自定义的从站控制器");
                                addError = ex;
                            })
                            .Request();

                        ReloadAfterSave(addError, name);
                    }
                }

                ShieldEvent = false;
            }
            log.Debug("事件完成");
        }
        // 修改按钮点击事件
        private void updateBtn_Click(object sender, EventArgs e)
        {
            log.Debug("修改从站控制器的按钮点击事件...");
            // 问题语句
            string questionMessage = LanguageHelper.Translate("${P500.Custom.MessageType.Question}");
            string addConfirmMessage = LanguageHelper.Translate("${P500.Custom.GUI.CI.Question.NotExistByName}");

            if (ShieldEvent == false)
            {
                ShieldEvent = true;

                // Mirrors the add button with the roles reversed: an existing name is updated
                // without asking, and a new name asks before it is added.
                JToken ciData = Check();
                if (ciData != null)
                {
                    string name = ciData.Value<string>("Name");
                    // 检查是否有一样的名字，有才能直接修改
                    bool repeat = false;
                    log.Debug("调用业务模块检查自定义的从站控制器是否重复");
                    // If this check fails, repeat stays false, and the user is asked whether to
                    // add the controller as a new one.
                    ServerClient.CreateRequest("/Business/CI/Custom/CheckRepeat", name)
                        .Success((object repeatObject) =>
                        {
                            log.Debug("业务模块成功检查自定义的从站控制器是否重复");
                            repeat = (bool)repeatObject;
                        })
                        .Error((Exception ex) =>
                        {
                            log.Error(ex, "业务模块未能成功检查自定义的从站控制器是否重复");
                        })
                        .Request();
                    // 重复了，直接修改
                    if (repeat == true)
                    {
                        Exception saveError = null;
                        log.Debug("调用业务模块修改自定义的从站控制器");
                        ServerClient.CreateRequest("/Business/CI/Custom/UpdateCI", ciData)
                            .Success((object _) =>
                            {
                                log.Debug("业务模块成功修改自定义的从站控制器");
                            })
                            .Error((Exception ex) =>
                            {
                                log.Error(ex, "业务模块未能成功修改自定义的从站控制器");
                                saveError = ex;
                            })
                            .Request();

                        ReloadAfterSave(saveError, name);
                    }
                    // 不重复，提示是否添加
                    else
                    {
                        // The confirmation text is formatted with the name as {0}. Answering No
                        // sends nothing.
                        string finalConfirmMessage = string.Format(addConfirmMessage, name);
                        DialogResult result = MessageBox.Show(GUIStack.Peek(), finalConfirmMessage, questionMessage, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                        // 再检查结果
                        if (result == DialogResult.Yes)
                        {
                            Exception saveError = null;
                            log.Debug("调用业务模块添加自定义的从站控制器");
                            ServerClient.CreateRequest("/Business/CI/Custom/AddCI", ciData)
                                .Success((object _) =>
                                {
                                    log.Debug("业务模块成功添加自定义的从站控制器");
                                })
                                .Error((Exception ex) =>
                                {
                                    log.Error(ex, "业务模块未能成功添加自定义的从站控制器");
                                    saveError = ex;
                                })
                                .Request();

                            ReloadAfterSave(saveError, name);
                        }
                    }
                }

                ShieldEvent = false;
            }
            log.Debug("事件完成");
        }
        // 删除从站控制器
        private void deleteBtn_Click(object sender, EventArgs e)
        {
            log.Debug("删除从站控制器的按钮的点击事件...");
            // 提示语句
            string questionMessage = LanguageHelper.Translate("${P500.Custom.MessageType.Question}");
            string warningMessage = LanguageHelper.Translate("${P500.Custom.MessageType.Warning}");
            string deleteConfirmMessage = LanguageHelper.Translate("${P500.Custom.GUI.CI.Question.DeleteByName}");
            string notExistMessage = LanguageHelper.Translate("${P500.Custom.GUI.CI.DeleteNotExistByName}");

            if (ShieldEvent == false)
            {
                ShieldEvent = true;

                // Deletes the controller that was last selected or saved (rightPanel.Tag), not the
                // text now in the name box. With no tag, the click does nothing.
                string name = rightPanel.Tag as string;
                

                if (name != null && name.Length > 0)
                {
                    string finalConfirmMessage = string.Format(deleteConfirmMessage, name);
                    DialogResult result = MessageBox.Show(GUIStack.Peek(), finalConfirmMessage, questionMessage, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                    // 再检查结果
                    if (result == DialogResult.Yes)
                    {
                        // 检查是否存在
                        bool repeat = false;
                        log.Debug("调用业务模块检查自定义的从站控制器是否重复");
                        // Existence is checked only after the user confirms. If the check fails,
                        // repeat stays false and the not-found warning below is shown.
                        ServerClient.CreateRequest("/Business/CI/Custom/CheckRepeat", name)
                            .Success((object repeatObject) =>
                            {
                                log.Debug("业务模块成功检查自定义的从站控制器是否重复");
                                repeat = (bool)repeatObject;
                            })
                            .Error((Exception ex) =>
                            {
                                log.Error(ex, "业务模块未能成功检查自定义的从站控制器是否重复");
                            })
                            .Request();
                        // 存在就删除
                        if (repeat == true)
                        {
                            log.Debug("调用业务模块删除从站控制器");
                            // A failed delete is only logged, and the lists below are refreshed in
                            // either case.
                            ServerClient.CreateRequest("/Business/CI/Custom/DeleteCI", name)
                                .Success((object _) =>
                                {
                                    log.Debug("业务模块成功删除从站控制器");
                                })
                                .Error((Exception ex) =>
                                {
                                    log.Error(ex, "业务模块未能成功删除从站控制器");
                                })
                                .Request();

                            // Clearing the tag first means RefreshCIList selects nothing and
                            // RefreshAddedCIList empties the assigned list and enables adding. The
                            // name box keeps its text.
                            rightPanel.Tag = null;
                            RefreshCIList();
                            RefreshAddedCIList();
                        }
                        // 不存在就提示
                        else
                        {
                            // The warning text is formatted with the name as {0}.
                            string finalNotExistMessage = string.Format(notExistMessage, name);
                            MessageBox.Show(GUIStack.Peek(), finalNotExistMessage, warningMessage, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                    }
                }

                ShieldEvent = false;
            }
            log.Debug("事件完成");
        }
        // 加载渲染
        private void UpdateCustomCIListPageControl_Load(object sender, EventArgs e)
        {
            // Fills the lists the first time the control loads. The resource fields have to be set
            // by this point.
            RenderUI();
        }
        #endregion
    }
}
