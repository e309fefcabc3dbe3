/*
 * Edits custom channel-controller layouts: saved controllers are listed on the left, and the right
 * side shows a name box, the groups added to the controller in view (leftIOLB, at most three) and
 * the groups that can be added (rightIOLB). Every backend exchange is a CreateRequest, Success,
 * Error, Request chain whose callbacks write into locals that are read as soon as Request()
 * returns. rightPanel.Tag holds the name of the controller in view and ties selection, reloads and
 * deletion together. ShieldEvent is set around each handler so list changes made by code do not
 * re-enter another handler. The save buttons build the payload with Check, ask the backend whether
 * the name exists, then add or update and reload through ReloadAfterSave.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using NLog;
using Newtonsoft.Json.Linq;
using TorvoLin;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.UI.Local;

namespace PelmeDor.P500.GUI
{
    /// <summary>
    /// 修改自定义通道控制布局的页面
    /// </summary>
    [AppUI(Name = "UpdateCustomLOCListPageControl", Type = typeof(UpdateCustomLOCListPageControl))]
    public partial class UpdateCustomLOCListPageControl : UserControl, IAppUI, IAppUIRender, IAppUICloser
    {

        #region 可以使用的配置资源

        /// <summary>
        /// Client for every backend call on this page; each call's Success and Error callbacks fill
        /// locals that the calling code inspects right after Request().
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// Turns the ${...} keys into message box titles and bodies; texts with a slot for a name
        /// are then filled through string.Format.
        /// </summary>
        [AppResource("LanguageHelper")]
        public ILanguageHelper LanguageHelper;

        /// <summary>
        /// Peek() supplies the owner window passed to every MessageBox.Show on this page.
        /// </summary>
        [AppResource("GUIStack")]
        public IGUIStack GUIStack;

        #endregion 可以使用的配置资源

        /// <summary>
        /// 是否屏蔽事件
        /// </summary>
        private bool ShieldEvent = false;

        /// <summary>
        /// 构建一个修改自定义通道控制布局的页面
        /// </summary>
        public UpdateCustomLOCListPageControl()
        {
            // Only builds the controls; no data is loaded until the Load event calls RenderUI.
            InitializeComponent();
        }

        /// <summary>
        /// 渲染UI界面时执行的操作
        /// </summary>
        public void RenderUI()
        {
            // The saved-controller list comes first; if rightPanel.Tag already holds a name, that
            // entry is selected again.
            RefreshLOCList();
            // The addable groups do not depend on the selected controller, so this list is filled
            // here and the save and delete buttons do not refresh it.
            RefreshAddibleModuleList();
        }

        /// <summary>
        /// After a save: on success the saved name is put in the Tag before the reload, so it is
        /// selected again; on failure the request's error is shown and the edits stay.
        /// </summary>
        private void ReloadAfterSave(Exception saveError, string name)
        {
            // A null error means the Error callback of the add or update request did not run.
            if (saveError == null)
            {
                // RefreshLOCList reads this Tag after clearing and refilling locLB to find the
                // entry to select.
                rightPanel.Tag = name;
                RefreshLOCList();
            }
            else
            {
                // No reload happens on failure, so nameTB and leftIOLB keep what the user entered
                // and the save can be tried again.
                MessageBox.Show(GUIStack.Peek(), saveError.Message, LanguageHelper.Translate("${P500.Custom.MessageType.Error}"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// 刷新自定义通道控制器列表
        /// </summary>
        private void RefreshLOCList()
        {
            // BeginUpdate and EndUpdate wrap the clear and refill so the box repaints once.
            locLB.BeginUpdate();
            locLB.Items.Clear();
            log.Debug("调用硬件配置模块获取自定义的通道控制器列表");
            // Stays null if the request fails or the result is not a JArray; in both cases locLB
            // is left empty.
            JArray locJArray = null;
            ServerClient.CreateRequest("/Hardware/LOC/Custom/GetLOCList")
                .Success(locListObject =>
                {
                    log.Debug("硬件配置模块成功获取自定义的通道控制器列表");
                    locJArray = locListObject as JArray;
                })
                .Error(ex =>
                {
                    log.Error(ex, "硬件配置模块未能成功获取自定义的通道控制器列表");
                })
                .Request();
            // An empty array skips the conversion and leaves the list empty, but EndUpdate still
            // runs below.
            if (locJArray != null && locJArray.Count > 0)
            {
                List<string> locList = locJArray.ToObject<List<string>>();
                if (locList != null && locList.Count > 0)
                {
                    foreach (string locName in locList)
                    {
                        locLB.Items.Add(locName);
                    }
                    // Example: after saving "A" the Tag is "A", so once the list is refilled "A"
                    // becomes the selected item again.
                    string stageLocName = rightPanel.Tag as string;
                    if (stageLocName != null && stageLocName.Length > 0)
                    {
                        // When ShieldEvent is false this can raise locLB_SelectedIndexChanged,
                        // which loads that controller's groups; when called from a button handler
                        // the shield is already set and that handler does nothing.
                        locLB.SelectedItem = stageLocName;
                    }
                }
            }
            locLB.EndUpdate();
        }

        /// <summary>
        /// 刷新可添加的通道分组列表
        /// </summary>
        private void RefreshAddibleModuleList()
        {
            // Same pattern as RefreshLOCList, but for every channel group known to the hardware
            // module; this is the source list the add-group button copies from.
            rightIOLB.BeginUpdate();
            rightIOLB.Items.Clear();
            log.Debug("调用硬件配置模块获取通道分组列表");
            JArray moduleJArray = null;
            ServerClient.CreateRequest("/Hardware/ChannelGroup/GetGroupList")
                .Success(moduleListObject =>
                {
                    log.Debug("硬件配置模块成功获取通道分组列表");
                    moduleJArray = moduleListObject as JArray;
                })
                .Error(ex =>
                {
                    log.Error(ex, "硬件配置模块未能成功获取通道分组列表");
                })
                .Request();
            if (moduleJArray != null && moduleJArray.Count > 0)
            {
                List<string> moduleList = moduleJArray.ToObject<List<string>>();
                if (moduleList != null && moduleList.Count > 0)
                {
                    foreach (string moduleName in moduleList)
                    {
                        rightIOLB.Items.Add(moduleName);
                    }
                }
            }
            rightIOLB.EndUpdate();
        }

        /// <summary>
        /// 刷新已添加的通道分组列表
        /// </summary>
        private void RefreshAddedModuleList()
        {
            leftIOLB.BeginUpdate();
            leftIOLB.Items.Clear();

            // With no controller in view (Tag null or empty) the group list is just cleared, which
            // deleteBtn_Click relies on after it resets the Tag.
            string locName = rightPanel.Tag as string;
            if (locName != null && locName.Length > 0)
            {
                log.Debug("调用硬件配置模块获取自定义的通道控制器的通道分组列表");
                JArray moduleJArray = null;
                // The controller name is passed as the request argument.
                ServerClient.CreateRequest("/Hardware/LOC/Custom/GetModuleList", locName)
                    .Success(moduleListObject =>
                    {
                        log.Debug("硬件配置模块成功获取自定义的通道控制器的通道分组列表");
                        moduleJArray = moduleListObject as JArray;
                    })
                    .Error(ex =>
                    {
                        log.Error(ex, "硬件配置模块未能成功获取自定义的通道控制器的通道分组列表");
                    })
                    .Request();
                if (moduleJArray != null && moduleJArray.Count > 0)
                {
                    List<string> moduleList = moduleJArray.ToObject<List<string>>();
                    if (moduleList != null && moduleList.Count > 0)
                    {
                        foreach (string moduleName in moduleList)
                        {
                            leftIOLB.Items.Add(moduleName);
                        }
                    }
                }
            }
            leftIOLB.EndUpdate();

            // Three groups per controller at most: a controller loaded with 3 groups disables the
            // add button, one with 2 enables it.
            if (leftIOLB.Items.Count >= 3)
            {
                addIOBtn.Enabled = false;
            }
            else
            {
                addIOBtn.Enabled = true;
            }
        }

        /// <summary>
        /// 检查用户输入的数据是否正确
        /// </summary>
        /// <returns>如果用户输入的数据合法，返回通道控制器信息；否则，返回空</returns>
        private JToken Check()
        {
            log.Debug("检查用户输入的数据是否正确...");
            string locErrorMessage = LanguageHelper.Translate("${P500.Custom.GUILOC.NameNULL}");
            string errorTitle = LanguageHelper.Translate("${P500.Custom.MessageType.Error}");

            string errorMessage = null;
            JToken locInfo = null;
            // TextBox.Text gives an empty string rather than null, so after Trim a name made only
            // of spaces fails the length test below.
            string locName = nameTB.Text.Trim();
            List<string> moduleList = null;
            // Groups are collected in list order, which is the order set by the up and down
            // buttons; entries that are not non-empty strings are skipped.
            if (leftIOLB.Items != null && leftIOLB.Items.Count > 0)
            {
                moduleList = new List<string>();
                foreach (object moduleObject in leftIOLB.Items)
                {
                    string moduleName = moduleObject as string;
                    if (moduleName != null && moduleName.Length > 0)
                    {
                        moduleList.Add(moduleName);
                    }
                }
            }
            // Only the name is validated; a controller with no groups is still accepted.
            if (locName == null || locName.Length < 1)
            {
                errorMessage = locErrorMessage;
            }
            else
            {
                // Example: name " Line1 " with groups G1, G2 gives
                // {"Name":"Line1","ModuleList":["G1","G2"]}; with no groups the ModuleList key is
                // left out.
                locInfo = new JObject();
                locInfo["Name"] = locName;
                if (moduleList != null && moduleList.Count > 0)
                {
                    JArray moduleJArray = JArray.FromObject(moduleList);
                    locInfo["ModuleList"] = moduleJArray;
                }
            }
            log.Debug("检查完成");
            // errorMessage is set only when the name is empty, so a null return always follows an
            // error box.
            if (errorMessage != null && errorMessage.Length > 0)
            {
                MessageBox.Show(GUIStack.Peek(), errorMessage, errorTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return null;
            }
            else
            {
                return locInfo;
            }
        }

        /// <summary>
        /// 左列表 索引变更事件
        /// </summary>
        private void locLB_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Skipped while another handler runs, for example when RefreshLOCList changes the
            // selection during a save.
            if (ShieldEvent == false)
            {
                ShieldEvent = true;
                string locName = locLB.SelectedItem as string;
                // The Tag records which controller is in view; delete uses it, and editing the
                // name box afterwards does not change it.
                rightPanel.Tag = locName;
                // A null SelectedItem leaves both the Tag null and the name box empty.
                nameTB.Text = locName;

                // Reads the Tag set just above, so these two steps must stay in this order.
                RefreshAddedModuleList();
                ShieldEvent = false;
            }
        }

        /// <summary>
        /// 添加分组 单击事件
        /// </summary>
        private void addIOBtn_Click(object sender, EventArgs e)
        {
            log.Debug("添加通道分组的按钮点击事件...");
            if (ShieldEvent == false)
            {
                ShieldEvent = true;
                // Selected groups are appended in the order of rightIOLB's selection collection;
                // rightIOLB itself is not changed.
                var selectedItems = rightIOLB.SelectedItems;
                if (selectedItems != null && selectedItems.Count > 0)
                {
                    leftIOLB.BeginUpdate();
                    foreach (object selectedItem in selectedItems)
                    {
                        string moduleName = selectedItem as string;
                        if (moduleName != null && moduleName.Length > 0)
                        {
                            leftIOLB.Items.Add(moduleName);
                            // Adding stops at the third group: with 2 already listed and 3
                            // selected, only the first is added, the count reaches 3, the button
                            // is disabled and the loop ends.
                            if (leftIOLB.Items.Count >= 3)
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

        /// <summary>
        /// 上移分组 单击事件
        /// </summary>
        private void upIOBtn_Click(object sender, EventArgs e)
        {
            log.Debug("上移通道分组的按钮点击事件...");
            if (ShieldEvent == false)
            {
                ShieldEvent = true;
                int selectedIndex = leftIOLB.SelectedIndex;
                // Index 0 (already at the top) and -1 (nothing selected) are both ignored.
                if (selectedIndex > 0)
                {
                    string moduleName = leftIOLB.Items[selectedIndex] as string;
                    if (moduleName != null && moduleName.Length > 0)
                    {
                        string m = moduleName;
                        int targetIndex = selectedIndex - 1;
                        leftIOLB.BeginUpdate();
                        // Remove, then insert one place higher: with A,B,C and C selected (index
                        // 2), C moves to index 1, giving A,C,B, and stays selected.
                        leftIOLB.Items.RemoveAt(selectedIndex);
                        leftIOLB.Items.Insert(targetIndex, m);
                        leftIOLB.SelectedIndex = targetIndex;
                        leftIOLB.EndUpdate();
                    }
                }
                ShieldEvent = false;
            }
            log.Debug("事件完成");
        }

        /// <summary>
        /// 下移分组 单击事件
        /// </summary>
        private void downIOBtn_Click(object sender, EventArgs e)
        {
            log.Debug("下移通道分组的按钮点击事件...");
            if (ShieldEvent == false)
            {
                ShieldEvent = true;
                int selectedIndex = leftIOLB.SelectedIndex;
                // The upper bound excludes the last item; with A,B,C only indices 0 and 1 can move
                // down.
                if (selectedIndex >= 0 && selectedIndex < leftIOLB.Items.Count - 1)
                {
                    object item = leftIOLB.Items[selectedIndex];
                    string moduleName = item as string;
                    if (moduleName != null && moduleName.Length > 0)
                    {
                        string m = moduleName;
                        int targetIndex = selectedIndex + 1;
                        leftIOLB.BeginUpdate();
                        leftIOLB.Items.RemoveAt(selectedIndex);
                        // After RemoveAt the list is one shorter, so inserting at index+1 is still
                        // in range; with A,B,C and A selected the result is B,A,C.
                        leftIOLB.Items.Insert(targetIndex, m);
                        leftIOLB.SelectedIndex = targetIndex;
                        leftIOLB.EndUpdate();
                    }
                }
                ShieldEvent = false;
            }
            log.Debug("事件完成");
        }

        /// <summary>
        /// 删除分组 单击事件
        /// </summary>
        private void deleteIOBtn_Click(object sender, EventArgs e)
        {
            log.Debug("删除通道分组按钮点击事件...");
            if (ShieldEvent == false)
            {
                ShieldEvent = true;
                // SelectedIndices covers every selected row, while the up and down buttons act on
                // the single SelectedIndex.
                ListBox.SelectedIndexCollection selectedIndices = leftIOLB.SelectedIndices;
                if (selectedIndices != null && selectedIndices.Count > 0)
                {
                    List<string> restList = new List<string>();
                    // Kept items are gathered first and the list is rebuilt, so no removal shifts
                    // the indices still being tested; with A,B,C and rows 0 and 2 selected, only B
                    // remains.
                    for (int i = 0; i < leftIOLB.Items.Count; i++)
                    {
                        if (selectedIndices.Contains(i) == false)
                        {
                            object restItem = leftIOLB.Items[i];
                            string moduleName = restItem as string;
                            if (moduleName != null && moduleName.Length > 0)
                            {
                                string m = moduleName;
                                restList.Add(m);
                            }
                        }
                    }
                    leftIOLB.BeginUpdate();
                    leftIOLB.Items.Clear();
                    if (restList != null && restList.Count > 0)
                    {
                        foreach (string rest in restList)
                        {
                            leftIOLB.Items.Add(rest);
                        }
                    }
                    leftIOLB.EndUpdate();
                    // Removing groups can bring the count under three, so the add button is
                    // enabled again here.
                    if (leftIOLB.Items.Count >= 3)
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

        /// <summary>
        /// 添加按钮 单击事件
        /// </summary>
        private void addBtn_Click(object sender, EventArgs e)
        {
            log.Debug("添加通道控制器的按钮点击事件...");

            // Texts are translated before the shield check, so they are built even when the click
            // is ignored.
            string questionTitle = LanguageHelper.Translate("${P500.Custom.MessageType.Question}");
            string questionOverWriteMessage = LanguageHelper.Translate("${P500.Custom.GUI.LOC.Question.OverwriteByName}");

            if (ShieldEvent == false)
            {
                ShieldEvent = true;
                // A null result means the name was empty and Check has already shown the error.
                JToken locInfo = Check();
                if (locInfo != null)
                {
                    string name = locInfo.Value<string>("Name");
                    bool repeat = false;
                    log.Debug("调用业务模块检查自定义的通道控制器是否重复");
                    // If this request fails, repeat stays false and the name is handled as new,
                    // going to AddLOC.
                    ServerClient.CreateRequest("/Business/LOC/Custom/CheckRepeat", name)
                        .Success(repeatObject =>
                        {
                            log.Debug("业务模块成功检查自定义的通道控制器是否重复");
                            repeat = (bool)repeatObject;
                        })
                        .Error(ex =>
                        {
                            log.Error(ex, "业务模块未能成功检查自定义的通道控制器是否重复");
                        })
                        .Request();
                    // An existing name is overwritten only after the user answers Yes; No leaves
                    // the page as it is.
                    if (repeat)
                    {
                        questionOverWriteMessage = string.Format(questionOverWriteMessage, name);
                        DialogResult questionResult = MessageBox.Show(GUIStack.Peek(), questionOverWriteMessage, questionTitle,
                            MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                        if (questionResult == DialogResult.Yes)
                        {
                            Exception saveError = null;
                            log.Debug("调用业务模块修改自定义的通道控制器");
                            // UpdateLOC receives the payload from Check, with the groups in the
                            // order shown in leftIOLB.
                            ServerClient.CreateRequest("/Business/LOC/Custom/UpdateLOC", locInfo)
                                .Success(_ =>
                                {
                                    log.Debug("业务模块成功修改自定义的通道控制器");
                                })
                                .Error(ex =>
                                {
                                    log.Error(ex, "业务模块未能成功修改自定义的通道控制器");
                                    saveError = ex;
                                })
                                .Request();

                            // RefreshLOCList reselects the saved controller. That reselection raises
                            // SelectedIndexChanged, but ShieldEvent is still true here, so the
                            // added-group list is not reloaded from the backend.
                            ReloadAfterSave(saveError, name);
                        }
                    }
                    else
                    {
                        Exception saveError = null;
                        log.Debug("调用业务模块添加自定义的通道控制器");
                        // A name the backend did not report as existing goes straight to AddLOC
                        // with no prompt.
                        ServerClient.CreateRequest("/Business/LOC/Custom/AddLOC", locInfo)
                            .Success(_ =>
                            {
                                log.Debug("业务模块成功添加自定义的通道控制器");
                            })
                            .Error(ex =>
                            {
                                log.Error(ex, "业务模块未能成功添加自定义的通道控制器");
                                saveError = ex;
                            })
                            .Request();

                        ReloadAfterSave(saveError, name);
                    }
                }
                ShieldEvent = false;
            }
            log.Debug("事件完成");
        }

        /// <summary>
        /// 修改按钮 单击事件
        /// </summary>
        private void updateBtn_Click(object sender, EventArgs e)
        {
            log.Debug("修改通道控制器的按钮点击事件...");

            string questionTitle = LanguageHelper.Translate("${P500.Custom.MessageType.Question}");
            string questionAddMessage = LanguageHelper.Translate("${P500.Custom.GUI.LOC.Question.NotExistByName}");

            // Mirror of addBtn_Click: an existing name is updated without asking, and a new name
            // is added only after the user answers Yes.
            if (ShieldEvent == false)
            {
                ShieldEvent = true;
                JToken locInfo = Check();
                if (locInfo != null)
                {
                    string name = locInfo.Value<string>("Name");
                    bool repeat = false;
                    log.Debug("调用业务模块检查自定义的通道控制器是否重复");
                    // As in addBtn_Click, a failed check leaves repeat false, which here leads to
                    // the add prompt.
                    ServerClient.CreateRequest("/Business/LOC/Custom/CheckRepeat", name)
                        .Success(repeatObject =>
                        {
                            log.Debug("业务模块成功检查自定义的通道控制器是否重复");
                            repeat = (bool)repeatObject;
                        })
                        .Error(ex =>
                        {
                            log.Error(ex, "业务模块未能成功检查自定义的通道控制器是否重复");
                        })
                        .Request();
                    if (repeat)
                    {
                        Exception saveError = null;
                        log.Debug("调用业务模块修改自定义的通道控制器");
                        ServerClient.CreateRequest("/Business/LOC/Custom/UpdateLOC", locInfo)
                            .Success(_ =>
                            {
                                log.Debug("业务模块成功修改自定义的通道控制器");
                            })
                            .Error(ex =>
                            {
                                log.Error(ex, "业务模块未能成功修改自定义的通道控制器");
                                saveError = ex;
                            })
                            .Request();

                        ReloadAfterSave(saveError, name);
                    }
                    else
                    {
                        // string.Format inserts the name into the translated text before it is
                        // shown.
                        questionAddMessage = string.Format(questionAddMessage, name);
                        DialogResult questionResult = MessageBox.Show(GUIStack.Peek(), questionAddMessage, questionTitle,
                            MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                        if (questionResult == DialogResult.Yes)
                        {
                            Exception saveError = null;
                            log.Debug("调用业务模块添加自定义的通道控制器");
                            ServerClient.CreateRequest("/Business/LOC/Custom/AddLOC", locInfo)
                                .Success(_ =>
                                {
                                    log.Debug("业务模块成功添加自定义的通道控制器");
                                })
                                .Error(ex =>
                                {
                                    log.Error(ex, "业务模块未能成功添加自定义的通道控制器");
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

        /// <summary>
        /// 删除按钮 单击事件
        /// </summary>
        private void deleteBtn_Click(object sender, EventArgs e)
        {
            log.Debug("删除通道控制器的按钮的点击事件...");

            string questionTitle = LanguageHelper.Translate("${P500.Custom.MessageType.Question}");
            string warningTitle = LanguageHelper.Translate("${P500.Custom.MessageType.Warning}");
            string questionDeleteMessage = LanguageHelper.Translate("${P500.Custom.GUI.LOC.Question.DeleteByName}");
            string errorMessage = LanguageHelper.Translate("${P500.Custom.GUI.LOC.DeleteNotExistByName}");

            if (ShieldEvent == false)
            {
                ShieldEvent = true;
                // Deletion targets the controller last selected in locLB, kept in the Tag, not the
                // text in nameTB; with nothing selected the click does nothing.
                string name = rightPanel.Tag as string;
                if (name != null && name.Length > 0)
                {
                    questionDeleteMessage = string.Format(questionDeleteMessage, name);
                    DialogResult questionResult = MessageBox.Show(GUIStack.Peek(), questionDeleteMessage, questionTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                    if (questionResult == DialogResult.Yes)
                    {
                        bool repeat = false;
                        log.Debug("调用业务模块检查自定义的通道控制器是否重复");
                        // The name is checked after confirmation; a failed check also leads to the
                        // not-found message.
                        ServerClient.CreateRequest("/Business/LOC/Custom/CheckRepeat", name)
                            .Success(repeatObject =>
                            {
                                log.Debug("业务模块成功检查自定义的通道控制器是否重复");
                                repeat = (bool)repeatObject;
                            })
                            .Error(ex =>
                            {
                                log.Error(ex, "业务模块未能成功检查自定义的通道控制器是否重复");
                            })
                            .Request();
                        if (repeat)
                        {
                            log.Debug("调用业务模块删除通道控制器");
                            // An error from DeleteLOC is only logged; the lists below are reloaded
                            // either way.
                            ServerClient.CreateRequest("/Business/LOC/Custom/DeleteLOC", name)
                                .Success(_ =>
                                {
                                    log.Debug("业务模块成功删除通道控制器");
                                })
                                .Error(ex =>
                                {
                                    log.Error(ex, "业务模块未能成功删除通道控制器");
                                })
                                .Request();
                            // Clearing the Tag first means RefreshLOCList selects nothing, and
                            // RefreshAddedModuleList empties the group list and enables the add
                            // button.
                            rightPanel.Tag = null;
                            RefreshLOCList();
                            RefreshAddedModuleList();
                        }
                        else
                        {
                            errorMessage = string.Format(errorMessage, name);
                            // The warning title is shown together with an error icon.
                            MessageBox.Show(GUIStack.Peek(), errorMessage, warningTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                    }
                }
                ShieldEvent = false;
            }
            log.Debug("事件完成");
        }

        /// <summary>
        /// 关闭UI界面时执行的操作
        /// </summary>
        public void CloseUI()
        {
            // Releases the resources when the page closes; the handlers and refresh methods
            // dereference these fields, so none of them may run after this.
            ServerClient = null;
            LanguageHelper = null;
            GUIStack = null;
        }

        /// <summary>
        /// 页面加载事件
        /// </summary>
        private void UpdateCustomLOCListPageControl_Load(object sender, EventArgs e)
        {
            // Loading the page fills both lists through RenderUI; before that every list is empty.
            RenderUI();
        }

        /// <summary>
        /// One static NLog logger shared by all instances of the page.
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();
    }
}
